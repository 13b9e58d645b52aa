/*
 * Places the HUD aiming reticle every frame from the player's plane and animates the aimDfmBig
 * sprite in or out when the plane's CanDfm state changes. Listeners are added in Awake and removed
 * in OnDestroy. PlayerInit supplies the player transform and its ExecuteOrder and PlayerControl5
 * components, and PlayerDestroy hides both sprites. Update projects two distant points, one ahead
 * of the player and one ahead of HeadPos, through the main camera into HUD space and blends them.
 * With no player, during a movie, or when the point is behind the camera, the reticle is moved to
 * INVISABLE_POINT. myTransform and dotProgress are static, so they are shared by every instance.
 */
using System.Collections;
using UnityEngine;

public class ReticleControl : MonoBehaviour
{
    public static bool autoAim = false;
    public static bool isPressed = false;
    /// <summary>
    /// The reticle is hidden by moving it to this off-plane position rather than by disabling it.
    /// </summary>
    private static readonly Vector3 INVISABLE_POINT = new Vector3(0f, 0f, -1000f);
    private static Transform myTransform;
    private static float dotProgress = 0f;
    public Transform player;
    public Camera HUDCamera;
    public UISprite aimDfmBig;
    public UISprite aimCenter;
    private ExecuteOrder executeOrder;
    private bool lastCanDfm;
    private Transform aeroRotateTransform;
    private Transform fightRotateTransform;
    private Transform headTransform;
    private Transform mainCameraTransform;
    private PlayerControl5 playControl;

    private void Awake()
    {
        AddListener();
    }

    private void Start()
    {
        myTransform = base.transform;
        HUDCamera = MonoSingleton<CameraManager>.inst.HUDCamera;
        myTransform.position = Vector3.zero;
        aimDfmBig.enabled = false;
    }
    private void Update()
    {
        // player is set only by OnPlayerInit, which also sets the headTransform and playControl
        // used below.
        if (player && MonoSingleton<CameraManager>.inst.mainCamera && (!BattleManager.Inst.isInMovie))
        {
            // Local points 25 up and 1000 ahead of the player and of HeadPos are taken to world
            // space and then to main-camera screen space.
            Vector3 fightTargetPoint = player.TransformPoint(0, 25, 1000);
            Vector3 aeroTargetPoint = MonoSingleton<CameraManager>.inst.mainCamera.WorldToScreenPoint(fightTargetPoint);
            Vector3 aeroTargetPointHead = headTransform.TransformPoint(0, 25, 1000);
            Vector3 aeroTargetPointHead2 = MonoSingleton<CameraManager>.inst.mainCamera.WorldToScreenPoint(aeroTargetPointHead);

            // A positive screen z means the point lies in front of the main camera. z is then set
            // to 1 so the HUD camera unprojects it at depth 1.
            if (aeroTargetPoint.z > 0)
            {
                aeroTargetPoint.z = 1;
                Vector3 headAimPos = HUDCamera.ScreenToWorldPoint(aeroTargetPoint);

                aeroTargetPointHead2.z = 1;
                aeroTargetPointHead2 = HUDCamera.ScreenToWorldPoint(aeroTargetPointHead2);
                // The reticle sits 0.1484 of the way from the player-based point toward the
                // head-based point. For example, HUD x values of 0 and 1 give x 0.1484.
                Vector3 finalPos = headAimPos + (aeroTargetPointHead2 - headAimPos) * 0.1484f;
                if (playControl.AerobaticType == AerobaticType.RollLeft || playControl.AerobaticType == AerobaticType.RollRight)
                {
                    myTransform.position = finalPos;
                }
                else
                {
                    myTransform.position = finalPos;
                }

                RotateAim();
            }
            else
            {
                myTransform.position = INVISABLE_POINT;
            }
        }
        else
        {
            myTransform.position = INVISABLE_POINT;
        }
    }

    private void LateUpdate()
    {
    }

    private void OnDestroy()
    {
        RemoveListener();
    }
			
    /// <summary>
    /// Reads the static transform, so it is valid only after some instance has run Start.
    /// </summary>
    public static Vector3 ReticlePos()
    {
        return myTransform.position;
    }

    /// <summary>
    /// dotProgress is shared static state. SetProgress replaces it and AddProgress accumulates onto
    /// it.
    /// </summary>
    public static void SetProgress(float fProgress)
    {
        dotProgress = fProgress;
    }

    public static void AddProgress(float fProgress)
    {
        dotProgress += fProgress;
    }

    public static float Progress()
    {
        return dotProgress;
    }
    private void RotateAim()
    {
        // With DFM off, lastCanDfm is reset to false. Turning DFM back on while CanDfm is true
        // then counts as a change and plays the show animation.
        bool isOpenDFM = MonoSingleton<LocalUserProfileManager>.inst.IsOpenDFM;
        if (!isOpenDFM)
        {
            lastCanDfm = false;
            return;
        }
        bool flag2 = executeOrder.playerPlaneAction.CanDfm();
        // The animation restarts only when CanDfm changes. The running coroutine is stopped by
        // name first, so two never drive the sprite at once, and then SwitchReticleDFM is
        // broadcast with the new state.
        if (lastCanDfm != flag2)
        {
            StopCoroutine("RotateAim_Real");
            StartCoroutine("RotateAim_Real", flag2);
            Messenger<bool>.Broadcast ("SwitchReticleDFM", flag2);
        }
        lastCanDfm = flag2;
    }

    private IEnumerator RotateAim_Real(bool canDfm)
    {
        // The animation lasts 0.5 s. Showing rotates from 0 to -90 degrees, fades alpha from 0 to
        // 1 and shrinks scale from 2 to 1. Hiding rotates from 90 to 0, fades from 1 to 0 and
        // grows from 1 to 2.
        float needTime = 0.5f;
        float passTime = 0;
        float orgAngle = 0;
        float targetAngle = -90f;
        if (!canDfm)
        {
            orgAngle = 90f;
            targetAngle = 0;
        }

        aimDfmBig.enabled = MonoSingleton<LocalUserProfileManager>.inst.IsOpenDFM;
        while (passTime < needTime)
        {
            passTime += Time.deltaTime;
            // Clamping lands the last frame exactly on value 1, so the end pose is reached. For
            // example, 0.48 + 0.03 becomes 0.5.
            passTime = Mathf.Clamp(passTime, 0f, needTime);
            float value = passTime / needTime;
            aimDfmBig.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(orgAngle, targetAngle, value));
            if (canDfm)
            {
                aimDfmBig.alpha = Mathf.Lerp(0f, 1f, value);
                aimDfmBig.transform.localScale = Vector3.Lerp(Vector3.one * 2, Vector3.one, value);
            }
            else
            {
                aimDfmBig.alpha = Mathf.Lerp(1f, 0f, value);
                aimDfmBig.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 2, value);
            }
            yield return null;
        }
        // The sprite is disabled only after a hide animation finishes.
        if (!canDfm)
        {
            aimDfmBig.enabled = false;
        }
    }

    private void AddListener()
    {
        Messenger<GameObject>.AddListener("PlayerInit", OnPlayerInit);
        Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.AddListener("PlayerPressCannonAndFire", OnPlayerFireCannon);
    }

    private void RemoveListener()
    {
        Messenger<GameObject>.RemoveListener("PlayerInit", OnPlayerInit);
        Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
        Messenger.RemoveListener("PlayerPressCannonAndFire", OnPlayerFireCannon);
    }

    private void OnPlayerInit(GameObject obj)
    {
        // Re-enables this component and the center sprite, then caches the components Update
        // needs. HeadPos is looked up under FightRotate.
        enabled = true;
        aimCenter.enabled = true;
        player = obj.transform;
        executeOrder = player.GetComponent<ExecuteOrder>();
        playControl = player.GetComponent<PlayerControl5>();
        aeroRotateTransform = executeOrder.AeroRotate;
        fightRotateTransform = executeOrder.FightRotate;
        headTransform = executeOrder.FightRotate.FindChild("HeadPos");
    }

    private void OnPlayerDestroy()
    {
        aimDfmBig.enabled = false;
        aimCenter.enabled = false;
    }

    private void OnPlayerFireCannon()
    {
    }
}
