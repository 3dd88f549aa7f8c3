/*
 * Exposes saved flags, counts, a best record and volumes as properties. Each get reads PlayerPrefs
 * anew, and each set writes and flushes at once, so nothing is cached on the instance. Each
 * getter's default applies until its key is first written.
 */
using UnityEngine;

/// <summary>
/// セーブデータ管理(PlayerPrefsに即時書き込み)
/// </summary>
public class SaveManager : SingletonMonoBehaviour<SaveManager> {

	// チュートリアル終了済みか
	public bool Info_TutoEnded {
		// Flags are stored as 1 or 0; any positive stored value reads as true.
		get { return PlayerPrefs.GetInt ("Info_TutoEnded", 0) > 0; }
		set { setInt ("Info_TutoEnded", value ? 1 : 0); }
	}

	// 起動回数
	public int Info_BootCount {
		get { return PlayerPrefs.GetInt ("Info_BootCount", 0); }
		set { setInt ("Info_BootCount", value); }
	}

	// ベスト記録(m)、記録なしは負
	public int Rec_Best {
		get { return PlayerPrefs.GetInt ("Rec_Best", -1); }
		set { setInt ("Rec_Best", value); }
	}

	// BGM音量(0..1)
	public float Config_BgmVol {
		get { return PlayerPrefs.GetFloat ("Config_BgmVol", 1.0f); }
		// Volumes are stored as given, unclamped; SoundManager clamps them when it applies them.
		set { PlayerPrefs.SetFloat ("Config_BgmVol", value); PlayerPrefs.Save (); }
	}

	// SE音量(0..1)、ボイスも兼ねる
	public float Config_SeVol {
		get { return PlayerPrefs.GetFloat ("Config_SeVol", 1.0f); }
		set { PlayerPrefs.SetFloat ("Config_SeVol", value); PlayerPrefs.Save (); }
	}

	// 広告削除購入済みか(DebugPanelが直接読むキー)
	public bool Purchase_IsRemoveAd {
		// The key is Purchased_RemoveAd, which is not the property's own name.
		get { return PlayerPrefs.GetInt ("Purchased_RemoveAd", 0) > 0; }
		set { setInt ("Purchased_RemoveAd", value ? 1 : 0); }
	}

	private void setInt(string key, int val) {
		PlayerPrefs.SetInt (key, val);
		PlayerPrefs.Save ();
	}
}
