// Stand-in for the ranking and recording service's SDK: recording is supported, captures are remembered,
// each screen logs that it opens, and the ranking keeps the scores sent to it for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Kayac.Lobi.SDK {
	public static class LobiCoreAPI {
		public static void PresentProfile() {
			Debug.Log("Lobi: profile screen opens");
		}
	}

	public static class LobiRec {
		static bool capturing;

		public static bool IsSupported() { return true; }
		public static bool IsCapturing() { return capturing; }

		public static void StartCapturing() {
			capturing = true;
			Debug.Log("Lobi: capture started");
		}

		public static void StopCapturing() {
			capturing = false;
			Debug.Log("Lobi: capture stopped");
		}
	}

	public static class LobiRecAPI {
		/// <summary>The list of recorded videos.</summary>
		public static void PresentLobiPlay() {
			Debug.Log("Lobi: recorded video list opens");
		}

		/// <summary>Posting the last recorded video with a score.</summary>
		public static void PresentLobiPost(string title, string description, long score, string category) {
			Debug.Log("Lobi: post video screen opens (score " + score + ", " + title + ", " + description + ")");
		}
	}

	public static class LobiRankingAPI {
		static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

		/// <summary>Keeps the score for the run and answers Success through the callback at once.</summary>
		public static void SendRanking(string rankingId, long score, Action<APIStatusCode> callback) {
			scores.Add(new KeyValuePair<string, long>(rankingId, score));
			Debug.Log("Lobi: score " + score + " sent to ranking " + rankingId);
			if (callback != null) {
				callback(APIStatusCode.Success);
			}
		}

		/// <summary>Lists the scores sent this run, best first.</summary>
		public static void PresentRanking() {
			var lines = scores.OrderByDescending(s => s.Value).Select((s, i) => (i + 1) + ". " + s.Value + " (" + s.Key + ")");
			Debug.Log("Lobi: ranking screen opens: " + (scores.Count == 0 ? "no scores" : string.Join(", ", lines)));
		}
	}
}
