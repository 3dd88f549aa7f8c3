/*
 * Forwards a level-up request to the BgController found by object name, looking it up again on
 * every call.
 */
using UnityEngine;

public class BgFader : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void BgLevelUp()
    {
        BgController bgController = GameObject.Find("BgController").GetComponent<BgController>();
        bgController.BgLevelUp();
    }
}
