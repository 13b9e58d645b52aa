/*
 * Moves a group of warships as one. The warships are parented to an invisible leader that advances
 * along its forward axis every frame and, every 10 seconds, may pick a new level heading toward
 * the player. Turns happen inside a time window at 1 degree per second, or at 30 when the leader
 * is outside a ±7000 square in x and z. Warships leave through the RemoveWarshipFromGroup message;
 * the leader then recentres on the remaining ships and destroys itself once none remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarshipLeader : MonoBehaviour
{
    private const float wanderRotSpeed = 1;
    private const float outBountRotSpeed = 30;
    private const int squareBound = 7000;

    private List<Transform> warshipList = new List<Transform>();
    private float moveSpeed = 30;
    private float rotateSustain = 10;

    private Quaternion targetRot;
    private float rotateFinishTime;

    private float curRotateSpeed = wanderRotSpeed;

    public static WarshipLeader Create()
    {
        GameObject leaderObj = new GameObject("WarshipLeader");
        WarshipLeader warshipLeader = leaderObj.AddComponent<WarshipLeader>();
        return warshipLeader;
    }

    void Awake()
    {
        Messenger<Transform>.AddListener("RemoveWarshipFromGroup", OnRemoveWarshipFromGroup);
    }

    void OnDestroy()
    {
        Messenger<Transform>.RemoveListener("RemoveWarshipFromGroup", OnRemoveWarshipFromGroup);
    }

    void Start()
    {
        InvokeRepeating("UpdateRot", 10, 10);
    }

    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
        if (Time.time < rotateFinishTime)
        {
            // Wander turns are slow: at 1 degree per second over the 10-second window, the heading
            // changes by at most 10 degrees.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, curRotateSpeed * Time.deltaTime);
        }

    }

    public void AddWarship(Transform warshipTrans)
    {
        if (warshipList.Count == 0)
        {
            // The first warship sets the leader's pose. Later ones take the leader's rotation, so
            // the whole group faces one way.
            transform.position = warshipTrans.position;
            transform.rotation = warshipTrans.rotation;
        }
        else
        {
            warshipTrans.rotation = transform.rotation;
        }
        warshipList.Add(warshipTrans);
        warshipTrans.parent = transform;

        ResetCenter();
    }

    private void ResetCenter()
    {
        Vector3 center = Vector3.zero;
        int count = 0;
        // World positions are saved before the parent moves and restored afterwards, so recentring
        // moves only the leader, not the ships.
        Vector3[] posArr = new Vector3[warshipList.Count];
        for (int i = 0; i < warshipList.Count; i++)
        {
            if (warshipList[i] != null)
            {
                count++;
                center += warshipList[i].position;
                posArr[i] = warshipList[i].position;
            }
        }

        // The centre is the x/z average with y forced to 0. With no live ships, it stays at the
        // origin.
        if (count != 0)
        {
            center.x = center.x / count;
            center.z = center.z / count;
            center.y = 0;
        }
        transform.position = center;

        for (int i = 0; i < warshipList.Count; i++)
        {
            if (warshipList[i] != null)
            {
                warshipList[i].position = posArr[i];
            }
        }
    }

    private void UpdateRot()
    {
        // A new heading is picked only after the previous turn window has ended, and y is zeroed
        // so the heading stays level.
        if (Time.time > rotateFinishTime && MonoSingleton<GameInfo>.inst.Player != null)
        {
            Vector3 vec3 = MonoSingleton<GameInfo>.inst.Player.transform.position - transform.position;
            vec3.y = 0;
            targetRot = Quaternion.LookRotation(vec3);

            rotateFinishTime = Time.time + rotateSustain;
        }

        if (IsOutBound())
        {
            curRotateSpeed = outBountRotSpeed;
            // Outside the bound, the turn speeds up to 30 degrees per second and the window is set
            // 30 seconds ahead, because the same constant serves as both.
            rotateFinishTime = Time.time + outBountRotSpeed;
        }
        else
        {
            curRotateSpeed = wanderRotSpeed;
        }
    }

    private bool IsOutBound()
    {
        if (Mathf.Abs(transform.position.x) > squareBound || Mathf.Abs(transform.position.z) > squareBound)
        {
            return true;
        }
        return false;
    }

    private void OnRemoveWarshipFromGroup(Transform trans)
    {
        if (warshipList.Remove(trans))
        {
            // A ship leaving the group is unparented so it stops moving with the leader. The
            // parent check leaves alone any ship already moved elsewhere.
            if (trans != null && trans.parent == transform)
            {
                trans.parent = null;
            }

            ResetCenter();
        }

        // The empty check runs even when trans was not in the list.
        if (warshipList.Count == 0)
        {
            Destroy(gameObject);
        }
    }
}
