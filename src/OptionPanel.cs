/*
 * Sound and purchase options screen of the title menu. ResetDisp loads the saved BGM and SE
 * volumes from SaveManager into the sliders, disables the buy button once ad removal is owned, and
 * shows the version with a "v" prefix. Moving a slider sends the volume straight to SoundManager.
 * The slider values are written back to SaveManager only when the panel is closed.
 */
using UnityEngine;
using UnityEngine.UI;
public class OptionPanel : MonoBehaviour {
	public Slider bgmSlider;
	public Slider seSlider;

	TitlePanel titlePanel;

	void Start () {
		titlePanel = GameObject.Find ("TitleMenuPanel").GetComponent<TitlePanel> ();
	}

	public void ResetDisp() {
		Debug.Log ("ResetDisp");
		
		loadSoundSetting ();
		
		Transform backPanel = transform.FindChild ("BackPanel");
		
		Button buyBtn = backPanel.FindChild ("BuyButton").GetComponent<Button>();
		// The buy button is usable only while Purchase_IsRemoveAd is false.
		if (SingletonMonoBehaviour<SaveManager>.Instance.Purchase_IsRemoveAd == true) {
			buyBtn.interactable = false;
		} else {
			buyBtn.interactable = true;
		}
		
		//VersionText
		Text versionText = backPanel.FindChild ("VersionText").GetComponent<Text>();
		versionText.text = "v" + SingletonMonoBehaviour<CommonFuncs>.Instance.GetAppVersionName();

	}

	// 設定を読み込んでスライダーゲージを更新
	void loadSoundSetting() {
		bgmSlider.value = SingletonMonoBehaviour<SaveManager>.Instance.Config_BgmVol;
		seSlider.value = SingletonMonoBehaviour<SaveManager>.Instance.Config_SeVol;

	}
	// 現在のスライダー値を保存
	void saveSetting() {
		// Copies both slider values into SaveManager. Only OnCancelBtn calls this.
		SingletonMonoBehaviour<SaveManager>.Instance.Config_BgmVol = bgmSlider.value;
		SingletonMonoBehaviour<SaveManager>.Instance.Config_SeVol = seSlider.value;
	}

	// 音量設定
	void setBgmVol(float sliderVal) {
		// 音量サウンドマネージャに設定
		SingletonMonoBehaviour<SoundManager>.Instance.SetBgmVolume(sliderVal);
	}
	void setSeVol(float sliderVal) {
		// 音量サウンドマネージャに設定
		SingletonMonoBehaviour<SoundManager>.Instance.SetSeVolume(sliderVal);
	}

	public void OnCancelBtn() {
		Debug.Log ("Close Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();

		// Saving comes before the two Load calls, so whatever they read from SaveManager already
		// holds the new slider values.
		saveSetting ();
		SingletonMonoBehaviour<SoundManager>.Instance.LoadBgmVolumeSetting();
		SingletonMonoBehaviour<SoundManager>.Instance.LoadSeVolumeSetting();

		this.titlePanel.ShowOptionPanel (false);
	}

	/// <summary>
	/// Opens the separate remove-ad panel on top; this panel stays active.
	/// </summary>
	public void OnRemoveAdBtn() {
		Debug.Log ("RemoveAd Button");
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
		
		this.titlePanel.ShowRemoveAdPanel (true);
	}

	public void OnBgmSliderChanged() {
		// If the slider reference is unassigned, the handler does nothing.
		if(bgmSlider) {
			setBgmVol(bgmSlider.value);
		}
	}

	public void OnSeSliderChanged() {
		if(seSlider) {
			setSeVol(seSlider.value);
		}
	}
}
