/*
 * Spawns one panel per background prefab in a row and moves them horizontally each frame by the
 * scroll manager's speed, wrapping any panel that passes the left edge to the end of the row. In
 * the title scene it uses the demo objects and no camera, so panels never follow the cart
 * vertically.
 */
using UnityEngine;
using System.Collections.Generic;

public class BgScroll : MonoBehaviour
{
    public GameObject[] BgPrefab;
    public float panelBaseW = 11.36f;
    public float panelScale = 2.4f;

    public float OffsetY = 0f;
    public float OffsetZ = 0f;

    public float ScrollRatio = 1f;

    public float UpdownRatio = 0.5f;

    private List<GameObject> panelList = new List<GameObject>();
    private float panelW = 0f;

    private float adjust = 0.01f;

    private float panelSwitchX = -6f;
    private float cartY = 0f;

    private GameObject cart;

    private MainCamera mainCamera;

    private ScrollManager scrollManager;

    // Use this for initialization
    void Start()
    {

        string sceneName = GlobalBox.Instance.NowScene;

        if (sceneName == "TitleScene")
        {
            cart = GameObject.Find("DemoCart");
            scrollManager = GameObject.Find("DemoScrollManager").GetComponent<ScrollManager>();
            mainCamera = null;
        }
        else
        {
            cart = GameObject.Find("Cart");
            scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
            mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
        }

        // With the defaults, 11.36 * 2.4 - 0.01 = 27.254 units between panel positions.
        panelW = panelBaseW * panelScale - adjust;

        for (int i = 0; i < BgPrefab.Length; i++)
        {
            // Panels start at x = 0, panelW, 2 * panelW and so on, at depth 100 plus OffsetZ.
            GameObject obj =
                (GameObject)Instantiate(BgPrefab[i], new Vector3(panelW * i, OffsetY, 100f + OffsetZ), Quaternion.identity);
            panelList.Add(obj);
        }
    }

    // Update is called once per frame
    void Update()
    {
        float scrollValue = ScrollRatio * scrollManager.GetScrollSpeed() * Time.deltaTime;

        cartY = cart.transform.position.y;

        for (int i = 0; i < panelList.Count; i++)
        {
            Vector3 panelPos = panelList[i].transform.position;

            panelPos.x += scrollValue;

            // With the defaults, a panel wraps once x drops below -6 - 13.627 = -19.627, jumping
            // forward by panelW times the prefab count, 81.762 for three panels.
            if (panelPos.x < panelSwitchX - panelW / 2f)
            {
                panelPos.x += panelW * BgPrefab.Length;
            }

            if (mainCamera && mainCamera.IsCameraChasing())
            {
                // The cart's height is scaled, e.g. cart y 4 with ratio 0.5 puts the panel 2 above
                // OffsetY.
                panelPos.y = OffsetY + cartY * UpdownRatio;
            }

            panelList[i].transform.position = panelPos;

            // Every spawned panel needs a BgPanel component for this call.
            panelList[i].GetComponent<BgPanel>().CheckBgLvChange();
        }
    }
}
