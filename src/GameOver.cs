/*
 * Game-over result screen. ResetDisp writes the current and best distances, hides the four
 * navigation buttons and sets the new-record animator flag. ResultAnimationEnd then brings the
 * buttons back one second later and asks AdManager for an interstitial ad. Button handlers play
 * the decide sound and either open the continue panel, open Lobi or ad screens, or start a
 * coroutine that waits half a second before loading a scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	public Text resultDistance;
	public Text bestDistance;

	private GameManager gameManager;
	private GameGuiEventHandler gameGui;

	private Animator newRecordAnimator;

	private GameObject returnBtn;
	private GameObject rankingBtn;
	private GameObject retryBtn;
	private GameObject continueBtn;

	/// <summary>
	/// Caches scene objects by name. DisableBtns repeats the button lookups, so the four button
	/// fields are refreshed every time the buttons are hidden.
	/// </summary>
	void Start () {
		gameGui = GameObject.Find ("GamePlayGui").GetComponent<GameGuiEventHandler>();
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		newRecordAnimator = GameObject.Find ("NewRecord").GetComponent<Animator> ();

		GameObject go = GameObject.Find ("GameOverPanel").gameObject;
		GameObject backPanel = go.transform.FindChild ("BackPanel").gameObject;


		returnBtn = backPanel.transform.FindChild ("ReturnButton").gameObject;
		rankingBtn = backPanel.transform.FindChild ("LobiRankingButton").gameObject;
		retryBtn = backPanel.transform.FindChild ("RetryButton").gameObject;
		continueBtn = backPanel.transform.FindChild ("ContinueButton").gameObject;

	}

	/// <summary>
	/// Floats are appended with " m", so 123.5 and 200 become "123.5 m" and "200 m".
	/// </summary>
	public void ResetDisp(float nowRec, float bestRec) {

		resultDistance.text = nowRec + " m";
		bestDistance.text = bestRec + " m";

		// These lookups repeat the ones in Start, so both references are set even if ResetDisp
		// runs before Start has.
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		newRecordAnimator = GameObject.Find ("NewRecord").GetComponent<Animator> ();

		//Invokeを設定するのであらかじめボタンをClose
		DisableBtns ();



		// 新記録
		newRecordAnimator.SetBool ("IsNewRecord", gameManager.IsNewRecord());

		// Called directly, so every ResetDisp starts the one-second button delay and requests an
		// interstitial.
		ResultAnimationEnd ();

		// The share-movie button stays usable only when PlayMode is 1. disableLobiRecBtn looks for
		// ShareMovieButton directly under this object, not under BackPanel.
		if ( SingletonMonoBehaviour<GlobalBox>.Instance.PlayMode != 1) {
			//レコードモードでないときはレコード再生ボタンのdisable
			disableLobiRecBtn ();
		}
	}
	private void disableLobiRecBtn() {
		GameObject shareBtnGo = transform.FindChild ("ShareMovieButton").gameObject;

		Button btn = shareBtnGo.GetComponent<Button> ();

		btn.interactable = false;
	}

	// Retry
	public void OnRetryBtn() {
		Debug.Log ("Retry Button");
		// The coroutine is started by name, so the string must match the method name reloadScene
		// exactly.
		StartCoroutine ("reloadScene");
	}

	// Return
	public void OnReturnBtn() {
		Debug.Log ("Return Button");
		StartCoroutine ("gotoTitleScene");
	}

	// Continue
	public void OnContinueBtn() {
		Debug.Log ("Continue Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		gameGui.ShowContinuePanel (true);
	}

	// ランキング
	public void OnRankingBtn() {
		Debug.Log ("Ranking Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		SingletonMonoBehaviour<LobiManager>.Instance.PresentRanking ();
	}

	// 広告バナー
	public void OnRecommendBtn() {
		Debug.Log ("Recommend Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		SingletonMonoBehaviour<AdManager>.Instance.ShowWall();
	}

	public void OnPostMovieBtn() {
		Debug.Log ("PostMovie Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		SingletonMonoBehaviour<LobiManager>.Instance.PresentLobiPost (gameManager.GetNowRecord ());
	}

	// リロード用コルーチン
	private IEnumerator reloadScene() {
		Debug.Log ("reloadScene");

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		yield return new WaitForSeconds (0.5f);
		// The reload waits 0.5 seconds after the decide sound starts.
		Application.LoadLevel ("GameScene");
	}
	// タイトルへ
	private IEnumerator gotoTitleScene() {
		Debug.Log ("gotoTitleScene");
		//タイムスケールを元に戻す（gameSceneへの復帰は特別処理になる）
		Time.timeScale = 1.0f;

		// timeScale is reset before the wait because WaitForSeconds counts scaled time; with a
		// paused scale of 0 the wait would never finish.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		yield return new WaitForSeconds (0.5f);
		
		// The title is reached through LoadingScene, which reads GlobalBox.NextScene to choose
		// what to load.
		SingletonMonoBehaviour<GlobalBox>.Instance.NextScene = "TitleScene";
		Application.LoadLevel ("LoadingScene");
	}

	// 評価Talk
	public void TalkGoodComment() {
		// Each of these three methods plays one result voice line through VoiceController and does
		// nothing else.
		SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_ResultGood ();
	}
	public void TalkNormalComment() {
		SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_ResultNormal ();
	}
	public void TalkBacComment() {
		SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_ResultBad ();
	}

	/// <summary>
	/// Reactivates the buttons last looked up by DisableBtns. ResultAnimationEnd calls this by
	/// name.
	/// </summary>
	public void EnableBtns() {
		Debug.Log ("EnableBtns");
		returnBtn.SetActive (true);
		rankingBtn.SetActive (true);
		retryBtn.SetActive (true);
		continueBtn.SetActive (true);
	}
	/// <summary>
	/// The buttons are looked up again under GameOverPanel/BackPanel before hiding, and EnableBtns
	/// later uses these same references.
	/// </summary>
	public void DisableBtns() {
		GameObject go = GameObject.Find ("GameOverPanel").gameObject;
		GameObject backPanel = go.transform.FindChild ("BackPanel").gameObject;
		returnBtn = backPanel.transform.FindChild ("ReturnButton").gameObject;
		rankingBtn = backPanel.transform.FindChild ("LobiRankingButton").gameObject;
		retryBtn = backPanel.transform.FindChild ("RetryButton").gameObject;
		continueBtn = backPanel.transform.FindChild ("ContinueButton").gameObject;

		Debug.Log ("DisableBtns");
		returnBtn.SetActive (false);
		rankingBtn.SetActive (false);
		retryBtn.SetActive (false);
		continueBtn.SetActive (false);
	}

	public void ResultAnimationEnd() {
		Debug.Log ("ResultAnimationEnd");
		// Invoke is called by name with a 1.0 second delay, so the buttons return one second after
		// this call, not at once.
		Invoke ("EnableBtns", 1.0f);

		SingletonMonoBehaviour<AdManager>.Instance.ShowInterstitialAd();
	}


}
