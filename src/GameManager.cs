/*
 * Runs one play session of the cart game: Start finds the scene objects, swaps each seat
 * placeholder under the cart for a rider-cat prefab instance, sets the tutorial and recording
 * modes, then calls gameStart. While isGameOver is false, Update runs per-frame checks for BGM,
 * cart death, background fades, bat spawns and random voices, all keyed to the distance read from
 * ScrollManager. riderNum is the shared rider count and also the index into catBros, so the add,
 * reduce and reset methods trigger the animation on the cat in the matching seat. gameOver saves
 * and posts the distance and schedules the result screen. ContinueGame later clears the flag and
 * refills the cart, and collected coins start the slot, whose result is applied to the cart.
 */
using UnityEngine;
using Zoo.MewMewCatTrolley.Slot; //追加

///<summary>
/// ゲーム全体をつかさどる
///</summary>
public class GameManager : MonoBehaviour
{
		/// <summary>
		/// Cart capacity; AddRider caps riderNum here, and catBros gets one extra slot so seats can
		/// be indexed 1 to this value.
		/// </summary>
		private int maxRiderNum = 10;
		/// <summary>
		/// Seat Cat{i} takes prefab i-1, so this array needs at least maxRiderNum entries.
		/// </summary>
		public GameObject[] riderCatPrefabs;	//[0]1猫Prefab [1]2猫Prefab..

		private Cart cart;					//カートクラス
		private GameObject gameGui;	//GUIキャンバス情報
		private GameObject gameOverScreen;	//ゲームオーバー時スクリーン
		private GameObject pauseBtn;		//ポーズボタン
		private GameObject kinshiMark;		//禁止マーク
		private GameObject pausePanel;		//ポーズパネル
		private GameObject blackScreen;		//起動時の黒スクリーン
		private GameObject guardScreen;		//誤作動防止カバー
		private ScrollManager scrollManager;//スクロール管理クラス
		private Zoo.MewMewCatTrolley.Slot.Slot slot;				//スロット管理クラス
		/// <summary>
		/// Index 0 stays null and seats are 1-based, so catBros[riderNum] is always the cat in the
		/// highest occupied seat.
		/// </summary>
		private GameObject[] catBros;		//猫ゲーオブジェクト取得
		private int riderNum;				//乗っている猫数
		/// <summary>
		/// Reduced by 100 and the slot started each time a pickup brings it to 100 or more.
		/// </summary>
		private int coinNum;				//隠しコインの現在数
		/// <summary>
		/// Incremented before it is returned, so the first passenger ID handed out is 1.
		/// </summary>
		private int totalMan;				//出した乗客数の合計(IDカウント用)
		private bool isGameOver;			//ゲームオーバーしているか
		private bool isPosing;				//ポーズ中か
		/// <summary>
		/// Advanced by a random step from its previous value, not from the current distance, so bat
		/// spacing stays tied to fixed thresholds.
		/// </summary>
		private int nextBatDistance;		//次にコウモリを出す距離(m)
		private int nextVoiceDistance;		//次に状況に応じたボイスを出す距離(m)
		/// <summary>
		/// Starts at 1 and steps to 2 at 1000 m and to 3 at 2000 m; at 3 neither branch of
		/// checkBgChange matches, so only two fades happen.
		/// </summary>
		private int tempBgLv;				//背景を変えたタイミングをとるための変数
		private bool isTutorial = true;		//チュートリアルモードフラグ
		private bool isRecording;			//動画撮影モードフラグ
		private int resultDistance;			//移動距離結果
		private bool isNewRecord;			//記録更新したかどうか

		void Awake ()
		{
				Application.targetFrameRate = 30;	// FPS制限
		}

		/// <summary>
		/// アプリの一時停止・再開
		/// </summary>
		void OnApplicationPause (bool pause)
		{
				Debug.Log ("OnApplicationPause pause:" + pause + " isRecording:" + isRecording);
				if (pause) {
						// 動画撮影モードだったら録画終了
						if (isRecording) {
								// Recording is stopped on pause, but resuming does not restart it.
								SingletonMonoBehaviour<LobiManager>.Instance.StopRecoding ();
						}
				}
		}

		// Initialization
		void Start ()
		{
				// Screen
				SingletonMonoBehaviour<GlobalBox>.Instance.NowScene = "GameScene";

				// GameObject.Find returns null for a missing name, so GetComponent here throws if
				// "Cart", "ScrollManager" or "Slot" is absent from the scene.
				cart = GameObject.Find ("Cart").GetComponent<Cart> ();
				scrollManager = GameObject.Find ("ScrollManager").GetComponent<ScrollManager> ();
				gameGui = GameObject.Find ("GamePlayGui");
				slot = GameObject.Find("Slot").GetComponent<Zoo.MewMewCatTrolley.Slot.Slot>();
				// All these panels must be direct children of GamePlayGui.
				gameOverScreen = gameGui.transform.FindChild ("GameOverPanel").gameObject;
				pauseBtn = gameGui.transform.FindChild ("PauseButton").gameObject;
				kinshiMark = gameGui.transform.FindChild ("KinshiMark").gameObject;
				pausePanel = gameGui.transform.FindChild ("PausePanel").gameObject;
				blackScreen = gameGui.transform.FindChild ("BlackScreen").gameObject;
				guardScreen = gameGui.transform.FindChild ("GuardScreen").gameObject;

				// 猫ゲーオブジェクトをInstantiateする
				catBros = new GameObject[maxRiderNum+1];
				// Seat placeholders live at Cart/Trokko/Bros and are named Cat01 to Cat10.
				Transform trokko = ((Transform)cart.transform).FindChild ("Trokko");
		
		Transform bros = ((Transform)trokko.transform).FindChild ("Bros");
		catBros [0] = null;
		for (int i = 1; i <= maxRiderNum; i++){
			// D2 pads to two digits, e.g. i = 3 gives "Cat03".
			string catName = "Cat"+string.Format("{0:D2}",i);
			GameObject bro = bros.FindChild(catName).gameObject ;
			if(bro){
				// Each prefab copy takes the placeholder's position and rotation and is parented
				// to Bros, then the placeholder is destroyed.
				GameObject broInstance = (GameObject)Instantiate(riderCatPrefabs[i-1],bro.transform.position, bro.transform.rotation);
				broInstance.transform.parent = bros;
				catBros[i] = broInstance;
				Destroy(bro.gameObject);
			}else{
				catBros[i] = null;
			}
		}

				// Initialize
				ShowGameOverScreen (false);
				ShowPausePanel (false);
				hideKinshiMark();
				isPosing = false;

				// FPS表示
				SingletonMonoBehaviour<AllocMem>.Instance.show = SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;

				// 撮影モードチェック
				checkPlayMode();

				// チュートリアルモードのセット
				isTutorial = !SingletonMonoBehaviour<SaveManager>.Instance.Info_TutoEnded || SingletonMonoBehaviour<GlobalBox>.Instance.IsForceTutorial;
				// Tutorial runs when it has not yet been completed or when it is forced from
				// GlobalBox.
				setTutorial(isTutorial);

				// 実際のゲーム進行を行う
				gameStart ();
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Cancelキー入力でデバイスの「戻る」ボタンを呼び出し
				if(Input.GetKeyUp(KeyCode.Escape)) {
						SingletonMonoBehaviour<CommonFuncs>.Instance.ShowQuitDialog();
				}

				// 定期的に実行
				if(Time.frameCount%30==0)	{
						// With the 30 fps target set in Awake, this runs about once per second.
						System.GC.Collect(); //30フレームごとにメモリを解放する
				}

				// ゲームオーバー判定
				if (!isGameOver) {
						// These checks stop once gameOver sets the flag, and resume when
						// ContinueGame clears it.
						checkAlone ();
						checkDeath ();
						checkBgChange ();
						checkReleaseBat ();
						checkRundomVoice ();
				}
		}

		
		/// <summary>
		/// 背景が変わるタイミングをチェック
		/// </summary>
		void checkBgChange ()
		{
				// Example: with tempBgLv 1, the first frame at 1000 m raises it to 2 and fires the
				// fade, and nothing more happens until 2000 m.
				int distance = scrollManager.GetDistance ();
				if (tempBgLv <= 1) {
						if (distance >= 1000) {
								tempBgLv += 1;
								Animator anime = GameObject.Find ("BgFader").GetComponent<Animator> ();
								anime.SetTrigger ("FadeTrigger");
						}
				} else if (tempBgLv == 2) {
						if (distance >= 2000) {
								tempBgLv += 1;
								Animator anime = GameObject.Find ("BgFader").GetComponent<Animator> ();
								anime.SetTrigger ("FadeTrigger");
						}
				}
		}
	
		/// <summary>
		/// ランダムなボイスを定期的に再生できるかチェック
		/// </summary>
		void checkRundomVoice ()
		{
				int distance = scrollManager.GetDistance ();
				// Fewer riders make a longer gap between voices. Example: riderNum 1 gives
				// (10-1)*10 = 90, and with the integer Random.Range giving 10 to 29, the next
				// voice comes 100 to 119 m later. A full cart gives a gap of only 10 to 29 m.
				int riderVoiceBuf = (maxRiderNum - riderNum) * 10;
				if (riderVoiceBuf < 0) {
						riderVoiceBuf = 0;
				}

				// At most one voice per frame; the threshold moves once even if the distance
				// jumped several intervals.
				if (distance >= nextVoiceDistance) {
						SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Random ();
						nextVoiceDistance += riderVoiceBuf + Random.Range (10, 30);
				}
		}
	
		/// <summary>
		/// コウモリ出現タイミングをチェック
		/// </summary>
		void checkReleaseBat ()
		{
				int distance = scrollManager.GetDistance ();
				int mapLv = scrollManager.GetMapLv ();
				// Gaps shrink with map level. Example: mapLv 5 gives a min of 150 and a max of
				// 280. The min floors at 20 from mapLv 18 and the max at 100 from mapLv 50.
				int batIntervalMin = 200 - mapLv * 10;
				if (batIntervalMin < 20) {
						batIntervalMin = 20;
				}
				int batIntervalMax = 300 - mapLv * 4;
				if (batIntervalMax < 100) {
						batIntervalMax = 100;
				}
				if (distance >= nextBatDistance) {
						// During the tutorial no bat is fired, but the threshold still advances.
						if (!isTutorial) {
								SingletonMonoBehaviour<GameEventManager>.Instance.ShotBatS ();
						}
						nextBatDistance += Random.Range (batIntervalMin, batIntervalMax);
				}
		}
	
		/// <summary>
		/// チュートリアルモードをセット
		/// </summary>
		private void setTutorial (bool useTutorial)
		{
				if (useTutorial) {
						cart.SetTutorial (true);//カート自体の処理のため
						GetComponent<TutorialController> ().StartTutorial ();
						// The pause button stays disabled for the whole tutorial, and EndTutorial
						// re-enables it.
						pauseBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
				} else {
						cart.SetTutorial (false);
						GetComponent<TutorialController> ().DisableTutorial ();
				}
		}

		/// <summary>
		/// チュートリアル終了処理
		/// </summary>
		public void EndTutorial ()
		{
				isTutorial = false;
				cart.SetTutorial (false);
				// Saved so the next Start skips the tutorial unless it is forced.
				SingletonMonoBehaviour<SaveManager>.Instance.Info_TutoEnded = true;
				pauseBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;
		}

		/// <summary>
		/// 撮影モード状態をチェック
		/// </summary>
		private void checkPlayMode ()
		{
				// プレイモードの確認
				int playMode = SingletonMonoBehaviour<GlobalBox>.Instance.PlayMode;
				isRecording = false;
				// Only PlayMode 1 turns recording on; any other value leaves it off.
				if (playMode == 1) {
						isRecording = true;
				}
				Debug.Log ("PlayMode isRecording:" + isRecording + "(" + playMode + ")");
		}

		/// <summary>
		/// ゲームスタート
		/// </summary>
		private void gameStart ()
		{
				Debug.Log ("Game Start."); 
				riderNum = 1; //NOTE:開始時は0だが、ここでずらして乗ってるようにしてる
				coinNum = 0;
				totalMan = 0;
				isGameOver = false;
				resultDistance = 0;
				isNewRecord = false;
				nextBatDistance = 200; //200mからバット出現
				nextVoiceDistance = 50; //50mから出現
				// Starting at 1 makes 1000 m the first background fade.
				tempBgLv = 1;


				scrollManager.RoadStart (isTutorial);
				scrollManager.RegularScroll (); //通常スクロールにうつる

				// Cart初期化(残骸のクリア)
				cart.ResetCart (false);

				// 猫が乗るアニメーション
				Animator anime = catBros [1].GetComponent<Animator> ();
				// An Animator test is false when the component is missing, so a cat without one is
				// skipped.
				if (anime) {
						anime.SetTrigger ("RideOnTrigger");
				}

				// 動画撮影モードだったら録画開始
				if (isRecording) {
						SingletonMonoBehaviour<LobiManager>.Instance.StartRecoding ();
				}

				// BGM再生開始
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Driving ();
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Start ();

				// アイコン広告の位置変更
				SingletonMonoBehaviour<AdManager>.Instance.ChangeIconAdPos (AdManager.AdAlignVertical.TOP, AdManager.AdAlignHorizontal.RIGHT);
		}
	
		/// <summary>
		/// ゲームオーバー発生
		/// </summary>
		private void gameOver ()
		{
				Debug.Log ("Game Over.");
				// Set first so Update stops its checks and checkDeath cannot call gameOver again.
				isGameOver = true;

				// スクロールを止める
				scrollManager.EndScroll ();

				// BGM変更
				SingletonMonoBehaviour<SoundManager>.Instance.StopBgm ();
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Result ();

				// 猫を元に戻す
				Invoke ("resetCatNum", 1.5f); //経った時間後にメソッド呼び出し

				// ゲームオーバースクリーンを表示
				Invoke ("ShowGameOverScreen", 2f);

				// 動画撮影モードだったら録画終了
				if (isRecording) {
						SingletonMonoBehaviour<LobiManager>.Instance.StopRecoding (2f);
				}

				// スコアを記録
				recordResult ();

				// 結果をpostする
				postResult ();

				// アイコン広告の位置変更
				SingletonMonoBehaviour<AdManager>.Instance.ChangeIconAdPos (AdManager.AdAlignVertical.BOTTOM, AdManager.AdAlignHorizontal.RIGHT);
		}

		/// <summary>
		/// ゲーム続行処理
		/// </summary>
		public void ContinueGame ()
		{
				// 止まっていたスクロールを再開
				isGameOver = false;
				ShowGameOverScreen (false);
				gameGui.GetComponent<GameGuiEventHandler> ().ShowContinuePanel (false);
				gameGui.GetComponent<GameGuiEventHandler> ().ShowContinuePreparePanel (false);

		// One rider again, matching the ride-on animation on catBros[1] below.
		riderNum = 1; //ライダー数を初期化
		scrollManager.RegularScroll();

				// Cartリセット(乗客カウントをクリアしてる)
				cart.ResetCart (true);

				// 猫が乗るアニメーション
				Animator anime = catBros [1].GetComponent<Animator> ();
				if (anime) {
						anime.SetTrigger ("RideOnTrigger");
				}
				// 時間差をつけて乗客を歩かせる
				SingletonMonoBehaviour<GameEventManager>.Instance.DropMen (1);
				// Four passengers are dropped at 1, 1.5, 2 and 2.5 s delays so they arrive one at
				// a time.
				SingletonMonoBehaviour<GameEventManager>.Instance.DropMen (1.5f);
				SingletonMonoBehaviour<GameEventManager>.Instance.DropMen (2);
				SingletonMonoBehaviour<GameEventManager>.Instance.DropMen (2.5f);

				// 動画撮影モードだったら録画開始
				if (isRecording) {
						SingletonMonoBehaviour<LobiManager>.Instance.StartRecoding ();
				}

				// BGM再生開始
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Driving ();

				// アイコン広告の位置変更
				SingletonMonoBehaviour<AdManager>.Instance.ChangeIconAdPos (AdManager.AdAlignVertical.TOP, AdManager.AdAlignHorizontal.RIGHT);
		}


		/// <summary>
		/// 衝突判定
		/// </summary>
		private void checkDeath ()
		{
				if (!cart.IsAlive () && !isGameOver) {
						gameOver ();
				}
		}

		/// <summary>
		/// 撮影モードかどうかを取得
		/// </summary>
		public bool IsRecording ()
		{
				return isRecording;
		}

		/// <summary>
		/// ゲームオーバースクリーンの表示切り替え
		/// </summary>
		public void ShowGameOverScreen (bool show)
		{
				gameOverScreen.SetActive (show);

				// スコア表示設定
				if (show) {
						// recordResult runs in gameOver before this delayed call, so the current
						// and best values are already updated here.
						gameOverScreen.GetComponent<GameOver> ().ResetDisp (GetNowRecord (), GetBestRecord ());
				}
		}

		/// <summary>
		/// ゲームオーバースクリーンを表示
		/// </summary>
		public void ShowGameOverScreen ()
		{
				ShowGameOverScreen (true);
		}
	
		/// <summary>
		/// ポーズスクリーンの表示切り替え
		/// </summary>
		public void ShowPausePanel (bool show)
		{
				pausePanel.SetActive (show);
		}

		/// <summary>
		/// ポーズ開始
		/// </summary>
		public void PauseGame ()
		{
				isPosing = true;
				ShowPausePanel (true);	// ポーズ画面バナー表示
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Pause ();
				// timeScale 0 freezes scaled time, including pending Invoke timers, while Update
				// keeps running.
				Time.timeScale = 0;
		}
	
		/// <summary>
		/// ポーズ解除
		/// </summary>
		public void ResumePause ()
		{
				Time.timeScale = 1;
				isPosing = false;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide ();
				ShowPausePanel (false);
		}
	
		/// <summary>
		/// ポーズ中かどうか取得
		/// </summary>
		public bool IsPosing ()
		{
				return isPosing;
		}

		/// <summary>
		/// 黒スクリーンの表示を切り替える
		/// </summary>
		public void ShowBlackScreen (bool show)
		{
				blackScreen.SetActive (show);
		}

		/// <summary>
		/// 誤作動防止スクリーンの表示を切り替える
		/// </summary>
		public void ShowGuardScreen (bool show)
		{
				guardScreen.SetActive (show);
		}

		/// <summary>
		/// 現在の猫の数を取得
		/// </summary>
		public int GetRiderNum ()
		{
				return riderNum;
		}
    
  	/// <summary>
  	/// マックスの猫の数を取得
  	/// </summary>
  	public int GetMaxRiderNum ()
  	{
  			return maxRiderNum;
  	}

		/// <summary>
		/// ライダー数が電車の容量を超えているかどうか
		/// </summary>
		public bool IsRiderFull ()
		{
				// Uses >= because AddRider never lets riderNum pass maxRiderNum.
				if (riderNum >= maxRiderNum) {
						return true;
				}
				return false;
		}

		/// <summary>
		/// 次に発生させる乗客のIDを返却する(カウントも1加算される)
		/// </summary>
		public int GetNewManId ()
		{
				totalMan++;
				return totalMan;
		}

		/// <summary>
		/// 乗客数を集計します
		/// </summary>
		private void countRiderNum ()
		{
				// Recounts riders from the scene instead of using the running count: every object
				// tagged "Men" must carry a Man component, and those reporting IsRiding are
				// counted. The BGM rule from checkAlone is then applied.
				int rider = 0;
				// 乗客数を集計
				GameObject[] mens = GameObject.FindGameObjectsWithTag ("Men");
				foreach (GameObject men in mens) {
						if (men.GetComponent<Man> ().IsRiding ()) {
								rider ++;
						}
				}
				riderNum = rider;

				// BGM切り替えのチェック
				if (!isGameOver) {
						if (riderNum <= 1 && scrollManager.GetDistance () >= 100) {
								if (scrollManager.GetPetternNum () >= 3) {
										SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Pinch ();
								}
						} else {
								SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Driving ();
						}
				}				
		}
		
		/// <summary>
		/// 乗客数の状態をチェック
		/// </summary>
		private void checkAlone()
		{
				if (!isGameOver) {
						// Pinch BGM needs at most one rider, at least 100 m and a pattern number
						// of 3 or more. If the first two hold but the pattern is below 3, neither
						// track is requested. In every other case the driving BGM is requested
						// each frame.
						if (riderNum <= 1 && scrollManager.GetDistance () >= 100) {
								if (scrollManager.GetPetternNum () >= 3) {
										SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Pinch ();
								}
						} else {
								SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Driving ();
						}
				}				
		}

		/// <summary>
		/// 乗客数をひとりぶん加算表示アップデートする
		/// </summary>
		public void AddRider ()
		{
				// 加算するため、ループ処理が不要
				int move = 1;

				// 乗せた猫の数カウントアップ
				int buf = riderNum;
				// Example: riderNum 9 becomes 10. At 10 it stays 10 and cat 10 replays the ride-on
				// animation.
				buf += move;

				if (buf >= maxRiderNum) {
						buf = maxRiderNum; //マックスでカンスト
				}

				riderNum = buf;

				// 猫が乗るアニメーション
				Animator anime = catBros [riderNum].GetComponent<Animator> ();
				if (anime) {
						Debug.Log ("RideOnTrigger set. riderNum:" + riderNum);
						// Clears a DeathTrigger possibly left set from an earlier loss so it
						// cannot fire along with the ride-on.
						anime.ResetTrigger ("DeathTrigger");
						anime.SetTrigger ("RideOnTrigger");
				}

				// 乗客が乗り込んできたボイス
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Riding ();
		}
    
    /// <summary>
    /// 乗客減らすやつ
    /// </summary>
    public void ReduceRider (int num)
    {
		Debug.Log ("ReduceRider num:" + num);
    		// 吹っ飛ばすenemyに数値を渡す必要あるためイレギュラー
		int bufPre = riderNum;
		int buf = riderNum;

		// Example: riderNum 5 with num 3 becomes 2, and cats 5, 4 and 3 fly off. riderNum 3 with
		// num 5 is held at 1. A lone rider goes to 0 whatever num is.
		if (buf <= 1) {
			// 最後のマンが事故死する場合
			buf = 0; //0にしてゲームオーバー
			
		} else {
			buf -= num;
			if (buf <= 1) {
				buf = 1; //最後の1人は残す
			}
		}

	 	riderNum = buf;

	 	// カウントしてる分だけループさせる
		for (int i = bufPre; i > riderNum; i--) {

			//猫が吹っ飛ぶ演出を行う
			SingletonMonoBehaviour<GameEventManager>.Instance.FlyCat (i);
			
			// 猫がやられるアニメーション
			Animator anime = catBros [i].GetComponent<Animator> ();
			if (anime) {
				anime.SetTrigger ("DeathTrigger");
			}
		}
    }
    
    /// <summary>
    /// 乗客を全員減らすやつ
    /// </summary>
    public void ReduceRiderAll ()
    {
      Debug.Log ("ReduceRiderAll");
      // 吹っ飛ばすenemyに数値を渡す必要あるためイレギュラー
      int bufPre = riderNum;
      // Example: 6 riders drop to 1, and cats 6 to 2 fly off; a single rider drops to 0 and cat 1
      // flies off.
      if (bufPre == 1) {
        // 最後のマンが事故死する場合
        riderNum = 0;
      }else{
        // 猫は残しておく
        riderNum = 1;
      }
      
      // カウントしてる分だけループさせる
      for (int i = bufPre; i > riderNum; i--) {
          
          //猫が吹っ飛ぶ演出を行う
          SingletonMonoBehaviour<GameEventManager>.Instance.FlyCat (i);
          
          // 猫がやられるアニメーション
          Animator anime = catBros [i].GetComponent<Animator> ();
          if (anime) {
            anime.SetTrigger ("DeathTrigger");
          }
      }
    }

		/// <summary>
		/// 猫の数をリセット
		/// </summary>
		private void resetCatNum ()
		{
				// Scheduled 1.5 s after game over; plays the death animation on every occupied
				// seat from the top down, then empties the count.
				Debug.Log ("resetCatNum");
				// カウントしてる分だけループさせる
				for (int i = riderNum; i >= 1; i--) {
						// 猫がやられるアニメーション
						Animator anime = catBros [i].GetComponent<Animator> ();
						if (anime) {
								anime.SetTrigger ("DeathTrigger");
						}
				}
				riderNum = 0;
		}

		/// <summary>
		/// 猫のブロス座標を取得
		/// </summary>
		public Vector3 GetCatBrosPos (int id)
		{
				// Ids of 1 or below, and ids past the array, give the origin instead of a seat
				// position.
				if (id <= 1 || id >= catBros.Length) {//カンストバグ想定
						return new Vector3 (0f, 0f, 0f);
				} else {
						return catBros [id].transform.position;
				}
		}

		/// <summary>
		/// 禁止マークを表示
		/// </summary>
		public void ShowKinshiMark ()
		{
				// The activeSelf guard keeps repeated calls from replaying the sound or stacking
				// hide timers while the mark is shown; it hides after 1 s.
				if (!kinshiMark.activeSelf) {
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_MaxMen ();
						kinshiMark.SetActive (true);
						Invoke ("hideKinshiMark", 1f);
				}
		}

		/// <summary>
		/// 禁止マークを表示(指定秒後)
		/// </summary>
		public void ShowKinshiMark (float delay)
		{
				// Delays through Invoke, so the parameterless overload with its guard is the one
				// run.
				Invoke ("ShowKinshiMark", delay);
		}
		

		/// <summary>
		/// 禁止マークを非表示
		/// </summary>
		private void hideKinshiMark ()
		{
				kinshiMark.SetActive (false);
		}
		
		/// <summary>
		/// 現在の記録を取得:移動距離
		/// </summary>
		public int GetNowRecord ()
		{
				return resultDistance;
		}

		/// <summary>
		/// 歴代ベスト記録を取得
		/// </summary>
		public int GetBestRecord ()
		{
				int best = SingletonMonoBehaviour<SaveManager>.Instance.Rec_Best;
				return best;
		}

		/// <summary>
		/// 記録を更新したかどうか
		/// </summary>
		public bool IsNewRecord ()
		{
				return isNewRecord;
		}

		/// <summary>
		/// リザルトデータを記録
		/// </summary>
		private void recordResult ()
		{
				resultDistance = scrollManager.GetDistance();
				int best = GetBestRecord ();
				// A negative saved best counts as no record. Example: best 800 and result 950
				// saves 950; an equal result is not a new record.
				if (best < 0 || (best >= 0 && best < resultDistance)) {
						Debug.Log ("save Best Record."); 
						isNewRecord = true;
						SingletonMonoBehaviour<SaveManager>.Instance.Rec_Best = resultDistance;
				}
		}
		
		/// <summary>
		/// ランキングにリザルトをPOST
		/// </summary>
		private void postResult ()
		{
				// Only distances above zero are sent to the ranking.
				if (resultDistance > 0) {
						SingletonMonoBehaviour<LobiManager>.Instance.PostRanking (resultDistance);
				}
		}
		
		/// <summary>
		/// 本日の記録評価を行う
		/// </summary>
		public int EstimateResult ()
		{
				// 0:そこそこ 1:とてもいい -1:いまいち
				if (isNewRecord) {
						return 1;
				} else {
						// Re-reads the distance and overwrites resultDistance. Example: 299 m
						// gives -1, 300 to 999 m gives 0, and 1000 m or more gives 1.
						resultDistance = scrollManager.GetDistance ();
						if (resultDistance < 300) {
								return -1;
						} else if (resultDistance < 1000) {
								return 0;
						} else {
								return 1;
						}
				}
		}
		
		/// <summary>
		/// コイン取得数を追加
		/// </summary>
		public void AddCoinNum (int addNum)
		{
				// Example: 90 coins plus 30 leaves 20 and starts the slot; only 100 is taken off
				// per call.
				coinNum += addNum;
				if (coinNum >= 100) {
						coinNum -= 100;
						slot.SlotStart ();
				}

		}
		
		/// <summary>
		/// コインLV1を取得(＝鬼ぬる)
		/// </summary>
		public void AddCoinLv1 ()
		{
				// Reaching 100 takes 50 Lv1, 20 Lv2 or 4 Lv3 pickups.
				AddCoinNum (2);
		}
		
		/// <summary>
		/// コインLV2を取得(＝ぬるめ)
		/// </summary>
		public void AddCoinLv2 ()
		{
				AddCoinNum (5);
		}
		
		/// <summary>
		/// コインLV3を取得(＝通常)
		/// </summary>
		public void AddCoinLv3 ()
		{
				AddCoinNum (30);
		}

		/// <summary>
		/// コイン取得数を取得
		/// </summary>
		public int GetCoinNum ()
		{
				return coinNum;
		}

		/// <summary>
		/// スロットの結果を呼び出す
		/// </summary>
		public void InvokeSlotResult (Zoo.MewMewCatTrolley.Slot.SlotItem hitId)
		{
				// カートが死んでいた場合何も演出を行わない
				if (!cart.IsAlive ()) {
						// A slot that finishes after the cart is dead has no effect.
						return;
				}

				// Item kinds not listed here do nothing.
				switch (hitId) {
				case Zoo.MewMewCatTrolley.Slot.SlotItem.Muteki: // 無敵
						cart.SetMuteki ();
						break;
				case Zoo.MewMewCatTrolley.Slot.SlotItem.Jet: // ジェット
						cart.SetJet ();
						break;
				case Zoo.MewMewCatTrolley.Slot.SlotItem.Men: // 1人
						SingletonMonoBehaviour<GameEventManager>.Instance.DropMen ();
						break;
				// The three drops are spaced 0.5 s apart, from 0 to 1 s.
				case Zoo.MewMewCatTrolley.Slot.SlotItem.Menlot: // 3人
						SingletonMonoBehaviour<GameEventManager>.Instance.DropMen ();
						SingletonMonoBehaviour<GameEventManager>.Instance.DropMen (0.5f);
						SingletonMonoBehaviour<GameEventManager>.Instance.DropMen (1.0f);
						break;
				case Zoo.MewMewCatTrolley.Slot.SlotItem.Missile: // ミサイル
						SingletonMonoBehaviour<GameEventManager>.Instance.LaunchMissiles ();
						break;
				}
		}
}
