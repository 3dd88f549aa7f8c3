using UnityEngine;
using UnityEngine.UI;

public class DistanceText : MonoBehaviour {
	private ScrollManager scrollManager;
	private Text		distanceText;
	
	// Use this for initialization
	void Start () {
		scrollManager = GameObject.Find ("ScrollManager").GetComponent<ScrollManager>();
		this.distanceText = this.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		int distance = this.scrollManager.GetDistance ();
		// Rewritten every frame as whole metres.
		this.distanceText.text = distance + " m";
	}
}
