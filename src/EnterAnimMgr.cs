/*
 * Plays an entrance animation that carries the player and the movie camera with it.
 * PlayPlayerBeginAnim records the parents of the player and the movie camera, then reparents both
 * under child transforms of this animated object. It starts a clip chosen through a Lua function.
 * Update then polls the Animation each frame, and once the clip stops, FinishPlayerBeginAnim
 * returns both to their recorded parents and restores the camera's near clip plane.
 * BattleManager.isInMovie is true while the clip runs.
 */
using UnityEngine;

public class EnterAnimMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the static accessors return false rather than
    /// throwing once this object is gone.
    /// </summary>
    private static EnterAnimMgr _inst = null;
    public static EnterAnimMgr Inst
    {
        get
        {
            return _inst;
        }
    }

    public static bool IsAnimPlaying
    {
        get
        {
            if (_inst != null)
            {
                return _inst.IsPlaying;
            }
            return false;
        }
    }

    /// <summary>
    /// Becomes true after the first PlayPlayerBeginAnim call, even when no clip was available to
    /// play, and stays true for this instance's lifetime.
    /// </summary>
    public static bool WasPlayedOnce
    {
        get
        {
            if (_inst != null)
            {
                return _inst.wasPlayedOnce;
            }
            return false;
        }
    }

    public Transform actorTrans;
    public Transform unitTrans;
    public Transform cameraTrans;
    private Transform myTrans;
    private Animation myAnimation;

    private Transform playerParent;
    private Transform cameraParent;

    /// <summary>
    /// Captured in PlayPlayerBeginAnim before the value from GameEtcCfgMgr is applied, and written
    /// back in FinishPlayerBeginAnim.
    /// </summary>
    private float nearClipPlaneBackup;

    public enum AnimState
    {
        None,
        Playing,
    }
    /// <summary>
    /// Only Playing lets Update detect the end of the clip, and it is set only when a clip was
    /// actually started.
    /// </summary>
    private AnimState animState = AnimState.None; // 动画播放状态 
    public AnimationClip[] playerAnimClips;
    /// <summary>
    /// Subtracted from the player camera's default local position to place the movie camera inside
    /// cameraTrans.
    /// </summary>
    private Vector3 animMovieCameraEnd = new Vector3(0, 2.5f, -16.5f);
    private PlayerControl5 playerControl;
    private float begainPlayTime;

    private bool wasPlayedOnce = false;
    private void Awake()
    {
        _inst = this;
        myTrans = transform;
        myAnimation = animation;
        wasPlayedOnce = false;
    }

    private void Update()
    {
        // The state check makes FinishPlayerBeginAnim run once, on the first frame after the clip
        // stops, instead of every frame.
        if (animState == AnimState.Playing && !IsAnimPlaying)
        {
            FinishPlayerBeginAnim();
        }
    }

    private void OnDestroy()
    {
        _inst = null;
    }

    private bool IsPlaying
    {
        get
        {
            return myAnimation.isPlaying;
        }
    }

    // 动画时间
    public float PlayedTime
    {
        get
        {
            // Counts from the Time.time recorded when the clip started, so before any play it
            // equals Time.time.
            return Time.time - begainPlayTime;
        }
    }

    public void PlayPlayerBeginAnim()
    {
        // Zeroes the child transforms first so that offsets left from an earlier play do not carry
        // into this one.
        ResetHierarchy();

        GameObject player = MonoSingleton<GameInfo>.inst.Player;
        playerControl = player.GetComponent<PlayerControl5>();
        playerParent = player.transform.parent;
        // This object takes the player's world pose, so after reparenting with zero local offsets
        // the player starts exactly where it stood and then follows unitTrans as it animates.
        myTrans.position = player.transform.position;
        myTrans.rotation = player.transform.rotation;
        player.transform.parent = unitTrans;
        player.transform.localRotation = Quaternion.identity;
        player.transform.localPosition = Vector3.zero;

        Camera movieCamera = MonoSingleton<CameraManager>.inst.movieCamera;
        nearClipPlaneBackup = movieCamera.nearClipPlane;
        movieCamera.nearClipPlane = DataMgrSingleton<GameEtcCfgMgr>.Inst.EnterAnimCameraNCP;
        cameraParent = movieCamera.transform.parent;
        movieCamera.transform.parent = cameraTrans;
        // Example: a default local position of (0, 3, -18) gives (0, 0.5, -1.5) relative to
        // cameraTrans.
        Vector3 cameraLocalPos = playerControl.executeOrder.zoomCameraCombine.defaultLocalPosition - animMovieCameraEnd;
        movieCamera.transform.localPosition = cameraLocalPos;
        movieCamera.transform.localRotation = Quaternion.identity;
        MonoSingleton<CameraManager>.inst.ShowMovieCamera(false);

        // With no clips, animState stays None and Update never calls FinishPlayerBeginAnim.
        if (playerAnimClips.Length > 0)
        {
            // The Lua function picks an index from the game mode and the clip count; the index is
            // used directly, so it must fall in 0 to Length - 1.
            int animIdx = DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr.GetEnterAnimIdx(MonoSingleton<BeforeGameInfo>.inst.GameMode, playerAnimClips.Length);
            myAnimation.clip = playerAnimClips[animIdx];
            myAnimation.Play();
            begainPlayTime = Time.time;
            animState = AnimState.Playing;
            BattleManager.Inst.isInMovie = true;
        }
        wasPlayedOnce = true;
    }

    private void ResetHierarchy()
    {
        actorTrans.localPosition = Vector3.zero;
        actorTrans.localRotation = Quaternion.identity;
        // The camera anchor starts 200 units forward along this object's local z axis, not at its
        // origin.
        cameraTrans.localPosition = Vector3.zero + Vector3.forward * 200f;
        cameraTrans.localRotation = Quaternion.identity;
        unitTrans.localPosition = Vector3.zero;
        unitTrans.localRotation = Quaternion.identity;
    }

    private void FinishPlayerBeginAnim()
    {
        GameObject player = MonoSingleton<GameInfo>.inst.Player;
        // The player may have been destroyed while the clip ran, so only a live player is moved
        // back.
        if (player != null)
        {
            player.transform.parent = playerParent;
        }

        Camera movieCamera = MonoSingleton<CameraManager>.inst.movieCamera;
        movieCamera.nearClipPlane = nearClipPlaneBackup;
        movieCamera.transform.parent = cameraParent;
        MonoSingleton<CameraManager>.inst.UnShowMovieCamera(false);

        animState = AnimState.None;
        BattleManager.Inst.isInMovie = false;
    }
}
