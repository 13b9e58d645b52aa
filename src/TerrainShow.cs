/*
 * Reveals terrain pieces gradually once the local plane is born, activating at most one piece per
 * frame. The sixteen inspector arrays form groups numbered 1 to 16, and the plane's x/z quadrant
 * selects a list of nine group numbers. Update walks that list, fills one group at a time and
 * records finished groups until sixteen are recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TerrainShow : MonoBehaviour
{
    public GameObject[] terrains1;
    public GameObject[] terrains2;
    public GameObject[] terrains3;
    public GameObject[] terrains4;
    public GameObject[] terrains5;
    public GameObject[] terrains6;
    public GameObject[] terrains7;
    public GameObject[] terrains8;
    public GameObject[] terrains9;
    public GameObject[] terrains10;
    public GameObject[] terrains11;
    public GameObject[] terrains12;
    public GameObject[] terrains13;
    public GameObject[] terrains14;
    public GameObject[] terrains15;
    public GameObject[] terrains16;

    /// <summary>
    /// Filled in Awake in group order, so group n sits at index n-1.
    /// </summary>
    List<GameObject[]> terrains = new List<GameObject[]>();
    private Transform myPlaneTrans;
    private List<int> showedTerrains = new List<int>();

    /// <summary>
    /// Current group index and the next member within it; together they carry the fill position
    /// across frames.
    /// </summary>
    int terrianNum = 0;
    int terrianMemberNum = 0;

    /// <summary>
    /// Group numbers are 1-based, matching the -1 applied when indexing terrains.
    /// </summary>
    int[] showingTerrain11 = { 6, 7, 10, 11, 14, 15, 16, 12, 8 };
    int[] showingTerrain10 = { 6, 7, 10, 11, 5, 9, 13, 14, 15 };
    int[] showingTerrain7 = { 6, 7, 10, 11, 2, 3, 4, 8, 12 };
    int[] showingTerrain6 = { 6, 7, 10, 11, 9, 5, 1, 2, 3 };
    // Use this for initialization
    void Awake()
    {
        terrains.Add(terrains1);
        terrains.Add(terrains2);
        terrains.Add(terrains3);
        terrains.Add(terrains4);
        terrains.Add(terrains5);
        terrains.Add(terrains6);
        terrains.Add(terrains7);
        terrains.Add(terrains8);
        terrains.Add(terrains9);
        terrains.Add(terrains10);
        terrains.Add(terrains11);
        terrains.Add(terrains12);
        terrains.Add(terrains13);
        terrains.Add(terrains14);
        terrains.Add(terrains15);
        terrains.Add(terrains16);
        Messenger<Transform>.AddListener("LocalPlaneBorn", LocalPlaneBorn);
    }
    void OnDestroy()
    {
        Messenger<Transform>.RemoveListener("LocalPlaneBorn", LocalPlaneBorn);
    }
    // Use this for initialization
    void Start()
    {

    }

    IEnumerator showTerrains()
    {
        for (int j = 0; j < terrains.Count; j++)
        {
            for (int i = 0; i < terrains[j].Length; i++)
            {
                terrains[j][i].gameObject.SetActive(true);
                yield return 0;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each quadrant list names nine groups, so the count reaches sixteen only after the
        // plane's positions have covered lists that together contain every group.
        if (myPlaneTrans != null && showedTerrains.Count < 16)
        {
            Vector3 planePos = myPlaneTrans.position;
            float x = planePos.x;
            float z = planePos.z;
            // For example, a plane at x 5, z -3 falls into the second branch and uses
            // showingTerrain10, so group 6 (terrains6) fills first.
            int[] showingTerrain = showingTerrain6;
            if (x >= 0 && z >= 0)
            {
                showingTerrain = showingTerrain6;
            }
            else if (x >= 0 && z < 0)
            {
                showingTerrain = showingTerrain10;
            }
            else if (x < 0 && z >= 0)
            {
                showingTerrain = showingTerrain7;
            }
            else if (x < 0 && z < 0)
            {
                showingTerrain = showingTerrain11;
            }

            for (int i = 0; i < showingTerrain.Length; i++)
            {
                if (!showedTerrains.Contains(showingTerrain[i]))
                {
                    // Moving to a different group resets the member counter, so a group left part
                    // way restarts from member 0 and reactivates pieces already shown.
                    if (terrianNum != showingTerrain[i] - 1)
                    {
                        terrianMemberNum = 0;
                        terrianNum = showingTerrain[i] - 1;
                    }
                    if (terrianMemberNum < terrains[terrianNum].Length)
                    {
                        terrains[terrianNum][terrianMemberNum].gameObject.SetActive(true);
                        terrianMemberNum++;
                        // The break limits the work to one activation per frame. An exhausted
                        // group is recorded instead, and the loop moves on to the next group in
                        // the same frame.
                        break;
                    }
                    else
                    {
                        showedTerrains.Add(showingTerrain[i]);
                    }
                }
            }
        }
    }

    void LocalPlaneBorn(Transform myPlane)
    {
        myPlaneTrans = myPlane;
    }


}
