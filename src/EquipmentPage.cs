/*
 * Main equipment lab page, whose create, install and repository sections each keep their state in
 * a sub-model of one EquipmentPageModel bound to the view. Message listeners are added in Awake
 * and removed in OnDestroy, so most server-result messages trigger a model refresh even while the
 * page is hidden. While the page is shown, it refreshes the active equipment every second and
 * hides the Han object; both are undone on dismiss. On the first bring-in where resources suffice
 * to craft something, Focus scrolls the create list to the first craftable type.
 */
using System.Collections;
using UnityEngine;

public class EquipmentPage : BasePage
{
	private EquipmentPageModel model;

	/// <summary>
	/// Set once Focus is started, so the automatic scroll happens at most once per page instance.
	/// </summary>
	private bool triedFocus = false;

	public UIScrollView createPageRootScrollView;
	public UIScrollView installPageRootScrollView;

	private void Awake()
	{
		model = new EquipmentPageModel();
		model.Cre = new EquipmentPageModel_Create();
		model.Rep = new EquipmentPageModel_Repository();
		model.Ins = new EquipmentPageModel_Install();
		model.pageLogic = this;

		View.SetContext(model);

		// These stay registered for the object's whole lifetime, unlike "LoadRecord_RawMat", which
		// is only heard while the component is enabled.
		AddListener();
	}

	private void OnEnable()
	{
		Messenger.AddListener("LoadRecord_RawMat", OnLoadRecord_RawMat);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("LoadRecord_RawMat", OnLoadRecord_RawMat);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Runs only on resume (pauseStatus false) and sends the model back through ClickBack.
		if (pauseStatus == false)
		{
			model.ClickBack();
		}
	}

	public override void OnCreate(PageData data)
	{
		model.Button1Label = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Create");
		model.Button2Label = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Install");
		model.Button3Label = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Repository");
		model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Lab");
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
		RemoveListener();
	}

	[ContextMenu("刷新")]
	public void Refresh()
	{
		model.Refresh();
	}

	public override void OnBringIn(PageData data)
	{
		// Runs before Refresh, so the refresh sees the currently selected plane.
		model.Ins.SelectCurrentPlane();
		Refresh();
	}

	public override void OnFinishBringIn(PageData param)
	{
		base.OnFinishBringIn(param);

		if (!triedFocus)
		{
			// A quick check first; Focus checks again after its wait and picks the exact type.
			EquipmentType type = EquipRecordMgr.Inst.EnoughResToCreateEquipment();
			if (type != EquipmentType.none)
			{
				triedFocus = true;
				StartCoroutine("Focus");
			}
		}

		// Starts the once-a-second active-equipment refresh, which OnDismiss cancels.
		OnStartRereshCurrentAciveEquipment();

		MonoSingleton<Han>.inst.SetVisibility(false);
	}

	public override void OnDismiss(PageData param)
	{
		base.OnDismiss(param);

		OnCancelRereshCurrentAciveEquipment();

		MonoSingleton<Han>.inst.SetVisibility(true);

		model.NotifyIconTween();

		// Asks the server object to flush when the page is dismissed.
		MonoSingleton<Server>.inst.Flush();
	}

	private void RefreshActiveEquipment()
	{
		if (model.Ins != null)
		{
			model.Ins.RereshCurrentAciveEquipment();
		}
	}

	private IEnumerator Focus()
	{
        // 比较奇怪的bug，如果出新功能，但功能存根还没有创建，就直接切换页签可能会触发消息。
        // 所以这里至少等10帧，服务器那边应该已经生成新功能的记录了。
		for (int i = 0; i < 10; i++) yield return Yielders.EndOfFrame;
		// Together with the loop above, this waits for eleven end-of-frame points before checking.
		yield return Yielders.EndOfFrame;

		// The result may differ from the check in OnFinishBringIn because frames have passed.
		EquipmentType type = EquipRecordMgr.Inst.EnoughResToCreateEquipment();
		if (type == EquipmentType.none)
		{
			yield break;
		}

		// types and itemIndice are parallel: a craftable type at position i scrolls to the grid
		// child named i, so enough for armor but not engine gives "Grid/1".
		EquipmentType[] types = new EquipmentType[]
			{
				EquipmentType.engine,
				EquipmentType.armor,
				EquipmentType.radar,
				EquipmentType.crane,
			};
		string[] itemIndice = new string[] { "0", "1", "2", "3" };

		Transform itemToRestrict = null;
		for (int i = 0; i < types.Length; i++)
		{
			EquipmentType enoughType = types[i];
			bool enough = EquipRecordMgr.Inst.IsEnoughResToCreateEquipment(enoughType);
			if (enough)
			{
				string itemIdx = itemIndice[i];
				// Transform.Find returns null when no child has that name, and then nothing is
				// scrolled.
				itemToRestrict = createPageRootScrollView.transform.Find("Grid/" + itemIdx);
				break;
			}
		}

		if (itemToRestrict != null)
		{
			NguiUtilsExtend.RestrictWithinView_Scroll(createPageRootScrollView, itemToRestrict, true, true);
		}

		yield break;
	}

	public void InitInstallPagePos()
	{
		StartCoroutine("_InitInstallPagePos");
	}

	private IEnumerator _InitInstallPagePos()
	{
		// Waits two end-of-frame points before reanchoring, then scrolls the install root back to
		// its start with SetDragAmount(0, 0, true).
		for (int i = 0; i < 2; i++) yield return Yielders.EndOfFrame;

		if (installPageRootScrollView != null)
		{
			installPageRootScrollView.panel.ResetAnchors();
			installPageRootScrollView.panel.UpdateAnchors();
			installPageRootScrollView.SetDragAmount(0, 0, true);

			// GetComponentsInChildren also returns the root's own UIScrollView, so its panel is
			// updated a second time along with every nested one.
			var scrollViews = installPageRootScrollView.GetComponentsInChildren<UIScrollView>();
			for (int i = 0; i < scrollViews.Length; i++)
			{
				scrollViews[i].panel.UpdateAnchors();
			}
		}
	}

	#region 消息处理

	// 增加消息监听
	private void AddListener()
	{
		Messenger.AddListener("ReclaimEquipmentSuccess", OnReclaimEquipmentSuccess);
		Messenger<string>.AddListener("CreateEquipmentSuccess", OnCreateEquipmentSuccess);
		Messenger.AddListener("InstallEquipmentSuccess", OnInstallEquipmentSuccess);
		Messenger.AddListener("QuickSwitchToRepository", OnQuickSwitchToRepository);
		Messenger.AddListener("StrengthenEquipmentSuccess", OnStrengthenEquipmentSuccess);
		Messenger.AddListener("UninstallEquipmentSuccess", OnUninstallEquipmentSuccess);
		Messenger.AddListener("MarketPurchaseSuccess", OnMarketPurchaseSuccess);
	}

	// 删除消息监听
	private void RemoveListener()
	{
		Messenger.RemoveListener("ReclaimEquipmentSuccess", OnReclaimEquipmentSuccess);
		Messenger<string>.RemoveListener("CreateEquipmentSuccess", OnCreateEquipmentSuccess);
		Messenger.RemoveListener("InstallEquipmentSuccess", OnInstallEquipmentSuccess);
		Messenger.RemoveListener("QuickSwitchToRepository", OnQuickSwitchToRepository);
		Messenger.RemoveListener("StrengthenEquipmentSuccess", OnStrengthenEquipmentSuccess);
		Messenger.RemoveListener("UninstallEquipmentSuccess", OnUninstallEquipmentSuccess);
		Messenger.RemoveListener("MarketPurchaseSuccess", OnMarketPurchaseSuccess);
	}

	// 回收装备
	private void OnReclaimEquipmentSuccess()
	{
		Refresh();
	}

	// 制造装备
	private void OnCreateEquipmentSuccess(string equipIdx)
	{
		Refresh();
	}

	// 装备安装成功
	private void OnInstallEquipmentSuccess()
	{
		Refresh();
	}

	// 没有库存空间了，快速跳转到库存页
	private void OnQuickSwitchToRepository()
	{
		// Button 3 is the one labelled Repository in OnCreate.
		model.ClickButton3();
	}

	// 强化
	private void OnStrengthenEquipmentSuccess()
	{
		// Strengthening refreshes only the active equipment and owned parts instead of the whole
		// model.
		RefreshActiveEquipment();
		model.Cre.RefreshOwnParts();
	}

	// 卸载装备成功
	private void OnUninstallEquipmentSuccess()
	{
		Refresh();
	}

	private void OnStartRereshCurrentAciveEquipment()
	{
		// Cancelling first stops repeated bring-ins from stacking timers; the first refresh comes
		// after 1 s, then one every second.
		CancelInvoke("RefreshActiveEquipment");
		InvokeRepeating("RefreshActiveEquipment", 1, 1);
	}

	private void OnCancelRereshCurrentAciveEquipment()
	{
		CancelInvoke("RefreshActiveEquipment");
	}

	// Update资源信息成功
	private void OnLoadRecord_RawMat()
	{
		model.Cre.RefreshOwnParts();
	}

	// 购买成功消息
	private void OnMarketPurchaseSuccess()
	{
		Refresh();
	}

	#endregion 消息处理
}
