/*
 * Each frame copies bindTrans's position, rotation or both onto this object, depending on
 * bindType; None or a null bindTrans does nothing.
 */
using UnityEngine;

public class TransformBind : MonoBehaviour {
    public Transform bindTrans;
    public BindType bindType;
    private Transform myTrans;

    public enum BindType
    {
        None,
        Position,
        Rotation,
        Both
    }

    /// <summary>
    /// The transform is cached once here, so Update depends on Awake having run.
    /// </summary>
    void Awake()
    {
        myTrans = this.transform;
    }

    void Update()
    {
        if (bindTrans != null)
        {
            switch (bindType)
            {
                case BindType.Position:
                    myTrans.position = bindTrans.position;
                    break;
                case BindType.Rotation:
                    myTrans.rotation = bindTrans.rotation;
                    break;
                case BindType.Both:
                    myTrans.position = bindTrans.position;
                    myTrans.rotation = bindTrans.rotation;
                    break;
            }
        }
    }
}
