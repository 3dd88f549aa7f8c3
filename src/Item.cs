using UnityEngine;

public class Item : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

		// 自身の消滅判定
		if (this.transform.position.x < -35.0d) {
			// Removed once scrolled past x -35, the same limit as Coin.
			Destroy(this.gameObject);
		}
	}
}
