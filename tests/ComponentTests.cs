// The two components that no scene of the game holds, each on a tiny scene of its own.
using UnityEngine;
using Xunit;

public class ComponentTests : GameWorld {
	/// <summary>
	/// Sets the tag, gives the object a kinematic Rigidbody2D so velocities set on it move it
	/// without forces acting on it, and places it at (x, 0, 0). It returns the same object so calls
	/// can be chained.
	/// </summary>
	static GameObject Body(GameObject go, string tag, float x) {
		go.tag = tag;
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		go.transform.position = new Vector3(x, 0f, 0f);
		return go;
	}

	static GameObject PrefabBody(string name) {
		// Each prefab is tagged with its own name, and the test later counts the clones by that
		// tag.
		return Body(EngineHost.Prefab(name), name, 0f);
	}

	static void Load(string scene, System.Action build) {
		// The builder is registered before the load so it creates the scene's objects; the single
		// frame afterwards lets the components run once before the first asserts.
		EngineHost.RegisterScene(scene, build);
		EngineHost.LoadScene(scene);
		EngineHost.Frame();
	}

	[Fact]
	public void ScrollerLoopsTheRoadBackFasterAndPlacesNewThings() {
		EngineHost.Reset(31, PrefsPath);
		Scroller s = null;
		GameObject end = null, road = null;
		GUIText speed = null;
		// The prefabs are made outside the scene builder and handed to the scroller as templates
		// to copy.
		GameObject man = PrefabBody("Men"), coin = PrefabBody("Coin");
		GameObject barrel = PrefabBody("Barrel"), box = PrefabBody("WoodBox"), energy = PrefabBody("EnergyBall"), jet = PrefabBody("JetBall");
		Load("RoadLoop", () => {
			Body(new GameObject("StMarker"), "Untagged", 0f);
			end = Body(new GameObject("EdMarker"), "Untagged", 40f);
			road = Body(new GameObject("Road"), "Road", 20f);
			speed = new GameObject("Speed").AddComponent<GUIText>();
			s = new GameObject("Scroller").AddComponent<Scroller>();
			s.menPrefabs = new GameObject[] { man };
			s.barrelPrefab = barrel;
			s.woodBoxPrefab = box;
			s.coinPrefab = coin;
			s.energyBallPrefab = energy;
			s.jetBallPrefab = jet;
			s.guiSpeed = speed;
		});
		// At the start the speed text reads 15, and the road and placed bodies move at -15 on x.
		Assert.Equal("Speed:15", speed.text);
		Assert.Equal(-15f, road.rigidbody2D.velocity.x);
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Men").Length);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Coin").Length);
		Assert.Equal(-15f, GameObject.FindGameObjectsWithTag("Barrel")[0].rigidbody2D.velocity.x);

		// the end marker passes x 0 after 40 / 15 s: everything goes back by 40, 2 faster
		for (int i = 0; i < 400 && LogCount("positionReset") < 2; i++) {
			EngineHost.Frame();
		}
		// The loop is capped at 400 frames, so a scroller that never resets fails these asserts
		// instead of hanging.
		Assert.Equal(2, LogCount("positionReset"));
		Assert.Equal("Speed:17", speed.text);
		// The end marker lands between 39 and 40, and the road keeps its offset of 20 behind it
		// (20 against 40 at the start), so the two move back together.
		Assert.InRange(end.transform.position.x, 39f, 40f);
		Assert.Equal(end.transform.position.x - 20f, road.transform.position.x, 3);
		Assert.Equal(-17f, road.rigidbody2D.velocity.x);
		// Every reset places a new set: men go from 4 to 8, coins from 3 to 6, and there are then
		// 2 barrels.
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("Men").Length);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Barrel").Length);
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("Coin").Length);

		// a temporary speed moves the road and what is on it, and goes back to the loop's speed
		s.SetTempSpeed(-40f);
		// The temporary speed of -40 reaches both the road and the coins placed on it.
		Assert.Equal(-40f, road.rigidbody2D.velocity.x);
		Assert.Equal(-40f, GameObject.FindGameObjectsWithTag("Coin")[0].rigidbody2D.velocity.x);
		s.SetBackTempSpeed();
		// Going back gives -17, the speed after the two resets, not the starting -15.
		Assert.Equal(-17f, road.rigidbody2D.velocity.x);
	}

	[Fact]
	public void ManShooterThrowsAManAtTheTargetOnReleaseForTenSeconds() {
		EngineHost.Reset(32, PrefsPath);
		GameObject flying = EngineHost.Prefab("FlyingMan");
		// The prefab gets a Rigidbody2D so that the thrown clone's velocity can be read.
		flying.AddComponent<Rigidbody2D>();
		Load("Throw", () => {
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0f, 0f, -10f);
			GameObject target = new GameObject("Target");
			target.transform.position = new Vector3(3f, 4f, 0f);
			ManShooter shooter = new GameObject("Shooter").AddComponent<ManShooter>();
			shooter.FlyingmanPrefabs = new GameObject[] { flying };
			shooter.targetObj = target;
		});

		Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);	// the camera's centre, world (0, 0)
		// A press alone throws nothing; the throw happens on the frame the button is released.
		EngineHost.SetMouse(true, middle);
		EngineHost.Frame();
		Assert.Null(GameObject.Find("FlyingMan(Clone)"));
		EngineHost.SetMouse(false, middle);
		EngineHost.Frame();
		GameObject man = GameObject.Find("FlyingMan(Clone)");
		Assert.NotNull(man);
		// The man starts at the release point, world (0, 0), with its z kept between 0 and 1.
		Assert.Equal(0f, man.transform.position.x, 3);
		Assert.Equal(0f, man.transform.position.y, 3);
		Assert.InRange(man.transform.position.z, 0f, 1f);
		Assert.Equal(6f, man.rigidbody2D.velocity.x, 3);	// 10 toward (3, 4)
		Assert.Equal(8f, man.rigidbody2D.velocity.y, 3);

		// The man is still there after 590 frames and gone after 610; Unity's == reports a
		// destroyed object as null.
		EngineHost.Frames(590);
		Assert.True(man != null);
		EngineHost.Frames(20);
		Assert.True(man == null);
	}
}
