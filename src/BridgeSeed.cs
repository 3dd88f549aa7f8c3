/*
 * Replaces a hidden placeholder with the bridge prefab at index bridgeId from the shared
 * BridgePrefabList. The part spawns at the placeholder's position and rotation, takes over its
 * parent, and the placeholder then destroys itself, all within Awake.
 */
using UnityEngine;

/** 街パーツ橋の生成
 */
public class BridgeSeed : MonoBehaviour {

	/** パーツID */
	public int bridgeId;

	/** パーツリスト */
	GameObject[] bridgePrefabs;

	GameObject thisParts;

	void Awake() {
		// 街パーツプレハブリストを初期化
		bridgePrefabs = SingletonMonoBehaviour<BridgePrefabList>.Instance.getPrefabList ();
		
		
		// シードが表示されるとノイズになるので、renderを切っておく
		GetComponent<SpriteRenderer> ().enabled = false;
		
		if (bridgePrefabs.Length <= 0) {
			Debug.LogError("BridgeSeed couldn't make instance.(Empty Prefab)");
			return;
		}
		// With 3 prefabs, only ids 0 to 2 pass. On either error return the seed is not destroyed
		// and stays in the scene with its renderer off.
		if (bridgeId < 0 || bridgeId >= bridgePrefabs.Length) {
			Debug.LogError("BridgeSeed couldn't make instance.(Invarid Type)");
			return;
		}
		
		thisParts = 
			(GameObject)Instantiate (
				bridgePrefabs [bridgeId], 
				transform.position, 
				transform.rotation) ;

		// Velocity is copied only when the spawned part has a Rigidbody2D, so a moving seed hands
		// its motion on.
		if(thisParts.rigidbody2D) {
			thisParts.rigidbody2D.velocity = rigidbody2D.velocity;
		}

		thisParts.transform.parent = transform.parent;
		
		Destroy (gameObject);
	}
}
