/*
 * Shows a ten-row table of rank brackets with their PVP and com BP values. OnCreate fills the
 * localized title and subtitle properties, and Start fills the rows. Rows are found by child path
 * and must exist as Item1 to Item10 under BigPop/ScrollView/Grid.
 */
using UnityEngine;

using EZData;


public class LeagueBpIntroPage : BasePage
{	
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateSubTitleProperty = new Property<string>();

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }
    public Property<string> SubTitleProperty { get { return _privateSubTitleProperty; } }
    public string SubTitle
    {
        get { return SubTitleProperty.GetValue(); }
        set { SubTitleProperty.SetValue(value); }
    }

    private void Start()
    {
        Refresh();
    }

    public override void OnCreate(PageData param)
	{
		Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LeagueBpIntroTitle");
		SubTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("RankTitle");
    }


    public void ClickClose()
	{
		Hide();
	}

	private void Refresh()
	{
        Color evenColor = RankPageLogic.evenColor;
        Color oddColor = RankPageLogic.oddColor;
        for (var i=1;i<=10;i++)
        {
            var item = transform.Find("BigPop/ScrollView/Grid/Item" + i);
            // Each row covers two ranks. For i = 3, pos is 5, the label key is "Rank_5/6", and
            // values come from the config item for rank 5.
            var pos = i * 2 - 1;
            item.Find("Name").GetComponent<UILabel>().text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Rank_" + pos + "/" + (pos + 1));
            // Only the lower rank of each pair is looked up, so its BP values stand for both
            // ranks.
            var itemData = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(pos);
            item.Find("Label_Pvp").GetComponent<UILabel>().text = itemData.pvpBp.ToString();
            item.Find("Label_Com").GetComponent<UILabel>().text = itemData.comBp.ToString();
           
            // Odd rows get oddColor and even rows get evenColor, the same colors RankPageLogic
            // uses.
            item.Find("BKG").GetComponent<UISprite>().color = i % 2 != 0 ? oddColor : evenColor;
        }
    }

}
