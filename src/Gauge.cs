using UnityEngine;

public class Gauge : MonoBehaviour {
	
	private GameManager gameManager;
	private RectTransform rectTrans;
	
	// Use this for initialization
	void Start () {
		this.gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		this.rectTrans = this.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		int coinNum= this.gameManager.GetCoinNum();
		// Width is coins / 100 with no clamp. Example: 50 coins give half width, and above 100 the
		// bar grows wider than full.
		this.rectTrans.localScale = new Vector3(coinNum/100f, 1f, 1f);
	}
	
}
