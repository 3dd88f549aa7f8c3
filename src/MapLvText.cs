using UnityEngine;
using UnityEngine.UI;

public class MapLvText : MonoBehaviour {
	private ScrollManager scrollManager;
	private Text		lvText;
	
	// Use this for initialization
	void Start () {
		scrollManager = GameObject.Find ("ScrollManager").GetComponent<ScrollManager>();
		lvText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilt every frame from the current map level.
		lvText.text = "MapLv:" + scrollManager.GetMapLv();
	}
}
