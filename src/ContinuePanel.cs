/*
 * Drives the continue-offer panel. ResetDisp fills in the localized title and description and
 * re-enables the buy button. Cancel hides the panel through the gameplay GUI handler. Buy disables
 * its button and then asks the purchase manager for a continue. Start must run before the cancel
 * handler is used, because Start is where that GUI handler is looked up.
 */
using UnityEngine;
using UnityEngine.UI;

using Zoo.MewMewCatTrolley.Purchase;

public class ContinuePanel : MonoBehaviour {
	
	private GameGuiEventHandler gameGui;
	private Button	buyBtn;
	
	// Use this for initialization
	void Start () {
		gameGui = GameObject.Find("GamePlayGui").GetComponent<GameGuiEventHandler>();

		Transform backPanel = transform.FindChild ("BackPanel");
		buyBtn=backPanel.FindChild ("BuyButton").GetComponent<Button>();
	}

	public void ResetDisp() {
		Debug.Log ("ResetDisp");
		setPurchaseText ();
		SetInteractiveBuyBtn (true);
	}
	/// <summary>
	/// Needs the children BackPanel/ItemNameText and BackPanel/DescriptionText, each with a Text
	/// component.
	/// </summary>
	private void setPurchaseText() {
		Transform backPanel = transform.FindChild ("BackPanel");
		
		Transform nameText = backPanel.FindChild ("ItemNameText");
		Transform descText = backPanel.FindChild ("DescriptionText");
		
		Text txt1 = nameText.GetComponent<Text> ();
		Text txt2 = descText.GetComponent<Text> ();
		
		if (SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese()) {
			txt1.text = "コンティニュー？";
			txt2.text = "購入するとコンティニューできます。";
		} else {
			txt1.text = "Continue?";
			txt2.text = "Purchase and continue game.";
		}
	}

	
	public void SetInteractiveBuyBtn(bool active) {
		Transform backPanel = transform.FindChild ("BackPanel");
		// The button is looked up again instead of relying on the reference cached in Start, so
		// this works even when ResetDisp is called before Start has run.
		buyBtn=backPanel.FindChild ("BuyButton").GetComponent<Button>();
		buyBtn.interactable = active;
	}
	
	public void OnCancelBtn (){
		Debug.Log ("Cancel Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		gameGui.ShowContinuePanel (false);
	}
	
	public void OnBuyBtn (){
		Debug.Log ("Buy Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		// While the button stays disabled, repeated taps cannot issue another BuyContinue call
		// until ResetDisp or SetInteractiveBuyBtn(true) enables it again.
		SetInteractiveBuyBtn (false);
		SingletonMonoBehaviour<PurchaseManager>.Instance.BuyContinue ();
	}
}
