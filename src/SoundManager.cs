/*
 * Plays looping music, overlapping sound effects and one-at-a-time voice clips through three
 * AudioSources that Awake adds to this GameObject. Awake also sets their volumes from SaveManager,
 * and voices follow the effects volume. The named music and effect methods all route to two
 * private players that ignore unassigned clips. Every other method uses the sources, so Awake must
 * have run before any of them is called.
 */
using UnityEngine;

/// <summary>
/// BGM・効果音・ボイスの再生管理。AudioSourceはAwakeで3つ付ける(BGM、SE、ボイス)
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager> {

	// BGM
	public AudioClip bgmTitle, bgmDriving, bgmPinch, bgmResult;

	// SE
	public AudioClip seButtonDecide, sePause, seMaxMen, seLanding, seJump1, seJump2, seMuteki, seCartJet, seMagnet, seOiled,
		seBoxClush, seExplosion, seCoin, seCoin2, seHumanBall, seSlotReel, seSlotHitGood, seSlotHitNormal, seSlotHitBad,
		seSlotHitMarkEff, seNewRecord;

	private AudioSource bgmSource;
	private AudioSource seSource;
	private AudioSource voiceSource;

	/// <summary>
	/// Each run adds fresh sources, and they must exist before the volume loads below set them.
	/// </summary>
	void Awake () {
		bgmSource = gameObject.AddComponent<AudioSource> ();
		bgmSource.loop = true;
		bgmSource.playOnAwake = false;
		seSource = gameObject.AddComponent<AudioSource> ();
		seSource.playOnAwake = false;
		voiceSource = gameObject.AddComponent<AudioSource> ();
		voiceSource.playOnAwake = false;

		// SaveManager's instance is read here during Awake, so it must already be reachable at
		// this point.
		LoadBgmVolumeSetting ();
		LoadSeVolumeSetting ();
	}

	//---------------------------------------------------------------
	// 音量
	//---------------------------------------------------------------
	public void LoadBgmVolumeSetting() {
		SetBgmVolume (SingletonMonoBehaviour<SaveManager>.Instance.Config_BgmVol);
	}
	public void LoadSeVolumeSetting() {
		SetSeVolume (SingletonMonoBehaviour<SaveManager>.Instance.Config_SeVol);
	}
	// 保存はしない(オプション画面を閉じる時に保存される)
	public void SetBgmVolume(float vol) {
		// Clamp01 forces the volume into 0..1, so 1.4 becomes 1 and -0.2 becomes 0.
		bgmSource.volume = Mathf.Clamp01 (vol);
	}
	// ボイスもSE音量に従う
	public void SetSeVolume(float vol) {
		seSource.volume = Mathf.Clamp01 (vol);
		voiceSource.volume = Mathf.Clamp01 (vol);
	}

	//---------------------------------------------------------------
	// BGM
	//---------------------------------------------------------------
	public void PlayBgm_Title() { playBgm (bgmTitle); }
	public void PlayBgm_Driving() { playBgm (bgmDriving); }
	public void PlayBgm_Pinch() { playBgm (bgmPinch); }
	public void PlayBgm_Result() { playBgm (bgmResult); }

	public void StopBgm() {
		bgmSource.Stop ();
	}

	// 同じBGMが再生中なら何もしない(毎フレーム呼ばれる)
	private void playBgm(AudioClip clip) {
		// A restart is skipped only while the same clip is still playing; a stopped same clip
		// starts again from the beginning.
		if (bgmSource.clip == clip && bgmSource.isPlaying) {
			return;
		}
		// Passing null stops the current music and leaves silence.
		bgmSource.Stop ();
		bgmSource.clip = clip;
		if (clip != null) {
			bgmSource.Play ();
		}
	}

	//---------------------------------------------------------------
	// SE
	//---------------------------------------------------------------
	public void PlaySE_ButtonDecide() { playSE (seButtonDecide); }
	public void PlaySE_Pause() { playSE (sePause); }
	public void PlaySE_MaxMen() { playSE (seMaxMen); }
	public void PlaySE_Landing() { playSE (seLanding); }
	public void PlaySE_Jump1() { playSE (seJump1); }
	public void PlaySE_Jump2() { playSE (seJump2); }
	public void PlaySE_Muteki() { playSE (seMuteki); }
	public void PlaySE_CartJet() { playSE (seCartJet); }
	public void PlaySE_Magnet() { playSE (seMagnet); }
	public void PlaySE_Oiled() { playSE (seOiled); }
	public void PlaySE_BoxClush() { playSE (seBoxClush); }
	public void PlaySE_Explosion() { playSE (seExplosion); }
	public void PlaySE_Coin() { playSE (seCoin); }
	public void PlaySE_Coin2() { playSE (seCoin2); }
	public void PlaySE_HumanBall() { playSE (seHumanBall); }
	public void PlaySE_SlotReel() { playSE (seSlotReel); }
	public void PlaySE_SlotHitGood() { playSE (seSlotHitGood); }
	public void PlaySE_SlotHitNormal() { playSE (seSlotHitNormal); }
	public void PlaySE_SlotHitBad() { playSE (seSlotHitBad); }
	public void PlaySE_SlotHitMarkEff() { playSE (seSlotHitMarkEff); }
	public void PlaySE_NewRecord() { playSE (seNewRecord); }

	/// <summary>
	/// PlayOneShot lets effects overlap on one source without replacing its clip; an unassigned
	/// (null) clip is simply skipped.
	/// </summary>
	private void playSE(AudioClip clip) {
		if (clip != null) {
			seSource.PlayOneShot (clip);
		}
	}

	//---------------------------------------------------------------
	// ボイス(新しいボイスは前のボイスを止める)
	//---------------------------------------------------------------
	public void PlayVoice(AudioClip clip) {
		// A null clip returns before Stop, so it leaves any current voice playing.
		if (clip == null) {
			return;
		}
		voiceSource.Stop ();
		voiceSource.clip = clip;
		voiceSource.Play ();
	}
}
