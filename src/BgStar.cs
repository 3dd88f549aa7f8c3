/*
 * Every half second, starting after one second, spawns a random star prefab at a random point up
 * to 14.2 units to either side and 0 to 8 units above this object.
 */
using UnityEngine;

public class BgStar : MonoBehaviour
{

    public GameObject[] StarPrefab;

    void Start()
    {
        InvokeRepeating("createStar", 1f, 0.5f);

    }

    // Update is called once per frame
    void Update()
    {

    }

    void createStar()
    {
        int starType = Random.Range(0, StarPrefab.Length);
        float randX = Random.Range(-14.2f, 14.2f);
        float randY = Random.Range(0f, 8f);

        Vector3 pos = new Vector3(transform.position.x + randX, transform.position.y + randY, transform.position.z);
        GameObject star = (GameObject)Instantiate(StarPrefab[starType], pos, Quaternion.identity);
        // Parenting makes the stars move along with this object.
        star.transform.parent = transform;      // 生成する星を、自分の子に設定

        // With a two-second life and a half-second interval, about four stars exist at once.
        Destroy(star, 2f);
    }
}
