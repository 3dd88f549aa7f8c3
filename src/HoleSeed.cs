/*
 * Replaces a hidden placeholder with the hole prefab at index holeId from HolePrefabList. The part
 * spawns at the placeholder's position with no rotation, takes over its 2D velocity when it has a
 * Rigidbody2D and its parent. The placeholder then destroys itself, all within Awake.
 */
using UnityEngine;

public class HoleSeed : MonoBehaviour {

	// Hole ID
	public int holeId;

	///	プレファブ
	GameObject[] holePrefabs;

	// 生成した街パーツ
	GameObject thisParts;

	void Awake() {
		// プレハブリストを初期化
		holePrefabs = SingletonMonoBehaviour<HolePrefabList>.Instance.getPrefabList ();

		// シードが表示されるとノイズになるので、renderを切っておく
		GetComponent<SpriteRenderer> ().enabled = false;

		if (holePrefabs.Length <= 0) {
			Debug.LogError("HoleSeed couldn't make instance.(Empty Prefab)");
			return;
		}
		// On either error return the seed survives but stays invisible.
		if (holeId < 0 || holeId >= holePrefabs.Length) {
			Debug.LogError("HoleSeed couldn't make instance.(Invarid Type)");
			return;
		}

		// 街パーツを生成
		thisParts = 
				(GameObject)Instantiate (
				holePrefabs [holeId], 
				transform.position, 
				Quaternion.identity) ;

		if(thisParts.rigidbody2D) {
			thisParts.rigidbody2D.velocity = rigidbody2D.velocity;
		}



		thisParts.transform.parent = transform.parent;

		Destroy (gameObject);
	}
}
