// Does Unity's part for the game: builds its two scenes, runs the frames, and hands in the
// touches, hits and button presses read from standard input, one command a line.
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Must run before SceneManager.LoadScene, which calls the builder stored under the scene's
	/// name.
	/// </summary>
	public static void Register () {
		Engine.Scenes ["Splash"] = Splash;
		Engine.Scenes ["Game"] = Game;
	}

	/// <summary>
	/// Makes a new object holding a single new T; without a parent it is a root, and the next scene
	/// load destroys it.
	/// </summary>
	static T Add<T> (string name, Transform parent = null) where T : Component, new () {
		GameObject g = new GameObject (name);
		g.transform.parent = parent;
		return g.AddComponent<T> ();
	}

	static void Splash () {
		SplashController splash = Add<SplashController> ("SplashController");
		splash.splashImage = splash.gameObject.AddComponent<Image> ();
		splash.loadLevel = "Game";
		SplashOthers others = Add<SplashOthers> ("SplashOthers");
		others.splashImage = others.gameObject.AddComponent<Image> ();
		SplashText text = Add<SplashText> ("SplashText");
		text.splashText = text.gameObject.AddComponent<Text> ();
	}

	/// <summary>
	/// Find and FindGameObjectWithTag return the first active match in creation order.
	/// </summary>
	static void Game () {
		GameObject player = new GameObject ("Player") { tag = "Player" };
		player.transform.position = new Vector3 (0f, 0.5f);
		player.AddComponent<Rigidbody> ();
		player.AddComponent<AudioSource> ();
		player.AddComponent<BoxCollider> ();
		Add<MeshRenderer> ("Body", player.transform);
		player.AddComponent<Animator> ();
		CarController car = player.AddComponent<CarController> ();
		car.particle = Add<ParticleSystem> ("Particle");
		car.sfx_death = new AudioClip ();
		car.crashedCar = Add<Rigidbody> ("CrashedCar").gameObject;
		car.crashedCar.AddComponent<AudioSource> ();
		car.crashedCar.SetActive (false);

		// The prefab waits under an inactive holder, out of the game, as a prefab does.
		GameObject prefabs = new GameObject ("Prefabs");
		prefabs.SetActive (false);
		// Instantiate's copies keep the tag and the local positions, so a piece laid at x carries
		// its Enemy obstacle at x + 5, and a laid piece is what Hit ("Road", …) finds; the
		// inactive prefab is skipped by both lookups.
		GameObject piece = new GameObject ("RoadPiece") { tag = "Road" };
		piece.transform.parent = prefabs.transform;
		BoxCollider obstacle = Add<BoxCollider> ("Obstacle", piece.transform);
		obstacle.gameObject.tag = "Enemy";
		obstacle.transform.localPosition = new Vector3 (5f, 0.5f);
		RoadSpawner spawner = Add<RoadSpawner> ("Road");
		// Pieces are laid from the spawner's own x of -5 onward.
		spawner.transform.position = new Vector3 (-5f, 0f);
		spawner.roadPrefab = piece;
		spawner.player = player.transform;

		Add<SwipeScript> ("SwipeScript");
		GameManager game = Add<GameManager> ("GameManager");
		game.player = player;
		game.curRotatingRoad = spawner.gameObject;

		MenuManager menu = Add<MenuManager> ("MenuManager");
		menu.PanelGameOver = Add<Animator> ("PanelGameOver").gameObject;
		menu.PanelWin = Add<Animator> ("PanelWin").gameObject;
		menu.PanelHelp = Add<Animator> ("PanelHelp").gameObject;
		menu.PanelCredits = Add<Animator> ("PanelCredits").gameObject;
		menu.PanelPause = Add<Animator> ("PanelPause").gameObject;
		menu.ButtonPause = new GameObject ("ButtonPause");
		menu.ButtonhideCredits = new GameObject ("ButtonhideCredits");
		foreach (GameObject hidden in new[] { menu.PanelHelp, menu.PanelCredits, menu.PanelPause, menu.ButtonhideCredits })
			hidden.SetActive (false);
		menu.TopScoreGO = Add<Text> ("TopScoreGO", menu.PanelGameOver.transform);
		menu.CurScoreGO = Add<Text> ("CurScoreGO", menu.PanelGameOver.transform);
		menu.TopScoreStart = Add<Text> ("TopScoreStart");
		menu.CurScore = Add<Text> ("CurScore");
		menu.WorldCanvas = new GameObject ("WorldCanvas");
		menu.CurSoreWorld = Add<Text> ("CurSoreWorld", menu.WorldCanvas.transform);

		Add<Demo> ("Demo");
		Add<GooglePlayMgr> ("GooglePlayMgr");
		// The platform instance outlives scene loads, so its quests are reset to one fresh quest,
		// the quests[0] that ShowAllQuestsUI hands out.
		PlayGamesPlatform.Instance.Quests.quests.Clear ();
		PlayGamesPlatform.Instance.Quests.quests.Add (new Quest ());
	}

	// A press and, a frame later, a release of the finger, moved by (dx, dy) pixels.
	public static void Touch (float dx, float dy) {
		Input.mousePosition = new Vector3 (500f, 500f);
		// Frames clears both button flags at each frame's end, so the press and the release are
		// each seen in one frame; Touch (0, 200) is a long, vertical move, which SwipeScript reads
		// as Up.
		Input.buttonDown = true;
		Engine.Frames (1);
		Input.mousePosition = new Vector3 (500f + dx, 500f + dy);
		Input.buttonUp = true;
		Engine.Frames (1);
	}

	public static void Hit (string tag, float speed) {
		// No physics runs: the collision goes straight to the player's behaviours, with the first
		// active object bearing the tag (or null) and speed as relativeVelocity.x.
		GameObject.Find ("Player").SendMessage ("OnCollisionEnter", new Collision {
			gameObject = GameObject.FindGameObjectWithTag (tag),
			relativeVelocity = new Vector3 (speed, 0f)
		});
	}

	// The road's turn about x in degrees, from its local rotation.
	public static double Turn () {
		Quaternion q = GameObject.Find ("Road").transform.localRotation;
		// A turn a about x alone gives q = (sin a/2, 0, 0, cos a/2), so 2·atan2 (x, w) returns a;
		// a quarter turn has x = w ≈ 0.7071, giving 90.0.
		return Math.Round (2 * Math.Atan2 (q.x, q.w) * 180 / Math.PI, 1);
	}
}

static class Program {

	static void Main () {
		Scenes.Register ();
		SceneManager.LoadScene ("Splash");
		string line;
		// Runs until input ends or Application.Quit is called; a status line follows every line,
		// known or not.
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w.Length == 0 ? "" : w [0]) {
			case "wait":
				// wait 1.5 runs 90 frames; with timeScale 0 the frames still run but game time
				// stands still.
				Engine.Frames ((int) Math.Round (float.Parse (w [1]) * 60));
				break;
			case "swipe":
				// up moves the finger 200 pixels up; any other word moves it 200 down.
				Scenes.Touch (0f, w [1] == "up" ? 200f : -200f);
				break;
			case "tap":
				Scenes.Touch (0f, 0f);
				break;
			case "hit":
				Scenes.Hit (w [1], float.Parse (w [2]));
				break;
			case "click":
				object arg = null;
				if (w.Length > 3)
					arg = bool.TryParse (w [3], out bool b) ? b : int.TryParse (w [3], out int n) ? n : w [3];
				GameObject.Find (w [1]).SendMessage (w [2], arg);
				break;
			case "days":
				PlayGamesPlatform.Instance.player.stats.DaysSinceLastPlayed = int.Parse (w [1]);
				break;
			case "pick":
				PlayGamesPlatform.Instance.Quests.pick = w [1] == "accept" ? QuestUiResult.UserRequestsQuestAcceptance : QuestUiResult.UserRequestsMilestoneClaiming;
				break;
			}
			Show ();
		}
	}

	// One line of what the screen shows.
	static void Show () {
		GameObject player = GameObject.Find ("Player");
		// No player means the splash scene, so only the logo's alpha is printed.
		if (!player) {
			Console.WriteLine ($"splash: logo alpha {GameObject.Find ("SplashController").GetComponent<Image> ().canvasRenderer.GetAlpha ():0.00}");
			return;
		}
		MenuManager m = MenuManager.Instance;
		Console.WriteLine ($"score {m.CurScore.text} | car x {player.transform.position.x:0.0} | road {Scenes.Turn ()} | car {player.GetComponent<Animator> ().lastTrigger}"
			+ $" | {m.TopScoreStart.text} | {m.TopScoreGO.text} {m.CurScoreGO.text} | win {m.PanelWin.GetComponent<Animator> ().lastTrigger}"
			+ $" | game over {m.PanelGameOver.GetComponent<Animator> ().lastTrigger} | pause {(m.PanelPause.activeSelf ? "open" : "closed")} | time {Time.timeScale}");
	}
}
