/*
 * Steers a coin straight at the object named CoinHole at a constant speed of 40, re-aiming each
 * frame, and destroys it after three seconds.
 */
using UnityEngine;

public class MiniCoin : MonoBehaviour {

    GameObject coinHole;
    GameObject mainCamera;

    float coinSpeed = 40f;

    void Start () {
        coinHole = GameObject.Find("CoinHole").gameObject;
        Destroy(gameObject, 3f);
    }
	
	void Update () {
        Vector2 dir = coinHole.transform.position - transform.position;
        float length = dir.magnitude;
        // Normalising before scaling keeps the speed at 40 at any distance from CoinHole.
        dir = dir / length;
        dir = dir * coinSpeed;
        rigidbody2D.velocity = dir;
	}
}
