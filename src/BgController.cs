/*
 * Picks one background set prefab at random and spawns it at the origin on start, then keeps a
 * background level that starts at 1 and that other components raise and read.
 */
using UnityEngine;

public class BgController : MonoBehaviour
{
    public GameObject[] bgSetPrefabs;
    private int bgLevel;
    private int maxBgLevel = 3;

    // Use this for initialization
    void Start()
    {
        if (bgSetPrefabs.Length > 0)
        {

            int bgSetId = UnityEngine.Random.Range(0, bgSetPrefabs.Length);
            bgSetId = UnityEngine.Random.Range(0, bgSetPrefabs.Length);
            bgSetId = UnityEngine.Random.Range(0, bgSetPrefabs.Length);
            Debug.Log("bgSetId:" + bgSetId);

            Instantiate(bgSetPrefabs[bgSetId], new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0, 0, 0)));
        }
        // Until Start runs, GetBgLevel returns the int default of 0.
        bgLevel = 1;

    }

    public void BgLevelUp()
    {
        bgLevel++;
        // Clamps at the cap: at level 3 the increment gives 4, which is set back to 3.
        if (bgLevel >= maxBgLevel)
        {
            bgLevel = maxBgLevel;
        }
    }

    public int GetBgLevel()
    {
        return bgLevel;
    }
}
