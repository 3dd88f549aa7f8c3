/*
 * Builds a demo cart scene. It swaps placeholder children Cat01 to Cat10 under Trokko/Bros for
 * rider prefabs, makes the first rider board, starts the demo road scrolling, then sways the cart
 * sideways every frame.
 */
using UnityEngine;

public class DemoManager : MonoBehaviour {

    public GameObject[] riderCatPrefabs;

    ScrollManager scrollManager;
    GameObject cart;
    GameObject[] catBros;
    int maxRiderNum = 10;
    float deg1;
    float demoCartStandartX = 3f;

    void Start()
    {
        //Get
        scrollManager = GameObject.Find("DemoScrollManager").GetComponent<ScrollManager>();
        cart = GameObject.Find("DemoCart").gameObject;
        deg1 = 0f;

        //Create Cats
        catBros = new GameObject[maxRiderNum + 1];
        Transform trokkoT = cart.transform.FindChild("Trokko");
        Transform broT = trokkoT.transform.FindChild("Bros");
        catBros[0] = null;
        for (int i = 1; i <= maxRiderNum; i++)
        {
            // For i = 3 the name is "Cat03", and it takes prefab riderCatPrefabs[2]; a missing
            // placeholder leaves its slot null.
            string brosName = "Cat" + string.Format("{0:D2}", i);
            Transform brosT = broT.FindChild(brosName);
            GameObject brosObj = brosT ? brosT.gameObject : null;
            if(brosObj)
            {
                GameObject catInstance = (GameObject)Instantiate(riderCatPrefabs[i - 1], brosObj.transform.position, brosObj.transform.rotation);
                catInstance.transform.parent = broT;
                catBros[i] = catInstance;
                // The placeholder is removed only after the instance has copied its position and
                // rotation.
                Destroy(brosObj.gameObject);
            }
            else
            {
                catBros[i] = null;
            }            
        }

        //Ride
        Animator c1Animator = catBros[1].GetComponent<Animator>();
        if (c1Animator)
        {
            c1Animator.SetTrigger("RideOnTrigger");
        }

        //スクロール開始。道を進行させる
        scrollManager.RoadStart(false);
        scrollManager.RegularScroll();
    }

    void Update()
    {
        // The angle advances one degree per frame, not per second, so a full sway takes 360
        // frames.
        deg1++;
        if(deg1 >= 360f)
        {
            deg1 = 0f;
        }

        // Sine is mapped from -1..1 into 0..1 for Lerp: 0° gives 0.5, an offset of 0, so x is 3;
        // 90° gives 1, so x is 0; 270° gives 0, so x is 6.
        float degreeConvertValue = (Mathf.Sin(deg1 * Mathf.Deg2Rad) + 1f) / 2f;
        float moveX = Mathf.Lerp(3f, -3f, degreeConvertValue);

        Vector3 nowPos = cart.transform.position;
        nowPos.x = demoCartStandartX + moveX;
        cart.transform.position = nowPos;
    }
}
