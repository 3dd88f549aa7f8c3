/*
 * Shows the GameManager's rider count in black each frame, or MAX in red when IsRiderFull reports
 * it full.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiderText : MonoBehaviour {
	private GameManager gameManager;
	private Text riderText;
	private Color normalColor;
	private Color maxColor;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		Debug.Log ("RiderText Start called.");
		this.riderText = this.GetComponent<Text>();
		this.normalColor = Color.black;
		this.maxColor = Color.red;
	}
	
	// Update is called once per frame
	void Update () {
		bool isMax = this.gameManager.IsRiderFull ();
		// The full check comes first, so MAX replaces the number rather than following it.
		if (isMax) {
			this.riderText.text = "MAX";
			this.riderText.color = this.maxColor;
		}else{
			this.riderText.text = this.gameManager.GetRiderNum().ToString();
			this.riderText.color = this.normalColor;
		}
	}
}
