/*
 * Page that holds the task list table. It sets a localized title once. It re-lays the table out
 * when brought in, and whenever a "TaskCollectionUIRefresh" message arrives while the page is
 * enabled.
 */
using System.Collections;
using EZData;

public class TaskCollectionPage : BasePage
{
	public UITable contentTable;
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	public EZData.Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	private bool isFirstBringin = true;

	public override void OnCreate(PageData data){
		Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DailyTaskTitle");
	}

	public override void OnBringIn(PageData param)
	{
		base.OnBringIn(param);
		OnRefreshTaskCollectionUI();
	}

	public void ClickClose(){
		Hide();
	}

	void OnEnable()
	{
		Messenger.AddListener("TaskCollectionUIRefresh", OnRefreshTaskCollectionUI);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("TaskCollectionUIRefresh", OnRefreshTaskCollectionUI);
	}

	void OnRefreshTaskCollectionUI()
	{
		if (contentTable != null)
		{
			// repositionNow makes the UITable rearrange its children on its next update rather
			// than immediately.
			contentTable.repositionNow = true;
		}

		if (isFirstBringin)
		{
			isFirstBringin = false;
		}
	}

	IEnumerator HandleOddMargin()
	{
		// Waiting for the end of the frame lets layout settle before the scroll view is pulled
		// back inside its bounds, and true makes that happen without animation.
		yield return Yielders.EndOfFrame;
		var sv = GetComponentInChildren<UIScrollView>();
		if (sv != null)
		{
			sv.RestrictWithinBounds(true);
		}
	}
}
