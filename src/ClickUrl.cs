/*
 * Opens the link under the last touch in a label, using its own UILabel when none is assigned;
 * empty results are ignored, others logged, then opened.
 */
using UnityEngine;
using MyDebug;

public class ClickUrl : MonoBehaviour
{
    public UILabel label;

    void Awake()
    {
        if ( label == null )
        {
            label = GetComponent<UILabel>();
        }
    }

    void OnClick()
    {
        if ( label != null )
        {
            string url = label.GetUrlAtPosition( UICamera.lastWorldPosition );
            if ( !string.IsNullOrEmpty( url ) )
            {
                MyDebug.Debug.Log( url );
                Application.OpenURL( url );
            }
        }
    }
}
