using UnityEngine;
/// <summary>
/// 这个类控制的是玩家操作，尾翼偏转的方向
/// </summary>
public class RudderControl : MonoBehaviour
{
}
