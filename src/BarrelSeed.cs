/*
 * Acts as an invisible placeholder. On Awake it rolls against percent and either removes itself or
 * spawns a barrel prefab at its own position under the same parent, passes on its own velocity,
 * and then destroys itself.
 */
using UnityEngine;

public class BarrelSeed : MonoBehaviour {
	
	private GameObject pfab;
	private GameObject thisItem;

	public float percent = 100;

	void Awake() {
		pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getBarrelPrefab();

		SpriteRenderer rnd = GetComponent<SpriteRenderer>();
		rnd.enabled = false;
		
		

		// パーセント計算
		float pct = percent;
		if (pct <= 0.0f) {
			// A percent of 0 or below spawns nothing, and the invisible seed removes itself.
			Destroy (this.gameObject);
			return;
		}
		
		if (pct >= 100.0f) {
			pct = 100.0f;
		}
		
		// Values above 100 are clamped to 100, so every roll passes at 100 or more; with a percent
		// of 30, only rolls of 30 or less spawn a barrel.
		float rndPercent = Random.Range (0.0f, 100.0f);
		if (rndPercent > pct) {
			Destroy (this.gameObject);
			return;
		}
		
		
		thisItem = (GameObject)Instantiate(pfab, transform.position, Quaternion.identity);

		if (thisItem.rigidbody2D) {
			thisItem.rigidbody2D.velocity = rigidbody2D.velocity;
		}
		
		thisItem.transform.parent = this.transform.parent;
		
		Destroy (this.gameObject);
		
	}
}
