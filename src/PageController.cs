/*
 * A singleton that shows and hides UI pages by name. It caches each page's BasePage component in
 * pageMap, and when no active GameObject of that name exists it instantiates a prefab under the
 * GUI camera. Base pages replace one another at depth 0 by default, and the previous name is kept
 * for going back. Pop pages stack in steps of depthInterval above the highest depth below TopDepth
 * found in currentPages. Every show or hide goes through GetPage and then BasePage.Show or
 * BasePage.Hide, and the game-specific helpers at the end only wrap ShowPopPage with PageData
 * options.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using MyDebug;

/// <summary>
/// 界面管理的要点:
/// 1.基础界面(BasePage)
///     (1)depth=0
/// 2.弹出界面(PopPage)
///     (1)depth =10,20...
/// </summary>
public class PageController : MonoSingleton< PageController >
{
    /// <summary>
    /// Pages at TopDepth or higher are left out of NextDepth, DismissAllPopPage and ClickMaskPage,
    /// so pop pages never stack above them and those bulk hides never remove them.
    /// </summary>
    public const int TopDepth = 1000; // The Top Depth will cover mask. it is not affected by PopPage.
    public const int depthInterval = 10;    

    public string CurrentBasePage;
    public string LastBasePage;
    /// <summary>
    /// GetPage is the only place that adds entries and nothing here removes them, so a name keeps
    /// mapping to the first component found or created for it.
    /// </summary>
    private Dictionary< string, BasePage > pageMap = new Dictionary< string, BasePage >();

    public HashSet< BasePage > currentPages = new HashSet< BasePage >();

    //! 主界面是否在显示中（没有PopPage）
    public bool IsMainPageActive
    {
        get
        {
            if (HasPopPage)
            {
                return false;
            }
            else
            {
                return (CurrentBasePage == "MainPage");
            }
        }
    }

    //! 有没有展示牌局相关的界面（帖脸界面）
    public bool IsCloseUpPageActive
    {
        get
        {
            if (HasPopPage)
            {
                return false;
            }
            else
            {
                return (CurrentBasePage == "CloseUpPage");
            }
        }
    }

    //! 是否有PopPage在显示中
	public bool HasPopPage {
		get
        {
			foreach (var item in currentPages)
            {
                // Any depth above 0 counts, including TopDepth pages, but PromptMsgPage never
                // does. A page at depth 1000 therefore makes this true even though
                // DismissAllPopPage would not hide it.
                if (item.pageName != "PromptMsgPage" && item.depth > 0)
                {
					return true;
				}
			}
			return false;
		}
	}

    //! 界面回退（按back按键）
    [Obsolete("兼容BasePageModel中的方法,界面修改之后估计可以删除")]
    public void ClickBaseBack()
    {
        // ShowBasePage stores the current page in LastBasePage before switching, so calling this
        // twice toggles between the same two base pages.
        if (String.IsNullOrEmpty(LastBasePage))
        {
            return;
        }
        ShowBasePage(LastBasePage, null);
    }

    //! 消失全部PopPage。包括PromptMsgPage。
    public void DismissAllPopPage()
    {
        // Iterates over a snapshot so the loop stays valid if hiding a page changes currentPages.
        var pageArray = currentPages.ToArray();
        for (int i = 0; i < pageArray.Length; i++)
        {
            // Base pages (depth 0) and TopDepth pages are skipped. Unlike HasPopPage,
            // PromptMsgPage is included here.
            if (pageArray[i].depth > 0 && pageArray[i].depth < PageController.TopDepth)
            {
                this.HidePage(pageArray[i].pageName, null);
            }
        }
    }

    //! 显示一个界面
    private BasePage Show(string pageName, int depth, PageData data)
    {
        BasePage page = this.GetPage(pageName);
        page.Show(pageName, depth, data);
        return page;
    }

    //! 让一个界面消失
    private BasePage Hide(string pageName, PageData data)
    {
        // Passes createIfNot false, so hiding a page that was never loaded does nothing and
        // returns null.
        BasePage page = this.GetPage(pageName, false);
        if (page != null)
        {
            page.Hide(pageName, data);
        }
        return page;
    }

    //! 得到对象(GameObject)
    private BasePage GetPage(string pageName, bool createIfNot = true)
    {
        // An empty name never hits the cache; with creation enabled it still goes on to
        // FindOrCreateMenuGameObject.
        if (!String.IsNullOrEmpty(pageName) && pageMap.ContainsKey(pageName))
        {
            return pageMap[pageName];
        }
        if (createIfNot)
        {
            GameObject gameObject = FindOrCreateMenuGameObject(pageName);
            if (gameObject != null)
            {
                BasePage page = gameObject.GetComponent<BasePage>();
                if (page != null)
                {
                    // Cached under the requested name. CreateMenuGameObject also renames the
                    // instance to that name, so later lookups by name agree.
                    pageMap.Add(pageName, page);
                    return pageMap[pageName];
                }
            }
        }
        return null;
    }

    //! 当前Pop界面应该使用的depth.
    int NextDepth
    {
        get
        {
            // Example: pages at depths 0, 10, 20 and 1000 give a maximum of 20 below TopDepth, so
            // the result is 30. With no pop pages the result is 10.
            int tempDepth = 0;
            foreach (var var in currentPages)
            {
                if (var.depth > tempDepth && var.depth < TopDepth)
                {
                    tempDepth = var.depth;
                }
            }
            return tempDepth + depthInterval;
        }
    }

    //! 显示一个BasePage
    public void ShowBasePage(string pageName, PageData data = null)
    {
        // Re-showing the current base page is ignored. On the first call CurrentBasePage is empty,
        // and HidePage skips it.
        if (pageName == CurrentBasePage)
        {
            return;
        }

        HidePage(CurrentBasePage);

        if (data == null)
        {
            data = new PageData();
        }
        int depth = 0;
        // A "depth" entry in data overrides the default base depth of 0.
        if (data.ContainsKey("depth"))
        {
            depth = Convert.ToInt32(data["depth"]);
        }

        // LastBasePage must be updated before CurrentBasePage is overwritten, or the back target
        // would be lost.
        LastBasePage = CurrentBasePage;
        CurrentBasePage = pageName;

        this.Show(pageName, depth, data);
    }

    //! 弹出PopPage界面
    public GameObject ShowPopPage(string pageName, PageData data = null)
    {
        if (data == null)
        {
            data = new PageData();
        }
        // By default the new pop page goes one interval above the topmost pop page.
        int depth = this.NextDepth;

        // 这是为了:向同一个界面传不同参数
        bool keepDepthIfExist = true;
        if (data.ContainsKey("keepDepthIfExist"))
        {
            // Defaults to true: showing a page already in currentPages again reuses its depth
            // instead of stacking it higher. The cast requires a bool value.
            keepDepthIfExist = (bool)data["keepDepthIfExist"];
        }
        if (keepDepthIfExist)
        {
            foreach (var var in currentPages)
            {
                if (var.pageName == pageName)
                {
                    depth = var.depth;
                    break;
                }
            }
        }

        // An explicit "depth" entry wins over both NextDepth and the reused depth.
        if (data.ContainsKey("depth"))
        {
            depth = Convert.ToInt32(data["depth"]);
        }
        return this.Show(pageName, depth, data).gameObject;
    }

    //! 消失一个PopPage
    public void HidePage(string pageName, PageData data = null)
    {
        if (!String.IsNullOrEmpty(pageName))
        {
            if (data == null)
            {
                data = new PageData();
            }
            this.Hide(pageName, data);
        }
    }

    //! 消失最顶层界面
    [Obsolete("为了兼容之前的方法,通过查找最上层的PopPage(不包括depth>= TopDepth),然后让其消失,新界面可直接调用HidePage或者BasePage中的Hide方法")]
    public void ClickMaskPage()
    {
        if (this.currentPages.Count == 0)
        {
            return;
        }
        // Same scan as NextDepth. If only base or TopDepth pages are present, tempDepth stays 0
        // and nothing is hidden. Otherwise the first page found at the top depth is hidden.
        int tempDepth = 0;
        foreach (var var in this.currentPages)
        {
            if (var.depth > tempDepth && var.depth < TopDepth)
            {
                tempDepth = var.depth;
            }
        }
        if (tempDepth > 0)
        {
            foreach (var var in this.currentPages)
            {
                if (var.depth == tempDepth)
                {
                    this.HidePage(var.pageName);
                    break;
                }
            }
        }
    }

    //! 设置一个界面的depth
    public void SetPageDepth(string pageName, int depth)
    {
        // Only pages present in currentPages are affected; an unknown name is silently ignored.
        foreach (var var in this.currentPages)
        {
            if (var.pageName == pageName)
            {
                var.SetDepth(depth);
                break;
            }
        }
    }

    //! 得到一个界面的depth
    public int GetPageDepth(string pageName)
    {
        foreach (var var in currentPages)
        {
            if (var.pageName == pageName)
            {
                return var.depth;
            }
        }
        // -1 means the page is not in currentPages; a base page returns 0.
        return -1;
    }

    public void SetPageOptions(string pageName, PageData uiOptions)
    {
        foreach (var item in currentPages)
        {
            if (item.pageName == pageName)
            {
                item.SetUIOption(uiOptions);
                break;
            }

        }
    }

    //! 获取激活的界面
    public GameObject GetActivePage(string pageName)
    {
        foreach (var item in currentPages)
        {
            if (item != null && item.pageName == pageName)
            {
                return item.gameObject;
            }
        }
        return null;
    }

    //! 查找一个对象，找不到就创建一个
    private GameObject FindOrCreateMenuGameObject(string name)
    {
        // GameObject.Find only returns active objects, so an inactive page object that is not
        // cached leads to a new instance being created.
        GameObject menuGO = GameObject.Find(name);
        if (menuGO == null)
        {
            menuGO = this.CreateMenuGameObject(name);
        }
        return menuGO;
    }

    private string GetPrefabName(string name)
    {
        // These four names share one prefab, but the instance still gets the requested name, so
        // each name is cached separately.
        if (name == "TeamPage" || name == "ProfilePage" || name == "LeaderboardPage" || name == "SettingPage")
        {
            return "PopPage";
        }
        return name;
    }

    private GameObject CreateMenuGameObject(string name)
    {
        string prefabName = GetPrefabName(name);
        GameObject go = Instantiate(Resources.Load("Prefabs/MenuPrefabs_HD/" + prefabName)) as GameObject;
        if (go == null)
        {
            MyDebug.Debug.LogError(string.Format("{0} not exit in project", prefabName));
            return null;
        }
        // Reparented under the camera that renders the GUI layer. The scale is reset because
        // assigning transform.parent keeps the world scale.
        go.transform.parent = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).transform;
        go.transform.localScale = Vector3.one;
        go.name = name;
        return go;
    }

    //! 创建子界面
    public GameObject CreateSubGameObject(string name)
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/MenuPrefabs_HD/SubPage/" + name)) as GameObject;
        if (go == null)
        {
            MyDebug.Debug.LogError(string.Format("{0} not exit in project", name));
            return null;
        }
        return go;
    }

    //! 创建弹出页面
    public GameObject CreatePopupObject(string name)
    {
        GameObject po = Instantiate(Resources.Load("Prefabs/MenuPrefabs_HD/Popup/" + name)) as GameObject;
        if (po == null)
        {
            MyDebug.Debug.LogError(string.Format("{0} not exit in project", name));
            return null;
        }
        return po;
    }

	public override void Release()
	{

	}

    //! 展示暂停界面
    public void ShowPausePage(bool _show)
    {
        string pageName = "PausePage";
        if (_show)
        {
            // "alpha" is a UI key and is stored as a float; "block" is a bool, so PageData leaves
            // it unchanged.
            this.ShowPopPage(pageName, PageData.Hash("block", false, "alpha", 0.67f));
        }
        else
        {
            // Calls the private Hide directly, so page.Hide receives null data instead of the
            // empty PageData that HidePage would supply.
            if (IsPopPageActive(pageName))
                Hide(pageName, null);
        }
    }

    //! 指定界面是否已经展示
    public bool IsPopPageActive(string pageName)
    {
        foreach (var page in currentPages)
        {
            if (page.pageName == pageName)
                return true;
        }
        return false;
    }

    //! 展示校准界面
    public void ShowCalibratePage(bool _show)
    {
        string pageName = "CalibratePage";
        if (_show)
        {
            this.ShowPopPage(pageName, PageData.Hash("block", true, "alpha", 0.67f));
        }
        else
        {
            if (IsPopPageActive(pageName))
                Hide(pageName, null);
        }
    }

    //! 显示比赛结束界面
    public GameObject ShowPvpRewardPage()
    {
        return MonoSingleton<PageController>.inst.ShowPopPage("PVPGameOverPage", PageData.Hash("block", true, "alpha", 0.67f));
    }

    //! 显示排名结束界面
    public void ShowPvpScorePage(bool _show)
    {
        string pageName = "PVPScorePage";
        if (_show)
        {
            MonoSingleton<PageController>.inst.ShowPopPage(pageName, PageData.Hash("alpha", 0.67f));
        }
        else
        {
            if (IsPopPageActive(pageName))
                Hide(pageName, null);
        }
    }

    //! 显示重赛界面
    public void ShowPvpRematchPage()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("VersusPage", PageData.Hash("block", true, "alpha", 0.67f));
    }

    //! 开启或者关闭等待对手界面
    public void ShowWaitOpponentPage(bool bringIn)
    {
        string pageName = "WaitOpponentPage";
        // The "cicrle" key is passed as it stands; it is not a UI key, so no conversion applies.
        if (bringIn)
            this.ShowPopPage(pageName, PageData.Hash("cicrle", false, "block", true));
        else
        {
            if (IsPopPageActive(pageName))
                Hide(pageName, null);
        }
    }

    //! 关闭等待对手界面
    public void DisactiveWaitOpponentPage()
    {
        string pageName = "WaitOpponentPage";
        // Does not go through BasePage.Hide; it only deactivates the object, and GameObject.Find
        // finds it only while it is active.
        var page = GameObject.Find(pageName);
        if (page != null)
        {
            page.SetActive(false);
        }
    }
}
