/*
 * Base for chat pages: subclasses fill the list in MakeMessageList and send input in OnSubmit. A
 * rebuild happens on enable, or on a new message while the page is active. It only raises a flag,
 * and the next OnUpdate call repositions the UITable and pulls the scroll view back within bounds
 * once. Message items are pooled in msgItems and fetched by index.
 */
using System.Collections.Generic;
using UnityEngine;

// 聊天子界面基类: 显示时和有新消息时重建消息列表, 复用消息条目; 点消息弹出玩家操作
public abstract class ChatPage : ItemListPage
{
    public UITable table;
    public GameObject chatItemPrefab;
    public List<UIChatMsgItem> msgItems = new List<UIChatMsgItem>();
    public Color chatItemBKGColor = Color.white;
    public Vector3 leftPosition;
    public Vector3 rightPosition;
    public int maxShowMsgCount = 50;

    protected int textMsgCount;
    /// <summary>
    /// Set by UpdatePage and cleared by OnUpdate, so layout runs once after a rebuild instead of
    /// inside it.
    /// </summary>
    private bool repositionNow;

    public abstract void OnSubmit();

    public abstract void MakeMessageList();

    public override void OnCreate(PageData data)
    {
    }

    public override void OnEnable()
    {
        base.OnEnable();
        UpdatePage();
    }

    protected void UpdateMsg(int newMsgCount, bool forceRefresh)
    {
        // While the page is hidden nothing is rebuilt; OnEnable rebuilds when it shows again.
        if (gameObject.activeInHierarchy)
        {
            UpdatePage();
        }
    }

    protected void UpdatePage()
    {
        MakeMessageList();
        repositionNow = true;
    }

    protected void OnUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            // Repositioning must come before RestrictWithinBounds so the bounds reflect the new
            // layout.
            table.Reposition();
            scrollView.RestrictWithinBounds(true);
        }
    }

    protected T GetChatMsgItem<T>(int index) where T : UIChatMsgItem
    {
        // Reuses and reactivates the pooled item. Callers should ask for indexes in order, because
        // a new item is always appended at the end of msgItems whatever index was asked. A pooled
        // item of another type makes the cast throw.
        if (index < msgItems.Count)
        {
            NGUITools.SetActive(msgItems[index].gameObject, true);
            return (T)msgItems[index];
        }
        GameObject go = (GameObject)Instantiate(chatItemPrefab);
        go.transform.parent = table.transform;
        go.transform.localScale = Vector3.one;
        T item = go.GetComponent<T>();
        msgItems.Add(item);
        return item;
    }
}
