/*
 * Cycles a small status icon through the premiums that currently have time left, and flags when
 * premiums are visible but the premium page has not yet been checked. Awake binds a
 * PremiumIconAniModel to the view and finds the child tween. OnEnable shows an icon and sets
 * IsPremiumVisible; only when premiums are visible does it start UpdatePerSecond, once per second.
 * Each call to PremiumIconAni advances to the next active icon and restarts the tween.
 */
using System.Collections.Generic;
using UnityEngine;

public class PremiumIconAniMainPage : CommonPage
{
  private UISimplePlayTween playTween;
  private PremiumIconAniModel premiumIconAniModel;
  private List<string> showIcons;
  /// <summary>
  /// Index of the icon shown last. A value of -1 makes the next call start from the first icon.
  /// </summary>
  private int lastidx;

  public PremiumIconAniMainPage()
  {
    this.showIcons = new List<string>();
    this.lastidx = -1;
  }

  private void Awake()
  {
    this.premiumIconAniModel = new PremiumIconAniModel();
    this.View.SetContext(this.premiumIconAniModel);
    this.playTween = ((Component) this.transform).GetComponentInChildren<UISimplePlayTween>();
  }

  private void Start()
  {
  }

  private void OnEnable()
  {
    this.PremiumIconAni();
    this.premiumIconAniModel.IsPremiumVisible = MapBuildingRecordMgr.Inst.IsCapturedPMResourceBase();
    if (!this.premiumIconAniModel.IsPremiumVisible)
      return;
    this.InvokeRepeating("UpdatePerSecond", 0.0f, 1f);
  }

  private void UpdatePerSecond()
  {
    // This turns false once PremiumPageLogic.OnFinishBringIn sets CheckedPremiumPage.
    this.premiumIconAniModel.IsNewUnlockPremium = this.premiumIconAniModel.IsPremiumVisible && !MonoSingleton<LocalUserProfileManager>.inst.CheckedPremiumPage;
  }

  public override void InitPage()
  {
  }

  public void PremiumIconAni()
  {
    this.showIcons.Clear();
    bool flag = false;
    for (int index = 0; index < DataMgrSingleton<PremiumDataMgr>.Inst.displayPremiums.Length; ++index)
    {
      PremiumType displayPremium = DataMgrSingleton<PremiumDataMgr>.Inst.displayPremiums[index];
      Premium premium = DataMgrSingleton<PremiumDataMgr>.Inst.GetPremium(displayPremium);
      string premiumSpriteSmall = UIDataUtils.GetPremiumSprite_Small(premium.id);
      if ((double) PremiumRecordMgr.Inst.GetTimeLeft(premium.type) > 0.0)
      {
        flag = true;
        this.showIcons.Add(premiumSpriteSmall);
      }
    }
    if (flag)
    {
      // Wraps around the list. With 3 icons and lastidx 2, it resets to -1 and the loop picks
      // index 0. It also resets when the list has shrunk to lastidx or below.
      if (this.lastidx >= this.showIcons.Count - 1)
        this.lastidx = -1;
      for (int index = 0; index < this.showIcons.Count; ++index)
      {
        if (index > this.lastidx)
        {
          this.lastidx = index;
          this.premiumIconAniModel.Icon = this.showIcons[this.lastidx];
          this.premiumIconAniModel.IconScale = Vector3.one;
          break;
        }
      }
      this.playTween.ResetToBeginning();
      this.playTween.Play();
    }
    else
    {
      this.playTween.ResetToBeginning();
      this.premiumIconAniModel.Icon = "Right_Icon_Props";
      this.premiumIconAniModel.IconScale = Vector3.one;
      // When no premium is active, the fallback icon is shown and the check runs again in 2
      // seconds.
      this.Invoke("PremiumIconAni", 2f);
    }
  }
}
