/*
 * Fills six help pages, found by the names Help01 to Help06, with Japanese or English sprites
 * depending on CommonFuncs.IsJapanese. Cancel hides the panel through TitlePanel.
 */
using UnityEngine;
using UnityEngine.UI;
public class HelpPanel : MonoBehaviour {

	public Sprite[] helpEn;
	public Sprite[] helpJp;

	TitlePanel titlePanel;

	int helpPageNum = 6; //ヘルプ画像総枚数
	GameObject[] contents;

	void Start () {
		titlePanel = GameObject.Find ("TitleMenuPanel").GetComponent<TitlePanel> ();

		contents = new GameObject[helpPageNum];
		for( int i = 0; i < helpPageNum; i++ ) {
			// The name is "Help0" plus 1 to 6; for example, i = 0 gives "Help01".
			string str = "Help0" + (i + 1).ToString();
			contents[i] = GameObject.Find(str).gameObject;
		}

		setHelpContents ();
	}

	void setHelpContents() {
		Debug.Log("Language:" + Application.systemLanguage.ToString());

		Sprite[] helpSprites;

		if( SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese() ) {
			helpSprites = helpJp;
		} else {
			helpSprites = helpEn;
		}
		
		// helpJp and helpEn each need at least helpPageNum sprites, or the index goes out of
		// range.
		for(int i = 0; i < helpPageNum; i++) {
			contents[i].GetComponent<Image>().sprite = helpSprites[i];
		}


	}

	public void OnCancelBtn() {
		Debug.Log ("HelpPanel/Cancel Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		this.titlePanel.ShowHelpPanel (false);
	}

}
