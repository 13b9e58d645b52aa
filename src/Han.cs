/*
 * Shows one plane model at a time on the hangar stand and lets the player browse owned or
 * purchasable planes. Start loads the seen-unlock list from local storage, builds the per-category
 * display lists and loads the current plane; swipes, category changes and dot clicks then route
 * through LoadPlane. LoadPlane replaces the previous instance, configures it for display, updates
 * the camera, shadow and current category, broadcasts ChangePlane and records newly seen unlocked
 * planes. showPlanes is the concatenation of the per-category lists in CategoryAndPlanes, and
 * RefreshShowPlaneNames rebuilds both together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using EZData;
using MiniJSON;
using UnityEngine;

public class Han : MonoSingleton<Han>
{
    public UIPlaneCloseUpCamera closeUpCamera;
    public Transform stand;
    public FingerRect fingerRect;

    public ShadowManager shadowManager;

    /// <summary>
    /// Plane codes already shown after being unlocked; persisted as a JSON array under
    /// SeenUnlockPlanes.
    /// </summary>
    private List<string> seenUnlockPlanes = new List<string>();

    private PlaneCategory currentCategory;
    private Dictionary<PlaneCategory, List<string>> CategoryAndPlanes = new Dictionary<PlaneCategory, List<string>>();
    /// <summary>
    /// Flat browse order for swipes: each category's sorted list appended in enum order.
    /// </summary>
    private List<string> showPlanes = new List<string>();
    public string currentPlaneName;
    private GameObject lastShowPlane;

    /// <summary>
    /// Static, so the rotate mode is shared by every instance and outlives any single one.
    /// </summary>
    private static bool autoRotate = true;

    public static bool AutoRotate
    {
        get { return autoRotate; }
    }

    /// <summary>
    /// Listeners are added on enable and removed on disable, so a disabled hangar does not react to
    /// swipes or messages.
    /// </summary>
    private void OnEnable()
    {
        AddListener();
    }

    private void OnDisable()
    {
        RemoveListener();
    }
    
    private void Start()
    {
        LoadSeenUnlockPlane();
        RefreshShowPlaneNames();

        LoadPlane(Singleton<PlaneRecordMgr>.inst.CurrentPlane);
    }

    private void Update()
    {
        
    }

    private void AddListener()
    {
        ExtFingerGestures.OnSwipeEvt += OnSwip;
        Messenger<PlaneCategory>.AddListener("ChangeCategory", OnChangeCategory);
        Messenger<int>.AddListener("ClickDotToChangePlane", OnClickDotToChangePlane);
    }

    private void RemoveListener()
    {
        ExtFingerGestures.OnSwipeEvt -= OnSwip;
        Messenger<PlaneCategory>.RemoveListener("ChangeCategory", OnChangeCategory);
        Messenger<int>.RemoveListener("ClickDotToChangePlane", OnClickDotToChangePlane);
    }

    private void OnChangeCategory(PlaneCategory category)
    {
        currentCategory = category;
        // An empty category passes string.Empty, which LoadPlane ignores, so the previously shown
        // plane stays.
        LoadPlane(CategoryAndPlanes[currentCategory].Count > 0 ? CategoryAndPlanes[currentCategory][0] : string.Empty);
    }

    private void OnClickDotToChangePlane(int index)
    {
        var temp = CategoryAndPlanes[currentCategory];
        // The dot index is 1-based: dot 1 maps to element 0, and clicking the dot of the plane
        // already shown does nothing.
        if (temp.IndexOf(currentPlaneName) != index - 1)
        {
            LoadPlane(temp[index - 1]);
        }
    }

    private void OnSwip(SwipeGesture gesture)
    {
        // Swipes are ignored during the tutorial, away from the main page or in close-up view.
        if (TutorialMgr.Inst.IsWork || !PageController.inst.IsMainPageActive || CameraCloseUp.inst.IsCloseUp)
        {
            return;
        }

        if (UICamera.mainCamera == null)
        {
            return;
        }

        if (gesture.Direction == FingerGestures.SwipeDirection.Up ||
            gesture.Direction == FingerGestures.SwipeDirection.Down)
        {
            return;
        }

        // Only horizontal swipes with a velocity of 200 or more, starting inside fingerRect after
        // conversion to world space, switch planes.
        if (gesture.Velocity >= 200)
        {
            var temp = UICamera.mainCamera.ScreenToWorldPoint(gesture.StartPosition);
            if (fingerRect.Contain(temp))
            {
                if (gesture.SubHorizDirection == FingerGestures.SwipeDirection.Right)
                {
                    // Swiping right steps back with wraparound: at index 0, idx becomes -1 and
                    // then Count-1. If the current plane is not listed, IndexOf gives -1, so idx
                    // is -2 and also wraps to the last plane.
                    var idx = showPlanes.IndexOf(currentPlaneName) - 1;
                    idx = idx < 0 ? showPlanes.Count - 1 : idx;
                    LoadPlane(showPlanes[idx]);
                    PlaySwitchClip();
                }
                else if (gesture.SubHorizDirection == FingerGestures.SwipeDirection.Left)
                {
                    // Swiping left steps forward; past the last index it wraps to 0, and an
                    // unlisted current plane (IndexOf -1) also lands on 0.
                    var idx = showPlanes.IndexOf(currentPlaneName) + 1;
                    idx = idx > showPlanes.Count - 1 ? 0 : idx;
                    LoadPlane(showPlanes[idx]);
                    PlaySwitchClip();
                }
            }
        }
    }

    private void LoadSeenUnlockPlane()
    {
        seenUnlockPlanes.Clear();
        var json = LocalUserProfileManager.inst.GetString("SeenUnlockPlanes", string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            // Entries are kept only while they are still valid planes, so codes dropped from the
            // plane data fall out of the list.
            var list = Json.Deserialize(json) as List<object>;
            if (list != null)
            {
                foreach (var item in list)
                {
                    var code = item.ToString();
                    if (PlaneEtcInfoMgr.Inst.IsValidPlane(code))
                    {
                        seenUnlockPlanes.Add(code);
                    }
                }
            }
        }
    }

    public List<string> GetSeenUnlockPlanes()
    {
        return seenUnlockPlanes;
    }

    public static void SortPlaneDisplayOrder(List<string> needDisplayPlanes)
    {
        // Sorts ascending by CalcSortWeight, so lower weights are displayed first.
        needDisplayPlanes.Sort((x, y) =>
        {
            var a = CalcSortWeight(x);
            var b = CalcSortWeight(y);
            return a - b;
        });
    }

    /// <summary>
    /// The weight is Ord plus 20000 per category value, lowered by 10000 and by the owned index for
    /// push-limited planes. Example: Ord 5 in category 2 gives 40005; if the plane is push-limited
    /// with owned index 3, it becomes 30002. Unknown planes weigh 0.
    /// </summary>
    public static int CalcSortWeight(string planeCode)
    {
        var info = PlaneEtcInfoMgr.Inst.GetPlaneEtcInfo(planeCode);
        if (info == null)
        {
            return 0;
        }

        var weight = info.Ord;

        weight += (int) info.Category * 20000;

        if (info.AvailableLimt == PlaneAvailableLimit.push)
        {
            weight -= 10000;
            weight -= Singleton<PlaneRecordMgr>.inst.GetOwnedPlaneIdx(planeCode);
        }

        return weight;
    }

    public static void SwitchAutoRotate()
    {
        autoRotate = !autoRotate;
        Messenger.Broadcast("HangarSwitchRotateMode");
    }

    public void FocusPlane(string planeCode)
    {
        // The lists are rebuilt first, so a plane absent from the browse list becomes reachable by
        // swipe once it qualifies.
        if (!showPlanes.Contains(planeCode))
        {
            RefreshShowPlaneNames();
        }
        
        LoadPlane(planeCode);
    }

    private void RefreshShowPlaneNames()
    {
        showPlanes.Clear();
        CategoryAndPlanes.Clear();
        var owned = Singleton<PlaneRecordMgr>.inst.GetOwnedPlanes();
        foreach (PlaneCategory category in Enum.GetValues(typeof(PlaneCategory)))
        {
            // Only non-negative category values get a list.
            if (category >= 0)
            {
                var allPlanes = PlaneEtcInfoMgr.Inst.GetPlaneList(category);
                var display = new List<string>();
                foreach (var plane in allPlanes)
                {
                    var info = PlaneEtcInfoMgr.Inst.GetPlaneEtcInfo(plane);
                    // Closed planes are skipped; open ones are shown if owned, or if they are not
                    // push-limited.
                    if (!info.IsOpen)
                        continue;

                    if (owned.Contains(plane))
                    {
                        display.Add(plane);
                    }
                    else if (info.AvailableLimt != PlaneAvailableLimit.push)
                    {
                        display.Add(plane);
                    }
                }

                SortPlaneDisplayOrder(display);
                showPlanes.AddRange(display);
                CategoryAndPlanes.Add(category, display);
            }
        }
    }

    public List<string> GetDisplayPlanes(PlaneCategory planeCategory)
    {
        List<string> list = null;
        CategoryAndPlanes.TryGetValue(planeCategory, out list);
        if (list == null)
        {
            list = new List<string>();
        }

        return list;
    }

    /// <summary>
    /// Intermediate pivot between the stand and the plane: LoadPlane rotates the pivot per plane
    /// and keeps the plane's own rotation at identity.
    /// </summary>
    private Transform planePivotTrans;

    //获得一个机型中转挂载点
    private Transform PlanePivotTrans
    {
        get
        {
            if (planePivotTrans == null)
            {
                planePivotTrans = new GameObject("planePivotTrans").transform;
                planePivotTrans.parent = stand;
                planePivotTrans.localPosition = Vector3.zero;
                planePivotTrans.localScale = Vector3.one;
            }

            return planePivotTrans;
        }
    }

    public void LoadPlane(string planeCode)
    {
        // Empty codes and the plane already shown are ignored, so repeated loads do not
        // instantiate the model again.
        if (!string.IsNullOrEmpty(planeCode) && planeCode != currentPlaneName)
        {
            if (lastShowPlane != null)
            {
                Destroy(lastShowPlane);
            }

            var planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(planeCode);
            var modelPath = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(planeName);
            var copy = Instantiate(ResourcePool.inst.LoadPlaneObject(modelPath)) as GameObject;
            var mat = copy.GetComponentInChildren<PlaneMaterialLoader>();
            mat.Load(planeName);
            // Every component except PlaneComponentInHan is disabled so in-flight behaviour does
            // not run in the hangar; visibility controllers are also set invisible.
            var comps = copy.GetComponentsInChildren<MonoBehaviour>();
            foreach (var comp in comps)
            {
                if (!(comp is PlaneComponentInHan))
                {
                    comp.enabled = false;
                }

                if (comp is PlaneComponentVisibleController)
                {
                    var temp = comp as PlaneComponentVisibleController;
                    temp.Visible = false;
                }
            }

            copy.name = planeCode;
            copy.transform.parent = PlanePivotTrans;
           
            var scale = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneDisplayScale(planeCode);
            copy.transform.localScale = Vector3.one * scale;
            PlanePivotTrans.localEulerAngles =
                DataMgrSingleton<PlaneCodeMgr>.Inst.GetGetPlaneDisplayRotation_3DHangar(planeCode);
            copy.transform.localRotation = Quaternion.identity;

            copy.transform.localPosition =
                DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneDisplayPosition_3DHangar(planeCode);

            AppearanceControl.EquipEngineInMenu(planeCode, copy.transform);

            // currentPlaneName is set before the ChangePlane broadcast, so its listeners see the
            // new plane.
            currentPlaneName = planeCode;

            closeUpCamera.SetFocusPlane(copy);
            CameraCloseUp.inst.focusPlane = copy;

            var missileInMenu = copy.AddComponent<ChangeMissileInMenu>();
            var podInMenu = copy.AddComponent<ChangePodInMenu>();

            missileInMenu.Init(planeCode);
            podInMenu.Init(planeCode);

            // The new-plane flag is checked before ShowPlane is called for this code.
            if (LocalUserProfileManager.inst.IsNewUnlockPlane(planeCode))
            {
                SGData.Put("newPlaneFlag", true, SGData.DataScope.Scene);
            }

            LocalUserProfileManager.inst.ShowPlane(planeCode);

            var planeCategory = PlaneEtcInfoMgr.Inst.GetPlaneCategory(planeCode);
            if (planeCategory != currentCategory)
            {
                currentCategory = planeCategory;
            }

            if (shadowManager != null)
            {
                shadowManager.UpdateShadow(planeCode, copy.transform);
            }

            Messenger<string>.Broadcast("ChangePlane", currentPlaneName);

            // Each unlocked plane is recorded once, and the whole list is rewritten to local
            // storage on every addition.
            if (DataMgrSingleton<PlaneEtcInfoMgr>.Inst.IsPlaneUnlocked(planeCode) && !seenUnlockPlanes.Contains(planeCode))
            {
                seenUnlockPlanes.Add(planeCode);
                LocalUserProfileManager.inst.SetString("SeenUnlockPlanes", Json.Serialize(seenUnlockPlanes));
            }

            lastShowPlane = copy;
        }
    }

    private void PlaySwitchClip()
    {
        UnitsAudioHelper.PlayeUIClip("SwitchFocusPlane");
    }

    public void SetVisibility(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }

    public override void Release()
    {
    }
}
