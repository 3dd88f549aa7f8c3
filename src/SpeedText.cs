using UnityEngine;
using UnityEngine.UI;

public class SpeedText : MonoBehaviour {
	private ScrollManager scrollManager;
	private Text		speedText;
	
	// Use this for initialization
	void Start () {
		scrollManager = GameObject.Find ("ScrollManager").GetComponent<ScrollManager>();
		speedText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		float speed = this.scrollManager.GetScrollSpeed ();
		// The sign is flipped for display. Example: scroll speed -8 shows "Speed:8".
		speedText.text = "Speed:" + (speed * -1);
	}
}
