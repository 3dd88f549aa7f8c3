/*
 * Handles the cart's trigger contacts, sorting each one by layer and then by tag. Obstacles and
 * projectiles remove riders through GameManager, damage the cart and may kill it; items grant
 * coins or call the Cart power-up setters. While invincible, a damaging hit only plays a voice
 * line and costs nothing. checkDeathAtExplode decides death from the rider count after each
 * reduction, and its result lets callers skip the crash voice once the death voice has played.
 */
using UnityEngine;

//トロッコの判定オブジェクトにつけるクラス
public class CartAtari : MonoBehaviour {
	
	/// <summary>
	/// Effect prefabs; every spawned explosion is destroyed after 2 s.
	/// </summary>
	public GameObject explosionPrefab;
	public GameObject batExplosionPrefab;
	public GameObject batSExplosionPrefab;
	public GameObject miniCoinMPrefab;
	public GameObject miniCoinSPrefab;
	
	private GameManager gameManager;
	/// <summary>
	/// cart is looked up by the name Cart and rt is this object's root; both are used to reach the
	/// Cart component.
	/// </summary>
	private GameObject cart;
	private GameObject rt;
	
	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		cart = GameObject.Find("Cart");
		rt = transform.root.gameObject;
		
		
		//爆発系エフェクト
		//プールできたら最初に表示されるように呼ぶ
		Vector3 apos = new Vector3(0f, 0f, -1000f);
		// Spawns one explosion at z -1000 at start; it is destroyed after 2 s like any other.
		explodeEffect(apos);
	}
	
	//---------------------------------------------------------------
	//地形オブジェクトの当たり判定(判定対象はレイヤーでなんとかなる)
	//---------------------------------------------------------------
	void OnTriggerEnter2D(Collider2D c){
		
		// The branch depends on the other collider's layer name first, then on its tag; tags not
		// listed do nothing.
		string layerName = LayerMask.LayerToName(c.gameObject.layer);
		
		//障害物系
		if(layerName == "Obstruction"){
			
			//タンク
			if(c.gameObject.tag == "Barrel"){
				// The barrel object is removed 3 s later, while explodeProcess hides its sprite at
				// once.
				Destroy(c.gameObject, 3.0f);
				explodeProcess(c);
				
			}else if(c.gameObject.tag == "WoodBox"){
				Destroy(c.gameObject);
				// The second argument is the number of riders lost: 1 for most obstacles, 5 for
				// Concrete.
				clushProcess(c, 1);
				
			}else if(c.gameObject.tag == "Barricade"){
				clushProcess(c, 1);
				
			}else if(c.gameObject.tag == "Pole"){
				clushProcess(c, 1);
				
			}else if(c.gameObject.tag == "Concrete"){
				clushProcess(c, 5);
				
			}else if(c.gameObject.tag == "Oil"){
				//無敵状態では油は効かない
				if(!cart.GetComponent<Cart>().IsMuteki()){
					//上昇中は発動しないようにする
					if(cart.rigidbody2D.velocity.y <= 0){
						//先に効果音とボイス
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Oiled();
						// Reached only when the cart is not invincible and not rising (velocity.y
						// ≤ 0), so passing over oil during a jump does nothing.
						SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Slip();
						rt.GetComponent<Cart>().SetOiled();
					}
				}
				
			}
			
		//弾丸系
		}else if(layerName == "Missile"){
			
			Debug.Log("Missile Collided.");
			
			if(c.gameObject.tag == "Missile"){
				// Missile explodes like a barrel; Bat costs 2 riders and BatS 1 (type 1 and 0 in
				// batExplodeProcess).
				explodeProcess(c);
			}else if(c.gameObject.tag == "Bat"){
				batExplodeProcess(c, 1);
				
			}else if(c.gameObject.tag == "BatS"){
				batExplodeProcess(c, 0);
				
			}
			
		//床ボタン系
		}else if(layerName == "FloorBtn"){
			
			if(c.gameObject.tag == "FloorBtn"){
				
				Debug.Log("FloorBtn Collision.");
				
				//無敵時は作動させない
				if(!cart.GetComponent<Cart>().IsMuteki()){
					//台車とっ轢きチェック
					if(cart.rigidbody2D.velocity.y <= 0){
						// The button is pressed only when the cart is not invincible and not
						// moving upward.
						c.GetComponent<FloorBtn>().SetPushed();
					}
				}
				
			}
			
		//アイテム系
		}else if(layerName == "Item"){
			
			//コイン、レア
			if(c.gameObject.tag == "Coin"){
				Destroy(c.gameObject);
				//SE再生
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Coin2();
				// Coin gives the level-2 coin award and Dot the level-1 award, each with its own
				// sound and effect.
				gameManager.AddCoinLv2();
				//エフェクト
				Vector3 apos = c.transform.position;
				Instantiate(miniCoinMPrefab, apos, Quaternion.identity);
				
			//ドット
			}else if(c.gameObject.tag == "Dot"){
				Destroy(c.gameObject);
				//SE再生
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Coin();
				gameManager.AddCoinLv1();
				//エフェクト
				Vector3 apos = c.transform.position;
				Instantiate(miniCoinSPrefab, apos, Quaternion.identity);
				
				//バリアー
			}else if(c.gameObject.tag == "EnergyBall"){
				Destroy(c.gameObject);
				rt.GetComponent<Cart>().SetMuteki();
				
				//ジェット
			}else if(c.gameObject.tag == "JetBall"){
				//無敵中はジェットを取得できない
				if(cart.GetComponent<Cart>().IsMuteki()){
					
				}else{
					// JetBall is destroyed only when collected, so while invincible it stays in
					// place.
					Destroy(c.gameObject);
					rt.GetComponent<Cart>().SetJet();
				}
				
				//落下
			}else if(c.gameObject.tag == "HumanBall"){
				Destroy(c.gameObject);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_HumanBall();
				SingletonMonoBehaviour<GameEventManager>.Instance.DropMen();
				
				//マグネット
			}else if(c.gameObject.tag == "Magnet"){
				Destroy(c.gameObject);
				rt.GetComponent<Cart>().SetMagnet();
			}
		}
		
	}
	
	//--------------------------------------------------------------
	//殴る系(箱とか柵とか)
	//--------------------------------------------------------------
	private void clushProcess(Collider2D c, int damageMen){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_BoxClush();
		// The broken animation plays whenever the obstacle has an Animator, invincible or not.
		if(c.GetComponent<Animator>()){
			c.GetComponent<Animator>().SetTrigger("BrokenTrigger");
		}
		//無敵でないなら
		if(!cart.GetComponent<Cart>().IsMuteki()){
			FindObjectOfType<MainCamera>().CameraShake(0.5f);
			// died is true when riders ran out; the death voice has then already played, so the
			// crash voice is skipped.
			bool died = collisionForce(damageMen);
			if(!died){
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Crushing();
			}
		}else{
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_MutekiClush();
		}
	}

	//--------------------------------------------------------------
	//爆発系
	//--------------------------------------------------------------
	private void explodeProcess(Collider2D c){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Explosion();
		// Hides the sprite and spawns the explosion; the collider itself is left in place here.
		c.GetComponent<SpriteRenderer>().enabled = false;
		explodeEffect(c.transform.position);
		
		//無敵でないなら
		if(!cart.GetComponent<Cart>().IsMuteki()){
			FindObjectOfType<MainCamera>().CameraShake(0.5f, 2.0f);
			explodeForce();
			// A hit that killed the cart has already played the death voice.
			if(cart.GetComponent<Cart>().IsAlive()){
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Crushing();
			}
		}else{
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_MutekiClush();
		}
	}
	
	//--------------------------------------------------------------
	//バットだと威力が変わるよ。
	//--------------------------------------------------------------
	private void batExplodeProcess(Collider2D c, int type){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Explosion();
		batExplodeEffect(c.transform.position, type);
		Destroy(c.gameObject);
		
		//無敵でないなら
		if(!cart.GetComponent<Cart>().IsMuteki()){
			bool died;
			// type 0 (BatS) gives a lighter shake and costs 1 rider; any other type costs 2.
			if(type == 0){
				FindObjectOfType<MainCamera>().CameraShake(0.5f, 1.5f);
				died = collisionForce(1);
			}else{
				FindObjectOfType<MainCamera>().CameraShake(0.5f, 2.0f);
				died = collisionForce(2);
			}
			if(!died){
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Crushing();
			}
		}else{
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_MutekiClush();
		}
	}
	private void explodeEffect(Vector3 pos){
		GameObject go = (GameObject)Instantiate(explosionPrefab, pos, Quaternion.identity);
		Destroy(go, 2.0f);
	}
	private void batExplodeEffect(Vector3 pos, int type){
		if(type == 0){
			GameObject go = (GameObject)Instantiate(batSExplosionPrefab, pos, Quaternion.identity);
			Destroy(go, 2.0f);
		}else{
			GameObject go = (GameObject)Instantiate(batExplosionPrefab, pos, Quaternion.identity);
			Destroy(go, 2.0f);
		}
	}
	
	//--------------------------------------------------------------
	//爆弾の場合は全員に影響を与える。
	//--------------------------------------------------------------
	private void explodeForce(){
		
		//確認の上で全ての同乗者に影響を与える
		if(cart.GetComponent<Cart>().IsMuteki()){
			return;
		}
		
		//人数を減らす
		gameManager.ReduceRiderAll();
		
		//死んだか確認
		if(checkDeathAtExplode()){
			// On death the cart is neither damaged nor animated. Otherwise 10 damage is enough on
			// its own to reach the first damaged sprite.
			return;
		}
		
		//ダメージ処理呼出
		cart.GetComponent<Cart>().CartDamage(10);
		
		//全てのキャットに爆破アニメ再生を要求
		cart.GetComponent<Cart>().SetCatsAseriAnimation(true, 1.0f);
	}
	
	//--------------------------------------------------------------
	//衝突の場合は先頭の人だけを消します(引数で消す人数指定可能です)。
	//--------------------------------------------------------------
	private bool collisionForce(int damageMen){
		
		//確認の上で生きてる間は同乗者を消す
		if(cart.GetComponent<Cart>().IsMuteki()){
			// An invincible cart reports no death and nothing changes.
			return false;
		}
		
		// The riders lost equal the damage added to the cart; for example Concrete removes 5
		// riders and adds 5 damage.
		gameManager.ReduceRider(damageMen);
		
		//死んだか確認
		if(checkDeathAtExplode()){
			return true;
		}
		
		//ダメージ処理呼出
		cart.GetComponent<Cart>().CartDamage(damageMen);
		
		//全てのキャットに爆破アニメ再生を要求
		cart.GetComponent<Cart>().SetCatsAseriAnimation(true, 0.5f);
		return false;
	}
	
	//--------------------------------------------------------------
	//爆弾判定で死亡したときは連続になると嫌な感じがする・・・
	//--------------------------------------------------------------
	private bool checkDeathAtExplode(){
		int rNum = gameManager.GetRiderNum();
		// Zero or fewer riders kills the cart through SetDeath and plays the crash-death voice at
		// once.
		if(rNum <= 0){
			cart.GetComponent<Cart>().SetDeath();
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_CrushDeath(0f);
			return true;
		}
		return false;
	}
}
