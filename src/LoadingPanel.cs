/*
 * Loading screen. Start runs as a coroutine that begins an async load of the scene named in
 * GlobalBox.NextScene and stores the load percentage each frame. Update redraws the label from
 * that percentage with a cycling row of dots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LoadingPanel : MonoBehaviour {

	private Text loadingText;

	private int progress;
	private int dotCount;

	IEnumerator Start () {
		loadingText = this.transform.FindChild ("LoadingText").GetComponent<Text>();
		progress = 0;
		dotCount = 0;

		string nextScene = getNextScene();

		AsyncOperation async = Application.LoadLevelAsync (nextScene);
		
		while (!async.isDone) {
			Debug.Log (async.progress * 100f + "%");
			progress = (int)(async.progress * 100f);

			// WaitForSeconds(0) only yields to a later frame, so progress is refreshed about once
			// per frame.
			yield return new WaitForSeconds(0);
		}
		Debug.Log ("Loading complete");
	}
	void Update() {
		loadingText.text = "Loading     (" + progress + "%)";

		dotCount ++;

		// dotCount rises each frame. Dividing by 10 and taking mod 5 steps through 0 to 4 dots,
		// every 10 frames. For example, frame 25 gives 2 dots and frame 50 wraps back to 0.
		int i = (dotCount/10) % 5;
		loadingText.text += "  ";
		if( i == 0 ) {
			//　なにもしない
		} else if( i == 1 ) {
			loadingText.text = loadingText.text + ".";
		} else if( i == 2 ) {
			loadingText.text = loadingText.text + "..";
		} else if( i == 3 ) {
			loadingText.text = loadingText.text + "...";
		} else {
			loadingText.text = loadingText.text + "....";
		}
		Debug.Log ("loading update. percent:" + progress);

	}

	string getNextScene() {
		string nextScene = SingletonMonoBehaviour<GlobalBox>.Instance.NextScene;
		
		// Only GameScene and TitleScene are accepted. Any other value, including null, falls back
		// to TitleScene.
		if(nextScene == "GameScene" || nextScene == "TitleScene") {
			//なにもしない
		} else {
			nextScene = "TitleScene";
		}
		return nextScene;
	}
}
