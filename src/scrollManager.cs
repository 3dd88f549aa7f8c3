/*
 * Drives an endless side-scrolling road built from prefab patterns. After RoadStart, each frame
 * appends a new pattern once the last pattern's EndMarker crosses a switch line, keeps three
 * patterns alive, and adds up travelled distance. Every 300 units per level raises the map level,
 * which widens the random pattern pool and speeds the scroll. Speed is applied as velocity on
 * tagged rigidbody children, so it is reapplied to every live pattern on each change. A temporary
 * speed suppresses the level speed until SetBackTempSpeed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollManager : MonoBehaviour {

	public GameObject[] patternPrefabs;
	public GameObject[] tutorialPatternPrefabs;
	public GameObject[] bonusPatternPrefabs;

	private float scrollSpeed = 0;
	private float switchPosX;
	private List<GameObject> patternList = new List<GameObject>();

	private bool isTempSpeed = false; //一時的なスピードになっているかどうか
	private int createPatternNum = 0;//生成されたパターンの数
	private int lastItemPatternNum = 0;//最後に生成したアイテムのパターン

	private float roadHeight = 0;
	private float allRoadLength = 0;
	private float distance = 0; //閾値として使うのが主目的
	private int mapLv = 1;
	private int patternNumInLv = 0;

	private bool isTutorial = false;
	private bool isStarted = false;

	private int prevPatternId = 0;

	private float roadShiftX = -10f;
	private float roadShiftY = -2f;
	private float baseScrollSpeed = -15f;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// Before RoadStart, patternList may be empty, and checkGenerateNext reads its last
		// element.
		if(!isStarted)return;

		checkGenerateNext();

		// scrollSpeed is negative while moving, so negating it makes distance grow; for example, a
		// speed of -15 over 0.02 s adds 0.3.
		distance += (scrollSpeed * -1 )* Time.deltaTime;
		// Thresholds scale with level: level 1 ends at 300 and level 2 at 600, so each level takes
		// another 300 units.
		if(distance >= mapLv*300 && distance != 0)levelUp();

	}

	//ゲームスタート時のスクロールスタート
	public void RoadStart(bool isTuto){

		resetState();

		this.isTutorial = isTuto;

		if(isTutorial){
			Vector2 startPos = new Vector2(roadShiftX,roadShiftY);
			createPattern(startPos, 0);
			// The second pattern starts at the first pattern's EndMarker, which chains the
			// patterns end to end.
			GameObject marker = patternList[0].transform.FindChild("EndMarker").gameObject;
			Vector2 gmPos = marker.transform.position;
			createPattern(gmPos, 0);

		}else{
			Vector2 startPos = new Vector2(roadShiftX,roadShiftY);
			createPattern(startPos, 0);
			GameObject marker = patternList[0].transform.FindChild("EndMarker").gameObject;
			Vector2 gmPos = marker.transform.position;
			createPattern(gmPos, 0);
		}

		// resetState leaves scrollSpeed at 0, so a call to RegularScroll or SetTempSpeed is needed
		// before the road moves.
		isStarted = true;
	}

	//----------------------------private


	private void resetState(){

		GameObject switchMarker = GameObject.Find("SwitchMarker");
		// The switch line comes from a scene object named SwitchMarker.
		switchPosX = switchMarker.transform.position.x;

		isTempSpeed = false;
		createPatternNum = 0;
		lastItemPatternNum = 0;

		foreach(GameObject pattern in patternList){
			Destroy(pattern);
		}
		patternList.Clear();

		roadHeight = 0;
		allRoadLength = 0;
		distance = 0;
		mapLv = 1;
		patternNumInLv = 0;
		prevPatternId = 0;
		scrollSpeed = 0;
		isTutorial = false;
		isStarted = false;
	}

	
	private void checkGenerateNext(){

		GameObject curPattern = patternList[patternList.Count -1];
		GameObject gm = curPattern.transform.FindChild("EndMarker").gameObject;
		Vector2 gmPos  = gm.transform.position;

		if(gmPos.x <= switchPosX){
			createPattern(gmPos);
		}
		


	}

	private void createPattern(Vector2 pos, int patternId){
		GameObject nextPattern =null;

		if(isTutorial){
			Debug.Log("Create Tutorial Pattern. now createPatternNum:"+createPatternNum);
			// Tutorial patterns are taken in creation order; after the last index, isTutorial
			// turns off and later calls use the random pool.
			nextPattern = tutorialPatternPrefabs[createPatternNum];

			if(createPatternNum >= tutorialPatternPrefabs.Length-1){
				isTutorial = false;
			}

		}else{
			// An id of 0 forces the first bonus pattern; a negative id lets selectPatternId
			// choose.
			if(patternId == 0){
				nextPattern = bonusPatternPrefabs[0];
			}else if(patternId < 0){
				patternId = selectPatternId();
				if(patternId >= 0){
					nextPattern = patternPrefabs[patternId];
				}else{
					int r = Random.Range(0, bonusPatternPrefabs.Length);
					nextPattern = bonusPatternPrefabs[r];
				}
			}
			Debug.Log("nexePattern:"+nextPattern.name);
		}



		GameObject newPattern = (GameObject)Instantiate(nextPattern, new Vector3(pos.x, pos.y, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
		float patternLength = newPattern.GetComponent<RoadPattern>().GetPatternLength();
		float patternUpdown = newPattern.GetComponent<RoadPattern>().GetUpdown();

		roadHeight += patternUpdown;
		allRoadLength += patternLength;
		createPatternNum++;
		patternNumInLv++;

		setPatternV(newPattern);
		patternList.Add(newPattern);
		newPattern.GetComponent<RoadPattern>().SetRoadPatternNum(createPatternNum);
		if(newPattern.GetComponent<RoadPattern>().GetHasItem()){
			lastItemPatternNum = createPatternNum;
		}

		destroyOldestPattern();

	}
	
	private void createPattern(Vector2 pos){
		createPattern(pos, -1);
	}

	private int selectPatternId(){
		
		int rtn = 0;

		// mapLv % 1 is 0 for any integer, so the first pattern of each level returns -1, which
		// createPattern turns into a random bonus pattern.
		if(patternNumInLv == 0 && mapLv % 1 == 0){
			rtn = -1;
		}else{
			int baseL = 8;
			// The pool grows with level but is capped; at level 3 it is 11, limited to
			// patternPrefabs.Length-1, and the int Random.Range excludes its upper bound.
			int selectRang = baseL + mapLv;
			if(selectRang > patternPrefabs.Length-1)selectRang = patternPrefabs.Length-1;

			rtn = Random.Range(0, selectRang);
			// A repeat of the previous id is rerolled only once, so repeats become rarer but are
			// still possible.
			if(rtn == prevPatternId){
				rtn = Random.Range(0, selectRang);
			}
		}

		prevPatternId = rtn;

		return rtn;
	}

	private void levelUp(){
		mapLv++;
		Debug.Log("LevelUp Lv:"+mapLv);
		patternNumInLv = 0;
		if(!isTempSpeed)RegularScroll();
		
		SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_LvUp();
	}


	public int GetMapLv(){
		return mapLv;
	}

	private float culcSpeedByLevel(){

		float rtn = baseScrollSpeed;
	
		// Speed rises by one unit every two levels: level 5 gives -15 - 2 = -17, and from level 6
		// on the value is clamped at -18.
		int adder = (int)(mapLv / 2f);
		rtn -= adder;
		if(rtn < -18f) rtn = -18f;

		Debug.Log("culcSpeedByLevel:"+rtn);
		return rtn;
	}

	//古いパターンオブジェクトを削除
	private void destroyOldestPattern(){

		// A pattern is dropped only once a fourth exists, so three stay alive after each creation.
		if(patternList.Count <= 3)return;

		GameObject oldestPattern = patternList[0];
		if(oldestPattern){
			patternList.RemoveAt(0);
			Destroy(oldestPattern);
		}
	}

	//渡されたパターンのオブジェクトにvelocityを設定
	private void setPatternV(GameObject pattern){
		
		Vector2 v = new Vector2(scrollSpeed, 0);
		foreach (Transform child in pattern.transform) {
			// Only direct children with one of these tags and a Rigidbody2D get the velocity.
			if(child.tag == "Road"
			   || child.tag == "Marker"
			   || child.tag == "CoinSeed"
			   || child.tag == "FloorBtn"
			   || child.tag == "ItemBox"
			   || child.tag == "GroundHelper"
			   || child.tag == "Coin"
			   || child.tag == "Dot"
			   || child.tag == "EnergyBall"
			   || child.tag == "JetBall"
			   || child.tag == "HumanBall"
			   || child.tag == "Magnet"
			   || child.tag == "Barrel"
			   || child.tag == "WoodBox"
			   || child.tag == "Barricade"
			   || child.tag == "Pole"
			   || child.tag == "Concrete"
			   || child.tag == "Oil"
			   || child.tag == "MenSign"
			   ){
				if(child.rigidbody2D){
					child.rigidbody2D.velocity = v;
				}
			}
		}
	}

	public float GetScrollSpeed(){
		return scrollSpeed;
	}

	// ----------------速度変更を実態に与える
	private void setScrollSpeed(float speed){

		scrollSpeed = speed;
		for(int i=0;i<patternList.Count;i++){
			setPatternV(patternList[i]);
		}
	}


	//動的にスピードを変化させる
	public void SetTempSpeed(float v){//プラスなら押し進められる
		// Positive values are ignored, so a temporary speed never moves the road backwards.
		if(v > 0f)return;//一応止まってても移動するように

		if(Mathf.Approximately(v, scrollSpeed)){
			return;
		}

		// While this flag is set, levelUp skips RegularScroll, so the temporary speed survives a
		// level change.
		isTempSpeed = true; // 実速度を取らずあくまで一時的な速度として保持するフラグ
		setScrollSpeed(v);
	}

	//元のスピードに戻す
	public void SetBackTempSpeed(){
		if(!isTempSpeed)return;//連続で呼び出されてもマップ更新から来るので1度だけ処理する
		isTempSpeed = false;

		// Restores the speed for the current mapLv, which may be higher than when the temporary
		// speed began.
		RegularScroll();
	}

	//ゲームオーバー
	public void EndScroll(){
		isTempSpeed = false;
		// Speed 0 stops every live pattern and also stops distance from growing in Update.
		setScrollSpeed(0);
	}

	//通常速度に戻す
	public void RegularScroll(){

		float spd = culcSpeedByLevel();

		setScrollSpeed(spd);
	}

	public int GetDistance(){
		return Mathf.RoundToInt(distance);
	}
	public void SetLastItemPatternNum(int num){
		lastItemPatternNum = num;
		Debug.Log ("lastItemPatternNum:"+ lastItemPatternNum);
	}
	public int GetLastItemPatternNum(){
		return lastItemPatternNum;
	}

	public int GetPetternNum(){
		return createPatternNum;
	}
}
