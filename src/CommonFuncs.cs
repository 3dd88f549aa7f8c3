/*
 * Shared helpers on a singleton: one tells whether the device language is Japanese, one reads the
 * app version from the assembly's attributes, and one quits the app for the back key.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// 共通処理(言語判定、バージョン名、終了ダイアログ)
/// </summary>
public class CommonFuncs : SingletonMonoBehaviour<CommonFuncs> {

	// 端末の言語が日本語か
	public bool IsJapanese() {
		return Application.systemLanguage == SystemLanguage.Japanese;
	}

	// ビルドファイルのバージョン(例 "1.0.0")
	public string GetAppVersionName() {
		Assembly asm = typeof(CommonFuncs).Assembly;
		AssemblyInformationalVersionAttribute attr = (AssemblyInformationalVersionAttribute)System.Attribute.GetCustomAttribute (asm, typeof(AssemblyInformationalVersionAttribute));
		// Anything after a '+' is dropped, so "1.0.0+abc" gives "1.0.0".
		if (attr != null && !string.IsNullOrEmpty (attr.InformationalVersion)) {
			// "+"以降はソースのリビジョンなので外す
			return attr.InformationalVersion.Split ('+') [0];
		}
		return asm.GetName ().Version.ToString (3);
	}

	// 戻るキーの終了ダイアログ(ネイティブダイアログは無いので「はい」扱い)
	public void ShowQuitDialog() {
		Debug.Log ("QuitDialog: Yes");
		Application.Quit ();
	}
}
