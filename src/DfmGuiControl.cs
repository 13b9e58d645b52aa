/*
 * Drives a two-texture ring on the HUD in response to messages. ShowDfmRing starts a fade-in that
 * shrinks both textures from twice their size to normal, drains the inner texture's fill over the
 * player plane's dfmFollowTime minus the 0.3 s fade-in, and then fades out. UnShowDfmRing jumps
 * straight to the fade-out. Each entry point stops all running coroutines first, so a new message
 * cuts off any animation in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DfmGuiControl : MonoBehaviour
{
    public UITexture dfmInTexture;
    public UITexture dfmOutTexture;
    private void Start()
    {
        Messenger.AddListener("ShowDfmRing", this.ShowAll);
        Messenger.AddListener("UnShowDfmRing", this.DismissAll);
    }
    private void OnDestroy()
    {
        Messenger.RemoveListener("ShowDfmRing", this.ShowAll);
        Messenger.RemoveListener("UnShowDfmRing", this.DismissAll);
    }
    private void DismissAll()
    {
        base.StopAllCoroutines();
        base.StartCoroutine("Dismiss");
    }
    private IEnumerator Dismiss()
    {
        float alpha = this.dfmInTexture.alpha;
        float fadeOutTime = 0.2f;
        float fadeTime = Time.time;
        // Fades from the current alpha at 1 per 0.2 s while growing both textures, ending after
        // 0.2 s or when alpha reaches 0; from 0.5 alpha that takes about 0.1 s. Scale is reset
        // only by the next ShowAll.
        while (alpha > 0f && Time.time - fadeTime < fadeOutTime)
        {
            alpha -= Time.deltaTime / fadeOutTime;
            alpha = Mathf.Clamp01(alpha);
            this.dfmInTexture.alpha = alpha;
            this.dfmOutTexture.alpha = alpha;
            this.dfmInTexture.transform.localScale += Vector3.one * Time.deltaTime;
            this.dfmOutTexture.transform.localScale += Vector3.one * Time.deltaTime;
            yield return null;
        }
        this.dfmInTexture.enabled = false;
        this.dfmOutTexture.enabled = false;
        yield break;
    }
    private void ShowAll()
    {
        this.dfmInTexture.transform.localScale = 2f * Vector3.one;
        this.dfmOutTexture.transform.localScale = 2f * Vector3.one;
        this.dfmInTexture.alpha = 0f;
        this.dfmOutTexture.alpha = 0f;
        this.dfmInTexture.fillAmount = 1f;
        this.dfmInTexture.enabled = true;
        this.dfmOutTexture.enabled = true;
        base.StopAllCoroutines();
        base.StartCoroutine("Show");
    }
    private IEnumerator Show()
    {
        float alpha = 0f;
        float time = Time.time;
        float fakeInTime = 0.3f;
        ExecuteOrder pExecuteOrder = MonoSingleton<GameInfo>.inst.Player.GetComponent<ExecuteOrder>();
        float duringTime = pExecuteOrder.playerPlaneAction.planeProperty.dfmFollowTime - fakeInTime;
        float scale = 2f;
        while (alpha < 1f && Time.time - time < fakeInTime)
        {
            alpha += Time.deltaTime / fakeInTime;
            alpha = Mathf.Clamp01(alpha);
            this.dfmInTexture.alpha = alpha;
            this.dfmOutTexture.alpha = alpha;
            float lerpVal = (Time.time - time) / fakeInTime;
            // Lerps from the previous frame's scale rather than from 2, so the shrink toward 1
            // runs faster than linear.
            scale = Mathf.Lerp(scale, 1f, lerpVal);
            this.dfmInTexture.transform.localScale = scale * Vector3.one;
            this.dfmOutTexture.transform.localScale = scale * Vector3.one;
            yield return null;
        }
        this.dfmInTexture.alpha = 1f;
        this.dfmOutTexture.alpha = 1f;
        float passTime = 0f;
        while (passTime < duringTime)
        {
            passTime += Time.deltaTime;
            // Clamping makes the last frame show exactly 0 fill; if duringTime is 0 or less the
            // loop is skipped and the ring dismisses at once.
            passTime = Mathf.Clamp(passTime, 0f, duringTime);
            this.UpdateDfmIn((duringTime - passTime) / duringTime);
            yield return null;
        }
        this.DismissAll();
        yield break;
    }
    private void UpdateDfmIn(float val)
    {
        this.dfmInTexture.fillAmount = val;
    }
}
