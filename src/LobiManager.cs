using UnityEngine;
using Kayac.Lobi.SDK;

/// <summary>
/// ランキングと動画撮影のSDKへの窓口
/// </summary>
public class LobiManager : SingletonMonoBehaviour<LobiManager> {

	// 距離ランキングのID
	const string RANKING_ID = "distance";

	public bool IsRecSupportedDevice() {
		return LobiRec.IsSupported ();
	}

	// 録画開始
	public void StartRecoding() {
		Debug.Log ("StartRecoding");
		LobiRec.StartCapturing ();
	}

	// 録画終了
	public void StopRecoding() {
		Debug.Log ("StopRecoding");
		LobiRec.StopCapturing ();
	}

	/// <summary>
	/// Stops after delay seconds of scaled time, so the end of the run is still captured.
	/// </summary>
	public void StopRecoding(float delay) {
		Invoke ("stopRecodingDelayed", delay);
	}

	// Invoke is by name, so the delayed stop needs a name of its own (StopRecoding is overloaded).
	void stopRecodingDelayed() {
		StopRecoding ();
	}

	// ランキングにスコアを送信
	public void PostRanking(int score) {
		LobiRankingAPI.SendRanking (RANKING_ID, score, (APIStatusCode code) => {
			Debug.Log ("PostRanking score:" + score + " result:" + code);
		});
	}

	// プロフィール画面
	public void PresentProfile() {
		LobiCoreAPI.PresentProfile ();
	}

	// ランキング画面
	public void PresentRanking() {
		LobiRankingAPI.PresentRanking ();
	}

	// 録画動画一覧
	public void PresentLobiMovieList() {
		LobiRecAPI.PresentLobiPlay ();
	}

	// 最後に撮った動画をスコア付きで投稿
	public void PresentLobiPost(int score) {
		LobiRecAPI.PresentLobiPost ("", score + " m", score, "");
	}
}
