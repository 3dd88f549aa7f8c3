// Stand-in for the frame-rate and memory counter script: no on-screen text, it logs once a second while show is on.
using System;
using UnityEngine;

public class AllocMem : MonoBehaviour {
	public bool show;

	int frames;
	float elapsed;

	void Update() {
		if (!show) {
			frames = 0;
			elapsed = 0f;
			return;
		}
		frames++;
		elapsed += Time.deltaTime;
		if (elapsed >= 1f) {
			Debug.Log(string.Format("FPS {0:0.0}, managed memory {1:0.00} MB", frames / elapsed, GC.GetTotalMemory(false) / 1048576.0));
			frames = 0;
			elapsed = 0f;
		}
	}
}
