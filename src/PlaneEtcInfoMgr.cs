/*
 * Loads the per-plane configuration from an XML file into PlaneEtcInfo records and answers
 * questions about them: lookup by ID, category and nature, unlock state, purchase price, and
 * filtered or random plane lists. Records are kept sorted by Ord, so every list built by scanning
 * dataList follows that order unless it is sorted again. Unlock state is worked out on each call
 * from the player's level, killed bosses and season medals, and ownership is read from the plane
 * record manager, so the answers follow the current player state. Push planes and unlocked planes
 * sell at Cost, while a locked level-unlock plane sells at AdvCost once the plane before it in its
 * unlock chain is owned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// One plane's configuration row, filled by PlaneEtcInfoMgr.LoadConfig from the attributes of one
/// XML element.
/// </summary>
public class PlaneEtcInfo
{
    public string ID;
    public bool IsOpen;
    public int Ord;
    public int PushOrd;
    public PlaneCategory Category;
    public PlaneNature Nature;
    public PlaneAvailableLimit AvailableLimt;
    public PlaneUnlockType UnlockType;
    public int UnlockArg;
    public Cost Cost;
    public Cost AdvCost;
    public float Scale;
    public int Duration;
    /// <summary>
    /// These defaults of 1 are always overwritten by LoadConfig, which reads the tps and eps
    /// attributes.
    /// </summary>
    public float TechPriceScale = 1.0f;
    public float EquipPriceScale = 1.0f;
    public float BpDropProb;

    public override string ToString()
    {
        return string.Format("[PlaneEtcInfo: ID={0}, IsOpen={1}, Ord={2}, PushOrd={3}, Category={4}, Nature={5}, AvailableLimt={6}, UnlockType={7}, UnlockArg={8}, Cost={9}, AdvCost={10}, Scale={11}, Duration={12}, TechPriceScale={13}, EquipPriceScale={14}, BpDropProb={15}]", ID, IsOpen, Ord, PushOrd, Category, Nature, AvailableLimt, UnlockType, UnlockArg, Cost, AdvCost, Scale, Duration, TechPriceScale, EquipPriceScale, BpDropProb);
    }

    /// <summary>
    /// A plane counts as a push plane exactly when its availability limit is push.
    /// </summary>
    public bool IsPushPlane()
    {
        return AvailableLimt == PlaneAvailableLimit.push;
    }
}

public class PlaneEtcInfoMgr : DataMgrSingleton<PlaneEtcInfoMgr>
{
    /// <summary>
    /// All plane records, sorted by Ord after each load; GetPlaneEtcInfoList() hands out this same
    /// list.
    /// </summary>
    private List<PlaneEtcInfo> dataList = new List<PlaneEtcInfo>();
    /// <summary>
    /// The first plane element in file order, which need not have the lowest Ord; GetBasicPlane
    /// returns it, and the random list uses it as padding.
    /// </summary>
    private PlaneEtcInfo basicPlaneInfo;

    /// <summary>
    /// Plane IDs in file order, unlike dataList.
    /// </summary>
    private string[] planeIDs;
    public string[] PlaneIDs { get { return planeIDs; } }

    protected override void LoadConfig()
    {
        dataList.Clear();
        string configContent = ConfigDataHelper.ReadFileContent("planeEtcInfo");
        // Each child of the root element is one plane, and its element name becomes the ID. Every
        // attribute read below is required: a missing one makes .Value throw, and an unknown enum
        // name makes Enum.Parse throw.
        XDocument xdoc = XDocument.Parse(configContent);
        basicPlaneInfo = null;
        planeIDs = new string[xdoc.Root.Elements().Count()];
        int i = 0;
        foreach (XElement xe in xdoc.Root.Elements())
        {
            PlaneEtcInfo info = new PlaneEtcInfo();
            info.ID = xe.Name.ToString();
            // Only the exact string "1" marks a plane as open.
            info.IsOpen = xe.Attribute("open").Value == "1";
            info.Ord = int.Parse(xe.Attribute("ord").Value);
            info.PushOrd = int.Parse(xe.Attribute("pushOrd").Value);
            info.Category = (PlaneCategory)Enum.Parse(typeof(PlaneCategory), xe.Attribute("cat").Value);
            info.Nature = (PlaneNature)Enum.Parse(typeof(PlaneNature), xe.Attribute("nat").Value);
            info.AvailableLimt = (PlaneAvailableLimit)Enum.Parse(typeof(PlaneAvailableLimit), xe.Attribute("avl").Value);
            info.UnlockType = (PlaneUnlockType)Enum.Parse(typeof(PlaneUnlockType), xe.Attribute("ulkt").Value);
            info.UnlockArg = int.Parse(xe.Attribute("ulka").Value);
            info.Cost = DataUtil.ParseCost(xe.Attribute("cost").Value, ':');
            info.AdvCost = DataUtil.ParseCost(xe.Attribute("advCost").Value, ':');

            // Floats are parsed with the invariant culture, so a '.' decimal point is read the
            // same under any device locale.
            info.Scale = float.Parse(xe.Attribute("scale").Value, CultureInfo.InvariantCulture);
            info.Duration = int.Parse(xe.Attribute("duration").Value);
            info.TechPriceScale = float.Parse(xe.Attribute("tps").Value, CultureInfo.InvariantCulture);
            info.EquipPriceScale = float.Parse(xe.Attribute("eps").Value, CultureInfo.InvariantCulture);
            info.BpDropProb = float.Parse(xe.Attribute("bp").Value, CultureInfo.InvariantCulture);
            dataList.Add(info);
            planeIDs[i] = info.ID;
            if(basicPlaneInfo == null)
            {
                basicPlaneInfo = info;
            }
            ++i;
        }

        // Sorting runs after planeIDs and basicPlaneInfo are taken, so those two keep file order.
        dataList.Sort((x, y) =>
        {
            return x.Ord - y.Ord;
        });
    }

    public string GetBasicPlane()
    {
        return basicPlaneInfo.ID;
    }

    public PlaneEtcInfo GetPlaneEtcInfo(string planeCode)
    {
        PlaneEtcInfo info = null;
        // A linear scan that returns the first match in Ord order, or null when the code is not
        // configured.
        for (int i = 0, imax = dataList.Count; i < imax; ++i)
        {
            PlaneEtcInfo temp = dataList[i];
            if (temp != null && temp.ID == planeCode)
            {
                info = temp;
                break;
            }
        }
        return info;
    }

    public bool IsPushPlane(string _planeCode)
    {
        return IsPushPlaneByInfo(GetPlaneEtcInfo(_planeCode));
    }

    public bool IsPushPlaneByInfo(PlaneEtcInfo info)
    {
        if (info == null)
        {
            return false;
        }
        return info.IsPushPlane();
    }

    public PlaneNature GetPlaneNature(string planeCode)
    {
        PlaneEtcInfo info = GetPlaneEtcInfo(planeCode);
        if (info == null)
        {
            // An unknown code is logged and falls back to the Blance nature instead of failing.
            MyDebug.Debug.LogError(planeCode + " not config!");
            return PlaneNature.Blance;
        }
        return info.Nature;
    }

    public PlaneCategory GetPlaneCategory(string _planeCode)
    {
        PlaneEtcInfo info = GetPlaneEtcInfo(_planeCode);
        if (info != null)
        {
            return info.Category;
        }
        MyDebug.Debug.LogError(_planeCode + " not config!");
        return PlaneCategory.None;
    }

    /// <summary>
    /// Returns the plane just before this one in its unlock chain, which holds the open,
    /// unrestricted planes with the same unlock type, ordered by UnlockArg. For level-unlock planes
    /// with UnlockArg 5, 10 and 20, the 20 plane yields the 10 plane. planeCode must be configured,
    /// because its record is read directly.
    /// </summary>
    public string FindPreSameUnlockTypePlane(string _planeCode)
    {
        string result = _planeCode;
        PlaneUnlockType _unlockType = GetPlaneEtcInfo(_planeCode).UnlockType;
        List<PlaneEtcInfo> samePlaneInfo = new List<PlaneEtcInfo>();
        for (int i = 0; i < dataList.Count; i++)
        {
            PlaneEtcInfo info = dataList[i];
            if (info.IsOpen
                && info.AvailableLimt == PlaneAvailableLimit.none
                && info.UnlockType == _unlockType)
            {
                samePlaneInfo.Add(info);
            }
        }
        samePlaneInfo.Sort((x, y) =>
        {
            return x.UnlockArg - y.UnlockArg;
        });
        int index = -1;
        for (int i = 0; i < samePlaneInfo.Count; i++)
        {
            if (samePlaneInfo[i].ID == _planeCode)
            {
                index = i;
                break;
            }
        }
        // Index 0 (first in the chain) and -1 (not in the chain, such as a closed plane) both
        // leave result as the plane's own code.
        if (index > 0)
        {
            result = samePlaneInfo[index - 1].ID;
        }
        return result;
    }

    /// <summary>
    /// True only for unrestricted level-unlock planes that are first in their chain or whose
    /// predecessor is already owned; GetPurchaseInfo uses this to allow the advance price.
    /// </summary>
    public bool CanAdvanceBuy(string _planeCode)
    {
        bool coditon = false;
        PlaneEtcInfo info = GetPlaneEtcInfo(_planeCode);
        if (info.AvailableLimt != PlaneAvailableLimit.none)
        {
            return coditon;
        }
        if (info.UnlockType != PlaneUnlockType.level)
        {
            return coditon;
        }

        string prePlaneCode = FindPreSameUnlockTypePlane(_planeCode);
        if (!string.IsNullOrEmpty(prePlaneCode))
        {
            // A plane is its own predecessor when it is first in its chain, so nothing has to be
            // owned first.
            if (_planeCode == prePlaneCode)
            {
                coditon = true;
            }
            else
            {
                coditon = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(prePlaneCode);
            }
        }
        return coditon;
    }

    public bool IsPlaneUnlocked(string planeCode)
    {
        PlaneEtcInfo info = this.GetPlaneEtcInfo(planeCode);
        return IsPlaneUnlockedByInfo(info);
    }

    /// <summary>
    /// info must not be null. Planes with the achi or festival type never count as unlocked here.
    /// Medal types compare the current season medal level, overall or for one category, with
    /// UnlockArg; for example, medalA with UnlockArg 3 needs a category A medal level of at least
    /// 3.
    /// </summary>
    public bool IsPlaneUnlockedByInfo(PlaneEtcInfo info)
    {
        bool isUnlocked = false;
        switch (info.UnlockType)
        {
            case PlaneUnlockType.level:
                if (UserProfile.inst.Level >= info.UnlockArg)
                {
                    isUnlocked = true;
                }
                break;
            case PlaneUnlockType.achi:
                break;
            case PlaneUnlockType.boss:
                isUnlocked = MapBuildingRecordMgr.Inst.IsKilledBoss(info.UnlockArg);
                break;
            case PlaneUnlockType.medal:
                int level = Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal();
                if (level >= info.UnlockArg)
                {
                    isUnlocked = true;
                }
                break;
            case PlaneUnlockType.medalA:
                level = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.A);
                if (level >= info.UnlockArg)
                {
                    isUnlocked = true;
                }
                break;
            case PlaneUnlockType.medalB:
                level = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.B);
                if (level >= info.UnlockArg)
                {
                    isUnlocked = true;
                }
                break;
            case PlaneUnlockType.medalC:
                level = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.C);
                if (level >= info.UnlockArg)
                {
                    isUnlocked = true;
                }
                break;
            case PlaneUnlockType.medalS:
                level = Singleton<MedalRecordMgr>.inst.GetCurSeasonSubClassMedal(PlaneCategory.S);
                if (level >= info.UnlockArg)
                {
                    isUnlocked = true;
                }
                break;
            case PlaneUnlockType.festival:
                isUnlocked = false;
                break;
            default:
                MyDebug.Debug.LogError("飞机解锁错误" + info.ID + "    " + info.UnlockType);
                break;
        }
        return isUnlocked;
    }

    /// <summary>
    /// Sets flag to 0 when the plane cannot be bought, 1 when it sells at Cost (a push plane or an
    /// unlocked plane), or 2 when it can be bought in advance at AdvCost. cost is written only for
    /// 1 and 2, and it must be an existing object, because its values are set in place.
    /// </summary>
    public void GetPurchaseInfo(string planeCode, ref int flag, ref Cost cost)
    {
        PlaneEtcInfo info = this.GetPlaneEtcInfo(planeCode);
        if (info == null)
        {
            // An unknown plane is reported and leaves cost untouched.
            Bugly.LogException(new JSONRPCException("invalid plane :" + planeCode), "Invalid plane");
            flag = 0;
            return;
        }

        flag = 0;
        // Push planes take the normal price even while locked.
        if (IsPushPlane(planeCode))
        {
            cost.SetValue(info.Cost.CostType, info.Cost.CostValue);
            flag = 1;
        }
        else if (IsPlaneUnlockedByInfo(info))
        {
            cost.SetValue(info.Cost.CostType, info.Cost.CostValue);
            flag = 1;
        }
        else if (CanAdvanceBuy(planeCode))// 可预购
        {
            cost.SetValue(info.AdvCost.CostType, info.AdvCost.CostValue);
            flag = 2;
        }
    }

    /// <summary>
    /// Open non-push planes that are unlocked or already owned, in Ord order; push planes are never
    /// included.
    /// </summary>
    public List<string> GetCurrentUnlockedAndOwnedPlane()
    {
        List<string> result = new List<string>();
        for (int i=0,imax=dataList.Count; i<imax;++i)
        {
            PlaneEtcInfo info = dataList[i];
            if (!info.IsOpen)
            {
                continue;
            }
            if (!IsPushPlaneByInfo(info))// not push type
            {
                string code = info.ID;
                if (IsPlaneUnlockedByInfo(info))
                {
                    result.Add(code);
                }
                else if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(code))
                {
                    result.Add(code);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Fills the four caller lists with the IDs of push planes that are open, unlocked and not yet
    /// owned, one list per category, each sorted by PushOrd. The lists are cleared first. A null
    /// argument is replaced by a local list, so its results never reach the caller.
    /// </summary>
    public void GetCurrentUnlockedPushPlane(List<string> C, List<string> B, List<string> A, List<string> S)
    {
        List<PlaneEtcInfo> C1 = new List<PlaneEtcInfo>();
        List<PlaneEtcInfo> B1 = new List<PlaneEtcInfo>();
        List<PlaneEtcInfo> A1 = new List<PlaneEtcInfo>();
        List<PlaneEtcInfo> S1 = new List<PlaneEtcInfo>();
        C = C ?? (new List<string>());
        B = B ?? (new List<string>());
        A = A ?? (new List<string>());
        S = S ?? (new List<string>());
        C.Clear();
        B.Clear();
        A.Clear();
        S.Clear();
        for (int i = 0, imax = dataList.Count; i < imax; ++i)
        {
            PlaneEtcInfo info = dataList[i];
            if (info == null)
            {
                continue;
            }
            string code = info.ID;
            if (IsPushPlaneByInfo(info) && info.IsOpen && IsPlaneUnlockedByInfo(info) && !Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(code))
            {
                switch (info.Category)
                {
                    case PlaneCategory.C:
                        C1.Add(info);
                        break;
                    case PlaneCategory.B:
                        B1.Add(info);
                        break;
                    case PlaneCategory.A:
                        A1.Add(info);
                        break;
                    case PlaneCategory.S:
                        S1.Add(info);
                        break;
                    // Push planes in any other category, such as S2 or None, are logged and left
                    // out.
                    default:
                        MyDebug.Debug.LogError("unkowned PlaneCategory:" + info.Category);
                        break;
                }
            }
        }
        C1.Sort((x, y) =>
        {
            return x.PushOrd - y.PushOrd;
        });
        B1.Sort((x, y) =>
        {
            return x.PushOrd - y.PushOrd;
        });
        A1.Sort((x, y) =>
        {
            return x.PushOrd - y.PushOrd;
        });
        S1.Sort((x, y) =>
        {
            return x.PushOrd - y.PushOrd;
        });

        for (int i = 0; i < C1.Count; i++)
        {
            C.Add(C1[i].ID);
        }
        for (int i = 0; i < B1.Count; i++)
        {
            B.Add(B1[i].ID);
        }
        for (int i = 0; i < A1.Count; i++)
        {
            A.Add(A1[i].ID);
        }
        for (int i = 0; i < S1.Count; i++)
        {
            S.Add(S1[i].ID);
        }
    }

    /// <summary>
    /// The non-push counterpart of the push query: open, unlocked and not owned, returned as
    /// records in Ord order.
    /// </summary>
    public List<PlaneEtcInfo> GetCurrentUnlockedAndDontOwnedPlane()
    {
        List<PlaneEtcInfo> result = new List<PlaneEtcInfo>();
        for (int i = 0, imax = dataList.Count; i < imax; ++i)
        {
            PlaneEtcInfo info = dataList[i];
            if (IsPushPlaneByInfo(info) || !info.IsOpen || !IsPlaneUnlockedByInfo(info) || Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(info.ID))
            {
                continue;
            }
            result.Add(info);
        }
        return result;
    }

    /// <summary>
    /// Counts every configured plane of the category, open or not.
    /// </summary>
    public int GetOwnedPlaneCount(PlaneCategory category)
    {
        List<string> planeList = GetPlaneList(category);
        int count = 0;
        foreach (string item in planeList)
        {
            if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(item))
            {
                count++;
            }
        }
        return count;
    }

    public List<string> GetPlaneList(PlaneCategory _category)
    {
        List<string> result = new List<string>();
        foreach (PlaneEtcInfo item in dataList)
        {
            if (item.Category == _category)
            {
                result.Add(item.ID);
            }
        }
        return result;
    }

    public List<string> GetPlaneList()
    {
        var result = new List<string>();
        foreach(var item in dataList)
        {
            result.Add(item.ID);
        }
        return result;
    }

    public List<string> GetOpenPlaneList()
    {
        List<string> result = new List<string>();
        foreach (PlaneEtcInfo item in dataList)
        {
            if (item.IsOpen)
            {
                result.Add(item.ID);
            }
        }
        return result;
    }

    public List<PlaneEtcInfo> GetPlaneEtcInfoList(PlaneCategory _category)
    {
        List<PlaneEtcInfo> result = new List<PlaneEtcInfo>();
        foreach (PlaneEtcInfo item in dataList)
        {
            if (item.Category == _category)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the internal list itself, so a caller that changes it changes the manager's data.
    /// </summary>
    public List<PlaneEtcInfo> GetPlaneEtcInfoList()
    {
        return dataList;
    }

    /// <summary>
    /// Picks _num planes at random from every category whose enum value lies between the two
    /// bounds, inclusive and in either order; the product of the two differences is zero or
    /// negative only in that case.
    /// </summary>
    public List<PlaneEtcInfo> GetPlaneEtcInfoList(PlaneCategory _lowCat, PlaneCategory _highCat, int _num)
    {
        List<PlaneEtcInfo> result = new List<PlaneEtcInfo>();
        PlaneCategory[] catArr = new PlaneCategory[]
                               {
                                   PlaneCategory.C,
                                   PlaneCategory.B,
                                   PlaneCategory.A,
                                   PlaneCategory.S,
                                   PlaneCategory.S2
                               };
        foreach (PlaneCategory cat in catArr)
        {
            if ((cat - _lowCat) * (cat - _highCat) <= 0)
            {
                result.AddRange(GetPlaneEtcInfoList(cat));
            }
        }
        // When too few planes qualify, the list is padded with the basic plane, so it can repeat;
        // for example, 2 candidates and _num 4 add the basic plane twice.
        while (result.Count < _num)
        {
            result.Add(basicPlaneInfo);
        }
        // Each of the first _num slots swaps with a random slot anywhere in the list (Range with
        // int arguments excludes the maximum), and then those slots are returned. With 5
        // candidates and _num 2, slots 0 and 1 each receive a random member.
        for (int i = 0; i < _num; ++i)
        {
            PlaneEtcInfo temp = result[i];
            int idx = UnityEngine.Random.Range(0, result.Count);
            result[i] = result[idx];
            result[idx] = temp;
        }

        List<PlaneEtcInfo> result2 = new List<PlaneEtcInfo>();
        for (int i = 0; i < _num; ++i)
        {
            result2.Add(result[i]);
        }
        return result2;
    }

    public List<PlaneEtcInfo> GetPlaneEtcInfoList(List<string> planeIDList, List<float> probList, int _num)
    {
        // IDs are drawn by weight through RandomUtils.RandomChoose; an ID with no configuration
        // gives a null entry.
        List<string> ids = RandomUtils.RandomChoose(planeIDList, probList, _num, false);
        List<PlaneEtcInfo> planeInfos = new List<PlaneEtcInfo>();
        foreach (string id in ids)
        {
            planeInfos.Add(GetPlaneEtcInfo(id));
        }
        return planeInfos;
    }

    /// <summary>
    /// True only for a configured plane that is open; closed planes count as invalid.
    /// </summary>
    public bool IsValidPlane(string planeCode)
    {
        if (string.IsNullOrEmpty(planeCode))
        {
            return false;
        }
        bool result = false;
        foreach (PlaneEtcInfo item in dataList)
        {
            if (!item.IsOpen)
            {
                continue;
            }
            if (item.ID == planeCode)
            {
                result = true;
                break;
            }
        }
        return result;
    }
}
