/*
 * Title menu controller. Start caches the four sub-panels and the debug button, hides them, and
 * polls Lobi every two seconds until the device reports recording support, keeping the record-play
 * button in step. Start and record-play set GlobalBox.PlayMode to 0 or 1 and load LoadingScene
 * with NextScene set to GameScene. Sub-panels open through the Show methods, which refresh the
 * option and remove-ad panels when showing them, and the sub-panels call back here to close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TitlePanel : MonoBehaviour {

	GameObject optionPanel;
	GameObject removeAdPanel;
	GameObject helpPanel;
	GameObject debugPanel;

	GameObject debugBtn;

	void Start () {
		optionPanel = transform.FindChild ("OptionPanel").gameObject;
		removeAdPanel = transform.FindChild ("RemoveAdPanel").gameObject;
		helpPanel = transform.FindChild ("HelpPanel").gameObject;
		debugPanel = transform.FindChild ("DebugPanel").gameObject;
		debugBtn = transform.FindChild ("DebugButton").gameObject;
		
		// Hiding through the Show methods with false skips their ResetDisp calls, which run only
		// when showing.
		ShowOptionPanel (false);
		ShowRemoveAdPanel (false);
		ShowHelpPanel (false);
		ShowDebugPanel (false);
		
		bool show = false;
		show = false;
		// show is always false here, so the debug button is hidden whenever the title menu starts.
		debugBtn.SetActive (show);

		// The first check runs 0.5 s after Start, then one every 2 s until checkRecSupportedDevice
		// cancels the repeat.
		InvokeRepeating("checkRecSupportedDevice", 0.5f, 2.0f);
	}
	// コンテキスト表示遅延の為、レコードボタンがdisableなら都度コンテキスト取得
	void checkRecSupportedDevice() {
		Debug.Log ("------------------------ Title checkRecSupportedDevice check:" + SingletonMonoBehaviour<LobiManager>.Instance.IsRecSupportedDevice());

		bool onRecSpDevice = SingletonMonoBehaviour<LobiManager>.Instance.IsRecSupportedDevice();

		GameObject recBtnGo = transform.FindChild ("RecPlayButton").gameObject;
		Button recBtn = recBtnGo.GetComponent<Button>();
		recBtn.interactable =  onRecSpDevice;	// 状態を同期化
		
		// Polling stops only once support is reported. While the answer is false, the button stays
		// non-interactable and checks continue.
		if (onRecSpDevice) {
			CancelInvoke("checkRecSupportedDevice");
		}
	}


	public void OnStartBtn() {
		Debug.Log ("Start Button");
		// PlayMode is 0 here and 1 in OnRecStartBtn. GameOver keeps its share-movie button usable
		// only for 1.
		SingletonMonoBehaviour<GlobalBox>.Instance.PlayMode = 0;
		StartCoroutine ("loadLoadingScene");
	}
	/** レコード再生ボタン */
	public void OnRecStartBtn() {
		Debug.Log ("Rec Start Button");
		SingletonMonoBehaviour<GlobalBox>.Instance.PlayMode = 1;
		StartCoroutine ("loadLoadingScene");
	}

	/** LOBIメニュー表示 */
	public void OnLobiSettingBtn() {
		Debug.Log ("Lobi Setting Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		SingletonMonoBehaviour<LobiManager>.Instance.PresentProfile ();
	}
	
	public void OnOptionBtn() {
		Debug.Log ("Option Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		ShowOptionPanel (true);
	}
	
	public void OnHelpBtn() {
		Debug.Log ("Help Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		ShowHelpPanel (true);
	}
	
	public void OnRankingBtn() {
		Debug.Log ("Ranking Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		SingletonMonoBehaviour<LobiManager>.Instance.PresentRanking ();
	}
	
	public void OnMovieListBtn() {
		Debug.Log ("MovieList Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		SingletonMonoBehaviour<LobiManager>.Instance.PresentLobiMovieList ();
	}
	
	public void OnRecommendBtn() {
		Debug.Log ("Recommend Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		SingletonMonoBehaviour<AdManager>.Instance.ShowWall();
	}

	public void OnDebugBtn() {
		Debug.Log ("Debug Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		ShowDebugPanel (true);
		// ShowDebugPanel does not refresh, so the labels are filled here after the panel is
		// activated.
		debugPanel.GetComponent<DebugPanel>().ResetDisp();
	}

	private IEnumerator loadLoadingScene() {
		Debug.Log ("loadLoadingScene");

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		// After the decide sound and a 0.5 s wait, LoadingScene loads and reads NextScene to load
		// GameScene asynchronously.
		yield return new WaitForSeconds (0.5f);

		SingletonMonoBehaviour<GlobalBox>.Instance.NextScene = "GameScene";

		Application.LoadLevel ("LoadingScene");

	}
	public void ShowOptionPanel(bool show) {
		Debug.Log ("ShowOptionPanel" + show);
		optionPanel.SetActive (show);
		
		// Only showing triggers a refresh; hiding just deactivates the panel.
		if (show == true) {
			optionPanel.GetComponent<OptionPanel> ().ResetDisp ();
		}
	}

	/// <summary>
	/// Refreshes the option panel without changing whether it is visible.
	/// </summary>
	public void ResetDispOptionPanel() {
		optionPanel.GetComponent<OptionPanel> ().ResetDisp ();
	}

	public void ShowRemoveAdPanel(bool show) {
		Debug.Log ("ShowRemoveAdPanel" + show);
		removeAdPanel.SetActive (show);

		if (show == true) {
			removeAdPanel.GetComponent<RemoveAdPanel> ().ResetDisp ();
		}
	}

	/// <summary>
	/// Refreshes the remove-ad panel, including re-enabling its purchase buttons, without changing
	/// visibility.
	/// </summary>
	public void ResetDispRemoveAdPanel() {
		removeAdPanel.GetComponent<RemoveAdPanel> ().ResetDisp ();
	}

	/// <summary>
	/// No refresh here. Help images are set once in HelpPanel.Start, and the debug labels are set
	/// by OnDebugBtn.
	/// </summary>
	public void ShowHelpPanel(bool show) {
		Debug.Log ("ShowHelpPanel" + show);
		helpPanel.SetActive (show);
	}
	public void ShowDebugPanel(bool show) {
		Debug.Log ("ShowDebugPanel" + show);
		debugPanel.SetActive (show);
	}
}
