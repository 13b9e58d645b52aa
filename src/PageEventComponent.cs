/*
 * Relays page transition events to scripts on a page's object and its children by broadcasting
 * OnPageEvtBringIn and OnPageEvtDismiss and their Finish counterparts. The Register methods send
 * the start event at once. The finish event follows when the given UIPlayTween finishes or, with
 * no tween, on the object's next OnEnable or OnDisable. Attach must have added the component
 * beforehand, or the Register calls do nothing.
 */
using UnityEngine;

public class PageEventComponent : MonoBehaviour 
{
    // nothing to animate, so we need to use the mono evt system
    bool useMonoEvt = false;

    public void OnBringIn() 
    {
        gameObject.BroadcastMessage("OnPageEvtBringIn", SendMessageOptions.DontRequireReceiver);
    }

    public void OnDismiss() 
    {
        gameObject.BroadcastMessage("OnPageEvtDismiss", SendMessageOptions.DontRequireReceiver);
    }

    public void OnFinishDismiss() 
    {
        gameObject.BroadcastMessage("OnPageEvtFinishDismiss", SendMessageOptions.DontRequireReceiver);

    }

    public void OnFinishBringIn() 
    {
        gameObject.BroadcastMessage("OnPageEvtFinishBringIn", SendMessageOptions.DontRequireReceiver);
    }

    void OnEnable() 
    {
        // The flag is cleared after one use, so after a tween-less Register call only the first
        // enable or disable sends a finish event; ordinary enables and disables send nothing.
        if (useMonoEvt) {
            OnFinishBringIn ();
        }
        useMonoEvt = false;
    }

    void OnDisable() 
    {
        if (useMonoEvt) {
            OnFinishDismiss ();
        }
        useMonoEvt = false;
    }

    public static void Attach(GameObject obj) 
    {
        PageEventComponent c = obj.GetComponent<PageEventComponent>();
        if (c == null) {
            obj.AddComponent<PageEventComponent>();
        }
    }
	
    public static void RegisterBringInEvent(GameObject page, UIPlayTween tween = null) {
        if (page == null) {
            return;
        }
        
		PageEventComponent e = page.GetComponent<PageEventComponent>();
		if (e != null) {
 			e.OnBringIn();
            if (tween != null) {
                EventDelegate del = new EventDelegate(e.OnFinishBringIn);
                tween.onFinished.Add(del);
            } else {
                e.useMonoEvt = true;
            }
		}
    }
    
    public static void RegisterDismissEvent(GameObject page, UIPlayTween tween = null) {

        if (page == null) {
            return;
        }
        
		PageEventComponent e = page.GetComponent<PageEventComponent>();
		if (e != null) {
 			e.OnDismiss();
            
            if (tween != null) {
                EventDelegate del = new EventDelegate(e.OnFinishDismiss);
                tween.onFinished.Add(del);
            } else {
                e.useMonoEvt = true;
            }
		}
    }
}
