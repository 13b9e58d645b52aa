/*
 * Moves this object along local z so a background of backgroundSize fills the 3D camera's view at
 * the current screen aspect. It runs in the editor too and once on Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundPosition : MonoBehaviour
{
    public Vector2 backgroundSize;
    public Camera camera3d;

    void Start()
    {
        RepositionBackground();
    }

    public void RepositionBackground()
    {
        if (camera3d)
        {
            Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            // Gives the background height that matches the screen's aspect at the background's
            // width. A 1280x720 screen and a 1920x1080 background give 1080.
            float screenHeight = screenSize.y * backgroundSize.x / screenSize.x;
            float objHeight = backgroundSize.y;
            // On a wider screen, such as 2400x1080, screenHeight drops to 864. Using that smaller
            // height brings the background closer so its width fills the view.
            if (backgroundSize.y > screenHeight)
            {
                objHeight = screenHeight;
            }
            // This is the distance at which the camera's vertical view spans objHeight. With a
            // height of 1080 and a 60 degree field of view: 540 / tan 30 is about 935.
            float tempZ = objHeight * 0.5f / Mathf.Tan(camera3d.fieldOfView * 0.5f * Mathf.Deg2Rad);
            transform.localPosition = new Vector3(0, 0, tempZ);
        }
    }
}
