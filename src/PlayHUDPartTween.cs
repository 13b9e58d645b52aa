/*
 * Plays every UITweener on this object forward on HUDPartZoomIn and in reverse on HUDPartZoomOut.
 * It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class PlayHUDPartTween : MonoBehaviour
{
    private void Awake()
    {
        AddListener();
    }

    private void OnDestroy()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        Messenger.AddListener("HUDPartZoomIn", OnBringInEvent);
        Messenger.AddListener("HUDPartZoomOut", OnBringOutEvent);
    }

    private void RemoveListener()
    {
        Messenger.RemoveListener("HUDPartZoomIn", OnBringInEvent);
        Messenger.RemoveListener("HUDPartZoomOut", OnBringOutEvent);
    }

    private void OnBringInEvent()
    {
        // Fetched on each event, so tweeners added or removed at runtime are picked up. Play(true)
        // runs forward and Play(false) runs in reverse.
        UITweener[] components = GetComponents<UITweener>();
        if (components == null)
        {
            return;
        }
        UITweener[] array = components;
        foreach (UITweener uITweener in array)
        {
            // Skips entries that are null, such as components already destroyed.
            if (uITweener != null)
            {
                uITweener.Play(true);
            }
        }
    }

    private void OnBringOutEvent()
    {
        UITweener[] components = GetComponents<UITweener>();
        if (components == null)
        {
            return;
        }
        UITweener[] array = components;
        foreach (UITweener uITweener in array)
        {
            if (uITweener != null)
            {
                uITweener.Play(false);
            }
        }
    }
}
