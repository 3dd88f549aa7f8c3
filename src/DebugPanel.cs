/*
 * Debug screen of the title menu. ResetDisp fills in the version, the ad-removal purchase status
 * and the ON/OFF labels of two toggles kept in GlobalBox. Each toggle button flips its flag and
 * calls ResetDisp to redraw. Cancel hides the panel through the TitlePanel found in Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class DebugPanel : MonoBehaviour {

	TitlePanel titlePanel;
	void Start () {
		titlePanel = GameObject.Find ("TitleMenuPanel").GetComponent<TitlePanel> ();
	}

	public void OnCancelBtn() {
		Debug.Log ("DebugPanel/Cancel Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		this.titlePanel.ShowDebugPanel (false);
	}

	public void ResetDisp() {
		Debug.Log ("DebugPanel ResetDisp()");

		Transform backPanel = transform.FindChild ("BackPanel");
		//バージョン
		string versionName = SingletonMonoBehaviour<CommonFuncs>.Instance.GetAppVersionName();
		//VersionText
		Text versionText = backPanel.FindChild ("VersionText").GetComponent<Text>();
		versionText.text = versionName;
		
		// 広告購入状況
		bool hasAdRemoved = false;
		
		// Purchase status is read straight from PlayerPrefs. A missing "Purchased_RemoveAd" key or
		// a value of 0 or less both count as not purchased; only a positive int counts as
		// purchased.
		if(PlayerPrefs.HasKey("Purchased_RemoveAd")) {
			if( PlayerPrefs.GetInt("Purchased_RemoveAd") > 0 ) {
				hasAdRemoved = true;
			}
		}
		
		// "---" is always replaced by one of the two branches below.
		string purchaseStatus = "---";
		if(hasAdRemoved) {
			purchaseStatus = "購入済み";
		} else {
			purchaseStatus = "未購入";
		}
		
		Text purchaseStatusText = backPanel.FindChild ("PurchaseStatusText").GetComponent<Text>();
		purchaseStatusText.text = purchaseStatus;
		
		Transform fpsBtnTrans = backPanel.FindChild ("FpsButton").transform;
		Text fpsText = fpsBtnTrans.FindChild ("FpsBtnText").GetComponent<Text> ();
		
		if( SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps ) {
			fpsText.text = "ON";
		} else {
			fpsText.text = "OFF";
		}
		
		
		Transform tutoBtnTrans = backPanel.FindChild ("TutoButton").transform;
		Text tutoText = tutoBtnTrans.FindChild ("TutoBtnText").GetComponent<Text> ();
		
		if( SingletonMonoBehaviour<GlobalBox>.Instance.IsForceTutorial ) {
			tutoText.text = "ON";
		} else {
			tutoText.text = "OFF";
		}
		
	}
	public void OnFpsBtn() {
		Debug.Log ("Fps Button");
		
		// The flag is flipped before ResetDisp, so the label shows the new state.
		SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps = !SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;
		ResetDisp ();
		
		// AllocMem.show follows the new FPS flag, so turning FPS on or off also turns that display
		// on or off.
		SingletonMonoBehaviour<AllocMem>.Instance.show = SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;
	}
	
	public void OnTutoBtn() {
		Debug.Log ("Tuto Button");
		
		// Same flip-then-redraw order as the FPS toggle, applied to GlobalBox.IsForceTutorial.
		SingletonMonoBehaviour<GlobalBox>.Instance.IsForceTutorial = !SingletonMonoBehaviour<GlobalBox>.Instance.IsForceTutorial;
		ResetDisp ();
	}
	public void OnLobiMovieBtn() {
		Debug.Log ("Lobi Movie Button");
		SingletonMonoBehaviour<LobiManager>.Instance.PresentLobiMovieList ();
	}
}
