/*
 * Editor setup tool run from the component's context menu. It moves this object's named anchor
 * children onto matching marker transforms inside Airframe, deletes those markers, then walks
 * Airframe's remaining children to assign materials and add control components by child name. Each
 * of the six markers is handled on its own, so a missing one only logs an error. DestroyImmediate
 * removes the markers at once, so AddOther's loop no longer sees them.
 */
using UnityEngine;

public class PositionGameObject : MonoBehaviour
{
    public GameObject Airframe;
    public Material lzMat;
    public Material planeMat;

    [ContextMenu("PositionPlane")]
    public void PositionPlane()
    {
        if (Airframe != null)
        {
            // Markers are looked up as direct children of Airframe by exact name. Transform.Find
            // returns null when a name is absent, and the branches below report that case.
            Transform TL = Airframe.transform.Find("TL");
            Transform TR = Airframe.transform.Find("TR");
            Transform ML0 = Airframe.transform.Find("ML0");
            Transform MR0 = Airframe.transform.Find("MR0");
            Transform ML1 = Airframe.transform.Find("ML1");
            Transform MR1 = Airframe.transform.Find("MR1");


            if (TL != null)
            {
                // This object must have children named TL and wingLightRed, otherwise Find returns
                // null and setting position throws. The red wing light shares the TL marker's
                // position.
                gameObject.transform.Find("TL").position = TL.position;
                gameObject.transform.Find("wingLightRed").position = TL.position;
                DestroyImmediate(TL.gameObject);
            }
            else
            {
                MyDebug.Debug.LogError("TL is null");
            }

            if (TR != null)
            {
                gameObject.transform.Find("TR").position = TR.position;
                // The green wing light is placed on the TR marker the same way.
                gameObject.transform.Find("wingLightGreen").position = TR.position;
                DestroyImmediate(TR.gameObject);
            }
            else
            {
                MyDebug.Debug.LogError("TR is null");
            }

            if (ML0 != null)
            {
                gameObject.transform.Find("ML0").position = ML0.position;
                DestroyImmediate(ML0.gameObject);
            }
            else
            {
                MyDebug.Debug.LogError("ML0 is null");
            }

            if (MR0 != null)
            {
                gameObject.transform.Find("MR0").position = MR0.position;
                DestroyImmediate(MR0.gameObject);
            }
            else
            {
                MyDebug.Debug.LogError("MR0 is null");
            }

            if (ML1 != null)
            {
                gameObject.transform.Find("ML1").position = ML1.position;
                DestroyImmediate(ML1.gameObject);
            }
            else
            {
                MyDebug.Debug.LogError("ML1 is null");
            }

            if (MR1 != null)
            {
                gameObject.transform.Find("MR1").position = MR1.position;
                DestroyImmediate(MR1.gameObject);
            }
            else
            {
                MyDebug.Debug.LogError("MR1 is null");
            }

            // Runs before the rename below, so the name == Airframe.name branch in AddOther
            // matches a child carrying Airframe's previous name.
            AddOther();
            Airframe.name = "Airframe";
        }
    }

    public void AddOther()
    {
        // Each child is matched by substrings of its name. The first chain of branches is
        // exclusive, but the tailpipe test below is a separate if, so one child can receive both
        // treatments.
        for (int _i = 0; _i < Airframe.transform.childCount; _i++)
        {
            Transform TMat = Airframe.transform.GetChild(_i);
            string name = TMat.gameObject.name;
            // The LZ prefix match ignores case; for example, a child named lz_01 gets lzMat.
            if (name.StartsWith("LZ", System.StringComparison.CurrentCultureIgnoreCase))
            {
                TMat.GetComponent<MeshRenderer>().material = lzMat;
            } else if (name.Contains("Tail") || name.Contains("Wing"))
            {
                if (TMat.GetComponent<MeshRenderer>() != null) //隔层节点结构中途，类似于Wing1下面有一个节点Wing2(N系列模型)
                {
                    if (TMat.GetComponent<RudderControl>() == null)
                        TMat.gameObject.AddComponent<RudderControl>();
                    TMat.GetComponent<MeshRenderer>().material = planeMat;
                }
                else
                {
                    // Without its own MeshRenderer, the child is treated as a container and its
                    // first child gets the component and material. A child with no children would
                    // throw at GetChild(0).
                    if (TMat.GetChild(0).GetComponent<RudderControl>() == null)
                        TMat.GetChild(0).gameObject.AddComponent<RudderControl>();
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
            } else if (name == Airframe.name)
            {
                TMat.gameObject.AddComponent<PlaneObjectToWorld>();
                TMat.GetComponent<MeshRenderer>().material = planeMat;
            }
            // One TailpipeControl is shared on Airframe, and each matching child's first child is
            // stored in a slot chosen by its name.
            if (name.Contains("VN") || name.Contains("vn")) //taipipe
            {
                TailpipeControl temp = Airframe.GetComponent<TailpipeControl>();
                if (temp == null)
                {
                    temp = Airframe.AddComponent<TailpipeControl>();
                }
                // Side-specific tokens are tested before bare digits, so VN_R2 fills r2. A name
                // with only a digit, such as VN2, falls through to the left slots l1–l3.
                if (name.Contains("L1"))
                {
                    temp.l1 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("L2"))
                {
                    temp.l2 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("L3"))
                {
                    temp.l3 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("R1"))
                {
                    temp.r1 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("R2"))
                {
                    temp.r2 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("R3"))
                {
                    temp.r3 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("1"))
                {
                    temp.l1 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("2"))
                {
                    temp.l2 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
                else if (name.Contains("3"))
                {
                    temp.l3 = TMat.GetChild(0);
                    TMat.GetChild(0).GetComponent<MeshRenderer>().material = planeMat;
                }
            }
        }
    }
}
