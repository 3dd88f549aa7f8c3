/*
 * Keeps one ad controller alive across scene loads and starts the DirectTap and Exchanger Android
 * plugins in Awake. Show requests are checked against the isUsingAd switch and the remove-ads
 * purchase flag read from SaveManager, except ShowWall, which checks neither. The icon's visible
 * state and last alignment are kept in fields, so repeated show calls don't recreate the icon and
 * position changes are sent only while it is shown. Start runs after Awake and dismisses a shown
 * icon when the purchase flag is set.
 */
using UnityEngine;

public class AdManager : SingletonMonoBehaviour<AdManager> {

    //広告を使うかどうか
    bool isUsingAd = true;

    //ダイレクトTap
    string directAd_applicationCode = "YOUR_DIRECTTAP_APPLICATION_CODE";
    bool directAd_testMode = true;

    //Exchanger
    string exchanger_applicationCode = "YOUR_EXCHANGER_APPLICATION_CODE";
    bool exchanger_testMode = true;
    int exchanger_orientation = 3;  //縦表示

    public enum AdAlignVertical
    {
        TOP,
        BOTTOM
    }
    public enum AdAlignHorizontal
    {
        LEFT,
        MIDDLE,
        RIGHT
    }

    //他のオブジェクトに移っても消されないように
	void Awake () {
        // A later duplicate destroys only this component, not its GameObject, so it never reaches
        // DontDestroyOnLoad or the plugin start-up below.
        if(this != SingletonMonoBehaviour<AdManager>.Instance)
        {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);
        if (isUsingAd == false)
        {
            return;
        }

        // Test mode is forced off here, overriding the field initialisers, before either plugin
        // receives its flag.
        directAd_testMode = false;
        exchanger_testMode = false;

        //ダイレクトTap初期化
        if (isRemoveAd() == false)
        {
            new DirectTapPluginAndroid.Starter(directAd_applicationCode)
                .SetTestMode(directAd_testMode)
                .Start();
        }

        Debug.Log("Start Exchanger SDK");
        ExchangerPluginAndroid.Start(exchanger_applicationCode, exchanger_orientation, exchanger_testMode);

        // No icon is shown yet; the alignment reads top-right until ShowIconAd or ChangeIconAdPos
        // records the real one.
        isShowBannerIconAd = false;
        nowAdAlignVertical = AdAlignVertical.TOP;
        nowAdAlignHorizontal = AdAlignHorizontal.RIGHT;
	}

    void Start()
    {
        //広告を除去するなら消してもらう。
        if(isRemoveAd() == true)
        {
            RemoveAd();
        }
    }

    //広告除去したか確認
    bool isRemoveAd()
    {
        return SingletonMonoBehaviour<SaveManager>.Instance.Purchase_IsRemoveAd;
    }

    bool isShowBannerIconAd;
    bool isTemporaryHideBanner;     //広告サービス移行中、一時的に非表示にする
    AdAlignVertical nowAdAlignVertical;
    AdAlignHorizontal nowAdAlignHorizontal;
    /// <summary>
    /// Hiding always passes the purchase check, so RemoveAd can still dismiss an icon after buying.
    /// Showing while already visible does nothing, so a second call with a new alignment does not
    /// move the icon; ChangeIconAdPos does that.
    /// </summary>
    public void ShowIconAd(bool show, AdAlignVertical alignV, AdAlignHorizontal alignH)
    {
        if (isUsingAd == false)
        {
            return;
        }

        if (isRemoveAd() == true && show == true)
        {
            return;
        }

        if(show == true)
        {
            if(isShowBannerIconAd == false)
            {
                //広告位置定義
                string dAlignStr = getDirectAdAlignString(alignV, alignH);

                //アイコン作成 カウントは5個
                new DirectTapPluginAndroid.Icon()
                    .SetIconOrientation("'horizontal'")
                    .SetIconPosition(dAlignStr)
                    .SetIconNumber(5)
                    .Show();
                isShowBannerIconAd = true;
                
                nowAdAlignVertical = alignV;
                nowAdAlignHorizontal = alignH;
            }
        }
        else
        {
            // Dismiss is sent even when no icon was shown, and the flag is cleared
            // unconditionally.
            DirectTapPluginAndroid.Icon.Dismiss();
            isShowBannerIconAd = false;
        }
    }

    /// <summary>
    /// Uses the bottom-right default, whatever alignment was recorded before.
    /// </summary>
    public void ShowIconAd(bool show)
    {
        ShowIconAd(show, AdAlignVertical.BOTTOM, AdAlignHorizontal.RIGHT);
    }
    
    public void ChangeIconAdPos(AdAlignVertical alignV, AdAlignHorizontal alignH)
    {
        if (isUsingAd == false)
        {
            return;
        }

        // Position changes only reach the plugin while the icon is shown, so a call made while
        // hidden is dropped and the old alignment stays recorded.
        if (isShowBannerIconAd == false)
        {
            return;
        }

        //広告位置定義
        string dAlignStr = getDirectAdAlignString(alignV, alignH);
        DirectTapPluginAndroid.Icon.ChangePosition(dAlignStr);

        nowAdAlignVertical = alignV;
        nowAdAlignHorizontal = alignH;
    }

    /// <summary>
    /// Converts the two enums into the quoted position string the DirectTap icon expects. MIDDLE
    /// gives the plain edge name: TOP with LEFT gives 'top-left', while BOTTOM with MIDDLE gives
    /// 'bottom'. Any value outside the enums falls back to 'top' or the edge name.
    /// </summary>
    string getDirectAdAlignString(AdAlignVertical alignV, AdAlignHorizontal alignH)
    {
        //広告位置定義
        string dAlignStr = "'top'";
        if (alignV == AdAlignVertical.TOP)
        {
            if (alignH == AdAlignHorizontal.LEFT)
            {
                dAlignStr = "'top-left'";
            }
            else if (alignH == AdAlignHorizontal.MIDDLE)
            {
                dAlignStr = "'top'";
            }
            else if (alignH == AdAlignHorizontal.RIGHT)
            {
                dAlignStr = "'top-right'";
            }
            else
            {
                dAlignStr = "'top'";
            }
        }
        else if (alignV == AdAlignVertical.BOTTOM)
        {
            if (alignH == AdAlignHorizontal.LEFT)
            {
                dAlignStr = "'bottom-left'";
            }
            else if (alignH == AdAlignHorizontal.MIDDLE)
            {
                dAlignStr = "'bottom'";
            }
            else if (alignH == AdAlignHorizontal.RIGHT)
            {
                dAlignStr = "'bottom-right'";
            }
            else
            {
                dAlignStr = "'bottom'";
            }
        }
        else
        {
            dAlignStr = "'top'";
        }

        return dAlignStr;
    }

    public void ShowBannerAd(bool show, AdAlignVertical alignV, AdAlignHorizontal alignH)
    {
        if (isUsingAd == false)
        {
            return;
        }

        if (isRemoveAd() == true && show == true)
        {
            return;
        }
    }

    public void ShowBannerAd(bool show)
    {
        ShowBannerAd(show, AdAlignVertical.BOTTOM, AdAlignHorizontal.RIGHT);
    }

    public void ChangeBannerAdPos(AdAlignVertical alignV, AdAlignHorizontal alignH)
    {
        if (isUsingAd == false)
        {
            return;
        }

        if (isShowBannerIconAd == false)
        {
            return;
        }

        nowAdAlignVertical = alignV;
        nowAdAlignHorizontal = alignH;
    }

    public void ShowInterstitialAd()
    {
        if (isUsingAd == false)
        {
            return;
        }

        //広告を除去してたら表示しない
        if (isRemoveAd() == true)
        {
            return;
        }

        // The interstitial comes from DirectTap, so like the icon it is blocked once remove-ads is
        // bought.
        new DirectTapPluginAndroid.FullScreen()
            .SetNoWait(false)
            .Show();
    }

    public void ShowWall()
    {
        // No isUsingAd or purchase check here, so the Exchanger wall shows even after remove-ads.
        ExchangerPluginAndroid.ShowFullScreen(false, false);      //Exchangerに限定
    }

    /// <summary>
    /// Only the icon is dismissed; the DirectTap plugin stays started. The method is public, so
    /// purchase code elsewhere can call it as well as Start.
    /// </summary>
    public void RemoveAd()
    {
        Debug.Log("RemoveAd");

        Debug.Log("isShowBannerIconAd:" + isShowBannerIconAd);
        if (isShowBannerIconAd == true)
        {
            ShowIconAd(false);
        }
    }
}
