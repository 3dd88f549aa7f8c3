using UnityEngine;

/// <summary>
/// Lands on the ground found by a downward raycast each physics step. Gravity is off while landed
/// and on while airborne, and the same switch applies to CartSlider.
/// </summary>
public class DemoCart : MonoBehaviour {

	private GameObject forceField = null;
	private GameObject jetEngine  = null;
	private GameObject magnetEffect = null;
	private GameObject cartSlider = null;
	private Animator dustEffect = null;

	private bool isAlive = false;
	private bool isGrounded = false;
	private int jumpNum = 0;

	// muteki
	private bool isMuteki = false;

	// 地面
	private float groundY = -10f;

	// Use this for initialization
	void Start () {

		// 速度リセット
		Vector2 movingVec = new Vector2 (0f, 0f);
		this.rigidbody2D.velocity = movingVec;

		// Zokusei
		forceField   = this.transform.FindChild("ForceField").gameObject;
		jetEngine    = this.transform.FindChild("JetEngine").gameObject;
		magnetEffect = this.transform.FindChild("EffMagnet").gameObject;
		// CartSlider is looked up scene-wide, not as a child. Its gravity and vertical speed are
		// changed together with the cart's.
		cartSlider   = GameObject.Find("CartSlider").gameObject;
		dustEffect   = this.transform.FindChild("DustEffect").GetComponent<Animator>();

		// Initialize variable
		isAlive = true;

		isGrounded = false;
		jumpNum = 0;

		isMuteki = false;

		groundY = -10f;

		// The cart never physically collides with GroundHelper. It can only stand on it through
		// the raycast in measureGroundPos while isMuteki.
		initializeCollision ();

		forceField.SetActive (false);
		jetEngine  .SetActive (false);
		magnetEffect.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate()
	{
		// groundJudge uses the groundY measured in the previous step. The first step sees -10, so
		// the cart starts out airborne.
		this.groundJudge ();
		this.measureGroundPos ();
	}

	/// <summary>
	/// 着地しているかを判定
	/// </summary>
	void groundJudge()
	{
		// 着地判定は不要
		if (! isAlive ) {
			isGrounded = false;
			return;
		}


		// 前フレームの値を取得
		bool isPrevGrounded = isGrounded;

		// ジャンプ中かどうか
		if ((this.transform.rigidbody2D.velocity.y > 0f) && (jumpNum > 0) && ! isGrounded) 
		{
			// ジャンプ途中であるので、着地判定は前フレームのままとしておく
		}
		else
		{
			// 適当に少し足場より上であれば着地しているものとする
			float len = transform.position.y - 0.3f - groundY;
			// The cart sits 0.3 above its base. Anything up to 0.2 above the ground counts as
			// landed, and the cart is snapped down. Example: groundY 1.0 and y 1.45 give len 0.15,
			// so it is grounded and moved to y 1.3.
			isGrounded = (len <= 0.2f);

			// 着地していたら、ジャンプ位置補正
			if (isGrounded) {
				Vector2 fixedPos = transform.position;
				fixedPos.y = groundY + 0.3f;
				this.transform.position = fixedPos;
			}
		}

		// ここから着地判定時の処理
		if (isGrounded) {
			// Landing work (velocity reset, gravity off, dust) runs only on the step the cart
			// lands, not on every grounded step.
			if (isPrevGrounded) {		// Anime_End状態
				return;
			}

			// ジャンプ回数をリセット
			jumpNum = 0;

			// 落下速度を０に
			Vector2 movingVec = new Vector2 (0f, 0f);
			this.rigidbody2D.velocity = movingVec;
			Vector2 spVec = cartSlider.rigidbody2D.velocity;
			spVec.y = 0f;

			cartSlider.rigidbody2D.velocity = spVec;

			// AutoScroll Speed Change
			changePhysicalBehavior(isGrounded);

			// 土煙エフェクト
			dustEffect.SetTrigger("DustTrigger");
		}
			// ここから着地していない時の処理
		else {
			// Gravity is switched back on only on the step the cart leaves the ground.
			if (!isPrevGrounded) {	// Anime_Start状態
				return;
			}
			changePhysicalBehavior(isGrounded);
		}
	}




	// ターゲットとなる足場のｙ値を算出（当たり判定処理）
	void measureGroundPos() {

		// 足場のレイヤーを判定対象にする
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		// 無敵中であれば、補助足場も判定対象にする
		if (isMuteki == true) {
			layerMask += 1 << LayerMask.NameToLayer("GroundHelper");
		}

		// 自身の真下にある足場を検索
		RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 5f, layerMask);
		// When the 5-unit ray hits nothing, it has no collider and hit.point is zero. The check
		// below turns that into "no ground"; real ground at y = 0 is kept.
		groundY = hit.point.y;

		// 足場が見つからなければ、十分下にあるものとする
		if (hit.collider == null) {
			groundY = -10f;
		}
	}


	// 当たり判定の除外調整
	private void initializeCollision() {
		// カートのレイヤー
		int cartLayer = LayerMask.NameToLayer("Player");
		//GoundHelperのレイヤー
		int groundHelperLayer = LayerMask.NameToLayer("GroundHelper");
		Physics2D.IgnoreLayerCollision(cartLayer, groundHelperLayer, true);

	}

	/// <summary>
	/// 物理挙動自体の変更
	/// </summary>
	/// <param name="isGrounded">地上にいるかどうか</param>
	void changePhysicalBehavior(bool isGrounded) {
		// With zero gravity a landed cart stays at its snapped height. When airborne, the slider
		// falls with scale 7 and the cart with 1.
		if (isGrounded) {
			// カートの物理挙動をオフ
			this.rigidbody2D.gravityScale = 0.0f;
			// スライダーの物理挙動をオフ
			cartSlider.rigidbody2D.gravityScale = 0.0f;
		} else {
			// カートの物理挙動をオン
			this.rigidbody2D.gravityScale = 1.0f;
			// スライダーの物理挙動をオン
			cartSlider.rigidbody2D.gravityScale = 7.0f;
		}
	}


}
