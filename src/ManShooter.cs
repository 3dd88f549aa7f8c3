/*
 * On each left-button release, spawns a random prefab at the cursor, launches it toward targetObj
 * with random spin, and destroys it after ten seconds.
 */
using UnityEngine;

public class ManShooter : MonoBehaviour {

	public GameObject[] FlyingmanPrefabs;
	/// <summary>
	/// Only this object's position is read, as the aim point for launched objects.
	/// </summary>
	public GameObject targetObj;	//飛んでいくPrefabを指定
	
	private int counter = 0;
		
	// Use this for initialization
	void Start () {
		counter = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0))
		{

			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			float zpos = Random.Range(0.0f,1.0f);	//深さをランダムに変える
			mousePos.z = zpos;
			
			int createIndex = Random.Range(0, FlyingmanPrefabs.Length);
			
			float rotz = Random.Range(0.0f, 360.0f);
			
			GameObject prefab = (GameObject) Instantiate(FlyingmanPrefabs[createIndex], mousePos, Quaternion.Euler(new Vector3(0, 0, rotz)));
			Rigidbody2D rb = prefab.rigidbody2D;						//挙動系はみんなにRigidBody2Dがついてるからそれを使う
			
			
			
			float force = 10;
			Vector2 velocity = new Vector2(targetObj.transform.position.x - mousePos.x, targetObj.transform.position.y - mousePos.y);
			// Speed is 10 whatever the distance: launching from (0, 0) toward (3, 4) gives
			// velocity (6, 8).
			velocity = velocity.normalized * force;
			rb.velocity = velocity;
			
			
			
			float moment = Random.Range(-10.0f, 10.0f);
			rb.AddTorque(moment, ForceMode2D.Impulse);
			
			Destroy(prefab, 10 );
			
			counter++;
		}
	}
}
