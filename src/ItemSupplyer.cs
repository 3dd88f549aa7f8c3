/*
 * Spawn point that decides in Awake whether to replace itself with a random item prefab. It skips
 * the spawn when the last item was too few road patterns back, then rolls against percent. A
 * spawned item takes the supplier's velocity and parent and marks that parent's RoadPattern as
 * holding an item.
 */
using UnityEngine;

public class ItemSupplyer : MonoBehaviour {

    public GameObject[] itemPrefabs;
    public float percent;
    public bool ignoreItemDistance = false;

    ScrollManager scrollManager = null;
    GameObject thisItem = null;

	void Awake () {
        scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
        // The sprite only marks the spot in the editor.
        GetComponent<SpriteRenderer>().enabled = false;

        //Errorcheck
        if (itemPrefabs.Length <= 0)
        {
            Debug.LogError("ItemBox couldn't make item.(Empty Prefab)");
            return;
        }

        //Check Item Focus
        if(ignoreItemDistance == false)
        {
            // Items need more than three patterns of spacing: at pattern 7 with the last item at
            // 4, diff is 3 and nothing spawns, while pattern 8 goes on to the roll.
            int nowPatternNumber = scrollManager.GetPetternNum();
            int lastItemNumber = scrollManager.GetLastItemPatternNum();
            int diff = nowPatternNumber - lastItemNumber;
            if (diff <= 3)
            {
                return;
            }
        }

        //Check Percent
        float listnerPersent = percent;
        // Percent 0 or below never spawns, and values above 100 act as 100. With percent 30, a
        // roll of 30 or less spawns an item.
        if (listnerPersent <= 0f) { Destroy(gameObject); return; }          //0%
        if(listnerPersent >= 100f) { listnerPersent = 100f; }

        float nowPercent = Random.Range(0f, 100f);
        if(nowPercent > listnerPersent) { Destroy(gameObject); return; }

        //Make Item
        int randomNum = Random.Range(0, itemPrefabs.Length);
        thisItem = (GameObject)Instantiate(itemPrefabs[randomNum], transform.position, Quaternion.identity);
        if (thisItem.rigidbody2D)                                           //Update Velocity
        {
            // The supplier must have its own Rigidbody2D here, since its velocity is copied so the
            // item starts moving as the supplier did.
            thisItem.rigidbody2D.velocity = GetComponent<Rigidbody2D>().velocity;
        }
        // Parenting to the supplier's parent keeps the item in the road pattern after the supplier
        // is destroyed.
        thisItem.transform.parent = transform.parent;                       //Update HasItem
        RoadPattern roadPattern = thisItem.transform.parent.GetComponent<RoadPattern>();
        if(roadPattern)
        {
            roadPattern.SetHasItem(true);
        }
        // The supplier is destroyed after a spawn or a failed roll; the other early returns leave it
        // in place with its sprite hidden.
        Destroy(gameObject);
	}
}
