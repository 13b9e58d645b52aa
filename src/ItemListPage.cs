/*
 * Base for scrolling list pages whose items open popups: broadcast messages received while the
 * page is enabled show either a chat popup, which is created on first use, or a team popup placed
 * at the tapped position. Showing a popup at the spot where it is already open closes it instead.
 * After the page is brought in, or when its spring panel stops, the scroll panel is marked dirty
 * at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ItemListPage : SubPage {
    public UIScrollView scrollView;
    public ChatPopupButtonsPage chatPopupButtonsPage;
    public TeamPopupButtonsPage teamPopupButtonsPage;
    public UIGrid grid;
    public SpringPanel springPanel;
    public ListItemContent listItemContent;

    protected void ShowChatPopupButtonPanel(Vector3 pos, int id, int teamId, ServerRegion region, string title, bool isRequest) {
        // Runs before any use of chatPopupButtonsPage, because it may still be null here.
        CreatePopup(transform.parent);
        // Zeroing z places the anchor in the UI plane and makes the distance check below compare
        // only x and y.
        pos.z = 0;
        // A squared distance under 0.0001 means the anchors are within 0.01 units, so a second tap
        // on the same item closes the open popup.
        if(chatPopupButtonsPage.PopupButtonVisible && (chatPopupButtonsPage.anchor.position - pos).sqrMagnitude < 0.0001f)
        {
            chatPopupButtonsPage.HidePopupPage();
            return;
        }
        chatPopupButtonsPage.scrollView = scrollView;
        chatPopupButtonsPage.anchor.position = pos;
        chatPopupButtonsPage.Init(id, teamId, region, title, isRequest, pageName, subPageName);
    }

    void CreatePopup(Transform parent) {
        if (chatPopupButtonsPage != null)
            return;
        // The popup is created once under the given parent; its local transform is reset so it
        // takes on the parent's space, and its depth is set against the parent's panel.
        GameObject popup = MonoSingleton<PageController>.inst.CreatePopupObject("PlayerTeamItemPopup");
        popup.transform.parent = parent;
        popup.transform.localPosition = Vector3.zero;
        popup.transform.localRotation = Quaternion.identity;
        popup.transform.localScale = Vector3.one;
        chatPopupButtonsPage = popup.GetComponent<ChatPopupButtonsPage>();
        chatPopupButtonsPage.depthController.parent = parent.GetComponent<UIPanel>();
        chatPopupButtonsPage.depthController.SetDepth();
    }

    protected void ShowPopupButtonPanel(Vector3 pos, int id, int teamId, ServerRegion region)
    {
        // Unlike the chat popup, this one is never created here, so with no assigned page the
        // request does nothing.
        if(teamPopupButtonsPage != null)
        {
            pos.z = 0;
            if (teamPopupButtonsPage.PopupButtonVisible && (teamPopupButtonsPage.anchor.position - pos).sqrMagnitude < 0.0001f)
            {
                teamPopupButtonsPage.HidePopupPage();
                return;
            }
            teamPopupButtonsPage.scrollView = scrollView;
            teamPopupButtonsPage.anchor.position = pos;
            teamPopupButtonsPage.Init(id, teamId, region, pageName, subPageName);
        }
    }
    
    public virtual void OnEnable()
    {
        // Each listener added here must be removed in OnDisable with the same handler, or disabled
        // pages would keep receiving popup requests.
        Messenger<Vector3, int, int, ServerRegion, string, bool>.AddListener("ShowChatPopupButtonPanel", this.ShowChatPopupButtonPanel);
        Messenger<Vector3, int, int, ServerRegion>.AddListener("ShowPopupButtonPanel", this.ShowPopupButtonPanel);

        if (springPanel != null)
        {
            springPanel.onFinished = (SpringPanel.OnFinished)Delegate.Combine(springPanel.onFinished, new SpringPanel.OnFinished(this.OnSpringPanelFinished));
        }
    }

    public virtual void OnDisable() {
             
        Messenger<Vector3, int, int, ServerRegion, string, bool>.RemoveListener("ShowChatPopupButtonPanel", this.ShowChatPopupButtonPanel);
        Messenger<Vector3, int, int, ServerRegion>.RemoveListener("ShowPopupButtonPanel", this.ShowPopupButtonPanel);
        if (springPanel != null) {
            // Removing a new delegate works because delegates for the same target and method
            // compare equal.
            springPanel.onFinished = (SpringPanel.OnFinished)Delegate.Remove(springPanel.onFinished, new SpringPanel.OnFinished(this.OnSpringPanelFinished));
        }
    }

    public virtual void OnSpringPanelFinished(SpringPanelDirection direction) {
        // Coroutines can't be started on an inactive object, hence the check.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(RefershPanel());
        }
    }

    public override void OnFinishBringIn(PageData param) {
        base.OnFinishBringIn(param);
        if (gameObject.activeInHierarchy) {
            StartCoroutine(RefershPanel());
        }
    }

    protected IEnumerator RefershPanel() {
        // Waiting until the end of the frame lets the frame's layout changes finish before the
        // panel is marked dirty.
        yield return Yielders.EndOfFrame;
        if (scrollView != null) {
            scrollView.panel.SetDirty();
        }
    }
}
