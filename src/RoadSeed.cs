/*
 * On Awake, spawns the prefab picked by roadId from the shared RoadPrefabList at this object's
 * position, hands it this object's velocity and parent, then destroys itself; with an empty list
 * or an out-of-range id it logs an error and stays, sprite hidden.
 */
using UnityEngine;

public class RoadSeed : MonoBehaviour {
	public int roadId;
	
	GameObject[] roadPrefabs;
	GameObject thisParts;
	// Use this for initialization
	void Awake () {
		// Awake runs during Instantiate, so roadId must already hold its serialized value.
		roadPrefabs = RoadPrefabList.Instance.getPrefabList();		
		//スプライトレンダラーを無効にしておく
		GetComponent<SpriteRenderer>().enabled = false;
		if(roadPrefabs.Length <= 0){
			Debug.LogError("RoadSeed couldn't make coin.(Empty Prefab)");
			return;
		}
		//指定されたタイルがなかった場合
		if(roadId < 0 || roadId >= roadPrefabs.Length){
			Debug.LogError("RoadSeed couldn't make coin.(Invarid Type)");
			return;
		}
		//タイルをシーンに配置
		thisParts = (GameObject)Instantiate(roadPrefabs[roadId],transform.position,Quaternion.identity);
		//CircleColから親要素があった場合に備えて、継承する
		if(thisParts.rigidbody2D){
			thisParts.rigidbody2D.velocity = rigidbody2D.velocity;
		}
		//CircleColから親要素があった場合に備えて、継承する
		thisParts.transform.parent = transform.parent;
		//このオブジェクトを破棄する
		Destroy(gameObject);
	}
}
