/*
 * Fits the camera viewport once at wake-up by comparing a fixed 640 to 1136 ratio with the
 * screen's height-to-width ratio, then removes this component.
 */
using UnityEngine;

public class CameraRect : MonoBehaviour
{

    void Awake()
    {
        Camera camera = gameObject.GetComponent<Camera>();

        float targetaspect = 640.0f / 1136.0f;
        float windowaspect = (float)Screen.height / (float)Screen.width;

        if (targetaspect > windowaspect)
        {
            // For a 1920 by 1080 screen, 0.5625 / 0.5634 gives a width of about 0.998 with about
            // 0.0008 left empty on each side.
            float scalewidth = windowaspect / targetaspect;
            camera.rect = new Rect((1.0f - scalewidth) * 0.5f, 0, scalewidth, 1);
        }
        else
        {
            float scaleheight = targetaspect / windowaspect;
            camera.rect = new Rect(0, (1.0f - scaleheight) * 0.5f, 1, scaleheight);
        }

        Destroy(this);
    }
}
