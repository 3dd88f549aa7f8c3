using UnityEngine;

/// <summary>
/// Removes obstacles once they scroll past x -35.
/// </summary>
public class Obstruction : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		//画面から出たらDestroy
		if (this.transform.position.x < -35) {
			Destroy (this.gameObject);
		}
	}
}
