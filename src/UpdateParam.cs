/*
 * Turns touch gesture recognizers on and off by scene, and reloads swipe settings from config.
 * Each frame, Update enables the tap, swipe, drag and pinch recognizers only in level 2, enables
 * the present-swipe recognizer only in level 4, and disables all of them elsewhere. On each
 * UserProfileUpdate broadcast, UpdateParam reads "swipgestureparam" as JSON, copies any listed
 * thresholds under "Android" onto the present-swipe recognizer, and then tells it to refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateParam : MonoBehaviour
{
}

public class UpdateSwipGestureParam : MonoBehaviour
{
    public SwipeRecognizer swipeRecognizer;
    public PresentSwipeRecognizer presentSwipeRecognizer;
    public TapRecognizer doubleTapRecognizer;
    public TapRecognizer tapRecognizer;
    public DragRecognizer dragRecognizer;
    public PinchRecognizer pinchRecognizer;

    void Awake()
    {
        // Nothing here applies the config at startup; it waits for the first UserProfileUpdate
        // broadcast.
        Messenger.AddListener(EventName.UserProfileUpdate, UpdateParam);
    }

    void UpdateParam()
    {
        // 竖向滑动灵敏度
        if (presentSwipeRecognizer != null)
        {
            string str = ConfigDataHelper.ReadFileContent("swipgestureparam");
            Dictionary<string, object> dict = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
            if (dict != null)
            {
                // Only the "Android" section is read, on any platform. Each key is optional, and a
                // missing key leaves the recognizer's current value.
                dict = dict["Android"] as Dictionary<string, object>;
                if (dict.ContainsKey("MinDistance"))
                {
                    // The value goes through ToString and then Parse because MiniJSON returns
                    // numbers boxed as long or double, not as float or int.
                    presentSwipeRecognizer.MinDistance = float.Parse(dict["MinDistance"].ToString());
                }
                if (dict.ContainsKey("MaxDistance"))
                {
                    presentSwipeRecognizer.MaxDistance = float.Parse(dict["MaxDistance"].ToString());
                }
                if (dict.ContainsKey("MinVelocity"))
                {
                    presentSwipeRecognizer.MinVelocity = float.Parse(dict["MinVelocity"].ToString());
                }
                if (dict.ContainsKey("MaxSimultaneousGestures"))
                {
                    presentSwipeRecognizer.MaxSimultaneousGestures = int.Parse(dict["MaxSimultaneousGestures"].ToString());
                }
            }
            // Called even when the JSON does not parse, so the recognizer refreshes with the
            // values it already has.
            presentSwipeRecognizer.UpdateParam();
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(EventName.UserProfileUpdate, UpdateParam);
    }

    void Update()
    {
        // 第二关的 手势
        if (LevelManager.IsInLevel2())
        {
            swipeRecognizer.enabled = true;
            doubleTapRecognizer.enabled = true;
            tapRecognizer.enabled = true;
            dragRecognizer.enabled = true;
            pinchRecognizer.enabled = true;
            presentSwipeRecognizer.enabled = false;
        }
        else if (LevelManager.IsInLevel4())
        {
            swipeRecognizer.enabled = false;
            doubleTapRecognizer.enabled = false;
            tapRecognizer.enabled = false;
            dragRecognizer.enabled = false;
            pinchRecognizer.enabled = false;
            presentSwipeRecognizer.enabled = true;
        }
        else
        {
            swipeRecognizer.enabled = false;
            doubleTapRecognizer.enabled = false;
            tapRecognizer.enabled = false;
            dragRecognizer.enabled = false;
            pinchRecognizer.enabled = false;
            presentSwipeRecognizer.enabled = false;
        }
    }
}
