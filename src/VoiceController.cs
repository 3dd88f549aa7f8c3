/*
 * A singleton that plays a random clip from the array for each game event through
 * SoundManager.PlayVoice. The Crushing, MutekiClush and FloorBtn voices are limited to one per
 * second, based on the time of their last successful play. The Muteki and CrushDeath voices can be
 * delayed with Invoke.
 */
using UnityEngine;

public class VoiceController : SingletonMonoBehaviour<VoiceController> {

	public AudioClip[]	voiceTitle;

	public AudioClip[]	voiceStart;
	public AudioClip[]	voiceRiding;
	public AudioClip[]	voiceFalling;
	public AudioClip[]	voiceFloorBtn;

	public AudioClip[]	voiceCrushing;
	public AudioClip[]	voiceCrushDeath;
	public AudioClip[]	voiceSlip;
	public AudioClip[]	voiceLvUp;

	public AudioClip[]	voiceMuteki;
	public AudioClip[]	voiceMutekiClush;

	public AudioClip[]	voiceRandom;

	public AudioClip[]	voiceResultGood;
	public AudioClip[]	voiceResultNormal;
	public AudioClip[]	voiceResultBad;

	private float		prevVoiceTime_clushing;
	private float		prevVoiceTime_mutekiClush;
	private float		prevVoiceTime_floorbtn;


	void Start(){
		// Setting each throttle time to the current time means no throttled voice can play during
		// the first second after Start.
		prevVoiceTime_clushing = Time.time;
		prevVoiceTime_mutekiClush = Time.time;
		prevVoiceTime_floorbtn = Time.time;
	}

	/// <summary>
	/// Returns the chosen clip index, or -1 when the array is empty or the roll fails; callers use
	/// -1 to leave their throttle time unchanged. With a percent of 30, a roll of 42 returns -1.
	/// </summary>
	private int playRandomVoice(AudioClip[] clips,float percent){
		int num = -1;
		
		if (clips.Length <= 0)
			return num;
		
		float rndPercent = Random.Range (0.0f, 100.0f);
		if (rndPercent > percent)
			return num;
		
		// The int overload excludes its upper bound, so num stays within 0 to Length-1.
		num = Random.Range (0, clips.Length);
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice (clips[num]);
		return num;
	}

	public void PlayVoice_Title() {
		playRandomVoice (voiceTitle, 100.0f);
	}

	public void PlayVoice_Start() {
		playRandomVoice (voiceStart, 100.0f);
	}
	
	public void PlayVoice_Riding(){
		playRandomVoice (voiceRiding, 100.0f);
	}
	
	public void PlayVoice_FloorBtn(){
		// With the last play at 10.0, a call at 10.6 is ignored and a call at 11.0 plays.
		if( Time.time >= prevVoiceTime_floorbtn + 1.0f ){
			int num = playRandomVoice (voiceFloorBtn, 100.0f);
			if( num >= 0 ) {
				prevVoiceTime_floorbtn = Time.time;
			}
		}
	}

	public void PlayVoice_Falling() {
		playRandomVoice (voiceFalling, 100.0f);
	}

	public void PlayVoice_Muteki(float delaySec) {
		// Invoke finds the method by its string name, so renaming playVoice_Muteki would stop this
		// call from finding it.
		Invoke ("playVoice_Muteki", delaySec);
	}

	private void playVoice_Muteki() {
		playRandomVoice (voiceMuteki, 100.0f);
	}

	public void PlayVoice_Crushing() {
		if( Time.time >= prevVoiceTime_clushing + 1.0f ){
			int num = playRandomVoice (voiceCrushing, 100.0f);
			if( num >= 0 ) {
				prevVoiceTime_clushing = Time.time;
			}
		}
	}

	public void PlayVoice_CrushDeath(float delaySec) {
		Invoke ("playVoice_CrushDeath", delaySec);
	}

	private void playVoice_CrushDeath() {
		playRandomVoice (voiceCrushDeath, 100.0f);
	}

	public void PlayVoice_Slip() {
		playRandomVoice (voiceSlip, 100.0f);
	}

	public void PlayVoice_LvUp() {
		playRandomVoice (voiceLvUp, 100.0f);
	}

	public void PlayVoice_MutekiClush() {
		if( Time.time >= prevVoiceTime_mutekiClush + 1.0f ){
			// Only a 30 percent chance; a failed roll leaves the time unchanged, so the next call
			// may try again at once.
			int num = playRandomVoice (voiceMutekiClush, 30.0f);
			if( num >= 0 ) {
				prevVoiceTime_mutekiClush = Time.time;
			}
		}
	}

	public void PlayVoice_Random() {
		playRandomVoice (voiceRandom, 100.0f);
	}
	
	public void PlayVoice_ResultGood() {
		playRandomVoice (voiceResultGood, 100.0f);
	}

	public void PlayVoice_ResultNormal() {
		playRandomVoice (voiceResultNormal, 100.0f);
	}

	public void PlayVoice_ResultBad() {
		playRandomVoice (voiceResultBad, 100.0f);
	}
}
