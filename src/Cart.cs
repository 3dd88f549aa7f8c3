/*
 * Drives the player's cart. Each frame it turns a new tap into at most two jumps, counts down the
 * timed invincibility, jet, magnet and oil states, limits tilt and checks for falling off the
 * screen. Each physics step it raycasts for the ground below, then snaps the cart to it or lets it
 * fly. The cart and a separate slider body are changed together: their velocities and gravity
 * scales are always set as a pair. Power-up setters cancel each other (invincibility ends jet and
 * oil, jet ends invincibility and magnet, magnet ends jet) and change scroll speed, layer
 * collisions and effects. Start must run before other components call the public methods, because
 * it fetches every referenced object.
 */
using UnityEngine;
using System.Linq;

//台車制御GameObjectに付けるクラス
public class Cart : MonoBehaviour {
	
	/// <summary>
	/// Effect prefabs for the first jump and for later jumps; each spawned copy is destroyed after
	/// 2 s.
	/// </summary>
	public GameObject EffJump1Prefab;
	public GameObject EffJump2Prefab;
	/// <summary>
	/// Cart body sprites indexed by damage stage: 0 intact, 1 from 10 damage, 2 from 20;
	/// changeCartSprite ignores an index outside the array.
	/// </summary>
	public Sprite[] trokkoImages;

	private GameManager gameManager;
	
	private SimpleInputManager inputManager;
	private ScrollManager scrollManager;
	
	private GameObject forceField;
	private GameObject jetEngine;
	private GameObject magnetEffect;
	/// <summary>
	/// Separate body that gets the same launch, stop and gravity changes as the cart, and is
	/// repositioned by ResetCart.
	/// </summary>
	private GameObject cartSlider;

	private Animator cartAnimator;
	private Animator dustEffect;

	/// <summary>
	/// Cleared by falling below fallJudgeHeight or by SetDeath; while false, jumps are refused,
	/// groundJudge reports airborne and the rolling sound stops.
	/// </summary>
	private bool isAlive;
	
	private bool isGrounded;
	/// <summary>
	/// Jumps used since the last landing. tryJump allows a jump only while this is below
	/// multiJumpNum, landing resets it to 0, and forceExhaustJump sets it to the limit.
	/// </summary>
	private int jumpNum;
	/// <summary>
	/// Time.time of the most recent landing, exposed through GetLastGroundTime.
	/// </summary>
	private float lastGroundTime;
	/// <summary>
	/// Set by a jump and cleared only on a frame with no tap, so holding a tap gives a single jump.
	/// </summary>
	private bool isUsedTap;
	
	/// <summary>
	/// While set, tryJump refuses every jump.
	/// </summary>
	private bool isOiled;
	/// <summary>
	/// Durations are in seconds; picking up a state that is already active adds another full
	/// duration to the remaining time.
	/// </summary>
	private float oiledTime = 1.0f;
	private float oiledRemainTime;
	
	private bool isMuteki;
	private float mutekiTime = 5.0f;
	private float mutekiRemainTime;
	/// <summary>
	/// Temporary scroll speeds handed to ScrollManager.SetTempSpeed while invincible or jetting.
	/// </summary>
	private float mutekiSpeed = -40.0f;
	
	private bool isJet;
	private float jetTime = 3.0f;
	private float jetRemainTime;
	private float jetSpeed = -55.0f;
	
	private bool isMagnet;
	private float magnetTime = 5.0f;
	private float magnetRemainTime;
	
	/// <summary>
	/// True for 2 s after a continue. During that time fallJudge is skipped, so a cart placed at
	/// continueInitY (-10), below the -3 death line, is not killed before its upward launch lifts
	/// it.
	/// </summary>
	private bool isContinueRecovering;
	
	/// <summary>
	/// Accumulated damage, compared against 10 and 20 to choose the body sprite; only ResetCart
	/// sets it back to 0.
	/// </summary>
	private int cartDamage;
	
	/// <summary>
	/// While true, taps do nothing; TutorialJump bypasses this and the jump limit.
	/// </summary>
	private bool isTutorial;
	
	/// <summary>
	/// Cart y at or below which fallJudge treats the cart as fallen.
	/// </summary>
	private float fallJudgeHeight = -3.0f;
	
	/// <summary>
	/// Y of the ground hit by the last downward raycast, or -10 when nothing was hit within 5
	/// units. measureGroundPos sets it in FixedUpdate and groundJudge reads it on the next step.
	/// </summary>
	private float groundY;
	
	/// <summary>
	/// Tracks whether the rolling sound is playing, so play and pause are issued only when the
	/// state changes.
	/// </summary>
	private bool isTrokkoSound;

	//定数
	///<summary>ジャンプの速度</summary>
	private float jumpSpeed = 18.0f;
	///<summary>台車の初期Y位置</summary>
	private float initY = 2.0f;
	///<summary>コンティニュー時の台車の初期Y位置</summary>
	private float continueInitY = -10.0f;
	///<summary>有効になるジャンプ回数</summary>
	private int multiJumpNum = 2;
	
	//===============================================================
	
	//---------------------------------------------------------------
	// Use this for initialization
	//---------------------------------------------------------------
	void Start () {
		
		//台車の速度を初期化
		Vector2 vec = new Vector2(0f, 0f);
		rigidbody2D.velocity = vec;
		
		//GameManagerへの参照を作成
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		
		//入力情報管理オブジェクトを保持
		inputManager = GetComponent<SimpleInputManager>();
		
		//背景スクロール管理オブジェクトを保持
		scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
		
		//バリアー無敵状態の表示オブジェクトを取得
		forceField = transform.FindChild("ForceField").gameObject;
		
		//ジェットエンジンの発射オブジェクトを取得
		jetEngine = transform.FindChild("JetEngine").gameObject;
		
		//マグネットの発射オブジェクトを取得
		magnetEffect = transform.FindChild("EffMagnet").gameObject;
		
		//台車スライダーオブジェクトを取得
		cartSlider = GameObject.Find("CartSlider").gameObject;

		cartAnimator = transform.GetComponent<Animator>();
		dustEffect = transform.FindChild("DustEffect").GetComponent<Animator>();
		
		
		//状態による内部変数の初期化

		isAlive = true;
		
		isGrounded = false;
		// Start and ResetCart set the same defaults; a new state field needs resetting in both.
		lastGroundTime = Time.time;
		
		jumpNum = 0;
		isUsedTap = false;
		
		isOiled = false;
		
		isMuteki = false;
		
		isJet = false;
		
		isMagnet = false;
		
		mutekiRemainTime = 0.0f;
		jetRemainTime = 0.0f;
		magnetRemainTime = 0.0f;
		oiledRemainTime = 0.0f;
		
		isContinueRecovering = false;
		
		cartDamage = 0;
		
		isTutorial = false;
		
		groundY = -10.0f;

		isTrokkoSound = false;


		// Volume is set and the clip paused before any frame runs, so the rolling sound starts
		// only when checkTrokkoSound first sees the cart grounded.
		initializeTrokkoSound();

		
		//変数の初期化の後に機能初期化メソッドの呼び出し
		initializeCollision();
		
		//エフェクトなどの初期化
		forceField.SetActive(false);
		jetEngine.SetActive(false);
		magnetEffect.SetActive(false);
	}
	
	//---------------------------------------------------------------
	// Update is called once per frame
	//---------------------------------------------------------------
	void Update () {
		
		// A tap starts a jump only on the first frame it is seen: jump sets isUsedTap, and it
		// stays set until a frame without a tap.
		bool isUiTap = inputManager.IsTapping();
		
		//タップリリース時の処理
		if(!isUiTap){
			isUsedTap = false;
		}
		
		//入力系の処理
		if(isUiTap && !isUsedTap){
			tryJump();
		}
		
		//状態の管理処理
		updateMuteki();
		// All four timers tick every frame; each power-up loses Time.deltaTime and ends once its
		// time is at or below zero.
		updateJet();
		updateMagnet();
		updateOiled();
		
		//物理状態の制限
		limitAngle();
		
		//落下
		fallJudge();
		
		//トロッコの音の管理
		checkTrokkoSound();
		
	}

	//---------------------------------------------------------------
    //固定時間ごとに呼ばれるメソッド
	//---------------------------------------------------------------
	void FixedUpdate(){
		//地面との接地判定
		groundJudge();
		//実際の地形の高さを算出
		measureGroundPos();
	}
	
	//---------------------------------------------------------------
	//トロッコの走行音の初期化メソッド
	//---------------------------------------------------------------
	private void initializeTrokkoSound(){
		//SEボリュームの取得
		float val = SingletonMonoBehaviour<SaveManager>.Instance.Config_SeVol;
		// Clamps the saved SE volume into 0..1; for example 1.3 becomes 1 and -0.2 becomes 0.
		if(val <= 0){
			val = 0.0f;
		}
		if(val >= 1){
			val = 1.0f;
		}
		audio.volume = val;
		
		//とりま止めとく
		audio.Pause();
	}

	//---------------------------------------------------------------
	//台車のプロパティなどを初期化するメソッド
	//---------------------------------------------------------------
	public void ResetCart(bool isContinue){

		//位置の初期化
		Vector3 newPos = transform.position;
		// Cart and slider are moved to the same height, continueInitY (-10) on a continue and
		// initY (2) otherwise; x is kept.
		Vector3 newSliderPos = cartSlider.transform.position;
		if(isContinue){
			newPos.y = continueInitY;
			newSliderPos.y = continueInitY;
		}else{
			newPos.y = initY;
			newSliderPos.y = initY;
		}
		transform.position = newPos;
		cartSlider.transform.position = newSliderPos;

		//速度の初期化
		if(isContinue){
			//速度の初期化
			Vector2 vec = new Vector3(0f, 40.0f);
			// A continue launches both bodies upward at 40 from below the screen; a fresh start
			// leaves them at rest.
			transform.rigidbody2D.velocity = vec;
			cartSlider.rigidbody2D.velocity = vec;
		}else{
			//速度の初期化
			Vector2 vec = new Vector3(0f, 0f);
			transform.rigidbody2D.velocity = vec;
			cartSlider.rigidbody2D.velocity = vec;
		}

		//物理挙動
		changePhysicalBehavior(false);

		//状態による内部変数の初期化
		isAlive = true;
		
		isGrounded = false;
		lastGroundTime = Time.time;
		
		jumpNum = 0;
		isUsedTap = false;
		
		isOiled = false;
		
		isMuteki = false;
		
		// Jet and magnet are ended through their End methods, so scroll speed, camera shake and
		// effects are undone along with the flags.
		if(isJet){
			EndJet();
		}
		isJet = false;
		
		if(isMagnet){
			EndMagnet();
		}
		isMagnet = false;
		
		mutekiRemainTime = 0.0f;
		jetRemainTime = 0.0f;
		magnetRemainTime = 0.0f;
		oiledRemainTime = 0.0f;
		
		isContinueRecovering = false;
		
		cartDamage = 0;

		isTrokkoSound = false;

		cartAnimator.SetBool("IsOiled", false);
		cartAnimator.SetBool("IsMuteki", false);

		// Restores the undamaged sprite to match cartDamage = 0.
		changeCartSprite(0);

		if(isContinue){
			// On a continue the jumps are used up, so no jump is possible until landing.
			// Invincibility starts and fall detection is off for 2 s. Because isMuteki was just
			// cleared, SetMuteki takes its fresh 5 s branch at the normal invincible scroll speed.
			forceExhaustJump();
			SetMuteki();
			isContinueRecovering = true;
			Invoke("endContinueRecover", 2.0f);
		}
	}

	//---------------------------------------------------------------
	//トロッコの走行音管理メソッド
	//---------------------------------------------------------------
	private void checkTrokkoSound(){
		// The rolling sound should play only when gameManager.IsPosing() is false, the cart is
		// grounded and it is alive.
		bool iJudge = false;
		if(!gameManager.IsPosing()){
			if(isGrounded){
				if(isAlive){
					iJudge = true;
				}
			}
		}
		if(iJudge){
			// Play and Pause run only on transitions, so the clip is not restarted every frame.
			if(!isTrokkoSound){
				isTrokkoSound = true;
				audio.Play();
			}
		}else{
			if(isTrokkoSound){
				isTrokkoSound = false;
				audio.Pause();
			}
		}
	}
	
	//--------------------------------------------------------------
	//コンティニュー回復終了メソッド
	//--------------------------------------------------------------
	private void endContinueRecover(){
		isContinueRecovering = false;
	}
	
	//---------------------------------------------------------------
	//地面との接地をチェックするメソッド
	//---------------------------------------------------------------
	private void groundJudge() {
		//死んでいる場合は処理を行わない．
		if(!isAlive){
			// A dead cart never counts as grounded, so the landing branch below cannot turn
			// gravity off after death.
			isGrounded = false;
			return;
		}
		
		//地面判定
		bool flag = isGrounded;
		
		//空中にいてジャンプ後である
		if( (rigidbody2D.velocity.y > 0 && jumpNum > 0) &&!isGrounded) {
			//それって上昇中だからなあ・・・
		}else {
			// The ground check is skipped while rising after a jump, so the cart is not snapped
			// back to the ground it just left. Otherwise the cart bottom (0.3 below the pivot) is
			// compared with groundY. For example groundY 1.0 and y 1.4 give diff 0.1 ≤ 0.2, so the
			// cart is grounded and snapped to y 1.3.
			float diff = (transform.position.y - 0.3f) - groundY;
			isGrounded = (diff <= 0.2f);
			
			//接地していればスナップさせる
			if(isGrounded) {
				Vector2 newP = transform.position;
				newP.y = groundY + 0.3f;
				transform.position = newP;
			}
		}
		
		//ここからSE補助
		if(isGrounded){
			//接地した場合
			if(flag){
				// Only the step that goes from air to ground runs the landing work below; a cart
				// that stays grounded returns here.
				return;
			}
			lastGroundTime = Time.time;
			// Landing gives back both jumps and records the landing time.
			jumpNum = 0;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Landing();
			
			//キャラと台車の速度を初期化
			Vector2 vec = new Vector2(0f, 0f);
			// Vertical velocity on both bodies is zeroed and gravity turned off, so while grounded
			// the cart's height comes from the snap above on each physics step.
			rigidbody2D.velocity = vec;
			Vector2 sliderVec = cartSlider.rigidbody2D.velocity;
			sliderVec.y = 0.0f;
			cartSlider.rigidbody2D.velocity = sliderVec;
			
			//物理挙動も変える
			changePhysicalBehavior(true);

			dustEffect.SetTrigger("DustTrigger");
			
		}else{
			//離陸した場合
			if(!flag){
				// Only the step that goes from ground to air turns gravity back on.
				return;
			}

			//物理挙動も変える
			changePhysicalBehavior(false);
		}
	}
	
	//----------------------------------------------------------------
	//地面の形状から，接地面との距離を計算する
	//----------------------------------------------------------------
	private void measureGroundPos(){
		// Bitmask with the Ground bit, plus the GroundHelper bit while invincible, matching
		// SetMuteki's Player–GroundHelper collisions; the ray runs 5 units straight down.
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		//無敵時はヘルパー地形も対象にする
		if(isMuteki){
			layerMask += 1 << LayerMask.NameToLayer("GroundHelper");
		}
		RaycastHit2D hit = Physics2D.Raycast(transform.position, - Vector2.up, 5.0f, layerMask);
		groundY = hit.point.y;
		// A missed Raycast2D has no collider (and a zero point), so it is read as a miss; real
		// ground at y = 0 is still ground.
		if(hit.collider == null){
			groundY = -10.0f;
		}
	}

	//---------------------------------------------------------------
	//プレイヤーとヘルパー地形の衝突を無効化するメソッド
	//---------------------------------------------------------------
	private void initializeCollision(){
		//レイヤー番号を取得
		int layerP = LayerMask.NameToLayer("Player");
		// Player normally passes through GroundHelper; SetMuteki turns that collision on and
		// EndMuteki turns it off again.
		int layerF = LayerMask.NameToLayer("GroundHelper");
		//どうやらこれで設定できるようだ・・・
		Physics2D.IgnoreLayerCollision(layerP, layerF, true);
	}
	
	//---------------------------------------------------------------
	//物理挙動を変化させるメソッド
	//---------------------------------------------------------------
	private void changePhysicalBehavior(bool isGrounded){
		// The parameter shadows the field. Grounded, both bodies get gravity 0; airborne, the cart
		// gets 1 and the slider 7.
		if(isGrounded){
			rigidbody2D.gravityScale = 0.0f;
			cartSlider.rigidbody2D.gravityScale = 0.0f;
		}else{
			rigidbody2D.gravityScale = 1.0f;
			cartSlider.rigidbody2D.gravityScale = 7.0f;
		}
	}

	//---------------------------------------------------------------
	//死亡時の物理挙動
	//---------------------------------------------------------------
	private void deathPhysicalBehavior(){
		// Runs 2 s after death through Invoke and freezes both bodies with no gravity and no
		// velocity.
		Debug.Log("deathPhysicalBehavior");
		rigidbody2D.gravityScale = 0.0f;
		cartSlider.rigidbody2D.gravityScale = 0.0f;
		rigidbody2D.velocity = new Vector2(0.0f, 0.0f);
		cartSlider.rigidbody2D.velocity = new Vector2(0.0f, 0.0f);

	}
	
	//---------------------------------------------------------------
	//落下を判定する
	//  その効果を与える
	//---------------------------------------------------------------
	private void fallJudge(){
		
		//コンティニュー回復中は処理を行わない．
		if(isContinueRecovering){
			return;
		}
		
		//画面を（デットゾーン）下回ったら
		if(transform.position.y <= fallJudgeHeight){
			//まだanimation処理が通ってないなら
			if(isAlive){
				// These effects run only on the first frame below the line, because isAlive is
				// cleared afterwards. Gravity stays on so the cart keeps falling until
				// deathPhysicalBehavior freezes it 2 s later.
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Falling();
				//物理挙動も変える
				changePhysicalBehavior(false);
				Invoke("deathPhysicalBehavior", 2.0f);
				SetCatsAseriAnimation(true, 5.0f);
			}
			isAlive = false;
		}
	}
	
	//----------------------------------------------------------------
	//傾斜の角度を制限する
	//----------------------------------------------------------------
	private void limitAngle(){
		
		float newAngle = 0.0f;
		
		//-180～180で扱いたいので
		float currentAngle = (transform.eulerAngles.z > 180.0f) ?  transform.eulerAngles.z - 360.0f : transform.eulerAngles.z;
		
		// The angle is first mapped to -180..180, so z 350 becomes -10. Grounded, the tilt is
		// halved each frame (-10 becomes -5, stored as 355). Airborne, it is clamped to ±20, so 40
		// becomes 20.
		if(isGrounded){
			//接地中は控えめに回転
			currentAngle *= 0.5f;
			
		}else{
			//空中では制限ありゾーンを作るけど
			float maxAngle = 20.0f;
			float maxAngle2 = maxAngle;
			float minAngle = -1.0f * maxAngle;
			
			//丸める
			currentAngle = Mathf.Clamp(currentAngle, minAngle, maxAngle2);
		}
		
		//0-360に戻す
		newAngle = (currentAngle < 0) ? currentAngle + 360 : currentAngle;
		
		transform.rotation = Quaternion.Euler(0.0f, 0.0f, newAngle);
		
	}
	
	//----------------------------------------------------------------
	//キャットで人がぶつかるアニメーションを呼ぶメソッド
	//----------------------------------------------------------------
	public void SetCatsAseriAnimation(bool aseri, float duration){
		// Sets IsAseri on the Animator of each object tagged RiderCat, skipping objects without
		// one. Turning it on schedules endCatsAseriAnimation after duration, which calls back with
		// false; when several calls are pending, each one clears it when it fires.
		GameObject[] gs = GameObject.FindGameObjectsWithTag("RiderCat");
		foreach(GameObject g in gs){
			Animator anim = g.GetComponent<Animator>();
			if(anim){
				anim.SetBool("IsAseri", aseri);
			}
		}
		if(aseri){
			Invoke("endCatsAseriAnimation", duration);
		}
	}
	
	//----------------------------------------------------------------
	//キャットで人がぶつかるアニメーションを終了するメソッド
	//----------------------------------------------------------------
	private void endCatsAseriAnimation(){
		SetCatsAseriAnimation(false, 0.0f);
	}

	//---------------------------------------------------------------
	//押したときにジャンプできるか判定
	//---------------------------------------------------------------
	private void tryJump(){
		//死んでいたらジャンプしない
		if(!isAlive){
			return;
		}

		// Oil blocks jumping for its duration, and tutorial mode blocks tap jumps.
		if(isOiled){
			return;
		}
		
		if(isTutorial){
			return;
		}
		
		//２段ジャンプの制限は・・・
		if(jumpNum < multiJumpNum){
			jump();
		}
	}

	//---------------------------------------------------------------
	//ジャンプ処理
	//---------------------------------------------------------------
	private void jump(){
		// Velocity is set to jumpSpeed (18) on both bodies rather than added, so a second jump
		// replaces whatever vertical speed the cart had.
		jumpNum ++;
		isUsedTap = true;
		
		//台車を上へ打ち上げる
		Vector2 vec = new Vector2(0f, jumpSpeed);
		rigidbody2D.velocity = vec;
		cartSlider.rigidbody2D.velocity = vec;
		
		//MENの押し上げを行う
		GameObject[] ms = GameObject.FindGameObjectsWithTag("Men").Where(t => { var man = t.GetComponent<Man>(); return man.IsExploded() != true && man.IsRiding() == true; }).ToArray();
		Vector2 cPos = transform.position;
		foreach(GameObject m in ms){
			float diffY = m.transform.position.y - cPos.y;
			Vector2 mVec = m.rigidbody2D.velocity;
			if(diffY < 4){
				float coef = diffY / 3.0f;
				mVec.y = Mathf.Clamp(jumpSpeed * 1.0f * coef, 0, 25);
				
				Vector2 mVec2 = new Vector2(0f, 50.0f);
				m.rigidbody2D.AddForce(mVec2);
			}
			m.rigidbody2D.velocity = mVec;
		}
		
		//ジャンプエフェクトを出す
		makeJumpEffect(jumpNum);
		
		//サウンドを出す
		if(jumpNum <= 1){
			// The first jump plays one sound and any later jump plays the other.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Jump1();
		}else{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Jump2();
		}
	}
	
	//---------------------------------------------------------------
	//ジャンプエフェクトを出す
	//---------------------------------------------------------------
	private void makeJumpEffect(int num){
		// The effect is placed 1.8 left of the cart, 1.0 up for the first jump and 0.8 up for the
		// rest.
		if(num == 1){
			Vector3 pos = transform.position;
			pos.x += -1.8f;
			pos.y += 1.0f;
			GameObject go = (GameObject)Instantiate(EffJump1Prefab, pos, Quaternion.identity);
			Destroy(go, 2.0f);
		}else{
			Vector3 pos = transform.position;
			pos.x += -1.8f;
			pos.y += 0.8f;
			GameObject go = (GameObject)Instantiate(EffJump2Prefab, pos, Quaternion.identity);
			Destroy(go, 2.0f);
		}
	}
	
	//---------------------------------------------------------------
	//チュートリアル用ジャンプ
	//---------------------------------------------------------------
	public void TutorialJump(){
		// Bypasses tryJump, so it ignores isAlive, oil, tutorial mode and the two-jump limit.
		jump();
	}
	
	//---------------------------------------------------------------
	//ジャンプ回数を使い切らせるメソッド
	//---------------------------------------------------------------
	private void forceExhaustJump(){
		// With jumpNum at the limit, tryJump refuses until a landing resets it.
		jumpNum = multiJumpNum;
	}

	//---------------------------------------------------------------
	//無敵状態のオン・オフメソッド
	//---------------------------------------------------------------
	//無敵セット
	public void SetMuteki(){
		// Invincibility ends jet and oil, shakes the camera for its 5 s duration, and adds 5 s if
		// already active. isMuteki still holds the old value when the speed is chosen, so a repeat
		// pickup scrolls at 1.5 × -40 = -60 instead of -40.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Muteki();
		SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Muteki(1.0f);
		
		//ジェット解除
		if(isJet){
			EndJet();
		}
		
		//オイル解除
		if(isOiled){
			EndOiled();
		}
		
		FindObjectOfType<MainCamera>().CameraShake(mutekiTime, 0.5f);
		
		//既に有効だった場合は効果を伸ばす
		if(isMuteki){
			mutekiRemainTime += mutekiTime;
		}else{
			mutekiRemainTime = mutekiTime;
		}
		

		if(isMuteki){
			scrollManager.SetTempSpeed(mutekiSpeed * 1.5f);
		}else{
			scrollManager.SetTempSpeed(mutekiSpeed);
		}
		isMuteki = true;
	
		//レイヤー番号を取得
		int layerP = LayerMask.NameToLayer("Player");
		int layerM = LayerMask.NameToLayer("Men");
		int layerD = LayerMask.NameToLayer("Step");
		int layerF = LayerMask.NameToLayer("GroundHelper");
		//どうやらこれで設定できるようだ・・・
		Physics2D.IgnoreLayerCollision(layerP, layerD, true);
		Physics2D.IgnoreLayerCollision(layerM, layerD, true);
		Physics2D.IgnoreLayerCollision(layerP, layerF, false);
		//フォースフィールドの演出
		forceField.SetActive(true);
		forceField.GetComponent<ParticleSystem>().emissionRate = 15f;
		
		cartAnimator.SetBool("IsMuteki", true);
		cartAnimator.SetBool("IsMutekiEnding", false);

		//同乗ネコに情報を伝播する
		GameObject[] gs = GameObject.FindGameObjectsWithTag("RiderCat");
		foreach(GameObject g in gs){
			Animator anim = g.GetComponent<Animator>();
			if(anim){
				anim.SetBool("IsMuteki", true);
			}
		}

	}
	//無敵管理メソッド
	private void updateMuteki(){
		if(!isMuteki){
			return;
		}

		// mRate is the remaining fraction of one 5 s duration and can exceed 1 after extensions.
		// At 1.0 s left (0.2) there are fewer particles, the ending animation plays and scroll
		// drops to 0.7 × -40 = -28. Below 0.25 s (0.05) the effects and shake stop, while the
		// state lasts until the time runs out.
		mutekiRemainTime -= Time.deltaTime;
		//残り時間が少ない時の演出
		ParticleSystem ps = forceField.GetComponent<ParticleSystem>();
		
		float mRate = mutekiRemainTime / mutekiTime;
		if(mRate >= 0.3f){
			cartAnimator.SetBool("IsMutekiEnding", false);
		}
		if(mRate < 0.3f && mRate >= 0.05f){
			ps.emissionRate = 5;
			cartAnimator.SetBool("IsMutekiEnding", true);
			scrollManager.SetTempSpeed(mutekiSpeed * 0.7f);
			
		}else if(mRate < 0.05f){
			scrollManager.SetTempSpeed(mutekiSpeed * 0.7f);
			//演出オフ
			forceField.SetActive(false);
			cartAnimator.SetBool("IsMuteki", false);
			FindObjectOfType<MainCamera>().StopShake();
		}
		
		//残り時間の経過を確認
		if(mutekiRemainTime <= 0.0f){
			EndMuteki();
		}
	}
	//無敵解除メソッド
	public void EndMuteki(){
		mutekiRemainTime = 0.0f;
		isMuteki = false;
		
		scrollManager.SetBackTempSpeed();
		
		//レイヤー番号を取得
		int layerP = LayerMask.NameToLayer("Player");
		int layerF = LayerMask.NameToLayer("GroundHelper");
		//どうやらこれで設定できるようだ・・・
		Physics2D.IgnoreLayerCollision(layerP, layerF, true);
		
		//フォースフィールドはオフにする
		forceField.SetActive(false);
		cartAnimator.SetBool("IsMuteki", false);

		FindObjectOfType<MainCamera>().StopShake();
		
		//同乗ネコから情報を引く
		GameObject[] gs = GameObject.FindGameObjectsWithTag("RiderCat");
		foreach(GameObject g in gs){
			Animator anim = g.GetComponent<Animator>();
			if(anim){
				anim.SetBool("IsMuteki", false);
			}
		}
		
	}
	
	///////////////////////////////
	//ジェットメソッド
	//ジェットのフラグをオンに、フレーム変数をセット
	public void SetJet(){
		// Jet ends invincibility and magnet, then runs at -55 scroll for 3 s; a repeat pickup only
		// adds 3 s. The camera shake uses mutekiTime (5 s).
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_CartJet();
		//既に有効化されているなら時間を延長する
		//無敵時なら解除
		if(isMuteki){
			EndMuteki();
		}
		if(isMagnet){
			EndMagnet();
		}
		FindObjectOfType<MainCamera>().CameraShake(mutekiTime, 0.5f);
		
		if(isJet){
			jetRemainTime += jetTime;
		}else{
			isJet = true;
			jetRemainTime = jetTime;
			scrollManager.SetTempSpeed(jetSpeed);
			//エフェクトもつける
			jetEngine.SetActive(true);
		}
	}
	//ジェットの状態を管理するメソッド
	private void updateJet(){
		if(!isJet){
			return;
		}
		
		jetRemainTime -= Time.deltaTime;
		
		//残り時間の経過を確認
		if(jetRemainTime <= 0.0f){
			EndJet();
		}
	}
	//ジェットの状態を解除するメソッド
	public void EndJet(){
		jetRemainTime = 0.0f;
		isJet = false;
		
		scrollManager.SetBackTempSpeed();
		
		//エフェクトもオフ
		jetEngine.SetActive(false);

		// Ending jet stops the camera shake whichever power-up started it.
		FindObjectOfType<MainCamera>().StopShake();
	}
	
	///////////////////////////////
	//マグネットメソッド
	//マグネットのフラグをオンに、フレーム変数セット
	public void SetMagnet(){
		// Magnet ends jet first; a repeat pickup adds 5 s.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Magnet();
		//ジェットが作動していたらそれは先にオフる
		if(isJet){
			EndJet();
		}
		
		//既に有効化されているなら時間延長
		if(isMagnet){
			magnetRemainTime += magnetTime;
		}else{
			isMagnet = true;
			magnetRemainTime = magnetTime;
			magnetEffect.SetActive(true);
		}
	}
	//マグネットの状態を管理するメソッド
	private void updateMagnet(){
		if(!isMagnet){
			return;
		}
		
		magnetRemainTime -= Time.deltaTime;
		
		//残り時間の経過を確認
		if(magnetRemainTime <= 0.0f){
			EndMagnet();
		}
	}
	//マグネットの状態を解除するメソッド
	public void EndMagnet(){
		magnetRemainTime = 0.0f;
		isMagnet = false;
		
		//エフェクトもオフ
		magnetEffect.SetActive(false);
	}
	
	///////////////////////////////
	//オイルメソッド
	//オイルのフラグをオンに、フレーム変数をセット
	public void SetOiled(){
		//無敵の場合は無効
		if(isMuteki){
			// Oil has no effect while invincible, and SetMuteki also cancels any oil already
			// active.
			return;
		}
		
		//オイルが有効化されている場合は時間を延長する
		if(isOiled){
			oiledRemainTime += oiledTime;
			
		}else{
			isOiled = true;
			oiledRemainTime = oiledTime;
			// Only the first application sets the animation and the 1 s cat expression; a repeat
			// just adds 1 s.
			cartAnimator.SetBool("IsOiled", true);
			//中の人の表情変化に
			SetCatsAseriAnimation(true, 1.0f);
		}
	}
	//オイルの状態を管理するメソッド
	private void updateOiled(){
		
		if(!isOiled){
			return;
		}
		
		oiledRemainTime -= Time.deltaTime;
		
		//残り時間の経過を確認
		if(oiledRemainTime <= 0.0f){
			EndOiled();
		}
	}
	//オイルの状態を解除するメソッド
	public void EndOiled(){
		oiledRemainTime = 0.0f;
		isOiled = false;
		cartAnimator.SetBool("IsOiled", false);
	}

	//---------------------------------------------------------------
	//台車が破損するメソッド
	//---------------------------------------------------------------
	public void CartDamage(int damage){
		// Damage accumulates. For example five crashes of 1 followed by one explosion of 10 give
		// 15, which selects sprite 1; reaching 20 selects sprite 2. Below 10 the sprite is left as
		// it is.
		cartDamage += damage;

		if(cartDamage >= 20){
			changeCartSprite(2);
		}else if(cartDamage >= 10){
			changeCartSprite(1);
		}

		Debug.Log("Cart Damage:" + cartDamage);
	}

	//---------------------------------------------------------------
	//台車のスプライトを変更するメソッド
	//---------------------------------------------------------------
	private void changeCartSprite(int id){

		Debug.Log("changeCartSprite id:" + id);

		// Out-of-range ids are skipped, for example id 2 when only two sprites are assigned.
		if(id < 0 || id >= trokkoImages.Length){
			return;
		}

		//台車のオブジェクトを探索
		GameObject tire = transform.FindChild("Trokko").gameObject;
		// The sprite is set on the child named Trokko.
		tire.GetComponent<SpriteRenderer>().sprite = trokkoImages[id];
	}


	//---------------------------------------------------------------
	//外部から状態を操作・取得するメソッド
	//---------------------------------------------------------------
	public void SetDeath(){
		// After death the bodies keep falling under gravity for 2 s before deathPhysicalBehavior
		// freezes them.
		isAlive = false;
		
		//物理挙動も変える
		changePhysicalBehavior(false);
		Invoke("deathPhysicalBehavior", 2.0f);
	}
	
	public bool IsAlive(){
		return isAlive;
	}
	
	public bool IsMuteki(){
		return isMuteki;
	}
	public bool IsJet(){
		return isJet;
	}
	public bool IsMagnet(){
		return isMagnet;
	}
	
	public void SetTutorial(bool val){
		// Blocks tap jumps only; TutorialJump still works.
		isTutorial = val;
	}

	public float GetLastGroundTime(){
		return lastGroundTime;
	}
}
