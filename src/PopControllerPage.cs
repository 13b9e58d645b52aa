/*
 * Keeps the tab strip of the pop-up container in step with the page being shown. On each bring-in,
 * TabNames picks the sub-page names for the current pageName. Existing Tab contexts are reused in
 * order, new ones are appended, surplus ones are removed from the end, and the tab whose name
 * equals currentSubPageName is selected. Clicking a tab asks PageController to show the same page
 * with that sub-page. The back button runs the registered back action if there is one, otherwise
 * GoBack.
 */
using System;
using EZData;

// 弹出界面(PopPage)的容器: 各界面子界面的页签(标题由 LocalizeUtils.GetSubPageTitle 给出); 返回时先执行子界面登记的返回动作
public class PopControllerPage : BaseSingletonPage<PopControllerPage>
{
    public class Tab : Context
    {
        public string pageName;
        public string subPageName;

        private readonly Property<string> _privateTitleProperty = new Property<string>();
        public Property<string> TitleProperty
        {
            get { return _privateTitleProperty; }
        }
        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
        public Property<bool> SelectedProperty
        {
            get { return _privateSelectedProperty; }
        }
        public bool Selected
        {
            get { return SelectedProperty.GetValue(); }
            set { SelectedProperty.SetValue(value); }
        }

        /// <summary>
        /// Tab.Click reopens its page through PageController with the sub-page in PageData, and the
        /// next OnBringIn then rebuilds the tabs for it.
        /// </summary>
        public void Click()
        {
            MonoSingleton<PageController>.inst.ShowPopPage(pageName, PageData.Hash(PageData.SubPageKey, subPageName));
        }
    }

    private Action backAction;

    private readonly Collection<Tab> _privateTabs = new Collection<Tab>();
    public Collection<Tab> Tabs
    {
        get { return _privateTabs; }
    }

    // 由打开各界面的代码得出的子界面; 由子界面打开(带 FromPage)的不是页签
    string[] TabNames()
    {
        switch (pageName)
        {
            case "TeamPage":
                // The team tabs depend on membership at the moment of bring-in: three tabs when in
                // a team, two otherwise.
                return MonoSingleton<TeamManager>.inst.IsInTeam ? new[] { "Team", "SearchTeam", "TeamBounds" } : new[] { "EditTeam", "SearchTeam" };
            case "SettingPage":
                return new[] { "News", "More", "Setting" };
            case "ProfilePage":
                return new[] { "Profile", "Avatar" };
            case "LeaderboardPage":
                return new[] { "Season", "TopPlayers", "TeamLeaderboard" };
        }
        // Any other page gets no tabs, and the trim loop in OnBringIn then removes every existing
        // one.
        return new string[0];
    }

    /// <summary>
    /// Only one back action is held, so registering replaces any earlier one.
    /// </summary>
    public void RegisterBackAction(Action action)
    {
        backAction = action;
    }

    public void UnRegisterBackAction()
    {
        backAction = null;
    }

    public void ClickBack()
    {
        if (backAction != null)
        {
            backAction();
        }
        else
        {
            GoBack();
        }
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        base.OnBringIn(data);
        string[] names = TabNames();
        for (int i = 0; i < names.Length; i++)
        {
            // Example: moving from TeamPage while in a team (three tabs) to ProfilePage (two
            // names) reuses tabs 0 and 1, and the loop below then removes index 2.
            Tab tab = Tabs.GetItem(i);
            if (tab == null)
            {
                tab = new Tab();
                Tabs.Add(tab);
            }
            tab.pageName = pageName;
            tab.subPageName = names[i];
            tab.Title = LocalizeUtils.GetSubPageTitle(names[i]);
            tab.Selected = names[i] == currentSubPageName;
        }
        while (Tabs.Count > names.Length)
        {
            // Removing at index names.Length each time drops the first surplus tab until Count
            // equals names.Length.
            Tabs.Remove(names.Length);
        }
    }

    public override void OnDismiss(PageData data)
    {
        // Cleared before the base dismiss, so the next showing uses GoBack unless a sub-page
        // registers an action again.
        backAction = null;
        base.OnDismiss(data);
    }
}
