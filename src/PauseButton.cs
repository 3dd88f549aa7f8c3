using UnityEngine;

public class PauseButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	// ポーズボタンがどこにあるか分かった方が良い場合に実行
	public Vector3 GetPauseBtnPos() {
		// World position; each call also writes a log line.
		Vector3 pos = transform.position;
		Debug.Log ("GetPauseBtnPos:" + pos);
		return pos;
	}
}
