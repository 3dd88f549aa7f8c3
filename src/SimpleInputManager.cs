/*
 * Tracks whether a left mouse press or touch counts as a game tap. A press is ignored when it
 * lands near the pause button or while the game manager reports posing. Other components poll
 * IsTapping to read the state.
 */
using UnityEngine;

public class SimpleInputManager : MonoBehaviour {


	private GameManager gameManager;
	private Camera guiCamera;

	private bool isTapping = false;


	private Vector3 touchStartPos;

	private Vector2 pauseBtnPos;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		guiCamera = GameObject.Find ("GuiCamera").GetComponent<Camera>();

		pauseBtnPos = FindObjectOfType<PauseButton>().GetPauseBtnPos();
		Debug.Log("pauseBtnPos:"+pauseBtnPos);

		isTapping = false;

	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Mouse0)){

			touchStartPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);

			Vector2 tc = (Vector2)guiCamera.ScreenToWorldPoint(touchStartPos);
			float distFromPauseBtn = Vector2.Distance(tc, pauseBtnPos);

			bool isPosing = gameManager.IsPosing();
			// The distance is measured in the GUI camera's world units. A press within 50 of the
			// pause button leaves isTapping false until release.
			if(distFromPauseBtn >= 50 && !isPosing){

				isTapping = true;
			}

		}
		
		if(Input.GetKey(KeyCode.Mouse0)){

		}

		if(Input.GetKeyUp(KeyCode.Mouse0)){
			isTapping = false;
		}
	}

	public bool IsTapping(){
		return isTapping;
	}

}
