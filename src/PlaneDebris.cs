using UnityEngine;

// 飞机残骸(对象池 PlaneDebris/PlayerPlaneDebris 的物体); 代码只按类型引用它
public class PlaneDebris : MonoBehaviour
{
}
