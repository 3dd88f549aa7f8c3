/*
 * Gives the "sprite" child a random z-rotation once, then each frame pulls the body toward the
 * Cart object when near and destroys itself below y = -35.
 */
using UnityEngine;


public class Grab : MonoBehaviour {

	private GameObject cart;
	
	// Use this for initialization
	void Start () {
		cart = GameObject.Find("Cart");
		GameObject spriteObj = transform.FindChild("sprite").gameObject;
		Vector3 zRot = new Vector3(0,0,0);
		zRot.z = Random.Range(0.0f,360.0f);
		spriteObj.transform.eulerAngles = zRot;
	}
	
	// Update is called once per frame
	void Update () {
		
		//cartの方向に引き寄せられるように力を加える
		Vector3 cartPos = cart.transform.position;
		Vector3 grabPos = this.transform.position;
		Vector2 cartVec = new Vector3(cartPos.x-grabPos.x, cartPos.y - grabPos.y);
		cartVec *= 20;
				
		// The offset was scaled by 20 first, so the pull starts within 0.25 units: offset (0.2, 0)
		// becomes (4, 0), magnitude 4, and is applied as force.
		if (cartVec.magnitude < 5) {	//cartの近くに来たら引き寄せる
			this.rigidbody2D.AddForce(cartVec);
		}
		
		if(transform.position.y < -35){
			Destroy(this.gameObject);
		}
		
	}
}
