/*
 * Launches a cat rightward at speed 15 with a random upward speed of 12 to 15. Between x -7 and -2
 * its vertical velocity bends toward a point 1.5 above the cart, each frame it turns toward its
 * direction of motion, and it counts as a rider once it reaches the cart.
 */
using UnityEngine;

public class JumpingCat : MonoBehaviour {
	public Sprite[] catImages;
	
	private GameObject cart;
	private GameManager gameManager;
	private float magnetSpeed = 16.0f;
		
	// Use this for initialization
	void Start () {

		// 取得
		cart = GameObject.Find ("Cart");
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();

		// 飛ぶ
		float minV = 12f;
		float maxV = 15f;
		float vy = Random.Range (minV, maxV);

		Vector3 speed = new Vector3 (15f, vy, 0f);
		this.rigidbody2D.velocity = speed;
	}
	
	// Update is called once per frame
	void Update () {

		// 猫の消滅判定
		float startPos = cart.transform.position.x - 0.5f;
		// AddRider still runs after Destroy here, since Unity removes the object only at the end
		// of the frame.
		if (this.transform.position.x >= startPos) {
			Destroy(this.gameObject);
			gameManager.AddRider();
		}

		// 角度制御
		float startX = -7f;
		float endX = -2f;
		float totalX = endX - startX;
		float per = 0f;
		if (this.transform.position.x >= startX) {
			// per is 0 before x -7, then ramps linearly: x -4.5 gives 0.5, clamped to 1 from x -2
			// on.
			per = (this.transform.position.x - startX) / totalX;
			per = Mathf.Clamp( per, 0f, 1f );
		}
		if (per > 0f) {
			guidedMove (per);
		}
		updateAngle ();
	}

	public void SetType(int id){
		// id is 1-based: 1 selects catImages[0]; out-of-range ids keep the current sprite.
		if (id < 1 || id > catImages.Length) {
			return;
		}

		SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer> ();
		sr.sprite = catImages [id-1];
	}

	void guidedMove(float per){
		Vector3 targetPos = cart.transform.position;
		targetPos.y += 1.5f;

		Vector3 magnetV = targetPos - this.transform.position;
		float len = magnetV.magnitude;
		magnetV = magnetV / len * magnetSpeed;

		Vector3 hitV = (Vector3)this.rigidbody2D.velocity;
		// Only y is blended: at per 0.5 the new y velocity is the mean of the current and homing
		// y; x is left as is.
		float magnetY = hitV.y * (1f - per) + magnetV.y * per;
		hitV.y = magnetY;

		this.rigidbody2D.velocity = hitV;
	}

	void updateAngle(){
		// 接線ベクトル進行方向の角度
		Vector3 vec = (Vector3)this.rigidbody2D.velocity;
		float nextAngleZ = Mathf.Atan2 (vec.y, vec.x) * 180 / Mathf.PI;
		// 現在の自身の角度
		float nowAngle = this.transform.eulerAngles.z;
		// 角度補間
		float moreAngle = Mathf.LerpAngle (nowAngle,nextAngleZ,0.3f);
		// 回転適用
		Vector3 anglez = new Vector3( 0f, 0f, moreAngle );
		this.transform.eulerAngles = anglez;
	}

}
