/*
 * Models one rider. It starts riding on its first contact with an object tagged Cup or Men, and
 * while riding it is pulled sideways toward the cart. It falls to the FallenMen layer when it
 * drifts too far from the cart or drops below it. Explode and Crush knock it off with a random
 * force and set isExploded for one second, which pauses the pull. Instances sort by the ID that
 * GameManager hands out in Start.
 */
using UnityEngine;


public class Man : MonoBehaviour ,System.IComparable<Man>{

	private GameObject cart;
	private GameManager	gameManager;
	private bool		isRiding;

	private bool		isTouched;		//最初に接触したか
	private bool		isExploded;
	private int			manId = -1;		//識別ID

	/// <summary>
	/// A null other counts as larger, so null entries sort last; otherwise the order is ascending
	/// manId.
	/// </summary>
	public int CompareTo(Man other) {
		if (other == null) return -1;
		return this.manId - other.manId;
	}

		// Use this for initialization
	void Start () {
		cart = GameObject.Find ("Cart");
		
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		isRiding = false;

		isTouched = false;
		isExploded = false;

		manId  = gameManager.GetNewManId ();
	}

	// Update is called once per frame
	void Update () {
		judgeRiding();
	
		if(isRiding){
			
			if( isExploded == false ) {
				Vector3 cartVec = cart.transform.position;
				Vector3 myVec = this.transform.position;
				
				// The pull grows with the horizontal gap: a gap of 1.5 gives a force of 22.5. No
				// force is applied beyond a gap of 2.0, although riding continues up to 2.5.
				Vector2 newVec = new Vector3 (cartVec.x - myVec.x, 0);
				newVec *= 15;
				float distance = Mathf.Abs (cart.transform.position.x - this.transform.position.x);
				if( distance <= 2.0f ) {
					rigidbody2D.AddForce (newVec);
				}
			}
		}
		
		// 画面から出たらDestroy
		if (this.transform.position.x < -10 
		    || this.transform.position.y < -150) {
			Destroy (this.gameObject);
		}
		
		if( isRiding == false ){
			Vector3 start = this.transform.position;
			start.y -= 5.0f;
			Vector3 end = this.transform.position;
			end.y += 5.0f;
			Debug.DrawLine (start,end);
		}
	}
	
	void FixedUpdate() {
		
	}
	
	void OnCollisionEnter2D(Collision2D c){
		if (isTouched) {
			return;
		}
		
		// isTouched is never cleared, so a man can mount only once; after he falls, touching a cup
		// or another man does not put him back on.
		if (c.gameObject.tag == "Cup" || c.gameObject.tag == "Men") {
			isTouched = true;
			
			isRiding = true;
		}
	}	

	// public
	public bool IsRiding() {
		return isRiding;
	}
	public int GetManId() {
		return manId;
	}

	private void judgeRiding() {
		if (isRiding == false) {
			return;
		}

		// カートが跳ねられそうにない時、落ちる
		if( cart != null ) {
			float distance = Mathf.Abs (cart.transform.position.x - this.transform.position.x);
			// topDown is true when the man is more than 0.5 below the cart; with the cart at y 3,
			// a man at y 2.4 falls.
			bool topDown = cart.transform.position.y - 0.5f > this.transform.position.y;
			
			if( distance <= 2.5f && topDown == false ) {
				// 正常
				return;
			}
			
		}

		// A missing cart also ends riding.
		fall ();
	}

	private void fall() {
		isRiding = false;
		gameObject.layer = LayerMask.NameToLayer("FallenMen");
	}

	// 爆弾やられ
	public void Explode() {
		isExploded = true;

		Invoke ("resetExploded", 1.0f);

		fall ();
		
		float xForce = Random.Range(-10000.0f, 10000.0f);
		float yForce = Random.Range(1000.0f, 3000.0f);
		
		Vector2 newVec = new Vector3 (xForce, yForce);
		
		rigidbody2D.AddForce (newVec);
		
	}

	// ぶつかられ
	public void Crush() {
		isExploded = true;
		Invoke ("resetExploded", 1.0f);
		
		fall ();
		
		// Crush has a narrower and mostly forward range than Explode's ±10000 sideways push.
		float xForce = Random.Range (-500.0f, 2500.0f);
		float yForce = Random.Range (1000.0f, 1600.0f);
		
		Vector2 newVec = new Vector3 (xForce, yForce);
		
		rigidbody2D.AddForce (newVec);
		
	}

	public bool IsExploded() {
		return isExploded;
	}

	private void resetExploded() {
		isExploded = false;
	}
}
