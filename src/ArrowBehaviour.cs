/*
 * Drives one radar arrow that points from a source transform toward a target transform.
 * setSrcAndTargetTF assigns the pair, shows the sprites, and picks the colour and an optional icon
 * from the target's tag and components. Update then rotates the arrow toward the target's viewport
 * direction, pushes the arrow entity outward along local Y for radar arrows, and rescales the
 * sprite by world distance. A radar arrow is hidden while its target is on screen and within radar
 * range. If either transform or the current camera goes missing, the arrow hides and disables
 * itself until setSrcAndTargetTF enables it again.
 */
using UnityEngine;

/// <summary>
/// 用于导弹箭头的显示
/// </summary>
public class ArrowBehaviour : MonoBehaviour {
    public Transform arrowEntity;
    public UISprite packedSprite;
    public UISprite IconSprite;
    public UISprite iconBox;
    public Transform srcTF;
    public Transform targetTF;
    public UISprite gantanSprite;

    /// <summary>
    /// Only ArrowType.RadarArrow gets the visibility check, the outward positioning and the
    /// tag-based colouring.
    /// </summary>
    private ArrowType arrowType;

    private Transform myTransform;
    /// <summary>
    /// Feeds Mathf.LerpAngle so the arrow eases toward each new angle instead of jumping; it must
    /// persist between frames.
    /// </summary>
    private float lastRotateZAngle;                 //上一次的箭头转动角度

    /// <summary>
    /// Velocity state owned by Mathf.SmoothDamp in setArrowLocalPosition; resetting it between
    /// frames would restart the easing.
    /// </summary>
    private float arrowLocalYVelocity;              //LocalY轴速度

    public float minDistance;

    private Vector3 localEulerAngles = Vector3.zero;    //用于临时缓存transform.localEulerAngles
    /// <summary>
    /// Kept squared so it can be compared with sqrMagnitude without a square root; the range is
    /// 20000 world units.
    /// </summary>
    private float radarShowDisatanceSqr = Mathf.Pow(20000f, 2f);                    //大雷达显示的最大距离
    /// <summary>
    /// Base size captured once in Awake, so each resize starts from the original size and scaling
    /// never compounds.
    /// </summary>
    private float width;                                                            //sprite的宽度
    private float heigh;                                                            //sprite的高度

    private float scaleModule;                                                      //尺寸缩放系数
    private float sqrDistance;                                                      //两个目标的sqrDistance
    /// <summary>
    /// Multiplies the radius that setArrowLocalPosition picks from depth.
    /// </summary>
    public float distanceModule = 1f;                                               //local位置系数（与距离有关)

    private Vector3 localPosition = Vector3.zero;                                   //用于临时缓存transform.LocalPosition

    public float maxDistance = 1000f;

    void Awake() {
        myTransform = transform;
        // Must run before any resize, because setArrowsSize scales from these stored values.
        width = packedSprite.width;
        heigh = packedSprite.height;
        Init();
    }

    void Init() {
        if (Radar.Inst != null && Radar.Inst.RadarObj != null) {
            myTransform.parent = Radar.Inst.RadarObj;
        }
    }

    void Start() {
        myTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    void Update() {
        if (TimeEx.IsPaused)
            return;

        // Unity's implicit bool is false for destroyed objects, so a destroyed source or target
        // also lands in the else branch.
        if (srcTF && targetTF && CameraManager.inst.CurrentCamera) {
            // Runs first because it decides hide or show for this frame.
            setArrowParentRotate(srcTF, targetTF);
            if (arrowType == ArrowType.RadarArrow) {
                setArrowLocalPosition(srcTF, targetTF);
            }
            setArrowsSize(srcTF, targetTF);
        } else {
            Hide(true);
            // Once disabled, Update no longer runs; only setSrcAndTargetTF sets enabled back to
            // true.
            enabled = false;
        }
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    /// <param name="arrowType">箭头类型</param>
    /// <param name="srcTF">源对象的Transform</param>
    /// <param name="targetTF">目标对象的Transform</param>
    /// <param name="name">UI类型</param>
    public void setSrcAndTargetTF(ArrowType arrowType, Transform srcTF, Transform targetTF, string name) {
        this.arrowType = arrowType;     //记录箭头类型

        this.srcTF = srcTF;             
        this.targetTF = targetTF;
        Hide(false);                    //启用箭头
        enabled = true;                 //开启脚本

        // Pooled arrows are reused, so the icon box is hidden first and is shown again only for
        // boss or flag targets.
        if (iconBox != null) {
            iconBox.gameObject.SetActive(false);
        }

        //根据不同的箭头类型做出修改
        if (arrowType == ArrowType.RadarArrow) {
            // Enemy targets with a Warship turn yellow, other enemies red, Friend targets green,
            // and any other tag red.
            if (targetTF.gameObject.CompareTag("Enemy"))  {
                if (targetTF.GetComponent<Warship>() != null) {
                    setArrowColor(ModifyColorAlpha(Color.yellow));
                } else {
                    setArrowColor(ModifyColorAlpha(Color.red));
                    UnitManager unitManager = targetTF.GetComponent<UnitManager>();
                    if (unitManager != null) {

                        //添加boss相关图标
                        if (unitManager.unitAction.specificType == SpecificType.BossPlanes && iconBox != null) {
                            iconBox.gameObject.SetActive(true);
                            IconSprite.enabled = true;
                            iconBox.color = Color.red;
                            IconSprite.spriteName = "Icon_Target_Boss";
                            MakePixelPerfect(IconSprite, 0.7f);
                        }

                        //检查是否是有旗帜的战斗目标
                        bool isFlagTarget = BattleManager.Exist() ? BattleManager.Inst.IsFlagTarget(targetTF.gameObject) : false;
                        if (isFlagTarget && iconBox != null) {
                            iconBox.gameObject.SetActive(true);
                            IconSprite.enabled = true;
                            SpecificType specificType = unitManager.unitAction.specificType;
                            if (specificType == SpecificType.AAGun) {       //AAGun
                                IconSprite.spriteName = "Icon_Anti-aircraft_guns";
                            } else if (specificType == SpecificType.AAMissile) {     //AAEmpty
                                IconSprite.spriteName = "Icon_Anti-aircraft_empty_missile";
                            } else if (specificType == SpecificType.RadarUnit) {
                                IconSprite.spriteName = "Icon_Radar";
                            } else if (specificType == SpecificType.Pilotless) {
                                IconSprite.spriteName = "Icon_UAV";
                            } else if (specificType == SpecificType.BalloonBomb) {
                                IconSprite.spriteName = "Icon_Balloonbomb";
                            }else if (specificType == SpecificType.FighterPlane) {
                                IconSprite.spriteName = "Plane_Versus_E";
                            }

                            MakePixelPerfect(IconSprite, 0.7f);
                        }
                    }
                }
            } else if (targetTF.gameObject.CompareTag("Friend")) {
                setArrowColor(ModifyColorAlpha(Color.green));
            } else{
                setArrowColor(ModifyColorAlpha(Color.red));
            }
        }
    }




    /// <summary>
    /// Only the alpha changes; RGB is kept. The alpha is 156 scaled by UIDataUtils.CX.
    /// </summary>
    Color ModifyColorAlpha(Color color) {
        color.a = 156f * UIDataUtils.CX;
        return color;
    }

    /// <summary>
    /// 设置箭头的旋转角度
    /// </summary>
    /// <param name="srcTF">源对象Transform</param>
    /// <param name="targetTF">目标对象Transform</param>
    void setArrowParentRotate(Transform srcTF, Transform targetTF) {
        // -1 is a sentinel meaning on screen; any real angle from getRotateZAngle2 lies in
        // 90..450, so the two cannot collide.
        float rotateZAngle = getRotateZAngle2(srcTF, targetTF);   //获取旋转需要的角度

        //检测距离是否可见
        if (arrowType == ArrowType.RadarArrow) {
            // The arrow hides only when the target is on screen and within radar range; an
            // on-screen target beyond range keeps its arrow.
            if (rotateZAngle == -1 && getDistance(srcTF, targetTF)) {
                Hide(true);        //在视线范围内
                return;
            } else {
                Hide(false);       //在视图外
            }
        }

        //做出相应的修正或者数据转换
        rotateZAngle %= 360f;
        // After the modulo the angle is in [0,360), and this expression simplifies to angle - 10;
        // for example 270 becomes (27 - 1) * 10 = 260.
        rotateZAngle = ((2f * rotateZAngle / 20f) - 1f) * 10f;

        //进行差值运算之后设置最后的角度值
        rotateZAngle = Mathf.LerpAngle(lastRotateZAngle, rotateZAngle, Time.deltaTime * 5f);
        localEulerAngles.z = rotateZAngle;
        myTransform.localEulerAngles = localEulerAngles;
        lastRotateZAngle = rotateZAngle;
    }

    /// <summary>
    /// 获取两个对象是否在显示的最大距离内
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="trans1"></param>
    /// <returns></returns>
    bool getDistance(Transform trans, Transform trans1) {
        // Returns true when the distance is at or under 20000 units.
        if ((trans.position - trans1.position).sqrMagnitude > radarShowDisatanceSqr) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取两个点之间的坐标位置
    /// </summary>
    /// <param name="srcTF"></param>
    /// <param name="targetTF"></param>
    /// <returns></returns>
    float getRotateZAngle2(Transform srcTF, Transform targetTF) {
        // Returns -1 for a target inside the central viewport region in front of the camera;
        // otherwise it returns atan2 of the recentred viewport offset in degrees plus 270.
        float rot = 0f;

        if (srcTF && targetTF) {
            Vector3 vv = CameraManager.inst.CurrentCamera.WorldToViewportPoint(targetTF.position);  //得到视口坐标
            Vector3 vv1 = getRelativePoint(vv);   //转为相对坐标又有反向的概念

            if (IsInCameraViewport(vv1)) return -1;


            // Behind the camera, x is stretched depending on its magnitude. For example |x| = 0.5
            // becomes 2.5 after *5, so x is multiplied by 2.5; |x| = 1.5 gives 3/1.5 = 2, so x is
            // doubled; |x| = 1 falls to the third branch and x is tripled.
            if (vv.z < 0) {   //在摄像机相反的方向上, 在视口坐标里面, x为-2 == x为2, 不能使用y] 
                float dis = Mathf.Abs(vv1.x);
                if (dis < 0.2f) {
                    //不修正
                }else if (dis > 0.2f && dis < 1f) {  //移除了前1/10(-0.05~0.05)
                    dis *= 5f;//乘以一个系数使y值能够出来
                    dis = Mathf.Clamp(dis, 1f, 3f);
                    vv1.x *= dis;
                } else if (dis < 3f) {  //超出
                    dis = 3f / dis;
                    dis = Mathf.Clamp(dis, 1f, 3f);
                    vv1.x *= dis; 
                }
                else {
                    //不修正
                }
            }
            // For example, a target straight to the right (x > 0, y = 0) gives 0 + 270 = 270,
            // which setArrowParentRotate then turns into 260.
            rot = Mathf.Atan2(vv1.y, vv1.x) * Mathf.Rad2Deg + 270f;
        }
        return rot;
    }

    /// <summary>
    /// Moves the viewport origin to the screen centre, so on-screen points span -0.5..0.5, and
    /// negates both offsets for points behind the camera (z &lt; 0); z is passed through unchanged.
    /// </summary>
    Vector3 getRelativePoint(Vector3 targetViewPoint) {
        Vector3 smPoint = Vector3.zero;
        //以屏幕中心为原点 为0, 0, 0
        //视口坐标注意z
        if (targetViewPoint.z < 0) {
            smPoint = new Vector3(0.5f - targetViewPoint.x, 0.5f - targetViewPoint.y, targetViewPoint.z);
        } else {
            smPoint = new Vector3(targetViewPoint.x - 0.5f, targetViewPoint.y - 0.5f, targetViewPoint.z);
        }
        return smPoint;
    }

    /// <summary>
    /// 检测视图坐标是否在屏幕中显示
    /// 一般情况是摄像机正前方
    /// </summary>
    /// <param name="targetViewPoint"></param>
    /// <returns></returns>
    bool IsInCameraViewport(Vector3 targetViewPoint) {
        // The 0.49 bound leaves a 0.01 border, so targets right at the screen edge count as off
        // screen.
        if (targetViewPoint.z < 0) return false; //Depth <0 不能显示
        if ((targetViewPoint.x < -0.49f) || (targetViewPoint.x > 0.49f) || (targetViewPoint.y < -0.49f) || (targetViewPoint.y > 0.49f)) 
            return false;
        return true;
    }


    /// <summary>
    /// 设置箭头的本地坐标
    /// </summary>
    /// <param name="srcTF"></param>
    /// <param name="targetTF"></param>
    void setArrowLocalPosition(Transform srcTF, Transform targetTF) { //不能使用目标方向, 中心点偏移
        if (srcTF && targetTF) {

            //箭头位置逻辑
            Vector3 vv = CameraManager.inst.CurrentCamera.WorldToViewportPoint(targetTF.position);

            Vector3 vv1 = getRelativePoint(vv);

            // On-screen targets leave the arrow where it is.
            if (IsInCameraViewport(vv1)) return;

            float distance = 0;
            if (vv1.z > 0) { 
                distance = vv1.z < 500f ? 303 : 253;
            } else { 
                distance = vv1.z > -500f ? 354 : 422;
            }

            float height = arrowEntity.localPosition.y;
            height = Mathf.SmoothDamp(height, distance * distanceModule, ref arrowLocalYVelocity, 0.38f);
            localPosition.y = height;
            // Only y is ever written into the cached vector, so x and z of the entity stay 0.
            arrowEntity.localPosition = localPosition;
        }
    }

	/// <summary>
	/// 设置箭头尺寸变化
	/// </summary>
	/// <param name="srcTF"></param>
	/// <param name="targetTF"></param>
	void setArrowsSize(Transform srcTF, Transform targetTF) {
		sqrDistance = (srcTF.position - targetTF.position).sqrMagnitude;      //得到SqrDistance
		// k reaches 1 at a distance of 2000, because 2000² × 2.5e-7 = 1.
		float k = sqrDistance * 0.00000025f;    //将数据变小(20×20=>500×500)
		if (k > 1) {    //与视野大小有关, 距离到达1的时候停止
			k = 1;
		}
		// scaleModule stores the clamped value, so while clamping is active this test stays true
		// and the size is rewritten each frame with the same result.
		if (scaleModule != 1.5f - k) {    //将距离数据放大到0.5~1.5之间, 为缩放系数
			scaleModule = 1.5f - k;
			// The scale is 1.2 up to about 1095 units (k = 0.3), falls linearly in k to 0.8 at
			// about 1673 units (k = 0.7), and stays at 0.8 beyond that.
			scaleModule = Mathf.Clamp(scaleModule, 0.8f, 1.2f);
			packedSprite.width = (int)(width * scaleModule);
			packedSprite.height = (int)(heigh * scaleModule);
		}
	}

    /// <summary>
    /// 设置箭头的颜色
    /// </summary>
    void setArrowColor(Color color) {
        packedSprite.color = color;
    }

    /// <summary>
    /// 隐藏或者启用箭头
    /// </summary>
    /// <param name="hide"></param>
    public void Hide(bool hide) {
        // Toggles only renderer flags; whether the icon box GameObject is active is decided
        // separately in setSrcAndTargetTF.
        packedSprite.enabled = !hide;

        if (iconBox != null)
            iconBox.enabled = !hide;

        if (IconSprite != null)
            IconSprite.enabled = !hide;

        if (gantanSprite != null)
            gantanSprite.enabled = !hide;
    }


    /// <summary>
    /// Resets the sprite to its atlas size, then scales it and rounds to whole pixels; icons use
    /// 0.7.
    /// </summary>
    private void MakePixelPerfect(UISprite sprite, float scale = 1.0f) {
        sprite.MakePixelPerfect();

        sprite.width = Mathf.RoundToInt(sprite.width * scale);
        sprite.height = Mathf.RoundToInt(sprite.height * scale);
    }
}
