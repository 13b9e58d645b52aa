/*
 * Plays two kinds of UI animation from one scene-wide instance: a pooled fly-up showing a resource
 * icon and amount at a world position, and a single reused mission-complete banner placed at a
 * named map point. Awake publishes the instance through Inst and OnDestroy clears it, so callers
 * must check Inst for null. The static finished flag is cleared when the banner starts and set
 * again by its completion callback, so other code can wait on it.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;
using EZData;

public class CollectResAnimMgr : MonoBehaviour
{
    /// <summary>
    /// Deactivated fly-up objects waiting for reuse; they are taken from the front and returned at
    /// the end.
    /// </summary>
    private List<GameObject> idleAnim = new List<GameObject>();

    public GameObject animPrefab;
    public GameObject missionCompleteAnimPrefab;

    /// <summary>
    /// Static, so it outlives this object; it starts true so that nothing waits before the first
    /// banner.
    /// </summary>
    private static bool isMissionCompleteAnimFinished = true;
    private UIMissionCompleteAnim missionCompleteAnim;

    private static CollectResAnimMgr _inst = null;
    public static CollectResAnimMgr Inst
    {
        get
        {
            return _inst;
        }
    }

    #region Mono method

    private void Awake()
    {
        _inst = this;
    }

    private void OnDestroy()
    {
        _inst = null;
    }

    #endregion

    public void CollectAt(CostType resType, int amount, Vector3 position)
    {
        GameObject animObj = null;
        // A pooled object is reused when one exists; a new one is instantiated only when the pool
        // is empty.
        if (idleAnim.Count > 0)
        {
            animObj = idleAnim[0];
            idleAnim.RemoveAt(0);
        }
        else
        {
            animObj = (GameObject)GameObject.Instantiate(animPrefab, position, Quaternion.identity);
            animObj.transform.parent = transform;
            animObj.transform.localScale = Vector3.one;
        }
        var anim = animObj.GetComponent<UICollectResAnim>();

        var sprite = UIDataUtils.GetCostSmallSprite(resType);
        animObj.transform.position = position;
        animObj.SetActive(true);

        // The callback returns the object to the pool and hides it, so a second CollectAt during
        // playback creates another object instead of reusing this one.
        anim.Play(sprite, amount.ToString(), () =>
        {
            idleAnim.Add(animObj);
            animObj.SetActive(false);
        });
    }

    public static bool IsMissionCompleteAnimFinished
    {
        get
        {
            return isMissionCompleteAnimFinished;
        }
    }

    public void MissionComplete(string posId)
    {
        if (missionCompleteAnim == null)
        {
            var animObj = (GameObject)GameObject.Instantiate(missionCompleteAnimPrefab);
            animObj.transform.localPosition = Vector3.zero;
            animObj.transform.parent = transform;
            animObj.transform.localScale = Vector3.one;
            missionCompleteAnim = animObj.GetComponent<UIMissionCompleteAnim>();
        }
        if (missionCompleteAnim != null)
        {
            Vector3 position = Vector3.zero;
            // If the manager is missing or the id is unknown, position stays zero and the banner
            // shows at the world origin.
            if (MapBuildingPosMgr.Inst != null)
            {
                MapBuildingPosMgr.Inst.TryGetPos(posId, out position);
            }
            missionCompleteAnim.transform.position = position;
            missionCompleteAnim.gameObject.SetActive(true);
            isMissionCompleteAnimFinished = false;
            missionCompleteAnim.Play(MonoBehaviourSingleton<LanguageManager>.inst.GetValue(
                "Victory"), () =>
            {
                missionCompleteAnim.gameObject.SetActive(false);
                isMissionCompleteAnimFinished = true;
            });
            UnitsAudioHelper.PlayeUIClip("WinSound");
        }
    }
}
