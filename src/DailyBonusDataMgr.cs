/*
 * Loads daily-bonus config from two XML files and rolls rewards from it, with BonusItem as the
 * shared reward record. The fixed file maps each day to a reward list and raises MaxFixedDay to
 * the highest day seen. The random file gives each BonusType a weight and a weighted item list.
 * GetRandomDailyBonus seeds a generator, draws distinct types by weight, then draws one item per
 * type by weight. The seed is kept in PlayerPrefs, so repeated rolls with the same arguments match
 * until RemoveRandomDailyBonusRecord deletes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

public class BonusItem
{
    public string id;
    public BonusType dbType;
    public int amount;
    public string etc;
    public int prob;
    public string cat;

    public override string ToString()
    {
        return string.Format("[DailyBonusItem: id={0}, dbType={1}, amount={2}, etc={3}, prob={4}, cat={5}]", id, dbType, amount, etc, prob, cat);
    }

    public BonusItem Clone()
    {
        var item = new BonusItem()
        {
            id = this.id,
            dbType = this.dbType,
            amount = this.amount,
            etc = this.etc,
            prob = this.prob,
            cat = this.cat,
        };
        return item;
    }
}

public class DailyBonusDataMgr : DataMgrSingleton<DailyBonusDataMgr>
{
    /// <summary>
    /// PlayerPrefs key holding the seed reused by every roll until a claim deletes it.
    /// </summary>
    private const string TEMP_KEY = "RandomDailyBonusSeed";

    #region field

    private System.Random randomEnvr;

    private int maxFixedDay;
    public int MaxFixedDay
    {
        get { return maxFixedDay; }
    }

    /// <summary>
    /// Day number to reward list. GetFixedDailyBonus returns these lists by reference.
    /// </summary>
    private Dictionary<int, List<BonusItem>> fixedDailyBonus = new Dictionary<int, List<BonusItem>>();
    /// <summary>
    /// Weight of each BonusType when choosing types. Every key here also has a list in
    /// randomDailyBonus, because both are filled in the same loop.
    /// </summary>
    private Dictionary<BonusType, int> randomProb = new Dictionary<BonusType, int>();
    private Dictionary<BonusType, List<BonusItem>> randomDailyBonus = new Dictionary<BonusType, List<BonusItem>>();
    #endregion

    #region data load
    protected override void LoadConfig()
    {
        LoadFixedDailyBonus();
        LoadRandomBonus();
    }
    private void LoadFixedDailyBonus()
    {
        fixedDailyBonus.Clear();

        string _data = ConfigDataHelper.ReadFileContent("dailyBonusFixed");
        XDocument doc = XDocument.Parse(_data);

        IEnumerable<XElement> _xmlElements = doc.Root.Elements();
        foreach (XElement xml in _xmlElements)
        {
            // A repeated day replaces the earlier list, and maxFixedDay only grows, so a day with
            // no entry below it gets an empty list from GetFixedDailyBonus.
            int day = int.Parse(xml.Attribute("day").Value);
            if (maxFixedDay < day)
            {
                maxFixedDay = day;
            }

            List<BonusItem> bonusList = new List<BonusItem>();

            IEnumerable<XElement> _bonusElements = xml.Elements();
            foreach (XElement _bonus in _bonusElements)
            {
                BonusItem _item = new BonusItem();
                _item.id = _bonus.Attribute("id").Value;
                _item.dbType = (BonusType)Enum.Parse(typeof(BonusType), _bonus.Attribute("type").Value);
                _item.amount = int.Parse(_bonus.Attribute("amount").Value);
                if (_bonus.Attribute("etc") != null)
                {
                    _item.etc = _bonus.Attribute("etc").Value;
                }

                bonusList.Add(_item);
            }

            fixedDailyBonus[day] = bonusList;
        }
    }

    private void LoadRandomBonus()
    {
        randomDailyBonus.Clear();
        randomProb.Clear();

        string _data = ConfigDataHelper.ReadFileContent("dailyBonusRandom");
        XDocument doc = XDocument.Parse(_data);

        IEnumerable<XElement> _xmlElements = doc.Root.Elements();
        foreach (XElement _bonusType in _xmlElements)
        {
            // Add throws on a repeated type element, and Enum.Parse throws on a name that is not a
            // BonusType.
            BonusType type = (BonusType)Enum.Parse(typeof(BonusType), _bonusType.Attribute("type").Value);
            int prob = int.Parse(_bonusType.Attribute("prob").Value);
            randomProb.Add(type, prob);

            List<BonusItem> bonusList = new List<BonusItem>();

            IEnumerable<XElement> _bonusElements = _bonusType.Elements();
            foreach (XElement _bonus in _bonusElements)
            {
                BonusItem _item = new BonusItem();
                _item.id = _bonus.Attribute("id").Value;
                _item.dbType = type;
                _item.amount = int.Parse(_bonus.Attribute("amount").Value);
                // Unlike fixed items, random items need a prob attribute, since it weights
                // GetRandomItem.
                _item.prob = int.Parse(_bonus.Attribute("prob").Value);
                if (_bonus.Attribute("etc") != null)
                {
                    _item.etc = _bonus.Attribute("etc").Value;
                }

                bonusList.Add(_item);
            }

            randomDailyBonus[type] = bonusList;
        }
    }

    #endregion

    /// <summary>
    /// A type with an empty item list yields null from GetRandomItem and is skipped, so the result
    /// can hold fewer than cnt items.
    /// </summary>
    public List<BonusItem> GetRandomDailyBonus(int cnt, bool ignoreCrystal)
    {
        GenerateRandomEnvr();
        
        List<BonusItem> result = new List<BonusItem>();

        List<BonusType> bonsTypeList = GetRandomBonusType(cnt, ignoreCrystal);

        foreach (BonusType type in bonsTypeList)
        {
            BonusItem _item = GetRandomItem(type);
            if(_item != null)
            {
                result.Add(_item);
            }
        }

        return result;
    }

    public List<BonusItem> GetFixedDailyBonus(int day)
    {
        if(fixedDailyBonus.ContainsKey(day))
        {
            return fixedDailyBonus[day];
        }
        return new List<BonusItem>();
    }

    /// <summary>
    /// Draws up to cnt types without replacement. Each round sums the remaining weights, picks a
    /// point below the sum and walks the list subtracting weights. Example: weights 50, 30, 20 and
    /// a draw of 60 give 60-50=10, and 10&lt;=30 picks the second type, which is then removed. With
    /// ignoreCrystal the three power types are left out, and the loop also ends when the pool runs
    /// dry.
    /// </summary>
    private List<BonusType> GetRandomBonusType(int cnt, bool ignoreCrystal)
    {
        if(cnt > randomProb.Count)
        {
            cnt = randomProb.Count;
        }

        int totalProb = 0;

        List<BonusType> tempBonousType = new List<BonusType>();
        List<int> tempBonusProb = new List<int>();

        foreach (KeyValuePair<BonusType, int> _probItem in randomProb)
        {
            if (ignoreCrystal && (_probItem.Key == BonusType.powerCrystal || _probItem.Key == BonusType.powerFragment || _probItem.Key == BonusType.powerShard))
            {
                continue;
            }

            tempBonousType.Add(_probItem.Key);
            tempBonusProb.Add(_probItem.Value);
            totalProb += _probItem.Value;
        }

        List<BonusType> result = new List<BonusType>();

        for (int j = 0; j < cnt && tempBonousType.Count > 0; )
        {
            int totalCost = 0;
            foreach (int item in tempBonusProb)
            {
                totalCost += item;
            }

            int randomCost = randomEnvr.Next(0, totalCost);

            for (int i = 0; i < tempBonousType.Count; i++)
            {
                if (randomCost <= tempBonusProb[i])
                {
                    result.Add(tempBonousType[i]);

                    // 從機率池中移除
                    tempBonousType.RemoveAt(i);
                    tempBonusProb.RemoveAt(i);
                    // 結束
                    j++;
                    break;
                }
                else
                {
                    randomCost -= tempBonusProb[i];
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same subtraction walk over one type's item weights. An empty list gives a total of
    /// 0, Next(0, 0) returns 0 and the method returns null.
    /// </summary>
    private BonusItem GetRandomItem(BonusType dbType)
    {
        List<BonusItem> items = randomDailyBonus[dbType];

        int totalProb = 0;
        foreach (BonusItem item in items)
        {
            totalProb += item.prob;
        }

        int randomProb = randomEnvr.Next(0, totalProb);

        BonusItem _item = null;
        foreach (BonusItem item in items)
        {
            if (randomProb <= item.prob)
            {
                _item = item;
                break;
            }
            else
            {
                randomProb -= item.prob;
            }
        }

        return _item;
    }

    /// <summary>
    /// The clock-based seed counts seconds from the day of year and is used only when no seed is
    /// stored. Otherwise the stored seed is reused and written back.
    /// </summary>
    private void GenerateRandomEnvr()
    {
        DateTime now = DateTime.Now;
        // one day only can generate one time seed
        int seed = now.Second + now.Minute * 60 + now.Hour * 60 * 60 + now.DayOfYear * 24 * 60 * 60;
        if (PlayerPrefs.HasKey(TEMP_KEY))
        {
            seed = PlayerPrefs.GetInt(TEMP_KEY, seed);
        }
        PlayerPrefs.SetInt(TEMP_KEY, seed);

        randomEnvr = new System.Random(seed);
    }

    /// <summary>
    /// Called after a claim so the next GenerateRandomEnvr builds a fresh seed from the clock.
    /// </summary>
    public void RemoveRandomDailyBonusRecord()
    {
        PlayerPrefs.DeleteKey(TEMP_KEY);
    }
}
