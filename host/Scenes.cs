// The engine's scenes, built in code: the objects that the scripts look up by name, tag and child path,
// with their components, public fields (prefabs, blank sprites and clips) and button wiring. Objects are
// made in an order that lets each script's Start find what it needs. No game logic here.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SlotScript = Zoo.MewMewCatTrolley.Slot.Slot;

/// <summary>
/// Builds the game's three scenes in code and registers them with EngineHost under their names.
/// RegisterAll fixes the screen size, fills the static prefab fields in Prefabs, then passes the
/// Title, Loading and Game methods as scene builders. Each builder first calls SystemObj, which
/// makes the shared system object only when no GlobalBox exists yet. It then makes cameras, UI
/// panels whose buttons and sliders are wired to the methods of the panel scripts, and world
/// objects that take prefabs from Prefabs. The small helpers create objects, place them and make
/// named blank sprites and clips.
/// </summary>
public static class Scenes {
	/// <summary>Builds the prefabs and registers the three scenes. Call after EngineHost.Reset.</summary>
	public static void RegisterAll() {
		// Commands' tap presses at the middle of this screen, (568, 320), and the GUI positions
		// below are in pixels of this 1136 by 640 screen.
		EngineHost.SetScreen(1136, 640);	// the game is played in landscape (CameraRect's 640/1136)
		// The scene builders read Prefabs' static fields, so this must run before any scene loads;
		// Program loads TitleScene only after RegisterAll.
		Prefabs.Build();
		// Only the method is handed over here; the scene's objects are made when EngineHost runs
		// it.
		EngineHost.RegisterScene("TitleScene", Title);
		EngineHost.RegisterScene("LoadingScene", Loading);
		EngineHost.RegisterScene("GameScene", Game);
	}

	//---------------------------------------------------------------
	// helpers (shared with Prefabs)
	//---------------------------------------------------------------
	/// <summary>A new object under parent (at its local origin), then its components.</summary>
	internal static GameObject Obj(string name, Transform parent, params Type[] comps) {
		// A RectTransform is asked for in the constructor, where it takes the plain Transform's
		// place; the loop below skips it so it is not added a second time.
		bool rect = Array.IndexOf(comps, typeof(RectTransform)) >= 0;
		GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		// Setting parent keeps the world position in Unity, so the local position is reset
		// afterwards to put the object on its parent's origin.
		go.transform.localPosition = Vector3.zero;
		foreach (Type t in comps) {
			if (t != typeof(RectTransform)) {
				go.AddComponent(t);
			}
		}
		return go;
	}

	/// <summary>
	/// Returns the object so a call chain can continue, as in Obj(...).At(...).Get&lt;...&gt;(); z
	/// is 0 unless given.
	/// </summary>
	internal static GameObject At(this GameObject go, float x, float y, float z = 0f) {
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	internal static T Get<T>(this GameObject go) where T : Component {
		return go.GetComponent<T>();
	}

	/// <summary>
	/// The sprite holds only a name, so the objects can be told apart when shown.
	/// </summary>
	internal static Sprite Spr(string name) {
		return new Sprite(name);
	}

	/// <summary>
	/// Numbering starts at 01: Sprs("help_en_", 6) gives help_en_01 to help_en_06.
	/// </summary>
	internal static Sprite[] Sprs(string name, int n) {
		Sprite[] a = new Sprite[n];
		for (int i = 0; i < n; i++) {
			a[i] = Spr(name + (i + 1).ToString("00"));
		}
		return a;
	}

	internal static AudioClip Clip(string name) {
		return new AudioClip(name);
	}

	static Transform Panel(string name, Transform parent, params Type[] comps) {
		GameObject go = Obj(name, parent, typeof(RectTransform), typeof(Image));
		foreach (Type t in comps) {
			go.AddComponent(t);
		}
		return go.transform;
	}

	/// <summary>
	/// The listener is what Commands' click reaches, since it only invokes onClick.
	/// </summary>
	static Button Btn(Transform parent, string name, UnityAction onClick) {
		Button b = Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).Get<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	static Text Txt(Transform parent, string name, string text = "") {
		Text t = Obj(name, parent, typeof(RectTransform), typeof(Text)).Get<Text>();
		t.text = text;
		return t;
	}

	static Image Img(Transform parent, string name, Sprite sprite = null) {
		Image i = Obj(name, parent, typeof(RectTransform), typeof(Image)).Get<Image>();
		i.sprite = sprite;
		return i;
	}

	/// <summary>
	/// The slider's new value is dropped and onChanged is called with no argument.
	/// </summary>
	static Slider Sld(Transform parent, string name, UnityAction onChanged) {
		Slider s = Obj(name, parent, typeof(RectTransform), typeof(Slider)).Get<Slider>();
		s.onValueChanged.AddListener(v => onChanged());
		return s;
	}

	/// <summary>
	/// The camera stands at z -10, in front of the objects at z 0. An orthographic size is half the
	/// visible height, so the GUI cameras' 320 fits the 640-pixel screen at one unit a pixel.
	/// </summary>
	static GameObject Cam(string name, float size, float x, float y, params Type[] comps) {
		GameObject go = Obj(name, null, typeof(Camera)).At(x, y, -10f);
		Camera cam = go.Get<Camera>();
		cam.orthographicSize = size;
		foreach (Type t in comps) {
			go.AddComponent(t);
		}
		return go;
	}

	// Every public clip field gets a blank clip named after it (two for a category of voices).
	static void Clips(object o) {
		// A field named X gets a clip named X; an array field gets exactly two, X01 and X02.
		// Fields of other types are left as they are.
		foreach (var f in o.GetType().GetFields()) {
			if (f.FieldType == typeof(AudioClip)) {
				f.SetValue(o, Clip(f.Name));
			} else if (f.FieldType == typeof(AudioClip[])) {
				f.SetValue(o, new AudioClip[] { Clip(f.Name + "01"), Clip(f.Name + "02") });
			}
		}
	}

	//---------------------------------------------------------------
	// the system object, built once and kept across loads
	//---------------------------------------------------------------
	static void SystemObj() {
		// Each scene builder calls this at its start, so the check keeps later loads from making a
		// second system object.
		if (UnityEngine.Object.FindObjectOfType<GlobalBox>() != null) {
			return;
		}
		GameObject sys = Obj("System", null, typeof(GlobalBox), typeof(SaveManager), typeof(SoundManager),
			typeof(VoiceController), typeof(AdManager), typeof(LobiManager), typeof(PurchaseManager),
			typeof(CommonFuncs), typeof(AllocMem));
		Clips(sys.Get<SoundManager>());
		Clips(sys.Get<VoiceController>());
	}

	// The cart's body, shared by the game's cart and the title's demo cart.
	static void CartBody(GameObject cart) {
		cart.layer = LayerMask.NameToLayer("Player");
		Transform t = cart.transform;
		Obj("ForceField", t, typeof(ParticleSystem));
		Obj("JetEngine", t, typeof(SpriteRenderer));
		Obj("EffMagnet", t, typeof(SpriteRenderer));
		// Sits 1 behind the cart and 0.3 below its pivot, which matches the 0.3 between the cart's
		// pivot and the ground in Prefabs.
		Obj("DustEffect", t, typeof(SpriteRenderer), typeof(Animator)).At(-1f, -0.3f);
		GameObject trokko = Obj("Trokko", t, typeof(SpriteRenderer));
		trokko.Get<SpriteRenderer>().sprite = Spr("trokko01");
		Transform bros = Obj("Bros", trokko.transform).transform;
		// Cat01 to Cat10 step 0.15 left and 0.35 up: Cat01 is at (0.45, 0.75), Cat10 at (-0.9,
		// 3.9), relative to Trokko.
		for (int i = 1; i <= 10; i++) {
			Obj("Cat" + i.ToString("00"), bros, typeof(SpriteRenderer)).At(0.6f - 0.15f * i, 0.4f + 0.35f * i);
		}
	}

	// The backgrounds: the controller with its background set (BgScroll rows), the stars.
	static void Backgrounds() {
		GameObject bg = Obj("BgController", null, typeof(BgController));
		bg.Get<BgController>().bgSetPrefabs = new GameObject[] { Prefabs.BgSet };
		// A z of 90 puts the stars farther from the camera at z -10 than the world at z 0.
		Obj("BgStar", bg.transform, typeof(BgStar)).At(8f, 4f, 90f).Get<BgStar>().StarPrefab = Prefabs.Stars;
	}

	static GameObject Road(string name, GameObject[] normal, GameObject[] bonus, GameObject[] tutorial) {
		ScrollManager sm = Obj(name, null, typeof(ScrollManager)).Get<ScrollManager>();
		sm.patternPrefabs = normal;
		sm.bonusPatternPrefabs = bonus;
		sm.tutorialPatternPrefabs = tutorial;
		// Made without a parent, at the world's x 30, apart from the ScrollManager object.
		Obj("SwitchMarker", null).At(30f, 0f);	// the next pattern comes once the last one's end passes here
		return sm.gameObject;
	}

	//---------------------------------------------------------------
	// TitleScene
	//---------------------------------------------------------------
	static void Title() {
		SystemObj();
		Transform canvas = Panel("TitleCanvas", null, typeof(TitleManager), typeof(Animator));
		TitleManager tm = canvas.gameObject.Get<TitleManager>();
		tm.logoEn = Spr("title_logo_en");
		tm.logoJp = Spr("title_logo_jp");
		canvas.gameObject.Get<Animator>().AddEvent(null, 1.5f, "TitleCall");	// the logo's entrance ends with the title call
		Img(canvas, "TitleLogo");

		Transform menu = Panel("TitleMenuPanel", canvas, typeof(TitlePanel));
		TitlePanel tp = menu.gameObject.Get<TitlePanel>();
		Btn(menu, "StartButton", tp.OnStartBtn);
		Btn(menu, "RecPlayButton", tp.OnRecStartBtn);
		Btn(menu, "LobiSettingButton", tp.OnLobiSettingBtn);
		Btn(menu, "OptionButton", tp.OnOptionBtn);
		Btn(menu, "HelpButton", tp.OnHelpBtn);
		Btn(menu, "RankingButton", tp.OnRankingBtn);
		Btn(menu, "MovieListButton", tp.OnMovieListBtn);
		Btn(menu, "RecommendButton", tp.OnRecommendBtn);
		Btn(menu, "DebugButton", tp.OnDebugBtn);

		// The option, remove-ad, help and debug panels are children of the menu, so their paths
		// pass through TitleMenuPanel, and Commands reports that panel when it is the first
		// inactive parent.
		Transform opt = Panel("OptionPanel", menu, typeof(OptionPanel));
		OptionPanel op = opt.gameObject.Get<OptionPanel>();
		// Several panels have a child named BackPanel; their full paths tell them apart.
		Transform back = Panel("BackPanel", opt);
		Btn(back, "BuyButton", op.OnRemoveAdBtn);
		Txt(back, "VersionText");
		// The sliders are also stored on the panel's fields as well as wired to its handlers.
		op.bgmSlider = Sld(back, "BgmSlider", op.OnBgmSliderChanged);
		op.seSlider = Sld(back, "SeSlider", op.OnSeSliderChanged);
		Btn(back, "CloseButton", op.OnCancelBtn);

		Transform rem = Panel("RemoveAdPanel", menu, typeof(RemoveAdPanel));
		RemoveAdPanel rp = rem.gameObject.Get<RemoveAdPanel>();
		back = Panel("BackPanel", rem);
		Btn(back, "BuyButton", rp.OnBuyBtn);
		Btn(back, "RestoreButton", rp.OnRestoreBtn);
		Txt(back, "ItemNameText");
		Txt(back, "DescriptionText");
		Btn(back, "CancelButton", rp.OnCancelBtn);

		Transform help = Panel("HelpPanel", menu, typeof(HelpPanel));
		HelpPanel hp = help.gameObject.Get<HelpPanel>();
		hp.helpEn = Sprs("help_en_", 6);
		hp.helpJp = Sprs("help_jp_", 6);
		// Makes Help01 to Help06, one image for each of the six help sprites per language.
		for (int i = 1; i <= 6; i++) {
			Img(help, "Help0" + i);
		}
		Btn(help, "CloseButton", hp.OnCancelBtn);

		Transform dbg = Panel("DebugPanel", menu, typeof(DebugPanel));
		DebugPanel dp = dbg.gameObject.Get<DebugPanel>();
		back = Panel("BackPanel", dbg);
		Txt(back, "VersionText");
		Txt(back, "PurchaseStatusText");
		// The text is a child of its button, so its path runs through FpsButton.
		Txt(Btn(back, "FpsButton", dp.OnFpsBtn).transform, "FpsBtnText");
		Txt(Btn(back, "TutoButton", dp.OnTutoBtn).transform, "TutoBtnText");
		Btn(back, "MovieListButton", dp.OnLobiMovieBtn);
		Btn(dbg, "CloseButton", dp.OnCancelBtn);

		// the demo run behind the menu
		Road("DemoScrollManager", new GameObject[] { Prefabs.DemoRoad, Prefabs.DemoRoad }, new GameObject[] { Prefabs.DemoRoad }, new GameObject[0]);
		// Starts at the same point as DemoCart, (3, 2).
		Obj("CartSlider", null, typeof(Rigidbody2D)).At(3f, 2f);
		GameObject demo = Obj("DemoCart", null, typeof(Rigidbody2D), typeof(DemoCart)).At(3f, 2f);
		CartBody(demo);
		Obj("DemoManager", null, typeof(DemoManager)).Get<DemoManager>().riderCatPrefabs = Prefabs.RiderCats;
		// The MainCamera tag is what Camera.main looks for. A size of 5.5 shows 11 units of
		// height.
		Cam("Main Camera", 5.5f, 8f, 4.1f, typeof(DemoCamera), typeof(CameraRect)).tag = "MainCamera";
		Cam("GuiCamera", 320f, 0f, 0f, typeof(CameraRect));
		Backgrounds();
	}

	//---------------------------------------------------------------
	// LoadingScene
	//---------------------------------------------------------------
	static void Loading() {
		SystemObj();
		// The loading scene has only a pixel camera, one unit a pixel as the GUI cameras.
		Cam("Main Camera", 320f, 0f, 0f, typeof(CameraRect2)).tag = "MainCamera";
		Obj("LoadingManager", null, typeof(LoadingManager));
		Txt(Panel("LoadingPanel", null, typeof(LoadingPanel)), "LoadingText");
	}

	//---------------------------------------------------------------
	// GameScene
	//---------------------------------------------------------------
	static void Game() {
		SystemObj();
		// A size of 6.4 shows 12.8 units high and, at 1136 by 640, 22.72 units wide.
		Cam("Main Camera", 6.4f, 8f, 4.1f, typeof(MainCamera), typeof(CameraRect), typeof(DebugShowCameraRange)).tag = "MainCamera";
		Cam("GuiCamera", 320f, 0f, 0f, typeof(CameraRect));

		// the cart (its Start runs before GameManager's, which resets it)
		Obj("CartSlider", null, typeof(Rigidbody2D)).At(0f, 2f);
		// y 2 is the height the cart runs at over a pattern's road top at 1.7.
		GameObject cart = Obj("Cart", null, typeof(Rigidbody2D), typeof(AudioSource), typeof(Animator), typeof(Cart), typeof(SimpleInputManager)).At(0f, 2f);
		CartBody(cart);
		Cart c = cart.Get<Cart>();
		c.EffJump1Prefab = Prefabs.EffJump1;
		c.EffJump2Prefab = Prefabs.EffJump2;
		c.trokkoImages = Sprs("trokko", 3);
		AudioSource trokkoSound = cart.Get<AudioSource>();
		trokkoSound.clip = Clip("seTrokko");
		trokkoSound.loop = true;
		// The box is centred on this child 0.7 up, so it spans 1.2 each side of the cart and from
		// its pivot to 1.4 above it.
		GameObject atari = Obj("Atari", cart.transform, typeof(BoxCollider2D), typeof(CartAtari)).At(0f, 0.7f);
		// A new object is on layer 0 whatever its parent's layer, so the cart's layer is copied
		// here.
		atari.layer = cart.layer;
		BoxCollider2D box = atari.Get<BoxCollider2D>();
		box.size = new Vector2(2.4f, 1.4f);
		box.isTrigger = true;
		CartAtari ca = atari.Get<CartAtari>();
		ca.explosionPrefab = Prefabs.Explosion;
		ca.batExplosionPrefab = Prefabs.BatExplosion;
		ca.batSExplosionPrefab = Prefabs.BatSExplosion;
		ca.miniCoinMPrefab = Prefabs.MiniCoinM;
		ca.miniCoinSPrefab = Prefabs.MiniCoinS;
		// Not a child of the cart; it starts 1.5 above it, at y 3.5.
		GameObject cup = Obj("Cup", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Cup)).At(0f, 3.5f);
		cup.tag = "Cup";
		cup.Get<BoxCollider2D>().size = new Vector2(1.6f, 0.4f);

		// the road, its prefab lists and the event spawner
		Road("ScrollManager", Prefabs.NormalPatterns, Prefabs.BonusPatterns, Prefabs.TutorialPatterns);
		// All five prefab lists share one object.
		GameObject lists = Obj("PrefabLists", null, typeof(ObstPrefabList), typeof(CoinPrefabList), typeof(RoadPrefabList), typeof(BridgePrefabList), typeof(HolePrefabList));
		ObstPrefabList ol = lists.Get<ObstPrefabList>();
		ol.barrelPrefab = Prefabs.Barrel;
		ol.barricadeAPrefab = Prefabs.BarricadeA;
		ol.barricadeBPrefab = Prefabs.BarricadeB;
		ol.woodBoxPrefab = Prefabs.WoodBox;
		ol.oilPrefab = Prefabs.Oil;
		ol.floorBtnPrefab = Prefabs.FloorBtn;
		ol.concretePrefab = Prefabs.Concrete;
		ol.polePrefab = Prefabs.Pole;
		ol.menSignPrefab = Prefabs.MenSign;
		lists.Get<CoinPrefabList>().prefabList = Prefabs.Coins;
		lists.Get<RoadPrefabList>().prefabList = Prefabs.Roads;
		lists.Get<BridgePrefabList>().prefabList = Prefabs.Bridges;
		lists.Get<HolePrefabList>().prefabList = Prefabs.Holes;
		GameEventManager ge = Obj("GameEventManager", null, typeof(GameEventManager)).Get<GameEventManager>();
		ge.jumpingCatPrefab = Prefabs.JumpingCat;
		ge.flyCatPrefabs = Prefabs.FlyCats;
		ge.batSPrefab = Prefabs.BatS;
		ge.batPrefab = Prefabs.Bat;
		ge.missilePrefab = Prefabs.Missile;

		// the GUI (GuiCamera's pixels; CoinHole sits in the game's world, where the mini coins fly)
		Transform gui = Panel("GamePlayGui", null, typeof(GameGuiEventHandler));
		GameGuiEventHandler gh = gui.gameObject.Get<GameGuiEventHandler>();
		Transform over = Panel("GameOverPanel", gui, typeof(GameOver));
		GameOver go = over.gameObject.Get<GameOver>();
		Transform back = Panel("BackPanel", over);
		Btn(back, "ReturnButton", go.OnReturnBtn);
		Btn(back, "LobiRankingButton", go.OnRankingBtn);
		Btn(back, "RetryButton", go.OnRetryBtn);
		Btn(back, "ContinueButton", go.OnContinueBtn);
		Btn(over, "ShareMovieButton", go.OnPostMovieBtn);
		Btn(over, "RecommendButton", go.OnRecommendBtn);
		go.resultDistance = Txt(over, "ResultText");
		go.bestDistance = Txt(over, "BestText");
		// In pixels from the screen's middle, (520, 270) is 48 from the right edge and 50 from the
		// top.
		Btn(gui, "PauseButton", gh.OnPauseBtn).gameObject.AddComponent<PauseButton>().transform.localPosition = new Vector3(520f, 270f);
		Img(gui, "KinshiMark");
		Transform pause = Panel("PausePanel", gui, typeof(PausePanel));
		PausePanel pp = pause.gameObject.Get<PausePanel>();
		Btn(pause, "ResumeButton", pp.OnResumeBtn);
		Btn(pause, "ReturnButton", pp.OnReturnBtn);
		// Starts inactive; show reports it as inactive until a script turns it on.
		Img(gui, "BlackScreen").gameObject.SetActive(false);
		GameObject guard = Img(gui, "GuardScreen").gameObject;
		guard.AddComponent<OverDummyPanel>();
		guard.SetActive(false);
		Transform cont = Panel("ContinuePanel", gui, typeof(ContinuePanel));
		ContinuePanel cp = cont.gameObject.Get<ContinuePanel>();
		back = Panel("BackPanel", cont);
		Btn(back, "BuyButton", cp.OnBuyBtn);
		Txt(back, "ItemNameText");
		Txt(back, "DescriptionText");
		Btn(cont, "CancelButton", cp.OnCancelBtn);
		// Its children are made first and stay inactive through this parent when it is turned off.
		cont.gameObject.SetActive(false);
		Transform prep = Panel("ContinuePreparePanel", gui, typeof(ContinuePreparePanel));
		back = Panel("BackPanel", prep);
		Txt(back, "DescriptionText");
		Btn(prep, "StartButton", prep.gameObject.Get<ContinuePreparePanel>().OnStartBtn);
		prep.gameObject.SetActive(false);
		Txt(gui, "DistanceText").gameObject.AddComponent<DistanceText>();
		Txt(gui, "SpeedText").gameObject.AddComponent<SpeedText>();
		Txt(gui, "MapLvText").gameObject.AddComponent<MapLvText>();
		Txt(gui, "BlockText").gameObject.AddComponent<BlockText>();
		Txt(gui, "RiderText").gameObject.AddComponent<RiderText>();
		Img(gui, "Gauge").gameObject.AddComponent<Gauge>();
		// Unlike its siblings it has no RectTransform, so (-2, 8.9) is in world units.
		GameObject hole = Obj("CoinHole", gui, typeof(BoxCollider2D), typeof(CoinHole)).At(-2f, 8.9f);
		hole.Get<BoxCollider2D>().isTrigger = true;
		// 88 pixels from the left edge and 70 from the top.
		Img(gui, "SlotMouth").gameObject.AddComponent<SlotMouth>().transform.localPosition = new Vector3(-480f, 250f);
		GameObject sb = Obj("SlotButton", gui, typeof(RectTransform), typeof(Image), typeof(Button), typeof(SlotButton));
		// Btn would make a new object, so the listener is added to this object's own Button.
		sb.Get<Button>().onClick.AddListener(sb.Get<SlotButton>().OnSlotBtn);
		GameObject slot = Obj("Slot", gui, typeof(RectTransform), typeof(Animator), typeof(SlotScript));
		// Five item sprites, in this order.
		slot.Get<SlotScript>().SlotItemImages = new Sprite[] { Spr("slot_muteki"), Spr("slot_jet"), Spr("slot_men"), Spr("slot_menlot"), Spr("slot_missile") };
		Animator sa = slot.Get<Animator>();
		sa.AddEvent("SlotStartTrigger", 0f, "AnimationStarted");
		// Twelve reel sounds at 0.2 s to 2.18 s, all before the hit at 2.4 s.
		for (int i = 0; i < 12; i++) {
			sa.AddEvent("SlotStartTrigger", 0.2f + 0.18f * i, "ReelSound");
		}
		// After the reels come the hit at 2.4 s, its mark at 2.7 s and the end at 3.0 s.
		sa.AddEvent("SlotStartTrigger", 2.4f, "AnimationHit");
		sa.AddEvent("SlotStartTrigger", 2.7f, "AnimationHitMark");
		sa.AddEvent("SlotStartTrigger", 3.0f, "AnimationEnded");
		Img(gui, "SlotItem");
		Img(gui, "HitMarkEffect");
		GameObject nr = Obj("NewRecord", gui, typeof(RectTransform), typeof(Image), typeof(Animator), typeof(NewRecord));
		nr.Get<Animator>().AddEvent("IsNewRecord", 0.5f, "NewRecordAppear");
		// A plain panel; the tutorial script sits on the GameManager object below.
		Transform tuto = Panel("TutorialPanel", gui);

		// the game manager and its tutorial
		GameObject gm = Obj("GameManager", null, typeof(GameManager), typeof(TutorialController));
		// Takes the same rider cats as the title's demo.
		gm.Get<GameManager>().riderCatPrefabs = Prefabs.RiderCats;
		TutorialController tc = gm.Get<TutorialController>();
		tc.tutoEn = Sprs("tuto_en_", 7);
		tc.tutoJp = Sprs("tuto_jp_", 7);
		// Panel00 to Panel06, one for each of the seven tutorial sprites per language; five of
		// them get a NextButton.
		for (int i = 0; i < 7; i++) {
			Image panel = Img(tuto, "Panel0" + i);
			if (i != 1 && i != 2) {	// the panels that wait for Next; 1 and 2 wait for a tap
				Btn(panel.transform, "NextButton", tc.NextBtnTapped);
			}
		}

		GameObject fader = Obj("BgFader", null, typeof(Animator), typeof(BgFader));
		// Both scenes end with Backgrounds, which adds the stars and the background controller.
		fader.Get<Animator>().AddEvent("FadeTrigger", 0.5f, "BgLevelUp");	// mid-fade, the backgrounds change level
		Backgrounds();
	}
}
