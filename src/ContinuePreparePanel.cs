/*
 * Shows a Japanese or English prompt on the continue panel. When its start button is pressed, it
 * plays the decide sound and asks the GameManager found in Start to continue the game.
 */
using UnityEngine;
using UnityEngine.UI;
public class ContinuePreparePanel : MonoBehaviour {

	private GameManager gameManager;

	void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	/// <summary>
	/// Public entry point that rewrites the description text. Nothing else in the panel changes.
	/// </summary>
	public void ResetDisp() {
		Debug.Log ("ResetDisp");
		setContinueText ();
	}

	void setContinueText() {
		Transform backPanel = transform.FindChild ("BackPanel");

		Transform descriptionText = backPanel.FindChild ("DescriptionText");

		Text descText = descriptionText.GetComponent<Text> ();
		if( SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese() ) {
			descText.text = "Startボタンを押すとゲームが再開します。";
		} else {
			descText.text = "Press start button to continue the game.";
		}
	}

	public void OnStartBtn() {
		Debug.Log ("Start Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		gameManager.ContinueGame ();

	}
}
