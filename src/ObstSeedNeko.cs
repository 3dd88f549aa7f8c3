/*
 * Picks an obstacle prefab by obstId (0 to 8), rolls against percent, and spawns it with z 40
 * under the seed's parent, carrying the seed's velocity. The hidden sprite and the spawn point
 * both come from a child named Sprite instead of the root. The seed destroys itself in Awake
 * whether or not anything spawned.
 */
using UnityEngine;

public class ObstSeedNeko : MonoBehaviour
{
	public int obstId;

	private GameObject pfab;
	private GameObject thisItem;
	private GameObject image;
	
	public float percent = 100;


	void Awake ()
	{
		// Awake requires a child named Sprite; its renderer is the one hidden, and its transform
		// gives the spawn position.
		image = transform.FindChild ("Sprite").gameObject;
		SpriteRenderer rnd = image.GetComponent<SpriteRenderer> ();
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
			
		// An unknown obstId removes the seed without spawning.
		default:
			Destroy (this.gameObject);
			return;
		}
		
		if (!culcPercent ()) {
			Destroy (this.gameObject);
			return;
		}
		
		// Taking the child's position lets the spawn point sit offset from the seed's root.
		Vector3 pos = image.transform.position;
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
		// With a percent of 60, a roll of 75 fails and a roll of 40 spawns; values of 100 or more
		// always pass.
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
