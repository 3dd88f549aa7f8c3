/*
 * Drives the title-scene camera: it follows the demo cart vertically while the cart is above y -5,
 * and it slowly grows and shrinks its orthographic size around 5.5.
 */
using UnityEngine;

public class DemoCamera : MonoBehaviour
{
    private GameObject cart;

    float deg1;
    float deg2;

    // カート位置がこのy以下なら表示範囲の追従を行わない
    float cameraChaseLimitUnder = -5f;
    // カートの位置にカメラが追従するさい y に加算されるオフセット値
    float chasingOffsetY = 3.5f;

    float standardCameraSize;

    void Start()
    {
        // カートオブジェクト取得
        cart = GameObject.Find("DemoCart");

        // 初期化
        deg1 = 0f;
        deg2 = 0f;
        standardCameraSize = 5.5f;
    }

    void Update()
    {
        Vector3 camPos = transform.position;

        // カート位置に y を追従
        if (IsCameraChasing())
        {
            // Only 30% of the cart's height is followed, e.g. cart y 2 gives camera y 4.1.
            camPos.y = cart.transform.position.y * 0.3f + chasingOffsetY;
        }

        transform.position = camPos;



        // The phase grows per frame and not per second, so one full cycle takes 1200 frames.
        deg2 += 0.3f;

        if (deg2 >= 360)
        {
            deg2 = 0;
        }
        float sine = (Mathf.Sin(deg2 * Mathf.Deg2Rad) + 1) / 2;
        // Size ranges from 6.1 at sine 0 to 4.9 at sine 1; phase 0 gives sine 0.5 and exactly 5.5.
        float addSize = Mathf.Lerp(0.6f, -0.6f, sine);

        camera.orthographicSize = standardCameraSize + addSize;
    }

    public bool IsCameraChasing()
    {
        if (cart.transform.position.y <= cameraChaseLimitUnder)
        {
            return false;
        }

        return true;
    }
}
