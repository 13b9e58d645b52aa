/// <summary>
/// Base view model for a chat input box: subclasses implement SendMsg and pass InputMsg through
/// CheckContent, which returns either the text to send or an empty string.
/// </summary>
public abstract class ChatModel : EZData.Context {
    private readonly EZData.Property<string> _privateInputMsgProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateChatEnableProperty = new EZData.Property<bool>();
    public abstract void SendMsg();
    protected string CheckContent(string content) {
        if (content != null && content.StartsWith("Debug://")) {
            Debugger.ProcessDebug(content);
            return string.Empty;
        }
        // Reads the chat manager's flag, not this model's ChatEnable property; when it is off the
        // result is empty.
        if (MonoSingleton<AVChatManager>.inst.ChatEnable) {
            content = InputFilter.Filter(content, 500, ignoreEnter: false);
            return content;
        }
        return string.Empty;
    }
    public EZData.Property<string> InputMsgProperty {
        get {
            return _privateInputMsgProperty;
        }
    }
    public string InputMsg {
        get {
            return InputMsgProperty.GetValue();
        }
        set {
            InputMsgProperty.SetValue(value);
        }
    }
    public EZData.Property<bool> ChatEnableProperty {
        get {
            return _privateChatEnableProperty;
        }
    }
    public bool ChatEnable {
        get {
            return ChatEnableProperty.GetValue();
        }
        set {
            ChatEnableProperty.SetValue(value);
        }
    }
}
