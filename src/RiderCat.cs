/*
 * Drives a rider cat's sprite and seating motion. StartRide raises the cat from 0.9 below its
 * start local position back up to it over frames, and the sprite methods cycle normal frames or
 * switch to the muteki or aseri image.
 */
using UnityEngine;

public class RiderCat : MonoBehaviour {
	public Sprite[] normalImages;
	public Sprite mutekiImage;
	public Sprite aseriImage;
	
	private SpriteRenderer rend;
	private int nowNormalAnimId;
	private Vector3 standartLocalPos;
	private bool isStartRide;
	private float startRidePer;

	// Use this for initialization
	void Start () {
			rend = this.gameObject.GetComponent<SpriteRenderer>();
			rend.sprite = normalImages[0];
			nowNormalAnimId = 0;
			// Start must run before StartRide, since the seated position is taken here.
			standartLocalPos = this.transform.localPosition;

			isStartRide = false;
			startRidePer = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// 座席着座アニメ
		if (this.isStartRide) {
			if (this.startRidePer >= 1f) {
				isStartRide = false;
				this.transform.localPosition = standartLocalPos;
			}else{
				Vector3 ridePos = standartLocalPos;
				// At per 0 the cat sits 0.9 below, at 0.5 it is 0.45 below.
				float addY = Mathf.Lerp(-0.9f, 0f, this.startRidePer);
				ridePos.y += addY;
				this.transform.localPosition = ridePos;
			}
			// Advances 0.1 per frame, so the rise takes about ten frames; once per reaches 1 the
			// position snaps to standartLocalPos and the ride ends.
			startRidePer += 0.1f;
		}
	}
	
	public void StartRide(){
		this.isStartRide = true;
		startRidePer = 0f;
	}
	
	public void NextNormalSprite(){
		this.nowNormalAnimId ++;
		// Wraps to the first normal sprite after the last.
		if (this.nowNormalAnimId >= this.normalImages.Length) {
			this.nowNormalAnimId = 0;
		}
		this.rend.sprite = this.normalImages[this.nowNormalAnimId];
	}
	
	public void SetMutekiSprite(){
		this.rend.sprite = this.mutekiImage;
	}
	

	public void SetAseriSprite(){
		this.rend.sprite = this.aseriImage;
	}
}
