/*
 * Owns one pooled missile object and the MissileBase behind it: a MissileLocal when this client
 * created the missile, a MissileRemote otherwise. CreateMissileBase must run first; it spawns the
 * radar arrow and trail chunk, registers a PhotonView in PvP mode, and then calls InitMissile.
 * After that, Update calls Trace each frame only in level 4 while the missile is visible, and the
 * trigger callbacks are forwarded to the same MissileBase. EndMoveForward hides the arrow, lets
 * the trail fade on its own, tells other clients when the missile is local, and returns the object
 * to its pool.
 */
using UnityEngine;
/// <summary>
/// 导弹对象
/// </summary>
public class MissileManager : NetMonoBehaviour {
    /// <summary>
    /// Null until CreateMissileBase assigns it, and cleared again by Release; Update and the
    /// trigger handlers check it before forwarding.
    /// </summary>
    public MissileBase missileBase = null;
    public bool isAI;//表示是否是ai的导弹
    public ParticleSystem missileFireSysem;
    public BoxCollider boxCollider;
    public Transform redHead;
    private GameObject arrow;
    private Vector3 arrowLocalPosition = new Vector3(0, -50, 0);
    private ArrowBehaviour arrowBehaviour;
    public PhotonView photonView;
    public SpriteRenderer redHeadRenderer;
    public MissileModelManager missileModelManager;
    private Transform myTransform;
    /// <summary>
    /// Spawned once and reused across creations until EndMoveForward detaches it and sets it to
    /// null; the next CreateMissileBase then spawns a new one.
    /// </summary>
    private GameObject chunk;//导弹特效对象
    public bool damageLocal;

    public bool isLocal;//本身是否是本机创建
    //导弹发射目标的信息
    public Transform target;

    public bool missileVisible = true;
    /// <summary>
    /// Seconds an invisible missile keeps living. MissileVisible(false) resets it to 5 and Update
    /// counts it down.
    /// </summary>
    public float invisiblePresentTime = 5;
    /// <summary>
    /// 对象awake
    /// </summary>
    protected override void MyAwake()
    {
        // Registered here and removed in OnDestroy, so pooled reuse keeps a single subscription.
        Messenger<string>.AddListener("PreLoadLevel", OnPreLoadLevel);

        myTransform = transform;
        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider>();
        }
    }

    /// <summary>
    /// The arrow is spawned from its pool only once per object, but its local position is reset on
    /// every call.
    /// </summary>
    private void Init()
    {
        if (arrow == null)
        {
            arrow = PoolManager.inst.Spawn("MissileArrowRadarPool", Vector3.zero, Quaternion.identity);
            arrow.name = "MissileArrow";
            arrowBehaviour = arrow.GetComponent<ArrowBehaviour>();
        }
        arrow.transform.localPosition = arrowLocalPosition;
    }

    /// <summary>
    /// Drops all references and destroys the PhotonView component, so the next PvP creation adds a
    /// fresh one. It runs only when "Level2_3D" is about to load.
    /// </summary>
    private void Release()
    {
        arrowBehaviour = null;
        arrow = null;
        target = null;
        missileBase = null;
        if (photonView != null)
        {
            Destroy(photonView);
            photonView = null;
        }
    }

    private void OnPreLoadLevel(string levelName)
    {
        if (levelName == "Level2_3D")
        {
            Release();
        }
    }

    /// <summary>
    /// 创建远程导弹和探测器
    /// </summary>
    /// <param name="target">目标的transform</param>
    /// <param name="damageTransform">发射导弹的transform</param>
    /// <param name="missileProperty">导弹的参数</param>
    /// <param name="camp">导弹的阵营</param>
    /// <param name="viewID">如果时远程的导弹，就需要这个参数，用于标识相关的信息</param>
    /// <param name="gameObjectName">如果时远程的导弹，就需要这个参数，用于标识相关的信息</param>
    /// <param name="isLocal">是否是本机创建（本机创建，才会进行伤害计算，不本机创建，不进行伤害计算）</param>
    /// <param name="isAI">是否是AI的导弹</param>
    /// <param name="startSpeed">初始速度</param>
    /// <param name="damageLocal">是否本地计算伤害</param>
    public void CreateMissileBase(Transform target, Transform damageTransform, MissileProperty missileProperty, Camps camp, int viewID, string gameObjectName, bool isLocal,bool isAI, float startSpeed = 0.0f, bool damageLocal = true, bool enableCollider=true)
    {
        // Init runs first so arrowBehaviour exists before MoveForward or EndMoveForward use it.
        Init();
        this.target = target;
        this.isLocal = isLocal;
        this.damageLocal = damageLocal;
        missileModelManager.SetMissileModel(missileProperty.name);
        // isLocal decides which flight logic runs: the local subclass or the remote copy.
        if (isLocal)
        {//设置自己的导弹
			missileBase = new MissileLocal();
        }
        else
        {//创建远程创建的导弹
			missileBase = new MissileRemote();
        }

        // PvP only. The PhotonView is added once per pooled object, and the name tells AI missiles
        // from player missiles; a viewID of -1 skips registration.
        if (BeforeGameInfo.inst.PvpMode)
        {
            if (photonView == null)
            {
                if (isAI)
                {
                    gameObject.name = "Robot_missile";
                }
                else
                {
                    gameObject.name = "usermissile";
                }
                photonView = gameObject.AddComponent<PhotonView>();
            }
            //指定远程同步的viewID
            if (viewID != -1)
            {
                photonView.viewID = viewID;
                PhotonNetwork.networkingPeer.RegisterPhotonView(photonView);
            }
        }

        //在对象类里面的数据信息，在基类里面进行赋值操作，最后通过一些列的操作完成对象之间的信息关联
        missileBase.missileManager = this;
        if (chunk == null)
        {
            chunk = PoolManager.inst.Spawn("ChunkPool", myTransform.position, Quaternion.identity);
            chunk.transform.parent = myTransform;
            chunk.transform.localPosition = new Vector3(0, 0, -15);
            chunk.transform.localEulerAngles = new Vector3(0, -180, 0);
        }
        if (chunk != null)
        {
            MissileChunkForward chunkForward = chunk.GetComponent<MissileChunkForward>();
            chunkForward.DelayStartParticle();
        }

        // References are handed over before InitMissile, and the red head is re-enabled for each
        // reuse.
        missileBase.missileModelManager = missileModelManager;
        missileBase.redHead = redHead;
        missileBase.redHead.gameObject.SetActive(true);
        missileBase.InitMissile(gameObject, target, damageTransform, missileProperty,  camp,isAI,startSpeed,enableCollider);
        // Stored after InitMissile; EndMoveForward reads it to pick the pool.
        this.isAI = isAI;
    }
    /// <summary>
    /// 每帧更新导弹，不在第四关时直接结束飞行
    /// </summary>
    void Update ()
    {
        // Outside level 4 the missile is ended on every frame.
        if (LevelManager.IsInLevel4())
        {
            if (missileVisible)
            {
                // Turns the red head sprite to the current camera's rotation so it faces the view.
                redHead.rotation = CameraManager.inst.CurrentCamera.transform.rotation;
                if (missileBase != null)
                {
                    missileBase.Trace();
                }
            }
            else
            {
                // While invisible, the missile does not trace and ends once the 5-second allowance
                // runs out.
                invisiblePresentTime -= Time.deltaTime;
                if (invisiblePresentTime < 0)
                {
                    EndMoveForward();
                }
            }
        }
        else
        {
            EndMoveForward();
        }
    }

    /// <summary>
    /// 进入碰撞体时调用
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (missileBase != null)
        {
            missileBase.OnTriggerEnter(other);
        }
    }
    /// <summary>
    /// 停留在碰撞体内时不断调用
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerStay(Collider other)
    {
        if (missileBase != null)
        {
            missileBase.OnTriggerStay(other);
        }
    }
    /// <summary>
    /// 当物体离开碰撞体的时候被调用
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
        if (missileBase != null)
        {
            missileBase.OnTriggerExit(other);
        }
    }

    /// <summary>
    /// 如果导弹追踪的目标被摧毁
    /// </summary>
    public void SetTargetNull()
    {
        // Hides the arrow and clears both target and modelTF, so on the next frame Trace has no
        // traceTrans and the missile flies straight.
        if (arrowBehaviour)
        {
            arrowBehaviour.srcTF = null;
            arrowBehaviour.Hide(true);
        }
        missileBase.target = null;
        missileBase.modelTF = null;
    }

    /// <summary>
    /// 设置追踪的目标为null
    /// </summary>
    /// <param name="param"></param>
    [RPC]
    void SetTargetNull_Remote(string param)
    {
        // RPC entry with the same effect as SetTargetNull; the string argument is not used.
        if (arrowBehaviour)
        {
            arrowBehaviour.srcTF = null;
            arrowBehaviour.Hide(true);
        }
        missileBase.target = null;
        missileBase.modelTF = null;
    }

    /// <summary>
    /// 结束导弹飞行并回收
    /// </summary>
    public void EndMoveForward()
    {
        if (arrowBehaviour)
        {
            arrowBehaviour.srcTF = null;
            arrowBehaviour.Hide(true);
        }
        // Only the creating client sends the RPC. On other clients isLocal is false, so their own
        // EndMoveForward does not send it again.
        if (isLocal && photonView != null)
        {
            photonView.RPC("EndMoveForward_Remote", PhotonTargets.Others, string.Empty);
        }
        // Detached before pooling so it is not left under a former parent.
        gameObject.transform.parent = null;
        //导弹的尾部特效开始消灭
        if (chunk != null)
        {
            // The trail is detached and keeps moving at the missile's speed while it fades on its
            // own; chunk is set to null so the next creation spawns a new one.
            chunk.transform.parent = null;
            MissileChunkForward chuckForward = chunk.GetComponent<MissileChunkForward>();
            //设置尾迹的速度等于当前导弹的速度
            if (missileBase != null)
            {
                chuckForward.speed = missileBase.speed;
            }
            chuckForward.enabled = true;
            chuckForward.DelayDestroy();
            chunk = null;
        }

        //回收到池子口里面
        if (isAI && BeforeGameInfo.inst.PvpMode)
        {
            // AI missiles in PvP go back to a separate pool from all other missiles.
            PoolManager.inst.Unspawn("MissilePoolPvpAI", gameObject,0);
        }
        else
        {
            PoolManager.inst.Unspawn("MissilePool", gameObject,0);
        }
    }

    /// <summary>
    /// Hiding also disables the collider and stops emission; Update then stops tracing and starts
    /// the invisible countdown.
    /// </summary>
    public void MissileVisible(bool visible)
    {
        redHeadRenderer.enabled = visible;
        missileModelManager.MissileModelVisible = visible;
        missileFireSysem.enableEmission = visible;
        boxCollider.enabled = visible;

        missileVisible = visible;

        if (!visible)
        {
            invisiblePresentTime = 5;
        }
    }
    /// <summary>
    /// 远程导弹命中后结束飞行
    /// </summary>
    /// <param name="param"></param>
    [RPC]
    public void EndMoveForwardByHit_Remote(string param)
    {
        missileBase.EndMoveForwardByHit_Remote();
    }
    /// <summary>
    /// 远程结束导弹飞行
    /// </summary>
    /// <param name="param"></param>
    [RPC]
    public void EndMoveForward_Remote(string param)
    {
        missileBase.EndMoveForward();
    }
    /// <summary>
    /// 显示双倍伤害
    /// </summary>
    [RPC]
    public void ShowX2Damange(string str)
    {
        // Only the owning client shows the double-damage effect.
        if (photonView.isMine)
        {
            missileBase.ShowX2Damange(str);
        }
    }

    /// <summary>
    /// 断线时的回调
    /// </summary>
    /// <param name="photonPlayer">photonPlayer</param>
    private void OnPhotonPlayerDisconnected(PhotonPlayer photonPlayer)
    {
        // Ends the missile when the client that owns its view disconnects.
        if (photonView.ownerId == photonPlayer.ID)
        {
            missileBase.EndMoveForward();
        }
    }

    /// <summary>
    /// 主机切换时候调用此函数
    /// </summary>
    /// <param name="newMasterClient"></param>
    private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        // Scene-owned missiles end when the master client changes.
        if (photonView.isSceneView)
        {
            missileBase.EndMoveForward();
        }
    }

    /// <summary>
    /// Points the radar arrow from the player to this missile only when the target is the player's
    /// own transform; with no target the arrow is hidden.
    /// </summary>
    public void MoveForward()
    {
        if (missileBase.target)
        {
            if (GameInfo.inst.Player && missileBase.target == GameInfo.inst.Player.transform)
            {
                arrowBehaviour.setSrcAndTargetTF(ArrowType.MissileArrow, GameInfo.inst.Player.transform, transform, "Missile");
            }
        }
        else
        {
            arrowBehaviour.srcTF = null;
            arrowBehaviour.Hide(true);
        }
    }

    /// <summary>
    /// Unregisters the view from the networking peer whenever the object is disabled.
    /// </summary>
    private void OnDisable()
    {
        //针对远程的才会进行操作
        if (photonView != null)
        {
            PhotonNetwork.networkingPeer.RemovePhotonView(photonView);
        }
    }


    private void OnDestroy()
    {
        Messenger<string>.RemoveListener("PreLoadLevel", OnPreLoadLevel);
    }
}
