/*
 * Shows a popup for newly unlocked achievements one after another: each slides in, lights one star
 * per tier reached, then slides out. PopNewUnlockedAchievements acts only in the two level scenes
 * checked by IsCurrentSceneCanPopAchievements. If the popup is already showing, it appends the ids
 * to that page's queue; otherwise it opens the page with the ids in its page data. OnBringIn moves
 * those ids into the page's own queue and restarts Loop, which plays them in order and hides the
 * page once the queue is empty. Play and PlayStarAnim hand control back and forth through one-shot
 * tween callbacks, the shared finished flag and the index field.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementPopPage : BasePage
{
    public TweenPosition spritePositionTween;

    public Animation[] animations;

    /// <summary>
    /// Number of stars to light for the achievement being shown; Play sets it and PlayStarAnim
    /// reads it. Starts at -1.
    /// </summary>
    public int index = -1;
    private readonly EZData.Property<string> _privateAchievementNameProperty = new EZData.Property<string>();
    public EZData.Property<string> AchievementNameProperty
    {
        get { return _privateAchievementNameProperty; }
    }
    public string AchievementName
    {
        get
        {
            return AchievementNameProperty.GetValue();
        }
        set
        {
            AchievementNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The default curve rises from 0 at time 0 to 1 at time 1 and is used for the slide-in; the
    /// dismiss curve below is used for the slide-out.
    /// </summary>
    public AnimationCurve bringinAnimCurve = new AnimationCurve(new Keyframe(0f, 0.0f, 0.0f, 1f), new Keyframe(1f, 1f, 1f, 0.0f));

    public AnimationCurve dismissAnimCurve = new AnimationCurve(new Keyframe(0f, 0.0f, 0.0f, 1f), new Keyframe(1f, 1f, 1f, 0.0f));

    /// <summary>
    /// Ids waiting to be shown. OnBringIn and AddNewUnlockAchiToDisplayingQueue both drain their
    /// input queue into this one, so the caller's queue ends up empty.
    /// </summary>
    private Queue<string> newUnlockedAchievementIds = new Queue<string>();

    public static void PopNewUnlockedAchievements(Queue<string> newUnlockedAchievementIds)
    {
        if (!IsCurrentSceneCanPopAchievements())
        {
            return;
        }

        bool addedToDisPlaying = false;
        // Appending to an already active popup lets its running Loop pick up the ids instead of
        // reopening the page.
        if (MonoSingleton<PageController>.inst.IsPopPageActive("AchievementPop"))
        {
            GameObject obj = MonoSingleton<PageController>.inst.GetActivePage("AchievementPop");
            if (obj != null)
            {
                AchievementPopPage achievementPopPage = obj.GetComponent<AchievementPopPage>();
                if (achievementPopPage != null)
                {
                    addedToDisPlaying = true;
                    achievementPopPage.AddNewUnlockAchiToDisplayingQueue(newUnlockedAchievementIds);
                }
            }
        }

        if (!addedToDisPlaying)
        {
            // The caller's queue is handed over in the page data and drained by OnBringIn.
            MonoSingleton<PageController>.inst.ShowPopPage(
            "AchievementPop",
            PageData.Hash(
            new object[4]
            {
                "depth",
                1001,
                "newUnlockedAchievementIds",
                newUnlockedAchievementIds,
            })
            );
        }
    }

    private static bool IsCurrentSceneCanPopAchievements()
    {
        if (LevelManager.IsInLevel2() || LevelManager.IsInLevel4())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void AddNewUnlockAchiToDisplayingQueue(Queue<string> newUnlockedAchievementIds)
    {
        if (newUnlockedAchievementIds == null)
        {
            return;
        }

        while (newUnlockedAchievementIds.Count > 0)
        {
            string id = newUnlockedAchievementIds.Dequeue();
            this.newUnlockedAchievementIds.Enqueue(id);
        }
    }

    public override void OnCreate(PageData data)
    {

    }

    public override void OnBringIn(PageData data)
    {
        Queue<string> newUnlockedAchievementIds = (Queue<string>)data["newUnlockedAchievementIds"];
        while (newUnlockedAchievementIds.Count > 0)
        {
            string id = newUnlockedAchievementIds.Dequeue();
            this.newUnlockedAchievementIds.Enqueue(id);
        }

        // Stopping first ensures that only one Loop runs when the page is brought in again.
        StopAllCoroutines();
        StartCoroutine(Loop());
    }

    /// <summary>
    /// Ids still queued when the page is disabled stay in the queue until the next OnBringIn
    /// restarts Loop.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Loop()
    {
        while (true)
        {
            // The queue is checked again after each popup, so ids added while one is playing are
            // still shown.
            if (this.newUnlockedAchievementIds.Count > 0)
            {
                yield return StartCoroutine(Play(this.newUnlockedAchievementIds.Dequeue()));
                // Waits one second of real time between popups, then one more frame.
                yield return StartCoroutine(YieldTime(1f));
                yield return null;
            }
            else
            {
                break;
            }
        }

        Hide();
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so the wait is not affected by Time.timeScale.
    /// </summary>
    IEnumerator YieldTime(float needTime)
    {
        float time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - time < needTime)
        {
            yield return null;
        }
    }

    void OnDestroy()
    {
        newUnlockedAchievementIds.Clear();
    }

    IEnumerator Play(string achievementId)
    {
        PlayAudioClip();

        // Reset before the slide-in; OnSpriteHide sets it after the slide-out, which ends the wait
        // below.
        finished = false;
        Achievement currentAchievement = DataMgrSingleton<AchievementDataMgr>.Inst.GetAchievement(achievementId);
        AchievementUnlockType type = currentAchievement.type;
        Dictionary<AchievementUnlockType, List<Achievement>> achievementData = DataMgrSingleton<AchievementDataMgr>.Inst.GetAchievementData();
        List<Achievement> list = achievementData[type];
        // The star count is the tier's 1-based position in its type's list: the second of three
        // tiers lights 2 stars, and a single-tier achievement lights all 3.
        if (list.Count == 1)
        {
            index = 3;
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == achievementId)
                {
                    index = i + 1;
                    break;
                }
            }
        }

        for (int i = 0; i < animations.Length; i++)
        {
            NGUITools.SetActive(animations[i].gameObject, false);
        }
        AchievementName = LocalizeUtils.GetAchievementName(type);
        // The dismiss step sets a delay of 1, so the delay is cleared here for the slide-in.
        spritePositionTween.delay = 0;
        // One-shot callback: when this forward play ends, it fires once and starts the star
        // animation.
        EventDelegate.Add(spritePositionTween.onFinished, OnSpriteShown, true);
        spritePositionTween.animationCurve = bringinAnimCurve;
        spritePositionTween.PlayForward();
        while (!finished)
        {
            yield return null;
        }
    }

    public void OnSpriteShown()
    {
        // Started by name; StopAllCoroutines in OnDisable also ends it.
        StartCoroutine("PlayStarAnim");
    }

    IEnumerator PlayStarAnim()
    {
        // Delay before each star lights: the first lights at once and the next two 0.2 s apart;
        // stars past the third get no delay.
        float[] animWaitTime = new float[3] { 0f, 0.2f, 0.2f };
        bool anim3Played = false;
        // With no stars to play, no animation callback would set the flag, so it is set here.
        if (index <= 0)
        {
            anim3Played = true;
        }
        for (int i = 0; i < index; i++)
        {
            if (i < animWaitTime.Length)
            {
                yield return StartCoroutine(YieldTime(animWaitTime[i]));
            }
            // animations must hold at least index entries.
            Animation storeObj = animations[i];
            NGUITools.SetActive(storeObj.gameObject, true);
            StartCoroutine(storeObj.Play(storeObj.clip.name, false, () => { if (i >= index - 1) { anim3Played = true; } }));
        }
        while (!anim3Played)
        {
            yield return null;
        }

        yield return StartCoroutine(YieldTime(0.2f));

        // Slides back out after a one-second delay; OnSpriteHide then lets Play finish.
        EventDelegate.Add(spritePositionTween.onFinished, OnSpriteHide, true);
        spritePositionTween.delay = 1;
        spritePositionTween.animationCurve = dismissAnimCurve;
        spritePositionTween.PlayReverse();
    }

    public bool finished;
    public void OnSpriteHide()
    {
        finished = true;
    }

    void PlayAudioClip()
    {
        UnitsAudioHelper.PlayeUIClip("Achievement");
    }
}
