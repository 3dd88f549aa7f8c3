/*
 * Drives an endless scrolling course: both markers, road tiles and spawned objects move left at
 * scrollSpeed, and when EdMarker passes x = 0 the tiles and markers jump right by the course
 * length, the speed rises, and new men, obstacles and items spawn. SetTempSpeed and
 * SetBackTempSpeed override and restore the speed, pushed to tagged objects by setScrollSpeed.
 */
using UnityEngine;

public class Scroller : MonoBehaviour {
	public GameObject[] menPrefabs;
	public GameObject barrelPrefab;
	public GameObject woodBoxPrefab;
	public GameObject coinPrefab;
	public GameObject energyBallPrefab;
	public GameObject jetBallPrefab;
	public GameObject magnetPrefab;
	public GUIText guiSpeed;
	
	private GameObject startMarker;
	private GameObject endMarker;
	/// <summary>
	/// Negative means leftward; the HUD shows it negated, so -15 reads as Speed:15.
	/// </summary>
	private float scrollSpeed = -15;
	/// <summary>
	/// Start x minus end x, so negative when EdMarker lies right of StMarker; subtracting it moves
	/// objects right by the course length.
	/// </summary>
	private float rollbackX;
	private bool isTempSpeed;
	private float speedBackup;
	
	// Use this for initialization
	void Start () {
		//realtimeSinceStartupがねつ造される現象のバグ対策で初回起動時のみ時間を初期化する
		Time.timeScale = 1;
		//タイルを停止させるマーカーを探す
		startMarker = GameObject.Find("StMarker");
		endMarker = GameObject.Find("EdMarker");
		//タイルの巻き戻し位置を得る
		rollbackX = startMarker.transform.position.x - endMarker.transform.position.x;
		//臨時スピード変更フラグを下ろす
		isTempSpeed = false;
		//配置前のタイルの速度をセット
		roadReset(true);
		//障害物を配置
		recreateMen();
		recreateObstractions();
		recreateItems();
	}
	
	// Update is called once per frame
	void Update () {
		//タイルが「1サイクル分」に満たないくらいに縮まったらタイルの位置を巻き戻す
		if(endMarker.transform.position.x < 0.0f){
			//巻き戻しのタイミングで速度を少しあげる
			scrollSpeed -= 2;
			//タイルを初期化し、位置や最初に乗っているアイテムを巻き戻す
			roadReset(false);
			//障害物を配置
			recreateMen();
			recreateObstractions();
			recreateItems();
		}
		guiSpeed.text = "Speed:"+(scrollSpeed*-1);
		
	}
	
	public float GetScrollSpeed(){ return scrollSpeed; }
	/// <summary>
	/// Pushes the speed as velocity to both markers and to every object found with one of these
	/// tags that has a Rigidbody2D; objects with other tags keep their velocity.
	/// </summary>
	private void setScrollSpeed(float speed){
		scrollSpeed = speed;
		Vector2 vel = new Vector2(scrollSpeed, 0.0f);
		startMarker.rigidbody2D.velocity = vel;
		endMarker.rigidbody2D.velocity = vel;
		GameObject[] roadObjs = GameObject.FindGameObjectsWithTag("Road");
		foreach( GameObject obj in roadObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}
		GameObject[] coinObjs = GameObject.FindGameObjectsWithTag("Coin");
		foreach( GameObject obj in coinObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}
		GameObject[] dotObjs = GameObject.FindGameObjectsWithTag("Dot");
		foreach( GameObject obj in dotObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}
		GameObject[] energyBallObjs = GameObject.FindGameObjectsWithTag("EnergyBall");
		foreach( GameObject obj in energyBallObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}
		GameObject[] jetBallObjs = GameObject.FindGameObjectsWithTag("JetBall");
		foreach( GameObject obj in jetBallObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}		
		GameObject[] magnetObjs = GameObject.FindGameObjectsWithTag("Magnet");
		foreach( GameObject obj in magnetObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}
		GameObject[] barrelObjs = GameObject.FindGameObjectsWithTag("Barrel");
		foreach( GameObject obj in barrelObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}
		GameObject[] woodBoxObjs = GameObject.FindGameObjectsWithTag("WoodBox");
		foreach( GameObject obj in woodBoxObjs){
			if(obj.rigidbody2D){
				obj.rigidbody2D.velocity = vel;
			}
		}
	}
	
	//道路パーツをリセットし、位置関係をスクロール地点から最初の地点に戻し、アイテムを再配置する
	private void roadReset(bool isInit){
		// With isInit true, from Start, only velocities are set; otherwise Road-tagged tiles and
		// both markers also shift by -rollbackX, while other objects stay where they are.
		Debug.Log("positionReset");
		//状態リセット
		Vector2 vel = new Vector2(scrollSpeed, 0.0f);
		GameObject[] roadObjs = GameObject.FindGameObjectsWithTag("Road");
		foreach( GameObject obj in roadObjs){
			obj.rigidbody2D.velocity = vel;
			if(!isInit){
				Vector3 pos = obj.transform.position;
				pos.x -= rollbackX;
				obj.transform.position = pos;
			}
		}
		startMarker.rigidbody2D.velocity = vel;
		endMarker.rigidbody2D.velocity = vel;
		if(!isInit){
			Vector3 pos1 = startMarker.transform.position;
			pos1.x -= rollbackX;
			startMarker.transform.position = pos1;
			Vector3 pos2 = endMarker.transform.position;
			pos2.x -= rollbackX;
			endMarker.transform.position = pos2;
		}
		
	}
	//人を再配置
	private void recreateMen(){
		// Four men, each a random prefab from menPrefabs, at fixed positions with z = 5; no
		// velocity is set here.
		int menIndex = 0;
		
		menIndex = Random.Range(0, menPrefabs.Length);
		Instantiate(menPrefabs[menIndex], new Vector3(0.6028482f, 11.02633f, 5f), Quaternion.Euler(new Vector3(0, 0, 0)));
	
		menIndex = Random.Range(0, menPrefabs.Length);
		Instantiate(menPrefabs[menIndex], new Vector3(-0.1565735f, 8.532195f, 5f), Quaternion.Euler(new Vector3(0, 0, 0)));

		menIndex = Random.Range(0, menPrefabs.Length);
		Instantiate(menPrefabs[menIndex], new Vector3(-0.2809578f, 6.66643f, 5f), Quaternion.Euler(new Vector3(0, 0, 0)));


		menIndex = Random.Range(0, menPrefabs.Length);
		Instantiate(menPrefabs[menIndex], new Vector3(-1.400417f, 9.713846f, 5f), Quaternion.Euler(new Vector3(0, 0, 0)));

	
	}
	
	//障害物を再配置
	private void recreateObstractions(){
		//移動先のタイルと同じ速度に合わせておく
		Vector2 vel = new Vector2(scrollSpeed, 0.0f);
		
		//タイルの設置
		GameObject created_barrel = (GameObject)Instantiate(barrelPrefab, new Vector3(157f, -1.9f , 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		// Matching the scroll speed keeps each spawned object fixed relative to the road tiles,
		// which move at the same velocity.
		created_barrel.rigidbody2D.velocity = vel;
		GameObject created_woodBox = (GameObject)Instantiate(woodBoxPrefab, new Vector3(108.10f, -1.9f , 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		created_woodBox.rigidbody2D.velocity = vel;
	}
	
	//アイテムを再配置
	private void recreateItems(){
		//移動先のタイルと同じ速度に合わせておく
		Vector2 vel = new Vector2(scrollSpeed, 0.0f);
		
		//タイルの設置
		GameObject created_coin1 = (GameObject)Instantiate(coinPrefab, new Vector3(89f, 2.5f , 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		// Coins sit 2 units apart at x 89, 91 and 93, height 2.5; the energy ball follows at x
		// 100, and the jet ball sits lower at x 34.
		GameObject created_coin2 = (GameObject)Instantiate(coinPrefab, new Vector3(91f, 2.5f , 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		GameObject created_coin3 = (GameObject)Instantiate(coinPrefab, new Vector3(93f, 2.5f , 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		
		//移動させる
		created_coin1.rigidbody2D.velocity = vel;
		created_coin2.rigidbody2D.velocity = vel;
		created_coin3.rigidbody2D.velocity = vel;
		GameObject created_energyBall = (GameObject)Instantiate(energyBallPrefab, new Vector3(100f, 2.5f , 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		created_energyBall.rigidbody2D.velocity = vel;
		
		GameObject created_jetBall = (GameObject)Instantiate(jetBallPrefab, new Vector3(34f, -1.9f , 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		created_jetBall.rigidbody2D.velocity = vel;
	}
	
	public void SetTempSpeed(float v){ 
		// The backup is taken only on the first call, so SetTempSpeed(-30) then SetTempSpeed(-40)
		// still restores the speed held before the first.
		if(v > 0){ return; }									//正の数ならnop
		if(!isTempSpeed){ speedBackup = scrollSpeed; }			//スピードを元に戻せるようにバックアップを取る
		isTempSpeed = true;
		setScrollSpeed(v);
	}
	public void SetBackTempSpeed(){ 
		if(!isTempSpeed){ return; }		//スピードをバックアップしているときのみ元に戻す
		isTempSpeed = false;
		setScrollSpeed(speedBackup);
	}
}
