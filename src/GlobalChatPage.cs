// 世界聊天子界面: 世界频道的消息(屏蔽的玩家的不显示), 发送消息
public class GlobalChatPage : ChatPage
{
    /// <summary>
    /// Created in Awake and set as the view's context; OnSubmit sends through it, and Update copies
    /// ChatEnable into it every frame.
    /// </summary>
    private GlobalChatModel model;

    private void Awake()
    {
        model = new GlobalChatModel();
        View.SetContext(model);
        Messenger<int, bool>.AddListener("UpdateGlobalMsg", UpdateMsg);
    }

    private void OnDestroy()
    {
        // Pairs with the AddListener in Awake, using the same name, types and handler.
        Messenger<int, bool>.RemoveListener("UpdateGlobalMsg", UpdateMsg);
    }

    public override void OnSubmit()
    {
        model.SendMsg();
    }

    public override void MakeMessageList()
    {
        // index counts the items shown and picks the next pooled slot; a blocked sender uses no
        // slot. With maxShowMsgCount 3 and the second sender blocked, messages 1, 3 and 4 fill
        // slots 0 to 2.
        int index = 0;
        foreach (DisplayTextMsg message in AVChatMessageHandler.inst.DisplayGlobalTextMessages)
        {
            if (index >= maxShowMsgCount)
                break;
            // senderId is parsed as an int here, so an id that is not a number throws.
            if (ReportManager.inst.blockList.Contains(int.Parse(message.senderId)))
                continue;
            UIGlobalChatMsgItem item = GetChatMsgItem<UIGlobalChatMsgItem>(index);
            item.UpdateParams(message);
            item.teamId = message.teamId;
            item.InTeam = message.inTeam;
            item.TeamName = message.teamName;
            item.TeamAvatar = message.teamAvatar;
            item.BKGColor = chatItemBKGColor;
            bool mine = message.senderId == UserProfile.inst.id.ToString();
            item.BKGSprite = mine ? "Bar_Talk_Me" : "Bar_Talk_Other";
            item.LocalPosition = mine ? rightPosition : leftPosition;
            // Seven-digit names from 1000000 upward, so the text order of the names equals index
            // order.
            item.gameObject.name = (index + 1000000).ToString();
            index++;
        }
        textMsgCount = index;
        // Hides pooled items left over from an earlier, longer list.
        for (; index < msgItems.Count; index++)
        {
            NGUITools.SetActive(msgItems[index].gameObject, false);
        }
        AVChatMessageHandler.inst.ClearGlobalUnreadMessage();
    }

    private void Update()
    {
        OnUpdate();
        model.ChatEnable = AVChatManager.inst.ChatEnable;
    }
}
