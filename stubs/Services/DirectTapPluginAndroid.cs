// Stand-in for the icon and full-screen ad network's plug-in: shows nothing, logs what it would show and where.
using UnityEngine;

public static class DirectTapPluginAndroid {
	public class Starter {
		readonly string appCode;
		bool testMode;

		public Starter(string appCode) { this.appCode = appCode; }
		public Starter SetTestMode(bool testMode) { this.testMode = testMode; return this; }
		public void Start() { Debug.Log("Ads (icons): started, app " + appCode + ", test mode " + testMode); }
	}

	public class Icon {
		string orientation, position;
		int number;

		public Icon SetIconOrientation(string orientation) { this.orientation = orientation; return this; }
		public Icon SetIconPosition(string position) { this.position = position; return this; }
		public Icon SetIconNumber(int number) { this.number = number; return this; }
		public void Show() { Debug.Log("Ads (icons): would show " + number + " icons, " + orientation + ", at " + position); }

		public static void Dismiss() { Debug.Log("Ads (icons): icons dismissed"); }
		public static void ChangePosition(string position) { Debug.Log("Ads (icons): icons moved to " + position); }
	}

	public class FullScreen {
		bool noWait;

		public FullScreen SetNoWait(bool noWait) { this.noWait = noWait; return this; }
		public void Show() { Debug.Log("Ads (icons): would show a full-screen ad" + (noWait ? " at once" : "")); }
	}
}
