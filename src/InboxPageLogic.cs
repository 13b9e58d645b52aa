/*
 * Refreshes an inbox page by filling a UITable with rows: festival gift rows whose time window
 * contains the current server time, then an optional weapon-discount row, then one row per visible
 * inbox message. Rows come from two pooled lists and are reused by position. New ones are
 * instantiated only when a pool runs short, and the leftover ones are deactivated. The refresh
 * runs as a coroutine, started when the page is brought in or when the "UpdateInbox" message
 * fires, and only while the object is active in the hierarchy. After filling the rows it waits one
 * frame, then repositions the table and springs the scroll view back to its origin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using XLua;
using DG.Tweening;
using MyDebug;
using Debug = MyDebug.Debug;

public class InboxPageLogic : SubPage
{
    /// <summary>
    /// 邮件排序
    /// </summary>
    public UITable inboxTable;
    public GameObject inboxPrefab;

    /// <summary>
    /// 节日相关
    /// </summary>
    public GameObject festivalPrefab;

    public UIScrollView scrollView;

    /// <summary>
    /// Pool shared by the weapon-discount row and the message rows; one index runs across both, so
    /// when the discount row is shown it takes slot 0.
    /// </summary>
    public List<InboxItem> inboxItems = new List<InboxItem>();

    public List<FestivalItem> festivalItems = new List<FestivalItem>();

    private void Awake()
    {
        // Subscribed here and unsubscribed in OnDestroy, so the Messenger keeps no callback to a
        // destroyed page.
        Messenger.AddListener("UpdateInbox", UpdatePage);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("UpdateInbox", UpdatePage);
    }


    public override void OnCreate(PageData data)
    {

    }

    public override void OnBringIn(PageData data)
    {
        //服务器基于性能的考虑，只给客户端发送了限定条数的消息
        //尽管如此，理论上，第二次打开邮箱之前，  服务器可能已经给我们推送新邮件，这时候
        //就等于我们用过期的信息来更新邮箱，不过因为没有购买商品，信息和（购买后的）信息
        //是一致的，不会出现纰漏，除非另一个玩家购买商品之类的。不过这个比较极端了。就不做处理了。
        //打开Inbox的时候，更新邮件
        UpdatePage();
    }

    void UpdatePage()
    {
        // StartCoroutine needs an active object; an inactive page skips this refresh and is
        // rebuilt on its next OnBringIn.
        if (gameObject.activeInHierarchy)
            StartCoroutine(Make());
    }

    IEnumerator Make()
    {

        if (gameObject.activeInHierarchy)
        {
            #region Festival
            int index = 0;
            List<FestivalGiftDataMgr.FestivalGiftCfgItem> tmpItems = DataMgrSingleton<FestivalGiftDataMgr>.Inst.AvailableFestivalGiftData();
            for (int i = 0; i < tmpItems.Count; i++)
            {
                FestivalGiftDataMgr.FestivalGiftCfgItem item = tmpItems[i];
                // Festival rows use ServerTimeAtServerTimeZoom, while messages use ServerTime.
                // Both ends of the window count as visible, so a gift whose startTime equals the
                // current time is shown.
                if (item.endTime < TimeManager.inst.ServerTimeAtServerTimeZoom || item.startTime > TimeManager.inst.ServerTimeAtServerTimeZoom)
                {
                    continue;
                }
                FestivalItem fItem = null;
                if (festivalItems.Count > index)
                {
                    fItem = festivalItems[index];
                    NGUITools.SetActive(fItem.gameObject, true);
                }
                else
                {
                    GameObject obj = (GameObject)Instantiate(festivalPrefab);
                    obj.transform.position = Vector3.up * 5000;
                    obj.transform.parent = inboxTable.transform;
                    obj.transform.localScale = Vector3.one;
                    fItem = obj.GetComponent<FestivalItem>();
                    festivalItems.Add(fItem);
                }
                fItem.Init(item);
                ++index;
            }
            // Hides pooled festival rows not used in this pass; for example, with 5 pooled rows
            // and 3 shown, indices 3 and 4 are deactivated.
            while (index < festivalItems.Count)
            {
                NGUITools.SetActive(festivalItems[index].gameObject, false);
                ++index;
            }
            #endregion

            // Set when any message is marked read, so the inbox is saved once after the loop
            // rather than once per message.
            bool updateSaveInbox = false;
            index = 0;
            // The index restarts at 0 and is passed by ref: if a discount row is built it takes
            // slot 0 and the messages start at 1.
            TryDisplayWeaponOnSaleMsg(ref index);

            List<Inbox> inboxs = InboxManager.inst.allInboxs;
            for (int i = 0; i < inboxs.Count; i++)
            {
                Inbox item = inboxs[i];

                if (item.expireAt < TimeManager.inst.ServerTime || item.startAt > TimeManager.inst.ServerTime)
                {
                    continue;
                }

                // 不显示已领取奖励的内容（活动奖励和邮件）（第一次收取奖励之后，不会让玩家再次打开箱子收取了）
                if (item.reward != null && item.reward.received)
                {
                    continue;
                }

                // 打开邮箱,收取活动奖励，礼包，礼券都会自动显示为已读(除了一些随时更新的邮件不自动已读)
                if (item.type != InboxType.Maintain && item.type != InboxType.Reward && item.receiveStatus == InboxReceiveStatus.Unread)
                {
                    item.receiveStatus = InboxReceiveStatus.Read;
                    InboxManager.inst.DecreaseUnreadCount();
                    updateSaveInbox = true;
                }

                InboxItem temp = null;
                if (inboxItems.Count > index)
                {
                    temp = inboxItems[index];
                    NGUITools.SetActive(temp.gameObject, true);
                }
                else
                {
                    GameObject obj = (GameObject)Instantiate(inboxPrefab);
                    obj.transform.position = Vector3.up * 5000;
                    obj.transform.parent = inboxTable.transform;
                    obj.transform.localScale = Vector3.one;
                    temp = obj.GetComponent<InboxItem>();
                    inboxItems.Add(temp);
                }

                temp.Init(item);
                ++index;
            }

            while (index < inboxItems.Count)
            {
                NGUITools.SetActive(inboxItems[index].gameObject, false);
                ++index;
            }

            if (updateSaveInbox)
            {
                InboxManager.inst.SaveInbox();
            }
            // Waits one frame so the rows activated and initialised in this pass are in place
            // before the table repositions them.
            yield return null;
            inboxTable.repositionNow = true;
            // Springs the scroll view back to the origin with strength 13.
            SpringPanel.Begin(scrollView.gameObject, Vector3.zero, 13);
        }
    }

    //特殊处理武器折扣信息
    //如果服务器有武器折扣的记录，需要显示在邮件列表里面
    private void TryDisplayWeaponOnSaleMsg(ref int inboxIndex)
    {
        //如果没有折扣武器，不需要显示
        if (!Singleton<WeaponDiscountRecordMgr>.inst.HasDiscountWeapon())
        {
            return;
        }

        WeaponDiscountInfo discountMissile = Singleton<WeaponDiscountRecordMgr>.inst.GetDiscountMissile();
        WeaponDiscountInfo discountCannon = Singleton<WeaponDiscountRecordMgr>.inst.GetDiscountCannon();

        // Both a missile and a cannon discount are required; if either is null, no row is shown
        // even though HasDiscountWeapon returned true.
        if (discountMissile == null || discountCannon == null)
        {
            return;
        }

        //根据折扣类型生成折扣信息
        string weaponOnSaleMsg = string.Empty;
        if (discountMissile.discountType == WeaponDiscountType.t1)
        {
            if (discountMissile.display == discountCannon.display)
            {
                // For type t1 the percentage is 1 minus the display value: a display of 0.8 gives
                // RoundToInt(20) = "20%". Message _3 is used for a shared rate and _2 for two
                // different rates. Other types pass the raw display values to message _1.
                weaponOnSaleMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WeaponOnSaleMsg_3", LocalizeUtils.GetWeaponName(discountMissile.weaponCode), LocalizeUtils.GetWeaponName(discountCannon.weaponCode), Mathf.RoundToInt((1 - discountMissile.display) * 100) + "%");
            }
            else
            {
                weaponOnSaleMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WeaponOnSaleMsg_2", LocalizeUtils.GetWeaponName(discountMissile.weaponCode), Mathf.RoundToInt((1 - discountMissile.display) * 100) + "%", LocalizeUtils.GetWeaponName(discountCannon.weaponCode), Mathf.RoundToInt((1 - discountCannon.display) * 100) + "%");
            }
        }
        else
        {
            weaponOnSaleMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WeaponOnSaleMsg_1", LocalizeUtils.GetWeaponName(discountMissile.weaponCode), discountMissile.display, LocalizeUtils.GetWeaponName(discountCannon.weaponCode), discountCannon.display);
        }

        //生成临时Inbox，用来存储武器折扣消息
        Dictionary<string, object> param = new Dictionary<string, object>();
        // A temporary Inbox with id and uid 0, built only for display. It is not handed to
        // InboxManager here, so the read-marking loop in Make never touches it.
        param["id"] = 0;
        param["uid"] = 0;
        param["type"] = InboxType.Weapon_Onsale;
        param["receiveStatus"] = InboxReceiveStatus.Unread;
        param["title"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WeaponOnSale");
        param["message"] = weaponOnSaleMsg;

        Inbox ibItem = new Inbox(param);
        //可以复用代码，用来显示武器折扣
        InboxItem temp = null;
        if (inboxItems.Count > inboxIndex)
        {
            temp = inboxItems[inboxIndex];
            NGUITools.SetActive(temp.gameObject, true);
        }
        else
        {
            GameObject obj = (GameObject)Instantiate(inboxPrefab);
            obj.transform.position = Vector3.up * 5000;
            obj.transform.parent = inboxTable.transform;
            obj.transform.localScale = Vector3.one;
            temp = obj.GetComponent<InboxItem>();
            inboxItems.Add(temp);
        }

        temp.Init(ibItem);

        // Advances the shared index so the message rows follow this one.
        ++inboxIndex;

        //显示过一次，客户端做个标记
        MonoSingleton<LocalUserProfileManager>.inst.CheckedWeaponOnSaleMsg = true;
    }
}
