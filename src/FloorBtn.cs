/*
 * A one-shot floor button. The first SetPushed call flags it, plays its animation trigger, sound
 * and voice, calls ShotBat(0.8f) and shakes the camera; every later call does nothing.
 */
using UnityEngine;

public class FloorBtn : MonoBehaviour {

	private bool isPushed;

	// Use this for initialization
	void Start () {
		isPushed = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetPushed() {
		if (isPushed == false) {
			isPushed = true;

			Animator anim = GetComponent<Animator> ();
			anim.SetTrigger ("PushTrigger");

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_BoxClush(); 
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_FloorBtn ();
			
			SingletonMonoBehaviour<GameEventManager>.Instance.ShotBat (0.8f);

			FindObjectOfType<MainCamera>().CameraShake(0.5f);
		}
	}
	
	public bool IsPushed() {
		return isPushed;
	}
}
