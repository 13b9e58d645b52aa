/*
 * Base class for Photon behaviours: it forwards Awake to the abstract MyAwake and wraps RPC
 * sending. Each send method returns without sending when a BeforeGameInfo exists and is not in PvP
 * mode, or when photonView is null.
 */
using UnityEngine;
using MyDebug;

public abstract class NetMonoBehaviour : Photon.MonoBehaviour {

    void Awake()
    {
        MyAwake();
    }

    // 初始化等
    protected abstract void MyAwake();

    #region message framework

    /// <summary>
    /// 信息发送
    /// </summary>
    /// <param name="methodName">本消息名称</param>
    /// <param name="param">参数</param>
    public void SendMessageToAllPeersReliably(string methodName, params object[] param) {
        // If no BeforeGameInfo exists at all, the message is still sent.
        if (MonoSingleton<BeforeGameInfo>.Exist() && 
            !(MonoSingleton<BeforeGameInfo>.inst.PvpMode))
            return;
        if (photonView != null)
        {
            photonView.RPC(methodName, PhotonTargets.Others, param);
        }
    }

    /// <summary>
    /// 信息发送
    /// </summary>
    /// <param name="methodName">本消息名称</param>
    /// <param name="param">参数</param>
    public void SendMessageToPeers(PhotonPlayer target, string methodName, object param) {
        if (MonoSingleton<BeforeGameInfo>.Exist() && 
            !(MonoSingleton<BeforeGameInfo>.inst.PvpMode))
            return;
        if (photonView != null)
        {
            // param is sent as its string form, so it must not be null.
            photonView.RPC(methodName, target, param.ToString());
        }
    }

    public void SendMessageToPeers(string id, string methodName, object param) {
        if (MonoSingleton<BeforeGameInfo>.Exist() && 
            !(MonoSingleton<BeforeGameInfo>.inst.PvpMode))
            return;
        int idNum;
        if (photonView != null) {
            // An id of "0" targets the master client, any other number targets the player found by
            // that id, and text that does not parse sends nothing.
            if(int.TryParse(id, out idNum)) {
                if(idNum == 0) {
                    photonView.RPC(methodName, PhotonNetwork.masterClient, param.ToString());
                } else {
                    photonView.RPC(methodName, PhotonPlayer.Find(idNum), param.ToString());
                }
            }
        }
    }

    #endregion message framework
}
