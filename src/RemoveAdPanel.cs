/*
 * Ad-removal purchase dialog. ResetDisp writes a localized item name and description and
 * re-enables both purchase buttons. Buy and restore disable both buttons before calling
 * PurchaseManager, so further presses are ignored until SetInteractivePurchaseBtn(true) or
 * ResetDisp runs. Cancel hides the panel through TitlePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using Zoo.MewMewCatTrolley.Purchase;

public class RemoveAdPanel : MonoBehaviour {

	TitlePanel titlePanel;

	Button buyBtn;
	Button restoreBtn;

	void Start () {
		titlePanel = GameObject.Find ("TitleMenuPanel").GetComponent<TitlePanel> ();

		Transform backPanel = transform.FindChild ("BackPanel");

		buyBtn = backPanel.FindChild ("BuyButton").GetComponent<Button> ();
		restoreBtn = backPanel.FindChild ("RestoreButton").GetComponent<Button> ();
	
	}

	public void ResetDisp() {
		Debug.Log ("ResetDisp");

		setPurchaseText ();

		// Showing the panel again re-enables both buttons, even if an earlier request left them
		// disabled.
		SetInteractivePurchaseBtn (true);
	}

	void setPurchaseText() {
		Transform backPanel = transform.FindChild ("BackPanel");
		
		Transform itemNameText = backPanel.FindChild ("ItemNameText");
		Transform descriptionText = backPanel.FindChild ("DescriptionText");
		
		Text nameText = itemNameText.GetComponent<Text> ();
		Text descText = descriptionText.GetComponent<Text> ();

		if( SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese() ) {
			nameText.text = "広告除去";
			descText.text = "広告を非表示にできます。";
		} else {
			// The English name holds a newline, so it shows on two lines.
			nameText.text = "Advertisement\ncancellation";
			descText.text = "Remove advertisement permanently.";
		}
	}

	/// <summary>
	/// Public, and sets buy and restore to the same state: buy first, then restore.
	/// </summary>
	public void SetInteractivePurchaseBtn(bool active) {

		setInteractiveBuyBtn (active);
		setInteractiveRestoreBtn (active);
	}

	private void setInteractiveBuyBtn(bool active) {
		Transform backPanel = transform.FindChild ("BackPanel");

		// Each helper looks up its button under BackPanel again instead of relying on the fields
		// from Start, so it also works before Start has run.
		buyBtn = backPanel.FindChild ("BuyButton").GetComponent<Button>();
		
		buyBtn.interactable = active;
	}

	private void setInteractiveRestoreBtn(bool active) {
		Transform backPanel = transform.FindChild ("BackPanel");
		
		restoreBtn = backPanel.FindChild ("RestoreButton").GetComponent<Button>();
		
		restoreBtn.interactable = active;
	}

	public void OnCancelBtn() {
		Debug.Log ("Cancel Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		this.titlePanel.ShowRemoveAdPanel (false);
	}

	public void OnBuyBtn() {
		Debug.Log ("Buy Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		//多重購入防止のため、購入ボタンを抑制
		SetInteractivePurchaseBtn (false);

		// アイテムの購入
		SingletonMonoBehaviour<PurchaseManager>.Instance.BuyAdOff();
	}

	/// <summary>
	/// Restore uses the same lock as buy, so both buttons stay disabled after either request is
	/// sent.
	/// </summary>
	public void OnRestoreBtn() {
		Debug.Log ("Cancel Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		//連打防止のため、復元ボタンを抑制
		SetInteractivePurchaseBtn (false);

		// アイテム購入の復元
		SingletonMonoBehaviour<PurchaseManager>.Instance.Restore ();
	}

}
