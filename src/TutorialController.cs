/*
 * Runs the in-game tutorial as seven phases keyed to scroll distance. After StartTutorial, each
 * phase waits until ScrollManager reports a distance past its threshold, then shows that phase's
 * panel and freezes time. Phases 1 and 2 resume on a mouse press and make the cart jump; the other
 * phases resume once NextBtnTapped has been called. After phase 6 the tutorial hides and calls
 * GameManager.EndTutorial. Awake needs GameManager, ScrollManager, Cart and TutorialPanel with
 * children Panel00 to Panel06.
 */
using UnityEngine;
using System.Collections.Generic;       // for LIST ////////////////
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

	public Sprite[] tutoEn;
	public Sprite[] tutoJp;

	private GameManager	gameManager;
	private GameObject	tutorialPanel;
	private GameObject[]	panels;
	private Cart cart;
	private ScrollManager scrollManager;

	/// <summary>
	/// panelNum sets both the panel array size and how many sprites are read, so tutoEn and tutoJp
	/// each need at least 7 entries.
	/// </summary>
	private int panelNum = 7;

	private int		phase;
	private	int		step;
	private float 	distance;
	private bool	isTutorial;
	private bool	isNextBtnTapped;

	// Use this for initialization
	void Awake () {
		gameManager  = GameObject.Find ("GameManager").GetComponent<GameManager>();
		tutorialPanel = GameObject.Find ("TutorialPanel").gameObject;
		panels = new GameObject[panelNum];
		for (int i = 0; i < panels.Length; i++) {
			// The name is "Panel0" plus the index, giving Panel00 to Panel06.
			string panelName = "Panel0" + i.ToString ();
			GameObject gm = tutorialPanel.transform.FindChild (panelName).gameObject;
			panels [i] = gm;
		}
		scrollManager = GameObject.Find ("ScrollManager").GetComponent<ScrollManager>();
		cart = GameObject.Find("Cart").GetComponent<Cart>();

		isTutorial = false;
		phase = 0;
		step = 0;
		distance = 0;
		isNextBtnTapped = false;

		// The root panel and every child start hidden, so nothing shows until StartTutorial.
		tutorialPanel.SetActive (false);
		hideAllPanels ();

		setTutoContents ();
	}

	private void setTutoContents() {
		Debug.Log ("Language:" + Application.systemLanguage);

		Sprite[] tutos;

		if (SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese ()) {
			tutos = tutoJp;

		} else {
			tutos = tutoEn;
		}

		for (int i = 0; i < panelNum; i++) {
			panels [i].GetComponent<Image> ().sprite = tutos [i];
		}
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!isTutorial) {
			return;
		}

		distance = scrollManager.GetDistance ();
		Debug.Log ("tutorial updating");

		// Thresholds rise phase by phase: 15, 24, 35, 65, 175, 225 and 325; phases 1 and 2 are the
		// tap-to-jump steps.
		if (phase == 0) {
			phaseProcess (15.0f, false);

		} else if (phase == 1) {
			phaseProcess (24.0f, true);

		} else if (phase == 2) {
			phaseProcess (35.0f, true);
			
		} else if (phase == 3) {
			phaseProcess (65.0f, false);
			
		} else if (phase == 4) {
			phaseProcess (175.0f, false);
			
		} else if (phase == 5) {
			phaseProcess (225.0f, false);
			
		} else if (phase == 6) {
			phaseProcess (325.0f, false);
			
		} else {
			// Any phase past 6 ends the tutorial half a second of game time later.
			Invoke ("endTutorial", 0.5f);
		}


	}

	public void StartTutorial(){

		phase = 0;
		step = 0;
		distance = 0;
		isNextBtnTapped = false;

		isTutorial = true;
		tutorialPanel.SetActive (true);
	}

	public void DisableTutorial(){
		phase = 0;
		step = 0;
		distance = 0;
		isNextBtnTapped = false;
		
		isTutorial = false;
		tutorialPanel.SetActive (false);
	}

	private void phaseProcess(float stopDistance, bool tapJump) {
		
		// Step 0 waits for the distance and step 1 waits for input; in phase 3, a distance of 66
		// shows Panel03 and sets timeScale to 0.
		if (step == 0) {
			if (distance > stopDistance) {	// print instruments
				step ++;
				
				showPanel (phase, true);
				stop ();
			}
		} else if (step == 1) {				// resume when user tapped if
			
			if (tapJump) {
				// Update still runs while timeScale is 0, so the press can be polled during the
				// freeze.
				if (Input.GetKeyDown(KeyCode.Mouse0)){
					resume ();
					cart.TutorialJump();
					showPanel (phase, false);
					step = 0;
					
					phase ++;
				}
			} else {
				//detect user tapped "Next" button....
				if (isNextBtnTapped) {
					// Clearing the flag first means one Next press advances only one phase.
					isNextBtnTapped = false;

					resume ();
					
					showPanel (phase, false);
					step = 0;
					phase ++;
				}
				
			}
		}
	}	


	private void stop() {
		// timeScale is global, so every time-scaled motion in the scene pauses, not only the
		// tutorial.
		Time.timeScale = 0.0f;
	}

	private void resume() {
		Time.timeScale = 1.0f;
	}
	
	private void showPanel(int paneiId, bool show){
		panels [paneiId].SetActive (show);
	}
	
	private void hideAllPanels() {
		for(int i=0; i< panels.Length; i++) {
			showPanel( i, false );
		}
	}

	private void endTutorial() {
		isTutorial = false;
		tutorialPanel.SetActive (false);

		gameManager.EndTutorial ();// to next scene...
	}





	// BUTTON
	public void NextBtnTapped(){
		// Read only in step 1 of a phase that has no tap jump.
		isNextBtnTapped = true;
	}
}
