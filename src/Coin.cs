/*
 * Pulls a coin toward the cart once the cart's magnet is on and the coin is within
 * magnetizeDistance, and destroys the coin once it passes x = -35. Each frame Update first checks
 * for capture, then steers by overwriting the Rigidbody2D velocity. Capture is one-way, so a
 * captured coin keeps homing even if the magnet turns off.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	private GameObject cart;

	private bool isMagnetic;
	private Vector2 initialV;

	// マグネット設定
	private float magnetizeDistance = 8.0f;
	private float magnetSpeed = 16.0f;

	// Use this for initialization
	void Start () {

		// 取得
		this.cart = GameObject.Find ("Cart");

		// 初期化
		this.isMagnetic = false;
		this.initialV = new Vector2 (0f, 0f);
	}
	
	// Update is called once per frame
	void Update () {

		// 自身の消滅判定
		if (this.transform.position.x < -35.0d) {
			Destroy(this.gameObject);
		}

		// コイン獲得アイテム使用中かチェック
		checkMagnetize ();
		// ２回目以降移動中は、使用中変数がオン、やっていればGuided
		if (this.isMagnetic) {
			guidedMove();
		}
	}

	// コイン獲得アイテム使用中かチェック
	void checkMagnetize(){
		// Capture is latched, so initialV is recorded only on the first capture frame.
		if (this.isMagnetic) {
			return;
		}
		
		// コイン獲得アイテムを使用していたら
		if (this.cart.GetComponent<Cart>().IsMagnet()) {
			float distance = Vector2.Distance(this.cart.transform.position,this.transform.position);
			if (distance <= this.magnetizeDistance) {
				this.isMagnetic = true;
				// The velocity at capture is kept so guidedMove can blend part of it back in.
				this.initialV = this.rigidbody2D.velocity;
			}
		}
	}

	void guidedMove(){
		// 今現在の相対距離
		Vector2 vec = (Vector2)this.cart.transform.position - (Vector2)this.transform.position;
		float len = vec.magnitude;
		vec = vec / len * this.magnetSpeed;
		// 距離設定
		vec = vec / len * this.magnetizeDistance;
		if (vec.x > 0.0f) {
			// When the cart is ahead, the capture velocity is added in proportion to the remaining
			// distance: initialV (-30, 0) gives (-30, 0) at len 8 but (-15, 0) at len 4, which is
			// under 25 and so dropped.
			Vector2 addV = this.initialV * len / this.magnetizeDistance;
			if (addV.magnitude <= 25.0f) {
				addV.x = 0.0f;
				addV.y = 0.0f;
			}
			vec.x += addV.x;
			vec.y += addV.y;
		}

		this.rigidbody2D.velocity = vec;
	}
}
