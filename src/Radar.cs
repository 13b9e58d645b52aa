/*
 * Keeps a list of tracked units and one pooled ArrowBehaviour per unit, each pointing from the
 * player to that unit. Messenger events feed it: player init and destroy set or clear the player,
 * AI unit init adds a unit after the end of the frame (skipping cannon and missile batteries), and
 * AI destroy removes one. The static wrappers add and remove through the singleton. Each change
 * ends in ResetArrow, which hides every arrow, grows the pool if needed and reassigns arrows in
 * list order. Arrows are never despawned; surplus ones are kept hidden.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OtherPlayer {
    public GameObject player;                // other player
    public PlayerType playertype;            // other player type

    /// <summary>
    /// The instance ID is captured at construction, so entries can still be matched after the
    /// GameObject is destroyed.
    /// </summary>
    public int id;

    public OtherPlayer(GameObject go, PlayerType type) {
        player = go;
        playertype = type;
        id = go.GetInstanceID();
    }
}


/// <summary>
/// 用来作为大雷达的箭头数量管理
/// </summary>
public class Radar : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static wrappers do nothing while it is null.
    /// </summary>
    private static Radar _inst = null;  //实例
    public static Radar Inst {
        get { return _inst; }
    }

    public Transform RadarObj;                  //箭头的父物体
    public GameObject player;                   //玩家

    //箭头所需的参数
    private Vector3 arrowLocalPosition = new Vector3(0f, -50f, 0f);


    private List<OtherPlayer> otherPlayers = new List<OtherPlayer>(4);
    private List<ArrowBehaviour> arrows = new List<ArrowBehaviour>(10);


    public static void AddOtherUnitInRadar(GameObject gameObject, PlayerType playerType) {
        if (_inst != null) {
            _inst.AddOtherPlayerInRadar(gameObject, playerType);
        }
    }


    public static void RemoveOtherUnitInRadar(GameObject gameObject) {
        if (_inst != null) {
            _inst.RemoveOtherPlayerInRadar(gameObject);
        }
    }

	void Awake () {
        _inst = this;

        // Each listener added here is removed in OnDestroy with the same delegate.
        Messenger<GameObject>.AddListener("PlayerInit", PlayerInit);
        Messenger.AddListener("PlayerDestroy", PlayerDestroy);
        Messenger<UnitManager, PlayerType>.AddListener("AIUnitInit", OnAIUnitInit);
        Messenger<GameObject>.AddListener("AIDestroyForRadar", OnAIDestroyForRadar);
	}

    void OnDestroy() {
        Messenger<GameObject>.RemoveListener("PlayerInit", PlayerInit);
        Messenger.RemoveListener("PlayerDestroy", PlayerDestroy);
        Messenger<UnitManager, PlayerType>.RemoveListener("AIUnitInit", OnAIUnitInit);
        Messenger<GameObject>.RemoveListener("AIDestroyForRadar", OnAIDestroyForRadar);

        _inst = null;
    }

    /// <summary>
    /// 玩家初始化
    /// </summary>
    /// <param name="go"></param>
    void PlayerInit(GameObject go) {
        player = go;
        UpdateArrow();
    }

    void PlayerDestroy() {
        player = null;
        UpdateArrow();
    }

    /// <summary>
    /// 战机初始化
    /// </summary>
    /// <param name="unitManager"></param>
    /// <param name="playerType"></param>
    void OnAIUnitInit(UnitManager unitManager, PlayerType playerType) {
        StartCoroutine(DelayOnAIUnitInit(unitManager, playerType));
    }
    System.Collections.IEnumerator DelayOnAIUnitInit(UnitManager unitManager, PlayerType playerType) {
        // Waits for the end of the frame before reading unitAction; the checks after it cover a
        // unit destroyed in the meantime.
        yield return Yielders.EndOfFrame;

        if (unitManager != null && unitManager.gameObject != null && unitManager.unitAction != null) {
            var ignoreType = new SpecificType[] { SpecificType.CannonBattery, SpecificType.MissileBattery };
            bool ignore = false;
            foreach (var it in ignoreType) {
                if (it == unitManager.unitAction.specificType) {
                    ignore = true;
                    break;
                }
            }

            if (!ignore) {
                AddOtherPlayerInRadar(unitManager.gameObject, playerType);
            }
        }
    }


    void OnAIDestroyForRadar(GameObject go) {
        RemoveOtherPlayerInRadar(go);
    }


    /// <summary>
    /// 处理物体信息
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    void AddOtherPlayerInRadar(GameObject go, PlayerType type) {
        // Duplicates are detected by instance ID, so adding the same unit twice is ignored.
        bool contains = false;
        for (int i = 0; i < otherPlayers.Count; i++) {
            if (otherPlayers[i].id == go.GetInstanceID()) {
                contains = true;
                break;
            }
        }
        if (!contains) {
            OtherPlayer other = new OtherPlayer(go, type);
            otherPlayers.Add(other);
            UpdateArrow();
        }
    }

    void RemoveOtherPlayerInRadar(GameObject go) {
        for(int i = 0; i < otherPlayers.Count; i++) {
            // Removes at most one entry per call: whichever comes first in the list, the matching
            // ID or an entry whose GameObject has been destroyed.
            if (otherPlayers[i].id == go.GetInstanceID()) {
                otherPlayers.RemoveAt(i);
                break;
            }else if (otherPlayers[i].player == null) {
                otherPlayers.RemoveAt(i);
                break;
            }
        }

        // Runs even when nothing was removed.
        UpdateArrow();
    }


    /// <summary>
    /// 更新箭头的数量
    /// </summary>
    void UpdateArrow() {
        ResetArrow();
    }

    void CreateArrow(int value) {
        for (int i = 0; i < value; i++) {
            //在{0,0,0}的位置上创建箭头Prefab
            GameObject arrow = MonoSingleton<PoolManager>.inst.Spawn("ArrowRadarPool", Vector3.zero, Quaternion.identity);
            // The pooled arrow is parented under RadarObj and then placed at arrowLocalPosition.
            arrow.transform.parent = RadarObj;
            arrow.transform.localPosition = arrowLocalPosition;
            arrows.Add(arrow.GetComponent<ArrowBehaviour>());
        }

    }


    /// <summary>
    /// 更新箭头的数值和显示
    /// </summary>
    void ResetArrow() {
        HideAllArrow();     //重置

        // Without a player, all arrows stay hidden until PlayerInit calls back in.
        if (!player) return;
        

        // The pool only grows, to exactly as many arrows as there are tracked units.
        if (arrows.Count < otherPlayers.Count) {
            CreateArrow(otherPlayers.Count - arrows.Count);
        }
        int lastIndex = 0;
        for (int i = 0; i < otherPlayers.Count; i++) {    //经过HideAllArrow之后, 会全部隐藏物体, 可以直接通过上位的箭头直接设置
            // Arrow i always follows unit i, so after a removal the arrows shift to different
            // targets.
            arrows[i].setSrcAndTargetTF(ArrowType.RadarArrow, player.transform, otherPlayers[i].player.transform, otherPlayers[i].playertype.ToString());
            lastIndex = i;
        }

        //将后面的箭头隐藏掉

        {
            // The arrows after the last assigned one are cleared and hidden; with no units, arrow
            // 0 was already hidden by HideAllArrow.
            int i = lastIndex + 1;
            while (i < arrows.Count) {
                arrows[i].targetTF = null;
                arrows[i].Hide(true);
                i++;
            }
        }
    }


    /// <summary>
    /// 将所有的箭头都隐藏起来
    /// </summary>
    void HideAllArrow() {
        for (int i = 0; i < arrows.Count; i++) {
            // Skips arrows that have been destroyed elsewhere.
            if (arrows[i] != null) {
                arrows[i].targetTF = null;
                arrows[i].Hide(true);
            }
        }
    }
}
