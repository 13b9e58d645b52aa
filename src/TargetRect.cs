/*
 * Draws a HUD marker over one target: a frame chosen by unit type and side, a name label, a health
 * bar and a lock indicator. InitTarget sets up these parts and starts a coroutine that decides the
 * flag triangle after the frame ends. Each LateUpdate then projects the target's world position
 * through the current game camera and back through the HUD camera. A marker is parked at a far-off
 * position, not disabled, when it is hidden, when its target is behind the camera or when no
 * camera exists. Lock state is shown through a LockRectMove found under the chosen frame.
 */
using System.Collections;
using UnityEngine;

public class TargetRect : MonoBehaviour
{
    public GameObject Triangle_Target;
    public UILabel aliasText;
    public UISlider bloodBar;
    public UISprite rankIcon;

    /// <summary>
    /// Off-screen parking spot that hides the marker while it stays active.
    /// </summary>
    private static readonly Vector3 INVISIABLE_POS = new Vector3(0, -200000f, 0);
    private static readonly Vector3 bloodBarPosDefault = new Vector3(0, -55, 0);
    /// <summary>
    /// Boss frames use this lower health-bar offset in place of the default.
    /// </summary>
    private static readonly Vector3 bloodBarPosBoss = new Vector3(0, -73, 0);
    private static readonly Vector3 aliasTextPosDefault = new Vector3(0, 55, 0);

    private Transform targetRectTransform;
    private Transform targetTransform;
    private Camera HUDCamera_camera;
    private Vector3 screenPosition;

    public GameObject lockRect;
    private LockRectMove lockRectMove;
    private Transform parentTrans;

    public GameObject rectNormal;
    public GameObject rectBoss;
    public GameObject rectFriend;
    public GameObject rectBattery;
    public UISprite bloodForeSprite;
    private SpecificType specificType;

    private bool visiable = true;

    private PlayerType playerType;

    /// <summary>
    /// Fixed bar colour for enemies; every other side uses the colors gradient in SetBlood.
    /// </summary>
    public Color opponentColor = new Color(1f, 100f * UIDataUtils.CX, 0f, 1f);

    /// <summary>
    /// Health gradient from empty to full. SetBlood spreads health across all entries, and it needs
    /// at least one.
    /// </summary>
    public Color[] colors = new Color[] { Color.red, Color.yellow, Color.green };

    private void Awake()
    {
        // Clearing lockRect here means any frame set in the Inspector is replaced by the one
        // InitTarget picks.
        lockRect = null;
        lockRectMove = null;
        Init();
    }

    /// <summary>
    /// Init func to init HUD 
    /// </summary>
    private void Init()
    {
        // Prefers the Radar's transform as the parent and falls back to an object named HUDPanel.
        // The null checks make the repeat call from InitTarget cheap.
        if (parentTrans == null)
        {
            if (Radar.Inst != null)
            {
                parentTrans = Radar.Inst.transform;
            }
            if (parentTrans == null)
            {
                GameObject obj = GameObject.Find("HUDPanel");
                if(obj != null)
                {
                    parentTrans = obj.transform;
                }
            }
        }
        // Assigned even when neither parent was found, which leaves the marker at the scene root.
        transform.parent = parentTrans;
        transform.localScale = new Vector3(1f, 1f, 1f);

        if (HUDCamera_camera == null)
        {
            GameObject obj = GameObject.Find("HUDCamera");
            if (obj != null)
            {
                HUDCamera_camera = obj.camera;
            }
        }
    }

    private void Start()
    {
        targetRectTransform = transform;
    }

    private void LateUpdate()
    {
        // Running in LateUpdate lets the marker follow positions after this frame's Update
        // movement.
        UpdateTargetRect();
    }

    public void InitTarget(Transform tgtTrans, PlayerType playerType, string alias, SpecificType specifictype, UnitType unitType)
    {
        Init();

        targetTransform = tgtTrans;
        this.playerType = playerType;
        this.specificType = specifictype;
        visiable = true;
        SetAlias(alias);

        // Every part is set explicitly, since a marker may be set up again for a different target.
        rectBattery.SetActive(false);

        bloodBar.transform.localPosition = bloodBarPosDefault;
        // Enemy bosses get the boss frame and rank icon, while friendly bosses get the friend
        // frame and no lock frame.
        if (specificType == SpecificType.BossPlanes)
        {
            if (playerType == PlayerType.Enemy)
            {
                rankIcon.gameObject.SetActive(true);
                rectBoss.SetActive(true);
                rectNormal.SetActive(false);
                rectFriend.SetActive(false);
                lockRect = rectBoss;
            }
            else
            {
                rankIcon.gameObject.SetActive(false);
                rectBoss.SetActive(false);
                rectNormal.SetActive(false);
                rectFriend.SetActive(true);
                lockRect = null;
            }
            bloodBar.transform.localPosition = bloodBarPosBoss;
        }
        else if( specificType == SpecificType.CannonBattery ||
            specificType == SpecificType.MissileBattery)
        {
            rectBattery.SetActive(true);
            lockRect = rectBattery;


            rankIcon.gameObject.SetActive(false);
            rectBoss.SetActive(false);
            rectNormal.SetActive(false);
            rectFriend.SetActive(false);
        }
        else if (specificType == SpecificType.AAGun ||
               specificType == SpecificType.AAMissile ||
               specificType == SpecificType.RadarUnit)
        {
            rectBattery.SetActive(true);
            lockRect = rectBattery;
            rankIcon.gameObject.SetActive(false);
            rectBoss.SetActive(false);
            rectNormal.SetActive(false);
            rectFriend.SetActive(false);
        }
        else
        {
            rankIcon.gameObject.SetActive(false);
            if (playerType == PlayerType.Enemy)
            {
                rectBoss.SetActive(false);
                rectNormal.SetActive(true);
                rectFriend.SetActive(false);

                lockRect = rectNormal;
            }
            else
            {
                rectBoss.SetActive(false);
                rectNormal.SetActive(false);
                rectFriend.SetActive(true);

                lockRect = null;
            }
        }

        if (lockRect != null)
        {
            lockRect.SetActive(true);

            // The lock indicator is the LockRect child of the chosen frame. When there is no frame
            // or no such child, lockRectMove keeps its earlier value.
            Transform childItem = lockRect.transform.FindChild("LockRect");
            if (childItem != null)
            {
                lockRectMove = childItem.GetComponent<LockRectMove>();
            }
        }

        GameModes mode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        // Plane types keep their alias except in the tutorial, where the localized EnemyPlane text
        // replaces it. All other types show no name.
        if (specificType == SpecificType.RobotPlanes ||
            specificType == SpecificType.BossPlanes ||
            specificType == SpecificType.Player ||
            specificType == SpecificType.Default ||
            specificType == SpecificType.LevelRacePlane||
            specificType == SpecificType.AWEnemyPlane ||
            specificType == SpecificType.AWPartnerPlane)
        {
            if (mode == GameModes.TUTORIAL)
            {
                SetAlias(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EnemyPlane"));
            }
        }
        else
        {
            SetAlias(string.Empty);
        }

        aliasText.transform.localPosition = aliasTextPosDefault;

        Triangle_Target.SetActive(false);
        // The coroutine, started by name, decides the triangle after this frame ends, so the
        // triangle stays hidden until then.
        StartCoroutine("JudgeDisplayAfterUnitInitFinish");

        // Health bars are hidden for default AI planes, cannon and missile batteries and AW enemy
        // planes; every other target starts with a full bar.
        if(specificType == SpecificType.Default && unitType ==UnitType.AIPlane)
        {
            bloodBar.gameObject.SetActive(false);
        }
        else if (specificType == SpecificType.CannonBattery ||
            specificType == SpecificType.MissileBattery ||
            specificType == SpecificType.AWEnemyPlane)
        {
            bloodBar.gameObject.SetActive(false);
        }
        else
        {
            bloodBar.gameObject.SetActive(true);
            SetBlood(1);
        }     
        // A newly set up target starts with its lock indicator hidden.
        UnLock();
    }

    IEnumerator JudgeDisplayAfterUnitInitFinish()
    {
        yield return Yielders.EndOfFrame;
        // Without a BattleManager the triangle stays hidden.
        bool visible = BattleManager.Exist() ? BattleManager.Inst.IsFlagTarget(targetTransform.gameObject) : false;
        Triangle_Target.SetActive(visible);
    }

    public void UpdateTargetRect()
    {
        if (visiable)
        {
            if (targetRectTransform && targetTransform)
            {
                if (CameraManager.inst.CurrentCamera)
                {
                    screenPosition = CameraManager.inst.CurrentCamera.WorldToScreenPoint(targetTransform.position);

                    // A z of zero or less means the target is behind the camera. Otherwise the
                    // depth is fixed at 10, so the HUD camera puts every marker on one plane, and
                    // the parent's local offset is added back.
                    if( screenPosition.z > 0)
                    {
                        screenPosition.z = 10;
                        targetRectTransform.position = HUDCamera_camera.ScreenToWorldPoint(screenPosition) + parentTrans.localPosition;
                    }
                    else
                    {
                        targetRectTransform.position = INVISIABLE_POS;
                    }
                }
                else
                {
                    targetRectTransform.position = INVISIABLE_POS;
                }

            }
        }
        else
        {
            targetRectTransform.position = INVISIABLE_POS;
        }
    }

    public void SetVisiable(bool visiable)
    {
        this.visiable = visiable;
    }

    public void SetBlood(float blood)
    {
        bloodBar.value = blood;

        //patch. upate the color of the blood bar
        if (playerType == PlayerType.Enemy)
        {
            bloodForeSprite.color = opponentColor;
        }
        else
        {
            // Maps health onto the gradient. With three colours, 0.75 becomes 1.5, so the bar is
            // blended halfway between yellow and green. 1.0 becomes index 2 and takes green
            // directly, and 0 gives red.
            float colorIndex = bloodBar.value;
            colorIndex *= (colors.Length - 1);
            int colorIndex1 = Mathf.FloorToInt(colorIndex);

            Color color = colors[0];
            // A negative index keeps the first colour.
            if (colorIndex1 >= 0)
            {
                if (colorIndex1 + 1 < colors.Length)
                {
                    float param = colorIndex - colorIndex1;
                    color = Color.Lerp(colors[colorIndex1], colors[colorIndex1 + 1], param);
                }
                else if (colorIndex1 < colors.Length)
                {
                    color = colors[colorIndex1];
                }
                else
                {
                    color = colors[colors.Length - 1];
                }

            }
            

            Color oldColor = bloodForeSprite.color;
            // Keeps the sprite's current alpha, so only the hue follows health.
            color.a = oldColor.a;
            bloodForeSprite.color = color;
        }
    }

    public void SetAlias(string alias)
    {
        aliasText.text = alias;
    }

    /// <summary>
    /// Shows the lock indicator and starts its approach animation over the given distance and time.
    /// Nothing happens when no indicator was found.
    /// </summary>
    public void Locking(float distance, float time)
    {
        if (lockRectMove != null)
        {
            lockRectMove.gameObject.SetActive(true);
            lockRectMove.StartMove(distance, time);
        }
    }

    public void UnLock()
    {
        if (lockRectMove != null)
        {
            lockRectMove.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks a finished lock by showing the indicator and playing the MissileLocked clip.
    /// </summary>
    public void Locked()
    {
        if (lockRectMove != null)
        {
            lockRectMove.gameObject.SetActive(true);
            UnitsAudioHelper.PlayeUIClip("MissileLocked");
        }
    }
}
