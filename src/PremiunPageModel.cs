/*
 * Page-level data model for the premium list. It exposes the owned-part entries and close actions
 * that hide the page, through the page field set in PremiumPageLogic.Awake, and then call
 * GeneralMsgDialog.Hide(1).
 */
using EZData;
using UnityEngine;

public class PremiunPageModel : CommonModel
{
  public PremiumPageLogic page;
  private readonly Collection<UIOwnPrototypeModuleItem> _privateOwnParts = new Collection<UIOwnPrototypeModuleItem>(false);

  public Collection<UIOwnPrototypeModuleItem> OwnParts
  {
    get
    {
      return this._privateOwnParts;
    }
  }

  public void ClickBack()
  {
    this.ClosePage();
  }

  public void ClickClose()
  {
    this.ClosePage();
  }

  public void OnTapBackground()
  {
    GeneralMsgDialog.Hide(1);
  }

  private void ClosePage()
  {
    this.page.Hide();
    GeneralMsgDialog.Hide(1);
  }
}
