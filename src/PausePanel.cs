/*
 * Pause menu buttons. Resume hands control back to GameManager. Return stops any Lobi recording,
 * shows a black screen, and goes to the title through LoadingScene after half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class PausePanel : MonoBehaviour {

	private GameManager gameManager;

	void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	
	public void OnResumeBtn() {
		Debug.Log ("Resume Button");
		gameManager.ResumePause ();

	}
	public void OnReturnBtn() {
		Debug.Log ("Return Button");
		//タイトルに戻る
		
		// レコード中は中止
		if(gameManager.IsRecording()) {
			// The recording is stopped before leaving, while the GameManager is still there to
			// have reported it.
			SingletonMonoBehaviour<LobiManager>.Instance.StopRecoding();
		}
		
		gameManager.ShowBlackScreen(true);
		StartCoroutine ("gotoTitleScene");
		
	}
	
	/// <summary>
	/// timeScale is reset before the wait because WaitForSeconds counts scaled time, and a paused
	/// scale of 0 would stall it.
	/// </summary>
	private IEnumerator gotoTitleScene() {
		Debug.Log ("gotoTitleScene");
		//タイムスケールを元に戻す（gameSceneへの復帰は特別処理になる）
		Time.timeScale = 1.0f;
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		yield return new WaitForSeconds (0.5f);
		
		SingletonMonoBehaviour<GlobalBox>.Instance.NextScene = "TitleScene";
		Application.LoadLevel ("LoadingScene");
	}
}
