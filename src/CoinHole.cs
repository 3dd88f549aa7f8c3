/*
 * Keeps a coin hole at its start x and, while the main camera chases, sets its y to its start y
 * plus 30% of the cart's y. It destroys any MiniCoin-tagged object entering its trigger.
 */
using UnityEngine;

public class CoinHole : MonoBehaviour {
	private MainCamera mainCamera;
	private GameObject cart;
	
	private Vector2 standartPos;
	void Start () {
		mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
		cart = GameObject.Find("Cart");
		standartPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Yのずれ計算
		float cartY = cart.transform.position.y;
		
		// カメラが移動中なら、カートの移動量を示す
		if( mainCamera && mainCamera.IsCameraChasing() ){
			Vector3 pos = transform.position;
			// E.g. cart y 10 and start y 2 give y 5.
			pos.y = cartY * 0.3f;
			pos.x = standartPos.x;
			pos.y += standartPos.y;
			transform.position = pos;
		}
	}
	

	
	// 小コインの回収処理
	void OnTriggerEnter2D (Collider2D c) {
		if (c.gameObject.tag == "MiniCoin") {
			Destroy(c.gameObject);
		}
		
	}
}
