/*
 * Chooses which plane to promote as the timed push offer and tracks whether its hint and page
 * should show. ParsePushPlaneData loads the current code, start time, bought flag and the
 * per-category lists of planes already pushed but not bought. ShowPushPlaneHint and
 * TryFreshPushPlane compare server time with that start time plus one day. Once the window has
 * passed, FreshPushPlane picks the next candidate by rotating through categories C, B, A, S and
 * sends a FreshPushPlane request. isFreshing blocks further requests until the FreshPushPlaneSuc
 * message clears it, and StorePageLogic polls NeedShowPushPlanePage every frame.
 */
using Debug = MyDebug.Debug;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PushPlaneManager : Singleton<PushPlaneManager>
{
    /// <summary>
    /// 推送飞机UI是否显示过
    /// </summary>
    const string SPushPlaneCode = "PushPlaneCode";

    /// <summary>
    /// Code of the plane currently pushed. It is empty when there is none or when the parsed code
    /// is not a valid plane, which turns off the hint and makes FreshPushPlane start its rotation
    /// from category C.
    /// </summary>
    private string pushPlaneCode = string.Empty;
    /// <summary>
    /// Candidate lists per category, handed to GetCurrentUnlockedPushPlane on each refresh and then
    /// read as the planes that may be pushed in that category.
    /// </summary>
    private readonly List<string> canPushPlanesC = new List<string>();
    private readonly List<string> canPushPlanesB = new List<string>();
    private readonly List<string> canPushPlanesA = new List<string>();
    private readonly List<string> canPushPlanesS = new List<string>();
    /// <summary>
    /// 60*60*24 = 86400, one day in seconds; a push offer is active from pushPlaneTime until
    /// pushPlaneTime + freshGap.
    /// </summary>
    const double freshGap = 60 * 60 * 24;
    private double pushPlaneTime = 0;
    private bool pushPlaneBuyed = false;
    /// <summary>
    /// Per-category codes already pushed without being bought, as parsed from the data;
    /// CalcCurCategoryPushPlane skips them until every candidate in that category is among them.
    /// </summary>
    private readonly List<string> pushedDontBuyedPlanesC = new List<string>();
    private readonly List<string> pushedDontBuyedPlanesB = new List<string>();
    private readonly List<string> pushedDontBuyedPlanesA = new List<string>();
    private readonly List<string> pushedDontBuyedPlanesS = new List<string>();

    /// <summary>
    /// Set true by the first FreshPushPlane call and not reset anywhere in this class.
    /// </summary>
    public bool IsFreshPushPlaneOnce { get; private set; }

    /// <summary>
    /// Set when a refresh finds no candidate in any category; it stops TryFreshPushPlane, and only
    /// a UserProfileUpdate message retries the choice.
    /// </summary>
    private bool allPushPlanePurchased = false;

    /// <summary>
    /// Subscribes at construction, so both messages are handled from the moment the singleton
    /// exists.
    /// </summary>
    public PushPlaneManager()
    {
        Messenger.AddListener("FreshPushPlaneSuc", FreshPushPlaneSuc);
        Messenger.AddListener("UserProfileUpdate", UserProfileUpdate);
    }

    /// <summary>
    /// Retries the choice without the time check while no candidate was found, so a later answer
    /// from GetCurrentUnlockedPushPlane can restart the rotation.
    /// </summary>
    void UserProfileUpdate()
    {
        if (allPushPlanePurchased)
        {
            FreshPushPlane();
        }
    }

    /// <summary>
    /// Input that does not deserialize to a dictionary leaves all state unchanged. A missing code,
    /// time or buyed key, or a value that fails double.Parse or bool.Parse, throws; in that case
    /// the pushed lists keep their old contents.
    /// </summary>
    public void ParsePushPlaneData(string json)
    {
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        if (null != dict)
        {
            pushPlaneCode = dict["code"].ToString();
			// An unknown code is dropped, so the hint, the page and the category rotation treat it
			// as no push plane.
			if (!DataMgrSingleton<PlaneEtcInfoMgr>.Inst.IsValidPlane(pushPlaneCode))
			{
				pushPlaneCode = string.Empty;
			}

            pushPlaneTime = double.Parse(dict["time"].ToString());
            pushPlaneBuyed = bool.Parse(dict["buyed"].ToString());

            ParsePushedDontBuyedPlanes(pushedDontBuyedPlanesC, dict, "C");
            ParsePushedDontBuyedPlanes(pushedDontBuyedPlanesB, dict, "B");
            ParsePushedDontBuyedPlanes(pushedDontBuyedPlanesA, dict, "A");
            ParsePushedDontBuyedPlanes(pushedDontBuyedPlanesS, dict, "S");
        }
    }

    /// <summary>
    /// The list is cleared first, so a missing key or a value that is not a JSON array leaves it
    /// empty after a warning; invalid codes are skipped without a warning.
    /// </summary>
    void ParsePushedDontBuyedPlanes(List<string> planes, Dictionary<string, object> dict, string catKey)
    {
        planes.Clear();
        if (!dict.ContainsKey(catKey))
        {
            Debug.LogWarning("解析错误,键不存在:" + catKey);
            return;
        }
        List<object> some = dict[catKey] as List<object>;
        if (null == some)
        {
            Debug.LogWarning("解析错误,类型不匹配:" + catKey + "  => " + dict[catKey]);
            return;
        }
        foreach (var planeCode in some)
        {
            var code = planeCode.ToString();
            if (DataMgrSingleton<PlaneEtcInfoMgr>.Inst.IsValidPlane(code))
            {
                planes.Add(code);
            }
        }
    }

    /// <summary>
    /// Returns true only when a push plane exists, its window is open, it is not bought and its
    /// code differs from the one stored by UpdatePushPlaneRecord. Example: time 1000 and now 50000
    /// give 50000 &lt; 87400, inside the window. hasPushPlane follows only the first three checks,
    /// so the page can show after the hint has been seen.
    /// </summary>
    public bool ShowPushPlaneHint()
    {
        bool flag = false;
        if (!string.IsNullOrEmpty(pushPlaneCode) &&
            TimeManager.inst.ServerTimeZoomNow < pushPlaneTime + freshGap &&
            !pushPlaneBuyed)
        {
            if (LocalUserProfileManager.inst.GetString(SPushPlaneCode, string.Empty) != pushPlaneCode)
            {
                flag = true;
            }
            hasPushPlane = true;
        }
        else
        {
            hasPushPlane = false;
        }

        // Runs on every call, so checking the hint also starts a refresh once the window has
        // expired.
        TryFreshPushPlane();
        return flag;
    }

    public void TryFreshPushPlane()
    {
        // Example: pushPlaneTime 1000 allows a refresh from server time 87400 onward.
        bool timeToFresh = TimeManager.inst.ServerTimeZoomNow >= pushPlaneTime + freshGap;
        if (timeToFresh && //刷新时间到了
            !allPushPlanePurchased &&//不是全部买完了
            !isFreshing)//没有在刷新过程中
        {
            FreshPushPlane();
        }
    }

    /// <summary>
    /// Set only by ShowPushPlaneHint, so NeedShowPushPlanePage reports false until that has run.
    /// </summary>
    private bool hasPushPlane = false;
    public bool NeedShowPushPlanePage()
    {
        return hasPushPlane;
    }

    /// <summary>
    /// Stores the current code under SPushPlaneCode, so ShowPushPlaneHint returns false for this
    /// plane from then on.
    /// </summary>
    public void UpdatePushPlaneRecord()
    {
        LocalUserProfileManager.inst.SetString(SPushPlaneCode, pushPlaneCode);
    }

    /// <summary>
    /// Time left in the current window, clamped at 0. Example: time 1000 and now 80000 give 1000 +
    /// 86400 - 80000 = 7400.
    /// </summary>
    public double GetPushPlaneLeftTime()
    {
        double left = pushPlaneTime + freshGap - TimeManager.inst.ServerTimeZoomNow;
        left = left < 0 ? 0 : left;
        return left;
    }

    public string GetPushPlaneCode()
    {
        return pushPlaneCode;
    }

    /// <summary>
    /// True from sending a FreshPushPlane request until the FreshPushPlaneSuc message arrives;
    /// while it is set, no new request is sent.
    /// </summary>
    bool isFreshing = false;

    /// <summary>
    /// Tries the category after the current plane's category first, wrapping C, B, A, S, and the
    /// current category last. With no current code or an unlisted category, the order is C, B, A,
    /// S. Example: a current plane in A gives S, C, B, A.
    /// </summary>
    private void FreshPushPlane()
    {
        IsFreshPushPlaneOnce = true;

        DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetCurrentUnlockedPushPlane(canPushPlanesC, canPushPlanesB, canPushPlanesA, canPushPlanesS);

        PlaneCategory prevCategory = PlaneCategory.None;
        if (!string.IsNullOrEmpty(pushPlaneCode))
        {
            prevCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(pushPlaneCode);
        }
        else
        {
            prevCategory = PlaneCategory.None;
        }

        bool needClearPushedCategory = false;
        string code = string.Empty;
        switch (prevCategory)
        {
            case PlaneCategory.C:
                code = GetPushPlane(canPushPlanesB, canPushPlanesA, canPushPlanesS, canPushPlanesC, pushedDontBuyedPlanesB, pushedDontBuyedPlanesA, pushedDontBuyedPlanesS, pushedDontBuyedPlanesC, out needClearPushedCategory);
                break;
            case PlaneCategory.B:
                code = GetPushPlane(canPushPlanesA, canPushPlanesS, canPushPlanesC, canPushPlanesB, pushedDontBuyedPlanesA, pushedDontBuyedPlanesS, pushedDontBuyedPlanesC, pushedDontBuyedPlanesB, out needClearPushedCategory);
                break;
            case PlaneCategory.A:
                code = GetPushPlane(canPushPlanesS, canPushPlanesC, canPushPlanesB, canPushPlanesA, pushedDontBuyedPlanesS, pushedDontBuyedPlanesC, pushedDontBuyedPlanesB, pushedDontBuyedPlanesA, out needClearPushedCategory);
                break;
            case PlaneCategory.S:
                code = GetPushPlane(canPushPlanesC, canPushPlanesB, canPushPlanesA, canPushPlanesS, pushedDontBuyedPlanesC, pushedDontBuyedPlanesB, pushedDontBuyedPlanesA, pushedDontBuyedPlanesS, out needClearPushedCategory);
                break;
            case PlaneCategory.None:
                code = GetPushPlane(canPushPlanesC, canPushPlanesB, canPushPlanesA, canPushPlanesS, pushedDontBuyedPlanesC, pushedDontBuyedPlanesB, pushedDontBuyedPlanesA, pushedDontBuyedPlanesS, out needClearPushedCategory);
                break;
            default:
                code = GetPushPlane(canPushPlanesC, canPushPlanesB, canPushPlanesA, canPushPlanesS, pushedDontBuyedPlanesC, pushedDontBuyedPlanesB, pushedDontBuyedPlanesA, pushedDontBuyedPlanesS, out needClearPushedCategory);
                break;
        }

        // An empty result means no category had a candidate; the stored push plane is left as it
        // is and only the flag changes.
        if (string.IsNullOrEmpty(code))
        {
            allPushPlanePurchased = true;//全部买完了
        }
        else
        {
            allPushPlanePurchased = false;
            FreshPushPlane(code, DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(code), needClearPushedCategory);
        }
    }

    /// <summary>
    /// Returns the first candidate not yet pushed. If every candidate was pushed, it returns the
    /// first one and sets needClearPushedCategory, which is sent as "1". Example: candidates [p1,
    /// p2] with pushed [p1] give p2; with pushed [p1, p2] they give p1 and true. Null or empty
    /// candidates give an empty string.
    /// </summary>
    string CalcCurCategoryPushPlane(List<string> canPushList,
    List<string> pushedList,
    out bool needClearPushedCategory)
    {
        needClearPushedCategory = false;
        string code = string.Empty;
        if (null != canPushList && canPushList.Count > 0)
        {
            if (null != pushedList && pushedList.Count > 0)
            {
                // Except keeps candidate order and drops duplicates, so diff[0] is the earliest
                // unpushed candidate.
                var diff = canPushList.Except(pushedList).ToList();
                if (diff.Count > 0)
                {
                    code = diff[0];
                }
                else
                {
                    code = canPushList[0];
                    needClearPushedCategory = true;
                }
            }
            else
            {
                code = canPushList[0];
            }
        }
        return code;
    }

    /// <summary>
    /// Stops at the first non-empty code. The out flag ends up from the call that produced that
    /// code, because each call on an empty category resets it to false.
    /// </summary>
    string GetPushPlane(List<string> canPushCate1,
    List<string> canPushCate2,
    List<string> canPushCate3,
    List<string> canPushCate4,
    List<string> pushedCate1,
    List<string> pushedCate2,
    List<string> pushedCate3,
    List<string> pushedCate4,
    out bool needClearPushedCategory)
    {
        needClearPushedCategory = false;
        string code = string.Empty;
        code = CalcCurCategoryPushPlane(canPushCate1, pushedCate1, out needClearPushedCategory);
        if (string.IsNullOrEmpty(code))
        {
            code = CalcCurCategoryPushPlane(canPushCate2, pushedCate2, out needClearPushedCategory);
        }
        if (string.IsNullOrEmpty(code))
        {
            code = CalcCurCategoryPushPlane(canPushCate3, pushedCate3, out needClearPushedCategory);
        }
        if (string.IsNullOrEmpty(code))
        {
            code = CalcCurCategoryPushPlane(canPushCate4, pushedCate4, out needClearPushedCategory);
        }
        return code;
    }

    /// <summary>
    /// Sends the code, its category name and the clear flag as "1" or "0"; a call made while a
    /// request is pending is dropped, not queued.
    /// </summary>
    private void FreshPushPlane(string planecode,
                                PlaneCategory category,
                                bool needClearPushedCategory)
    {
        if (!isFreshing)
        {
            string needClear = needClearPushedCategory ? "1" : "0";
            isFreshing = true;
            Client.inst.RequestWithoutMask("FreshPushPlane", planecode, category.ToString(), needClear);
        }
    }

    private void FreshPushPlaneSuc()
    {
        isFreshing = false;
    }

    /// <summary>
    /// Opens the purchase popup for the current push plane with pushTag normal; an empty code is
    /// passed as it is.
    /// </summary>
    public void PurchasePushPlane()
    {
        PageData param = PageData.Hash(
           "planeCode", pushPlaneCode,
           "pushTag", "normal");
        PageController.inst.ShowPopPage("PushPlanePurchasePage", param);
    }
}
