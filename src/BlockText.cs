using UnityEngine;
using UnityEngine.UI;

public class BlockText : MonoBehaviour {
	private ScrollManager scrollManager;
	private Text		blockText;
	
	// Use this for initialization
	void Start () {
		scrollManager = GameObject.Find ("ScrollManager").GetComponent<ScrollManager>();
		this.blockText = this.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Shows the pattern count minus one. Example: 3 shows "Block:2".
		this.blockText.text = "Block:" + (this.scrollManager.GetPetternNum() - 1);
	}
}
