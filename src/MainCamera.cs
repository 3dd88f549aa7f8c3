/*
 * Keeps the game camera on the cart in x and y while the cart is alive and above y -5, and adds a
 * timed random shake on top. CameraShake sets the timer and strength, and Update counts the timer
 * down before applying any offset. The shake ends when time runs out or the cart dies. While
 * GameManager reports posing, no offset is applied but the timer keeps running.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    private GameManager gameManager;



    // 簡易実装、実質カートExplode専用シェイク制御 //

    // シェイク中かどうか
    private bool isShaking;
    // シェイク残り時間
    private float remainShakeTime;
    // シェイク中振れ幅係数
    private float shakeVolume;


    private GameObject cart;

    // カート位置がこのy以下なら表示範囲の追従を行わない
    float cameraChaseLimitUnder = -5f;
    // カートの位置にカメラが追従するさい x に加算されるオフセット値
    float chasingOffsetX = 8f;
    // カートの位置にカメラが追従するさい y に加算されるオフセット値
    float chasingOffsetY = 3.5f;

    float shakeXMin;
    float shakeXMax = 0.05f;
    float shakeYMin;
    float shakeYMax = 0.4f;

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        // カートオブジェクト取得
        cart = GameObject.Find("Cart");

        isShaking = false;
        remainShakeTime = 0f;
        shakeVolume = 1.0f;
    }

    void Update()
    {
        // カート位置に応じたカメラ座標移動
        if (IsCameraChasing())
        {
            Vector3 camPos = transform.position;

            // カート位置に x, y を追従
            camPos.x = cart.transform.position.x + chasingOffsetX;
            // For example, a cart at (10, 2) puts the camera at (18, 4.1).
            camPos.y = cart.transform.position.y * 0.3f + chasingOffsetY;

            transform.position = camPos;
        }


        // Runs before the offset, so a shake that expires this frame, or whose cart has died, adds
        // no offset.
        updateShaking();

        bool isPosing = gameManager.IsPosing();

        if (isShaking && !isPosing)
        {
            // カメラ座標を動かして、振動を表現する
            float x = Random.Range(shakeXMin, shakeXMax) * shakeVolume;
            float y = Random.Range(shakeYMin, shakeYMax) * shakeVolume;
            Vector3 camPos = transform.position;

            camPos.x += x;
            camPos.y += y;
            transform.position = camPos;
        }


    }

    // 毎フレーム、シェイク中状態の更新
    private void updateShaking()
    {
        if (!isShaking)
            return;

        remainShakeTime -= Time.deltaTime;

        // 時間もしくはカートの生存状態でシェイク終了
        if (remainShakeTime <= 0f || !cart.GetComponent<Cart>().IsAlive())
        {
            isShaking = false;
            remainShakeTime = 0f;
        }
    }

    // シェイク開始
    public void CameraShake(float sec, float volume)
    {
        // 0秒以下指定で何もしない
        if (sec <= 0f)
            return;

        // A new call replaces any remaining time and strength instead of adding to them.
        remainShakeTime = sec;
        isShaking = true;
        shakeVolume = volume;
    }

    // シェイク開始 振れ幅係数省略
    public void CameraShake(float sec)
    {
        CameraShake(sec, 1f);
    }

    // シェイクを強制終了
    public void StopShake()
    {
        // isShaking stays set until the next updateShaking finds no time left and clears it, which
        // happens before any further offset.
        remainShakeTime = 0f;
    }
    public bool IsCameraChasing()
    {
        if (cart.transform.position.y <= cameraChaseLimitUnder)
        {
            return false;
        }
        else if (!cart.GetComponent<Cart>().IsAlive())
        {
            return false;
        }

        return true;
    }
}
