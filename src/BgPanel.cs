/*
 * Changes a background panel's sprite when the shared background level rises; BgScroll calls
 * CheckBgLvChange on every panel each frame.
 */
using UnityEngine;

public class BgPanel : MonoBehaviour
{
    public Sprite[] bgLvPanels;

    private BgController bgController;

    private int bgLevel;
    private float animationRate;

    // Use this for initialization
    void Start()
    {
        bgController = GameObject.Find("BgController").GetComponent<BgController>();
        bgLevel = 1;
    }

    void Update()
    {
    }

    public void CheckBgLvChange()
    {
        if (!bgController)
        {
            bgController = GameObject.Find("BgController").GetComponent<BgController>();
        }

        int l = bgController.GetBgLevel();

        // Only moves the local level upward, so the sprite never switches back if the shared level
        // drops.
        if (bgLevel < l)
        {
            Debug.Log("BgLvChange");
            bgLevel = l;
            SwitchSprite();
        }
    }

    public void SwitchSprite()
    {
        // Level n shows sprite n-1; a level above the array length keeps the current sprite, e.g.
        // level 3 with two sprites.
        if (bgLevel <= bgLvPanels.Length)
        {
            SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
            renderer.sprite = bgLvPanels[bgLevel - 1];
        }
    }
}
