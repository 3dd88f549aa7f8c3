/*
 * Holds settings that persist across scene loads: boot flag, current and next scene names, play
 * mode, FPS display and forced tutorial. Awake keeps only the singleton instance, marks its object
 * DontDestroyOnLoad and sets defaults, and removes the component from any duplicate.
 */
using UnityEngine;


/// <summary>
/// シーンをまたいで存在し続けるシステム系オブジェクト
/// </summary>
public class GlobalBox : SingletonMonoBehaviour<GlobalBox> {

	private bool isBootEnd;				// 起動フェーズ終了フラグ

	private string nowScene;			// 現在のシーンの名前
	private string nextScene;			// 次に再生するシーンの名前

	private int playMode;				// プレイモード(-1:リセット前,0:ホーム画面,1:ゴール,2:ジャンプ台)

	private bool isShowFps;				// FPSを表示するか

	private bool isForceTutorial;		// ゲーム起動時にチュートリアルを強制表示するかフラグ

	public void Awake () {
		// Instance resolves through FindObjectOfType on first use, so whichever GlobalBox it finds
		// is the one kept.
		if (this != SingletonMonoBehaviour<GlobalBox>.Instance) {
			// 自身が２つ以上ある場合は自壊
			Destroy (this);
		} else {
			// Only the kept instance gets these defaults; a duplicate just loses this component.
			DontDestroyOnLoad (gameObject);

			isBootEnd = true;
			nowScene = null;
			nextScene = null;
			isShowFps = false;
			isForceTutorial = false;
			playMode = -1;
		}
	}

	public bool IsBootEnd  {
		get {
			return isBootEnd;
		}
		set {
			isBootEnd = value;
		}
	}

	public string NowScene {
		get {
			return nowScene;
		}
		set {
			nowScene = value;
		}
	}

	public string NextScene {
		get {
			return nextScene;
		}
		set {
			nextScene = value;
		}
	}

	public bool IsShowFps {
		get {
			return isShowFps;
		}
		set {
			isShowFps = value;
		}
	}

	public int PlayMode {
		get {
			return playMode;
		}
		set {
			playMode = value;
		}
	}

	public bool IsForceTutorial {
		get {
			return isForceTutorial;
		}
		set {
			isForceTutorial = value;
		}
	}
}
