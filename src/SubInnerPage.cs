/*
 * A page nested inside a SubPage. ShowSubInner stores the data, runs OnCreate only once, marks the
 * page shown and calls OnBringIn.
 */
using UnityEngine;

/// <summary>
/// 子界面内部的界面
/// </summary>
public abstract class SubInnerPage : BasePage
{
	public string subInnerPageName;

	[HideInInspector]
	public SubPage subPage;

    public string SubPageName => subPage.subPageName;

    private void Init(PageData data) {
        if(!this.inited) {
			this.OnCreate (data);
			this.inited = true;
		}
    }

	//在某种前置条件具备的时候调用
	public void ShowSubInner(PageData data) {
		this.data = data;
		this.Init(data);
		this.shown = true;
		this.OnBringIn(data);
    }

    public void HideSubInner(PageData data) {
		//子界面已经初始化和显示了
		if(this.inited && this.shown) {
            this.OnDismiss(data);
		}
	}

    public override void OnBringIn(PageData data)
    {
    }
}
