/*
 * Drives the premium list page. It keeps one PremiumModelItem per displayed premium and one entry
 * per owned P1–P6 cost type, and it refreshes remaining times every second while enabled. Awake
 * binds a PremiunPageModel that points back to this page. OnBringIn and each "UserProfileUpdate"
 * message rebuild the content through InitPage, while RefreshLeftTime only rewrites the time
 * fields on rows that already exist. Finishing the bring-in marks the premium page as checked,
 * which clears the marker set by PremiumIconAniMainPage. The listener and the repeating timer are
 * added in OnEnable and removed in OnDisable.
 */
using EZData;
using UnityEngine;

public class PremiumPageLogic : BasePage
{
  private PremiunPageModel rootDataModel;
  public UIGrid grid;

  private void Awake()
  {
    this.rootDataModel = new PremiunPageModel();
    // The model's ClosePage hides this page through this reference.
    this.rootDataModel.page = this;
    this.View.SetContext(this.rootDataModel);
  }

  private void OnEnable()
  {
    this.AddListener();
    // The timer starts at once and repeats each second. OnDisable cancels it, so timers do not
    // pile up across enable cycles.
    this.InvokeRepeating("RefreshLeftTime", 0.0f, 1f);
  }

  private void OnDisable()
  {
    this.RemoveListener();
    this.CancelInvoke("RefreshLeftTime");
  }

  public override void OnCreate(PageData data)
  {
  }

  public override void OnBringIn(PageData data)
  {
    this.InitPage();
  }

  public override void OnFinishBringIn(PageData param)
  {
    base.OnFinishBringIn(param);
    MonoSingleton<LocalUserProfileManager>.inst.CheckedPremiumPage = true;
  }

  private void InitPage()
  {
    this.rootDataModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Boost");
    this.rootDataModel.Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Boost_Msg");
    this.RefreshOwnParts();
    int itemIndex = 0;
    foreach (PremiumType displayPremium in DataMgrSingleton<PremiumDataMgr>.Inst.displayPremiums)
    {
      Premium premium = DataMgrSingleton<PremiumDataMgr>.Inst.GetPremium(displayPremium);
      PremiumModelItem premiumModelItem;
      // Rows are matched to displayPremiums by position and reused, so bound widgets keep their
      // items. Missing rows are appended.
      if (this.rootDataModel.Table.Count >= itemIndex + 1)
      {
        premiumModelItem = (PremiumModelItem) this.rootDataModel.Table.GetItem(itemIndex);
      }
      else
      {
        premiumModelItem = new PremiumModelItem();
        this.rootDataModel.Table.Add(premiumModelItem);
      }
      ++itemIndex;
      float timeLeft = PremiumRecordMgr.Inst.GetTimeLeft(premium.type);
      premiumModelItem.PremiumData = premium;
      premiumModelItem.PremiumId = premium.id;
      premiumModelItem.Title = LocalizeUtils.GetPremiumName(premium.type);
      premiumModelItem.ItemName = LocalizeUtils.GetPremiumName(premium.type);
      premiumModelItem.ItemSpriteName = UIDataUtils.GetPremiumSprite_Small(premium.id);
      for (int index = 0; index < premium.price.Count; ++index)
      {
        PremiumCostModel premiumCostModel = (PremiumCostModel) null;
        if (premiumModelItem.PriceList.Count > index)
        {
          premiumCostModel = premiumModelItem.PriceList.GetItem(index);
        }
        else
        {
          premiumCostModel = new PremiumCostModel();
          premiumModelItem.PriceList.Add(premiumCostModel);
        }
        premiumCostModel.CostIcon = UIDataUtils.GetCostSmallSprite(premium.price[index].CostType);
        premiumCostModel.CostValue = premium.price[index].CostValue;
        premiumCostModel.CostScale = Vector3.one;
        bool isEnough = CostHelper.IsMoneyEnough(premium.price[index], false);
        premiumCostModel.CostValueColor = isEnough ? Color.white : UIDataUtils.RED_TXT_COLOR;
      }
      premiumModelItem.PurchaseTime = string.Empty;
      premiumModelItem.TimeLeft = TimeFormatter.FormatTime(timeLeft, TimeFormatter.TimeUnitType.t1);
      // RefreshLeftTime compares against this stored flag to detect when a premium expires.
      premiumModelItem.HasTime = (double) timeLeft > 0.0;
      premiumModelItem.Desc = PremiumModelItem.GetDesc(premium);
    }
    // Asks the grid to lay out its children again, since rows may have been added.
    this.grid.repositionNow = true;
  }

  private void RefreshLeftTime()
  {
    int itemIndex = 0;
    foreach (PremiumType displayPremium in DataMgrSingleton<PremiumDataMgr>.Inst.displayPremiums)
    {
      Premium premium = DataMgrSingleton<PremiumDataMgr>.Inst.GetPremium(displayPremium);
      PremiumModelItem premiumModelItem = (PremiumModelItem) null;
      // Rows that InitPage has not created yet are skipped here, not added.
      if (this.rootDataModel.Table.Count >= itemIndex + 1)
        premiumModelItem = (PremiumModelItem) this.rootDataModel.Table.GetItem(itemIndex);
      ++itemIndex;
      if (premiumModelItem != null)
      {
        float timeLeft = PremiumRecordMgr.Inst.GetTimeLeft(premium.type);
        premiumModelItem.TimeLeft = TimeFormatter.FormatTime(PremiumRecordMgr.Inst.GetTimeLeft(premium.type), TimeFormatter.TimeUnitType.t1);
        // The previous flag is kept so that each expiry is broadcast once. A row going from time
        // left to zero sends "PremiumUpdate"; on later ticks HasTime is already false, so nothing
        // more is sent.
        bool hasTime = premiumModelItem.HasTime;
        premiumModelItem.HasTime = (double) timeLeft > 0.0;
        if (hasTime && !premiumModelItem.HasTime)
          Messenger.Broadcast("PremiumUpdate");
      }
    }
  }

  private void RefreshOwnParts()
  {
    // Only types with a positive owned value get an entry, packed in order. For example, owning
    // only P2 and P5 fills entries 0 and 1, and the loop below removes any entries beyond those
    // left from an earlier call.
    CostType[] costTypeArray = new CostType[6]{ CostType.P1, CostType.P2, CostType.P3, CostType.P4, CostType.P5, CostType.P6 };
    int ownPartCount = 0;
    for (int index = 0; index < costTypeArray.Length; ++index)
    {
      int ownVal = CostHelper.GetOwnVal(costTypeArray[index]);
      if (ownVal > 0)
      {
        UIOwnPrototypeModuleItem prototypeModuleItem = (UIOwnPrototypeModuleItem) null;
        if (this.rootDataModel.OwnParts.Count > ownPartCount)
        {
          prototypeModuleItem = this.rootDataModel.OwnParts.GetItem(ownPartCount);
        }
        else
        {
          prototypeModuleItem = new UIOwnPrototypeModuleItem();
          this.rootDataModel.OwnParts.Add(prototypeModuleItem);
        }
        prototypeModuleItem.CostIcon = UIDataUtils.GetCostSmallSprite(costTypeArray[index]);
        prototypeModuleItem.CostValue = ownVal;
        prototypeModuleItem.CostScale = Vector3.one;
        prototypeModuleItem.CostValueColor = Color.white;
        prototypeModuleItem.PMType = costTypeArray[index];
        ++ownPartCount;
      }
    }
    while (ownPartCount < this.rootDataModel.OwnParts.Count)
      this.rootDataModel.OwnParts.Remove(ownPartCount);
  }

  private void AddListener()
  {
    Messenger.AddListener("UserProfileUpdate", new Callback(this.OnUserProfileUpdated));
  }

  private void RemoveListener()
  {
    // A new delegate for the same method and target compares equal, so this removes the one added
    // in AddListener.
    Messenger.RemoveListener("UserProfileUpdate", new Callback(this.OnUserProfileUpdated));
  }

  private void OnUserProfileUpdated()
  {
    this.InitPage();
    MyDebug.Debug.Log((object) "OnUserProfileUpdated");
  }
}
