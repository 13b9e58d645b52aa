/// <summary>
/// Sends the checked input as a world chat message, then clears it.
/// </summary>
public class GlobalChatModel : ChatModel {
    public override void SendMsg() {
        MonoSingleton<AVChatManager>.inst.SendWorldMessage(CheckContent(InputMsg));
        InputMsg = string.Empty;
    }
}
