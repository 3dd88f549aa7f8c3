/*
 * Moves the slot mouth 20 units below its start position for at least 0.5 seconds after each rise
 * in the GameManager's coin count, then moves it back.
 */
using UnityEngine;

public class SlotMouth : MonoBehaviour {
	
	private GameManager gameManager;
	private bool isOpened;
	private int coinNum;
	
	private const float OPEN_DURATION_TIME = 0.5f;	// 口が開いたまま待機する時間
	private float lastOpenTime;						// 口が最後に開いた時間
	
	private Vector3 initPos;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		initPos = this.transform.position;

		this.lastOpenTime = Time.time;
		this.isOpened = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// 現在のコイン数取得
		int newCoinNum = gameManager.GetCoinNum ();
		
		// 超えてたらいま開いた
		if (newCoinNum > this.coinNum) {
			isOpened = true;
			lastOpenTime = Time.time;
		}

		// コイン数更新
		this.coinNum = newCoinNum;
		
		// 指定時間が経過したので閉じる
		if (Time.time - lastOpenTime >= OPEN_DURATION_TIME) {
			isOpened = false;
		}

		// isOpenedを反映
		Vector3 targetPos = this.initPos;
		if (isOpened) {
			targetPos.y -= 20.0f;
		}

		// 反映
		this.transform.position = targetPos;
	}
}
