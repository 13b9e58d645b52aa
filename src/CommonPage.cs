/*
 * Base MonoBehaviour for pages that bind a new CommonModel to the NguiRootContext required on the
 * same object. Awake creates and sets the model, and Start calls the subclass's InitPage and only
 * then sets started.
 */
using UnityEngine;

[RequireComponent(typeof(NguiRootContext))]
public abstract class CommonPage : MonoBehaviour
{
    NguiRootContext view;
    public NguiRootContext View
    {
        get
        {
            // The component is looked up once and cached; if the lookup fails, an error is logged,
            // null is returned, and the next call tries again.
            if (view == null)
            {
                view = GetComponent<NguiRootContext>();

                if (view == null)
                {
                    MyDebug.Debug.LogError("NguiRootContext not exit");
                }
            }

            return view;
        }
    }

	protected CommonModel root;
	public bool started = false;

	public bool MoveToFirstChild = false;

	// Use this for initialization
	void Awake()
	{
        root = new CommonModel();
        View.SetContext(root);
	}

	void Start ()
	{
	    InitPage();
        started = true;
	}

    public abstract void InitPage();

    public virtual void OnPageResult(System.Collections.Hashtable data)
    {

    }
}
