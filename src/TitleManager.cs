/*
 * Sets up the title screen. Awake caps the frame rate at 30. Start records the current scene,
 * picks the logo by language, loads the volume settings and starts the title BGM, shows an icon ad
 * and re-aligns it a second later, and mirrors the FPS display setting. On the first Start after
 * boot it raises the saved boot count and shows an interstitial ad on every third boot, then
 * clears the boot flag so later visits skip this. Escape opens the quit dialog.
 */
using UnityEngine;
using UnityEngine.UI;				// for Image


public class TitleManager : MonoBehaviour {

	public Sprite logoEn;
	public Sprite logoJp;

	// Use this for initialization
	void Awake() {

		Application.targetFrameRate = 30;
	}

	// Use this for initialization
	void Start () {

		Debug.Log ("TitleManager Start");

		// 現在のシーン設定
		SingletonMonoBehaviour<GlobalBox>.Instance.NowScene = "TitleScene";

		// ロゴ表示
		resetLogoImage ();


		// BGM再生
		// 設定を読み込む
		SingletonMonoBehaviour<SoundManager>.Instance.LoadBgmVolumeSetting();
		SingletonMonoBehaviour<SoundManager>.Instance.LoadSeVolumeSetting();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Title ();


		//////////////////////////////////////////////////
		// AD
		SingletonMonoBehaviour<AdManager>.Instance.ShowIconAd(true, AdManager.AdAlignVertical.TOP, AdManager.AdAlignHorizontal.RIGHT);
		// adPositionChange applies the same TOP/RIGHT alignment again one second after the ad is
		// shown.
		Invoke ("adPositionChange", 1.0f);


		//////////////////////////////////////////////////
		SingletonMonoBehaviour<AllocMem>.Instance.show =
			SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;


		//////////////////////////////////////////////////
		if( SingletonMonoBehaviour<GlobalBox>.Instance.IsBootEnd ) {
			// A stored count of 5 becomes 6 and is saved; since 6 % 3 is 0, the interstitial
			// shows, while 7 and 8 do not trigger it.
			int bootCnt = SingletonMonoBehaviour<SaveManager>.Instance.Info_BootCount;
			bootCnt ++;
			SingletonMonoBehaviour<SaveManager>.Instance.Info_BootCount = bootCnt;
			Debug.Log ("Boot Count:" + bootCnt);
			
			if( ( bootCnt % 3 ) == 0 ) {
				// 3回に1回はインタースティシャル広告出す
				SingletonMonoBehaviour<AdManager>.Instance.ShowInterstitialAd ();
			}
		}

		//////////////////////////////////////////////////
		Debug.Log ("Title Manager  IsBootEnd:" + SingletonMonoBehaviour<GlobalBox>.Instance.IsBootEnd);
		// Clearing the flag means the boot-count block runs only once for each time IsBootEnd is
		// set true.
		SingletonMonoBehaviour<GlobalBox>.Instance.IsBootEnd = false;
	}

	// Update is called once per frame
	void Update () {
		
		// ESC押すと終了ダイアログ
		if (Input.GetKeyUp(KeyCode.Escape)) {
			SingletonMonoBehaviour<CommonFuncs>.Instance.ShowQuitDialog();
		}
	}




	// AD　表示位置を再度定義
	private void adPositionChange() {
		SingletonMonoBehaviour<AdManager>.Instance.ChangeIconAdPos (AdManager.AdAlignVertical.TOP, AdManager.AdAlignHorizontal.RIGHT);
	}





	private void resetLogoImage() {

		// Requires a child named TitleLogo that has an Image component.
		GameObject gm = transform.FindChild ("TitleLogo").gameObject;
		Image image = gm.GetComponent<Image> ();

		if (SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese ()) {
			image.sprite = logoJp;
		} else {
			image.sprite = logoEn;
		}
	}

	/// <summary>
	/// Public hook that only plays a random title voice.
	/// </summary>
	public void TitleCall() {
		SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Title ();
	}
}
