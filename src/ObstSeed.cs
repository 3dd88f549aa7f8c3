/*
 * Acts as an invisible placeholder. It picks an obstacle prefab by obstId (0 to 8) and rolls
 * against percent. If both succeed, it spawns that prefab at its own x and y with z forced to 40,
 * under the same parent and carrying its velocity. It destroys itself during Awake after any of
 * these outcomes.
 */
using UnityEngine;

public class ObstSeed : MonoBehaviour
{
	public int obstId;

	private GameObject pfab;
	private GameObject thisItem;

	public float percent = 100;


	void Awake ()
	{

		SpriteRenderer rnd = GetComponent<SpriteRenderer> ();
		rnd.enabled = false;

		switch (obstId) {
		case 0:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getBarrelPrefab ();
			break;
		case 1:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getBarricadeAPrefab ();
			break;
		case 2:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getBarricadeBPrefab ();
			break;
		case 3:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getWoodBoxPrefab ();
			break;
		case 4:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getOilPrefab ();
			break;
		case 5:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getFloorBtnPrefab ();
			break;
		case 6:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getConcretePrefab ();
			break;
		case 7:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getPolePrefab ();
			break;
		case 8:
			pfab = SingletonMonoBehaviour<ObstPrefabList>.Instance.getMenSignPrefab ();
			break;
			
		// Any obstId outside 0 to 8 spawns nothing.
		default:
			Destroy (this.gameObject);
			return;
		}

		if (!culcPercent ()) {
			Destroy (this.gameObject);
			return;
		}

		Vector3 pos = this.transform.position;
		// The spawn depth is fixed at 40 regardless of the seed's own z.
		pos.z = 40.0f;

		thisItem = (GameObject)Instantiate (pfab, pos, Quaternion.identity);

		if (thisItem.rigidbody2D) {
			thisItem.rigidbody2D.velocity = rigidbody2D.velocity;
		}

		thisItem.transform.parent = this.transform.parent;

		Destroy (this.gameObject);
	}

	// パーセント計算
	private bool culcPercent ()
	{
		// Returns true with a chance of percent in 100: a percent of 0 or less never passes, 100
		// or more always passes, and a percent of 25 passes only on rolls from 0 to 25.
		float pct = percent;
		if (pct <= 0.0f) {
			return false;
		}
		
		if (pct >= 100.0f) {
			pct = 100.0f;
		}
		
		float rndPercent = Random.Range (0.0f, 100.0f);
		if (rndPercent > pct) {
			return false;
		}
		
		return true;
	}
}
