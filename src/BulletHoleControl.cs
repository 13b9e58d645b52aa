/*
 * Shows short-lived hole sprites on the UI each time the player is hit by a cannon, and hides them
 * all when the plane is reinitialized. The holeIsShow flags track which hole sprites are mid-fade.
 * Each hit starts a coroutine on the first free slot, which marks the slot busy, fades it out over
 * one second and then frees it. When every slot is busy, further hits show nothing.
 */
using System.Collections;

using UnityEngine;

public class BulletHoleControl : MonoBehaviour
{
    public UISprite[] holes;
    bool[] holeIsShow;

    void Awake()
    {
        // The flag array is sized from holes, so holes must be assigned before Awake. Slot i in
        // one array matches sprite i in the other.
        holeIsShow = new bool[holes.Length];
        SetToInvisiable();
        Messenger.AddListener(EventName.PlayerBeHitByCannon, ShowBulletHole);
        Messenger<int>.AddListener(EventName.PlaneInitAfterPlaneDestroy, OnPlaneInitAfterPlaneDestroy);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(EventName.PlayerBeHitByCannon, ShowBulletHole);
        Messenger<int>.RemoveListener(EventName.PlaneInitAfterPlaneDestroy, OnPlaneInitAfterPlaneDestroy);
    }

    void ShowBulletHole()
    {
        // Coroutines cannot start on an inactive object, so hits that arrive while this object is
        // hidden are dropped.
        if (!gameObject.activeInHierarchy)
            return;
        for (int i = 0; i < holeIsShow.Length; i++)
        {
            if (!holeIsShow[i])
            {
                StartCoroutine(ShowHoleReal(i));
                break;
            }
        }
    }

    void SetToInvisiable()
    {
        foreach (UISprite hole in holes)
        {
            hole.enabled = false;
        }
    }

    void OnPlaneInitAfterPlaneDestroy(int idx)
    {
        // Only the sprites are hidden here. The busy flags are left to the running coroutines,
        // which clear them when their fade ends.
        SetToInvisiable();
    }

    /// <summary>
    /// 播放被炸中的效果
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator ShowHoleReal(int index)
    {
        // 在 血迹上 发声
        UnitsAudioHelper.PlayeUIClip("Cannon_exp");
        holeIsShow[index] = true;

        UISprite sprite = holes[index];
        sprite.enabled = true;

        // 显示 加上血迹特效~~
        sprite.alpha = 1f;
        sprite.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.value * 360);
        sprite.transform.localScale = Vector3.one * Random.Range(0.5f, 1.5f);

        float needTime = 1.0f;
        float passTime = 0f;

        // 血迹效果
        while (passTime < needTime)
        {
            passTime += Time.deltaTime;
            // With needTime 1, after 0.25 s of frames alpha is 0.75. Lerp clamps t, so the last
            // frame lands exactly on 0.
            sprite.alpha = Mathf.Lerp(1f, 0f, passTime / needTime);
            yield return null;
        }

        sprite.enabled = false;
        holeIsShow[index] = false;
    }
}
