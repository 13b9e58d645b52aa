/*
 * Stub helper: UserId stays empty, both callback methods report false with a fixed message
 * synchronously, and disconnecting and posting a score do nothing.
 */
using System;

// Facebook: 此平台不可用, 连接与发布都回报失败
public class FBHelper
{
    public readonly string UserId = string.Empty;

    public void ConnectFB(Action<bool, string> callback)
    {
        callback(false, "Facebook is not available");
    }

    public void DisconnectFB()
    {
    }

    public void PostScore(int score)
    {
    }

    public void PostImage(byte[] image, string message, Action<bool, string> callback)
    {
        callback(false, "Facebook is not available");
    }
}
