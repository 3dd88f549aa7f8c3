/*
 * Spawns timed game events around the cart: cats that jump on from off-screen left, cats thrown
 * from their seats, and bats and missiles fired from off-screen right. Every entry point first
 * looks up the GameManager and Cart objects by name through findObjects, because delayed calls
 * made through Invoke by name can run before Start. Each spawned object is destroyed lifeTime
 * seconds after it appears, whether or not it hit anything.
 */
using UnityEngine;

/// <summary>
/// ゲーム中のイベント(乗客の飛び乗り、猫の吹っ飛び、コウモリ、ミサイル)を発生させる
/// </summary>
public class GameEventManager : SingletonMonoBehaviour<GameEventManager> {

	public GameObject jumpingCatPrefab;		//飛び乗ってくる猫
	public GameObject[] flyCatPrefabs;		//吹っ飛ぶ猫(Man)、[0]1猫 [1]2猫..
	public GameObject batSPrefab;			//小コウモリ(tag BatS)
	public GameObject batPrefab;			//大コウモリ(tag Bat)
	public GameObject missilePrefab;		//ミサイル(tag Missile)

	public int missileNum = 3;				//一度に撃つミサイル数
	public float missileInterval = 0.4f;	//ミサイルの発射間隔(秒)
	public float batSSpeed = 10f;
	public float batSpeed = 12f;
	public float missileSpeed = 16f;
	public float lifeTime = 6f;				//当たらなかった物はこの秒数で消す

	private GameManager gameManager;
	private GameObject cart;

	void Start () {
		findObjects ();
	}

	/// <summary>
	/// Only references that are still unset are looked up. Objects named GameManager and Cart must
	/// be in the scene, or the lookup that follows throws.
	/// </summary>
	private void findObjects() {
		if (gameManager == null) {
			gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		}
		if (cart == null) {
			cart = GameObject.Find ("Cart");
		}
	}

	//---------------------------------------------------------------
	// 乗客が飛び乗ってくる(満員なら禁止マーク)
	//---------------------------------------------------------------
	public void DropMen() {
		DropMen (0f);
	}
	public void DropMen(float delay) {
		findObjects ();
		// The fullness check runs now, not when the delayed jump fires; if the cart is full, only
		// the prohibition mark shows, after the same delay, and no cat comes.
		if (gameManager.IsRiderFull ()) {
			gameManager.ShowKinshiMark (delay);
			return;
		}
		// Invoke finds the method by its name string, so renaming jumpCat means changing this
		// string too.
		Invoke ("jumpCat", delay);
	}

	// カートの左の画面外から猫を出す(飛ぶ・誘導・AddRiderはJumpingCatが自分で行う)
	private void jumpCat() {
		findObjects ();
		Vector3 cpos = cart.transform.position;
		// The cat starts at the further left of two points: one unit past the left screen edge, or
		// ten units behind the cart. With the edge at -8 and the cart at 5, min(-9, -5) gives -9.
		// It also starts two units below the cart.
		Vector3 pos = new Vector3 (Mathf.Min (screenEdgeX (false) - 1f, cpos.x - 10f), cpos.y - 2f, cpos.z);
		GameObject go = (GameObject)Instantiate (jumpingCatPrefab, pos, Quaternion.identity);
		JumpingCat jc = go.GetComponent<JumpingCat> ();
		if (jc) {
			// The type is the current rider count plus one, so with 2 riders aboard the cat gets
			// type 3.
			jc.SetType (gameManager.GetRiderNum () + 1);
		}
		Destroy (go, lifeTime);
	}

	//---------------------------------------------------------------
	// 席idの猫が吹っ飛ぶ
	//---------------------------------------------------------------
	public void FlyCat(int id) {
		findObjects ();
		// With no prefabs set, nothing is thrown.
		if (flyCatPrefabs == null || flyCatPrefabs.Length <= 0) {
			return;
		}
		// Seat ids start at 1 and are clamped into the array. With 3 prefabs, id 1 picks [0], id 5
		// picks [2] and id 0 also picks [0].
		GameObject pfab = flyCatPrefabs [Mathf.Clamp (id - 1, 0, flyCatPrefabs.Length - 1)];
		GameObject go = (GameObject)Instantiate (pfab, gameManager.GetCatBrosPos (id), Quaternion.identity);
		Man man = go.GetComponent<Man> ();
		if (man) {
			man.Crush ();
		}
		Destroy (go, lifeTime);
	}

	//---------------------------------------------------------------
	// コウモリ
	//---------------------------------------------------------------
	public void ShotBatS() {
		shoot (batSPrefab, "BatS", batSSpeed, 0f);
	}
	/// <summary>
	/// Schedules the private shotBat, which differs only in case; Invoke looks it up by this exact
	/// string.
	/// </summary>
	public void ShotBat(float delay) {
		Invoke ("shotBat", delay);
	}
	private void shotBat() {
		shoot (batPrefab, "Bat", batSpeed, 0f);
	}

	//---------------------------------------------------------------
	// ミサイル(少しずつ時間差で撃つ)
	//---------------------------------------------------------------
	public void LaunchMissiles() {
		// Schedules missileNum launches missileInterval apart, so 3 and 0.4 fire at 0, 0.4 and 0.8
		// seconds. Each missile aims at wherever the cart is when that missile launches.
		for (int i = 0; i < missileNum; i++) {
			Invoke ("launchMissile", i * missileInterval);
		}
	}
	private void launchMissile() {
		// Each missile starts between 1 below and 3 above the aim height, while it still aims at
		// the aim point, so it flies on a slight slant.
		shoot (missilePrefab, "Missile", missileSpeed, Random.Range (-1f, 3f));
	}

	// 右の画面外からカートに向けてまっすぐ飛ばす(当たり処理はCartAtari)
	private void shoot(GameObject pfab, string tag, float speed, float offsetY) {
		findObjects ();
		Vector3 target = cart.transform.position;
		// Aims one unit above the cart's pivot.
		target.y += 1f;
		// Starts at the further right of two points: two units past the right screen edge, or 20
		// units ahead of the cart.
		Vector3 pos = new Vector3 (Mathf.Max (screenEdgeX (true) + 2f, target.x + 20f), target.y + offsetY, target.z);
		GameObject go = (GameObject)Instantiate (pfab, pos, Quaternion.identity);
		go.tag = tag;
		// The project must define a layer named Missile; bats are put on that layer as well.
		go.layer = LayerMask.NameToLayer ("Missile");

		Rigidbody2D rb = go.rigidbody2D;
		// A Rigidbody2D is added when the prefab has none, so velocity can always be set.
		if (rb == null) {
			rb = go.AddComponent<Rigidbody2D> ();
		}
		// With gravity off, the object keeps a straight line. Its velocity is the unit direction
		// times speed, so a start 20 units right and level with the target moves left at speed
		// units per second.
		rb.gravityScale = 0f;
		Vector2 v = new Vector2 (target.x - pos.x, target.y - pos.y);
		rb.velocity = v.normalized * speed;
		Destroy (go, lifeTime);
	}

	// 画面の左端・右端のx(カメラが無ければカートから±20)
	private float screenEdgeX(bool right) {
		Camera cam = Camera.main;
		if (cam == null) {
			return cart.transform.position.x + (right ? 20f : -20f);
		}
		// An orthographic view's half width is orthographicSize times aspect. A size of 5 at 16:9
		// gives about 8.9, so with the camera at x 0 the right edge is about 8.9.
		float halfW = cam.orthographicSize * cam.aspect;
		return cam.transform.position.x + (right ? halfW : -halfW);
	}
}
