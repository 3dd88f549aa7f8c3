/*
 * Holds per-tile data: a pattern number and an item flag set from outside, plus a length and
 * height change measured once in Awake from the StartMarker and EndMarker children.
 */
using UnityEngine;

public class RoadPattern : MonoBehaviour {
	/// <summary>
	/// Stays -1 until SetRoadPatternNum is called.
	/// </summary>
	private int roadPatternNum;
	/// <summary>
	/// アイテム入り感覚タイルか？
	/// </summary>
	private bool hasItem;

	private float patternLength;
	private float updown;
	
	// Use this for initialization
	void Awake () {
		//未設定の値
		roadPatternNum = -1;
		hasItem = false;
		patternLength = 0;
		updown = 0;
		//スタートマーカーとエンドマーカーを取得し計算
		GameObject startObj = transform.FindChild("StartMarker").gameObject;
		GameObject endObj = transform.FindChild("EndMarker").gameObject;
		
		if(startObj && endObj){
			// Both values are end minus start: start (2, 0) and end (12, 1.5) give length 10 and
			// updown 1.5.
			patternLength = endObj.transform.position.x - startObj.transform.position.x;
			updown = endObj.transform.position.y - startObj.transform.position.y;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetRoadPatternNum(int num){ roadPatternNum = num; }
	public int GetRoadPatternNum(){ return roadPatternNum; }
	
	public void SetHasItem(bool has){ hasItem = has; }
	public bool GetHasItem(){ return hasItem; }
	
	public float GetPatternLength(){ return patternLength; }
	public float GetUpdown(){ return updown; }
}
