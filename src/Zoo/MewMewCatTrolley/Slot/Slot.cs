/*
 * Runs the slot reel. SlotStart draws the result and fires the animator trigger; AnimationStarted
 * sets the reel start index from the result, each ReelSound steps the shown image along reelAry,
 * AnimationHit fixes the image on the result and plays a matching sound, and AnimationEnded hands
 * the result to the GameManager. These share hitId and reelCnt, so AnimationStarted must run after
 * SlotStart and before ReelSound.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SlotItem {
	Muteki, Jet, Men, Menlot, Missile
};

namespace Zoo.MewMewCatTrolley.Slot {
	public class Slot : MonoBehaviour {
		/// <summary>
		/// Indexed by SlotItem value, so it needs one sprite per enum entry in declaration order.
		/// </summary>
		public Sprite[] SlotItemImages;

		private GameManager gameManager;
		
		private Image itemImage;
		private Image hitMarkEffect;

		private SlotItem hitId;

		private int reelCnt = 0;

		// 抽選確率
		private float per_jet = 0f;
		/// <summary>
		/// Weights are percents summed in the order muteki, jet, men, menlot, missile; they total
		/// 100 here, and with jet at 0 Jet is never drawn.
		/// </summary>
		private float per_muteki = 30f;
		private float per_men = 25f;
		private float per_menlot = 25f;
		private float per_missile = 20f;

		/// <summary>
		/// The reel cycles these 12 entries; AnimationStarted picks the start index per result.
		/// </summary>
		private SlotItem[] reelAry = new SlotItem[] {
			SlotItem.	Muteki, SlotItem. Men,SlotItem.    Missile, SlotItem.    Menlot,
			SlotItem.	Muteki, SlotItem. Menlot, SlotItem.    Men, SlotItem.    Missile, 
			SlotItem.   Muteki,   SlotItem.    Missile,SlotItem.    Men, SlotItem.    Menlot
		};

		// Use this for initialization
		void Start () {
			// Script
			this.gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
			
			// Image
			GameObject obj = GameObject.Find("SlotItem").gameObject;
			this.itemImage = obj.GetComponent<Image>() as Image;

			GameObject obj2 = GameObject.Find("HitMarkEffect").gameObject;
			this.hitMarkEffect = obj2.GetComponent<Image>() as Image;
			
			this.hitId = SlotItem.Muteki;
			this.reelCnt = 0;
			// Start shows the image of a fresh draw, not of hitId.
			this.itemImage.sprite = this.SlotItemImages[(int)this.chooseHit()];
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		public void SlotStart() {

			// 変数リセット
			this.reelCnt = 0;


			// 当たり抽選
			this.hitId = this.chooseHit();

			// スロットタイミング開始
			Animator animator = GetComponent<Animator>();
			animator.SetTrigger("SlotStartTrigger");
			
		}
		
		/// <summary>
		/// 結果抽選
		/// </summary>
		/// <returns>当選したアイテム</returns>
		SlotItem chooseHit () {
			float per = 0f;

			// Cumulative thresholds: rand 10 gives Muteki, 40 gives Men (30 to 55), 60 gives
			// Menlot (55 to 80), 90 gives Missile (80 to 100).
			float rand = Random.Range(0f, 100f);

			per += per_muteki;
			if (rand < per) {
				return SlotItem.Muteki;
			}

			per += per_jet;
			if (rand < per) {
				return SlotItem.Jet;
			}

			per += per_men;
			if (rand < per) {
				return SlotItem.Men;
			}

			per += per_menlot;
			if (rand < per) {
				return SlotItem.Menlot;
			}

			per += per_missile;
			if (rand < per) {
				return SlotItem.Missile;
			}

			// Reached when rand is not below the total, e.g. rand exactly 100, as the float
			// Random.Range includes its maximum.
			return SlotItem.Muteki;
		}

		public void AnimationStarted(){
			// 当たり外れで回転個所を決定
			switch (this.hitId) {
			case SlotItem.Muteki:
				// Each case sets where ReelSound starts reading reelAry; Jet shares Muteki's
				// start.
				this.reelCnt = 0;
				break;
			case SlotItem.Jet: 
				this.reelCnt = 0;	// まだない
				break;
			case SlotItem.Men:
				this.reelCnt = 7;
				break;
			case SlotItem.Menlot:
				this.reelCnt = 4;
				break;
			case SlotItem.Missile:
				this.reelCnt = 3;
				break;
			default:
				break;
			}

			// (追）ヒットマークの取得
			this.hitMarkEffect.sprite = this.SlotItemImages [(int)this.hitId];

		}

		public void ReelSound(){
			// 画像を進める
			this.itemImage.sprite = this.SlotItemImages[(int)this.reelAry[this.reelCnt]];
			this.reelCnt ++;
			if (this.reelCnt >= this.reelAry.Length) {
				this.reelCnt = 0;
			}

			// スロット送りSE
			SoundManager.Instance.PlaySE_SlotReel ();

		}

		public void AnimationHit(){
			// 該当するアイテムに表示を固定
			this.itemImage.sprite = this.SlotItemImages[(int)this.hitId];

			// SE
			switch (this.hitId) {
				case SlotItem.Muteki:
					SoundManager.Instance.PlaySE_SlotHitGood();
					break;
				case SlotItem.Jet: 
					SoundManager.Instance.PlaySE_SlotHitNormal();
					break;
				case SlotItem.Men:
					SoundManager.Instance.PlaySE_SlotHitNormal();
					break;
				case SlotItem.Menlot:
					SoundManager.Instance.PlaySE_SlotHitGood();
					break;
				case SlotItem.Missile:
					SoundManager.Instance.PlaySE_SlotHitBad();
					break;
				default:
					SoundManager.Instance.PlaySE_SlotHitNormal();
					break;
			}

		}

		public void AnimationHitMark(){
			// (追）ヒットしたマーカーの再生
			SoundManager.Instance.PlaySE_SlotHitMarkEff();

		}

		public void AnimationEnded(){
			// 結果を管理システムへ流す
			gameManager.InvokeSlotResult (this.hitId);
		}
	}
}
