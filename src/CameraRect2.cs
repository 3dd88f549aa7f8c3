/*
 * Once at wake-up, sets a centered viewport 640/1136, about 0.563, of the screen wide whatever the
 * screen size, then removes itself.
 */
using UnityEngine;

public class CameraRect2 : MonoBehaviour
{

    void Awake()
    {
        Camera camera = gameObject.GetComponent<Camera>();

        float targetaspect = 640.0f / 1136.0f;

        float scalewidth = targetaspect;
        camera.rect = new Rect((1.0f - scalewidth) * 0.5f, 0, scalewidth, 1);

        Destroy(this);

    }
}
