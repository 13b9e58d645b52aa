/*
 * Turns the Animator bool "Enable" on with Play and off with Stop. Calls are ignored while the
 * object is inactive in the hierarchy, and a missing Animator is logged with the object's path.
 */
using UnityEngine;

public class SpriteAnimationControl : MonoBehaviour
{
    const string state_enable = "Enable";

    Animator mAnimator;

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    public void Play()
    {
        PlayAnim(true);
    }

    public void Stop()
    {
        PlayAnim(false);
    }

    void PlayAnim(bool play)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (mAnimator == null)
        {
            MyDebug.Debug.LogError(GetHirarchyPath(transform) + " 数据错误,请检查");
            return;
        }

        mAnimator.SetBool(state_enable, play);
    }

    /// <summary>
    /// Walks up the parents to build a path like Root/Child/Leaf; a null transform gives an empty
    /// string.
    /// </summary>
    static string GetHirarchyPath(Transform trans)
    {
        string s = string.Empty;
        if (trans == null)
        {
            return s;
        }
        s = trans.gameObject.name;
        Transform parent = trans.parent;
        while (parent != null)
        {
            s = parent.gameObject.name + "/" + s;
            parent = parent.parent;
        }
        return s;
    }
}
