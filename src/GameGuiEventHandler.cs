/*
 * Routes UI events to the GameManager and toggles the continue and continue-prepare panels, which
 * Start finds as children by name. Each Show method activates or hides its panel and, only when
 * showing, calls the panel's ResetDisp.
 */
using UnityEngine;

public class GameGuiEventHandler : MonoBehaviour {
	private GameManager gameManager;
	private GameObject continuePanel;
	private GameObject continuePreparePanel;
	
	void Start(){
		this.gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		// Start must run before the Show methods, which use these references.
		this.continuePanel = this.transform.FindChild ("ContinuePanel").gameObject;
		this.continuePreparePanel = this.transform.FindChild ("ContinuePreparePanel").gameObject;
	}
	
	/// <summary>
	/// ポーズボタンが押された時の挙動
	/// </summary>
	public void OnPauseBtn(){
		Debug.Log ("Pause Button");
		this.gameManager.PauseGame();
	}
	
	/// <summary>
	/// コンティニューパネルの表示切替
	/// </summary>
	/// <param name="show">パネルの表示状態（true：表示、false：非表示）</param>
	public void ShowContinuePanel(bool show){
		this.continuePanel.SetActive(show);
		// Hiding leaves the panel as it is; only showing resets its display.
		if (show) {
			this.continuePanel.GetComponent<ContinuePanel>().ResetDisp();
		}
	}

	/// <summary>
	/// ネクストコンティニューパネルの表示切替
	/// </summary>
	/// <param name="show">パネルの表示状態（true：表示、false：非表示）</param>
	public void ShowContinuePreparePanel(bool show){
		this.continuePreparePanel.SetActive(show);
		if (show) {
			this.continuePreparePanel.GetComponent<ContinuePreparePanel>().ResetDisp();
		}
	}

}
