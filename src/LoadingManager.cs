using UnityEngine;

///<summary>
/// ロード画面に関するあれこれ
///</summary>
public class LoadingManager : MonoBehaviour {
	
	/// <summary>
	/// Each scene sets this cap itself in Awake.
	/// </summary>
	void Awake(){
		Application.targetFrameRate = 30;	// FPS制限
	}
	
	// Initialization
	void Start ()
	{
		// Screen
		SingletonMonoBehaviour<GlobalBox>.Instance.NowScene = "LoadingScene";

		// FPS表示
		SingletonMonoBehaviour<AllocMem>.Instance.show = SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;

	}
	
	// Update is called once per frame
	void Update ()
	{		
		// Cancelキー入力でデバイスの「戻る」ボタンを呼び出し
		if(Input.GetKeyUp(KeyCode.Escape)) {
			SingletonMonoBehaviour<CommonFuncs>.Instance.ShowQuitDialog();
		}
	}
	
}
