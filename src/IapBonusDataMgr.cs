/*
 * Rolls purchase-bonus rewards from the iapBonus XML, where each level has a weight and a list of
 * items, each with a weight and a category. GetRandomBonus seeds the generator from PlayerPrefs
 * and picks a level by weight. It then draws items without replacement from clones of that level's
 * list, dropping every other item in a picked item's category. The seed, and so the rolls, stay
 * the same until RemoveRandomIapBonusRecord deletes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System;

public class IapBonusDataMgr : DataMgrSingleton<IapBonusDataMgr>
{
    private const string TEMP_KEY = "IapBonusSeed";

    private System.Random randomEnvr;

    /// <summary>
    /// Level to weight. GetRandomLevel walks this dictionary in enumeration order.
    /// </summary>
    private Dictionary<int, int> randomProb = new Dictionary<int, int>();
    private Dictionary<int, List<BonusItem>> randomDailyBonus = new Dictionary<int, List<BonusItem>>();

    protected override void LoadConfig()
    {
        LoadBonus();
    }

    private void LoadBonus()
    {
        randomDailyBonus.Clear();
        randomProb.Clear();

        string _data = ConfigDataHelper.ReadFileContent("iapBonus");
        XDocument doc = XDocument.Parse(_data);

        IEnumerable<XElement> _xmlElements = doc.Root.Elements();
        foreach (XElement _level in _xmlElements)
        {
            // Add throws on a repeated level. Every bonus element must carry id, type, amount,
            // prob and cat attributes, or parsing throws.
            int level = int.Parse(_level.Attribute("level").Value);
            int prob = int.Parse(_level.Attribute("prob").Value);
            randomProb.Add(level, prob);

            List<BonusItem> bonusList = new List<BonusItem>();

            IEnumerable<XElement> _bonusElements = _level.Elements();
            foreach (XElement _bonus in _bonusElements)
            {
                BonusItem _item = new BonusItem();
                _item.id = _bonus.Attribute("id").Value;
                _item.dbType = (BonusType)Enum.Parse(typeof(BonusType), _bonus.Attribute("type").Value);
                _item.amount = int.Parse(_bonus.Attribute("amount").Value);
                _item.prob = int.Parse(_bonus.Attribute("prob").Value);
                _item.cat = _bonus.Attribute("cat").Value;

                bonusList.Add(_item);
            }

            randomDailyBonus[level] = bonusList;
        }
    }

    /// <summary>
    /// Returns 1 when no level is picked, as with an empty config.
    /// </summary>
    private int GetRandomLevel()
    {
        int level = 1;

        int totalProb = 0;
        foreach (int item in this.randomProb.Values)
        {
            totalProb += item;
        }

        int randomProb = randomEnvr.Next(0, totalProb);

        foreach (KeyValuePair<int,int> item in this.randomProb)
        {
            if (randomProb <= item.Value)
            {
                level = item.Key;
                break;
            }
            else
            {
                randomProb -= item.Value;
            }
        }

        return level;
    }

    public List<BonusItem> GetRandomBonus(int cnt, bool ignoreCrystal, ref int level)
    {
        GenerateRandomEnvr();
        
        level = GetRandomLevel();

        // Throws if the rolled level has no list. Cloning lets the etc assignment and the removals
        // below leave the config untouched.
        List<BonusItem> randomItems = randomDailyBonus[level];
        List<BonusItem> clonedItems = new List<BonusItem>();
        for (int i = 0; i < randomItems.Count; i++)
        {
            BonusItem item = randomItems[i];
            if (ignoreCrystal && (item.dbType == BonusType.powerFragment || item.dbType == BonusType.powerShard || item.dbType == BonusType.powerCrystal))
            {
                continue;
            }

            clonedItems.Add(item.Clone());
        }

        if (cnt > clonedItems.Count)
        {
            cnt = clonedItems.Count;
        }

        List<BonusItem> result = new List<BonusItem>();

        // j grows only on a pick. The loop also stops once the pool is empty, so fewer than cnt
        // items can come back.
        for (int j = 0; j < cnt; )
        {
            int totalProb = 0;
            foreach (BonusItem item in clonedItems)
            {
                totalProb += item.prob;
            }

            BonusItem _item = null;
            int randomProb = this.randomEnvr.Next(0, totalProb);
            for (int i = 0; i < clonedItems.Count; i++)
            {
                if (randomProb <= clonedItems[i].prob)
                {
                    _item = clonedItems[i];
                    result.Add(_item);
                    // 從機率池中移除
                    clonedItems.RemoveAt(i);
                    // 結束
                    j++;
                    break;
                }
                else
                {
                    randomProb -= clonedItems[i].prob;
                }
            }

            if (_item != null)
            {
                if (_item.dbType == BonusType.cannon ||
                    _item.dbType == BonusType.missile)
                {
                    // Next's upper bound is exclusive, so weapon items get a level of 2 to 5 as
                    // text, which HandleBonusData later parses.
                    _item.etc = this.randomEnvr.Next(2, 6).ToString();
                }
            }

            // Example: with A and B in category x, C in y and cnt 2, picking B also removes A,
            // leaving only C for the second draw.
            if (_item != null && !string.IsNullOrEmpty(_item.cat))
            {
                // 若有某分類，在機率池中將該分類剔除
                for (int k = 0; k < clonedItems.Count;)
                {
                    if (clonedItems[k].cat == _item.cat)
                    {
                        clonedItems.RemoveAt(k);
                    }
                    else
                    {
                        k++;
                    }
                }
            }

            if (clonedItems.Count < 1)
            {
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same seed rule as the daily manager but under its own key, so the two seeds are
    /// independent.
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

    public void RemoveRandomIapBonusRecord()
    {
        PlayerPrefs.DeleteKey(TEMP_KEY);
    }
}
