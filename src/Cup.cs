using UnityEngine;

public class Cup : MonoBehaviour {
	
	private GameObject cart;
	
	// Use this for initialization
	void Start () {
		cart = GameObject.Find("Cart");
	}
	
	// Update is called once per frame
	void Update () {
		// The rotation is cleared every frame so the cup stays upright while it follows the cart
		// 1.5 above it, whatever the cart's tilt.
		transform.eulerAngles = new Vector3(0f, 0f, 0f);
		//位置更新
		Vector3 pos = cart.transform.position;
		pos.y += 1.5f;
		transform.position = pos;
	}
}
