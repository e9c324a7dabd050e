/*
 * Plays the example's scenes under xUnit: each test builds a scene, drives it with Engine.Frames,
 * Touch, Hit or direct calls, and checks positions, texts, animator triggers, PlayerPrefs,
 * captured output and the Play Games store. The tests share static state, such as the object list,
 * the platform instance, the PlayerPrefs file and Time.timeScale, so they run one at a time and
 * Game resets what they read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays the scenes that the example builds.
public class GameTests {

	StringWriter console = new StringWriter ();
	PlayGamesPlatform games = PlayGamesPlatform.Instance;

	string Log => console.ToString ();

	/// <summary>
	/// Saves topScore as the best, unpauses, empties the stored scores and achievements, then loads
	/// Game, which destroys any roots an earlier test left. One frame gives every new behaviour its
	/// Awake, Start and one Update; zero frames gives none.
	/// </summary>
	MenuManager Game (int topScore, int frames = 1) {
		Console.SetOut (console);
		PlayerPrefs.SetInt ("TopScore", topScore);
		Time.timeScale = 1;
		games.scores.Clear ();
		games.achievements.Clear ();
		Scenes.Register ();
		SceneManager.LoadScene ("Game");
		Engine.Frames (frames);
		return MenuManager.Instance;
	}

	static CarController Car => GameObject.Find ("Player").GetComponent<CarController> ();

	static float CarX => Car.transform.position.x;

	static string Trigger (GameObject g) => g.GetComponent<Animator> ().lastTrigger;

	static void Wait (float seconds) => Engine.Frames ((int) Math.Round (seconds * 60));

	[Fact]
	public void SplashFadesInAndOutThenBuildsTheGame () {
		Scenes.Register ();
		SceneManager.LoadScene ("Splash");
		CanvasRenderer logo = GameObject.Find ("SplashController").GetComponent<Image> ().canvasRenderer;
		CanvasRenderer text = GameObject.Find ("SplashText").GetComponent<Text> ().canvasRenderer;
		// Frames 1, 91, 355 and 367 fall near 0.02 s, 1.5 s, 5.9 s and 6.1 s: the logo starts near
		// 0, is full at 1.5 s, has faded by 5.9 s, and the Game scene follows.
		Engine.Frames (1);
		Assert.InRange (logo.GetAlpha (), 0f, 0.02f);
		Wait (1.5f);
		Assert.Equal (1f, logo.GetAlpha ());
		Assert.Equal (1f, text.GetAlpha ());
		Wait (4.4f);
		Assert.InRange (logo.GetAlpha (), 0f, 0.1f);
		Assert.Null (GameObject.Find ("GameManager"));
		Wait (0.2f);
		Assert.NotNull (GameObject.Find ("GameManager"));
	}

	[Fact]
	public void MenuShowsTheSavedBest () {
		MenuManager menu = Game (42);
		Assert.Equal ("TOP: 42", menu.TopScoreStart.text);
		Assert.Equal (42f, menu.WorldCanvas.transform.position.x);
		Assert.Equal ("42", menu.CurSoreWorld.text);
		Assert.False (menu.ButtonPause.activeSelf);
	}

	[Fact]
	public void StartGameResetsTheCarAndLaysTheRoadAfresh () {
		MenuManager menu = Game (0);
		GameManager.Instance.StartGame ();
		Wait (1.5f);
		GameObject oldPiece = GameObject.FindGameObjectWithTag ("Road");
		GameManager.Instance.StartGame ();
		Assert.Equal ("Out", Trigger (menu.PanelWin));
		Assert.Equal ("Out", Trigger (menu.PanelGameOver));
		Assert.Contains ("BannerView shows YOUR_BANNER_AD_UNIT_ID", Log);
		Assert.True (menu.ButtonPause.activeSelf);
		Wait (0.5f);
		Assert.Equal (0f, CarX);
		Assert.False (oldPiece);
		// The first active Road-tagged object, the earliest piece laid, sits at the spawner's x of
		// -5, so the road is laid again from its start.
		Assert.Equal (-5f, GameObject.FindGameObjectWithTag ("Road").transform.position.x);
		Wait (1);
		Assert.Equal (5f, CarX, 2);
	}

	[Fact]
	public void ScoreIsTheCarsDistanceAndTheRoadRunsAhead () {
		MenuManager menu = Game (0);
		GameManager.Instance.StartGame ();
		Wait (1.5f);
		float x = CarX;
		Assert.Equal (Math.Round (x).ToString (), menu.CurScore.text);
		Wait (2);
		Assert.True (CarX > x);
		Assert.Equal (Math.Round (CarX).ToString (), menu.CurScore.text);
		// Update lays pieces until the spawner's x plus roadEnd.x reaches the car's x + 50: with
		// the car at 7.3, roadEnd.x ends at 70, so the last piece lies at 55, beyond 47.3.
		Assert.True (GameObject.Find ("Road").transform.GetComponentsInChildren<Transform> ().Max (t => t.position.x) > CarX + 40);
	}

	[Fact]
	public void SpeedRisesEveryChangeSpeedTimeUpToMaxSpeed () {
		Game (0);
		Car.changeSpeedTime = 1;
		Car.maxSpeed = 7;
		GameManager.Instance.StartGame ();
		Wait (0.5f);
		// With changeSpeedTime 1 and maxSpeed 7, the distance per second runs 5, 6, 7, then holds
		// at 7; precision 0 compares the values rounded to whole units.
		foreach (int speed in new[] { 5, 6, 7, 7 }) {
			float x = CarX;
			Wait (1);
			Assert.Equal (speed, CarX - x, 0);
		}
	}

	[Fact]
	public void SwipesTurnTheRoadAndTapsLiftTheCar () {
		Game (0);
		// A move of (200, 50) is long enough but mostly horizontal, so it neither turns the road
		// nor lifts the car.
		Scenes.Touch (200, 50);
		Wait (1);
		Assert.Equal (0, Scenes.Turn ());
		Assert.Null (Trigger (Car.gameObject));
		Scenes.Touch (0, 200);
		Wait (GameManager.Instance.rotationTime / 2);
		// The DOLocalRotate in use turns evenly, so halfway through rotationTime the road is
		// between 10° and 80°, and at 90° at the end.
		Assert.InRange (Scenes.Turn (), 10, 80);
		Wait (GameManager.Instance.rotationTime / 2);
		Assert.Equal (90, Scenes.Turn ());
		Scenes.Touch (0, -200);
		Wait (GameManager.Instance.rotationTime);
		Assert.Equal (0, Scenes.Turn ());
		Scenes.Touch (0, 0);
		// Touch runs its own two frames, so a tap's trigger is read at once; taps alternate Lift
		// and Down.
		Assert.Equal ("Lift", Trigger (Car.gameObject));
		Scenes.Touch (0, 0);
		Assert.Equal ("Down", Trigger (Car.gameObject));
	}

	[Fact]
	public void CrashSavesANewBestAndShowsGameOver () {
		MenuManager menu = Game (0);
		// A large startSpeed takes the distance past 75 before the hit, and the checks expect the
		// travel-75 achievement alone.
		Car.startSpeed = 100;
		GameManager.Instance.StartGame ();
		Wait (1.5f);
		Scenes.Hit ("Enemy", 8);
		Assert.False (Car.GetComponentsInChildren<MeshRenderer> () [0].enabled);
		Assert.True (Car.crashedCar.activeSelf);
		Assert.Equal (Car.transform.position.y + 0.5f, Car.crashedCar.transform.position.y);
		Assert.True (Car.particle.isPlaying);
		Wait (1);
		int score = (int) Math.Round (CarX);
		Assert.Equal (score, PlayerPrefs.GetInt ("CurScore"));
		Assert.Equal (score, PlayerPrefs.GetInt ("TopScore"));
		Assert.Equal (CarX, menu.WorldCanvas.transform.position.x);
		Assert.Equal (score, games.scores ["YOUR_LEADERBOARD_BEST_LENGTH_ID"]);
		Assert.Equal (new[] { "YOUR_ACHIEVEMENT_TRAVEL_75_ID" }, games.achievements.Keys);
		Assert.Equal ("TOP: " + score, menu.TopScoreGO.text);
		Assert.Equal ("SCORE: " + score, menu.CurScoreGO.text);
		Assert.Equal ("In", Trigger (menu.PanelGameOver));
		Assert.Contains ("InterstitialAd shows YOUR_INTERSTITIAL_AD_UNIT_ID", Log);
		Assert.False (menu.ButtonPause.activeSelf);
	}

	[Fact]
	public void AWorseRunKeepsTheBestAndOnlyAbove75EarnsTheFirstAchievement () {
		foreach (int score in new[] { 75, 76 }) {
			MenuManager menu = Game (1000);
			GameManager.Instance.StartGame ();
			Wait (1);
			Scenes.Hit ("Enemy", 8);
			// The score text is overwritten after the hit, so the run ends at exactly 75 or 76,
			// which the checks expect to decide the achievement.
			menu.SetCurScore (score.ToString ());
			Wait (1);
			Assert.Equal (score > 75, games.achievements.ContainsKey ("YOUR_ACHIEVEMENT_TRAVEL_75_ID"));
			Assert.Equal (1000, PlayerPrefs.GetInt ("TopScore"));
			Assert.Equal (1000f, menu.WorldCanvas.transform.position.x);
			// A run below the best of 1000 leaves the best, the world canvas at 1000 and the
			// leaderboard store untouched.
			Assert.Empty (games.scores);
		}
	}

	[Fact]
	public void ImpactSoundPlaysOnlyAboveSpeed2 () {
		Game (0);
		AudioSource audio = Car.GetComponent<AudioSource> ();
		Scenes.Hit ("Road", 2);
		Assert.False (audio.isPlaying);
		Scenes.Hit ("Road", 2.5f);
		Assert.True (audio.isPlaying);
	}

	[Fact]
	public void PauseStopsTimeUntilToggledAgain () {
		MenuManager menu = Game (0);
		GameManager.Instance.StartGame ();
		Wait (1);
		GameManager.Instance.TogglePauseMenu ();
		Assert.True (menu.PanelPause.activeSelf);
		float x = CarX;
		Wait (1);
		Assert.Equal (x, CarX);
		GameManager.Instance.TogglePauseMenu ();
		Assert.False (menu.PanelPause.activeSelf);
		Wait (0.1f);
		Assert.True (CarX > x);
	}

	[Fact]
	public void MenuPanelsOpenAndCloseAndLinksOpen () {
		MenuManager menu = Game (0);
		foreach (bool open in new[] { true, false }) {
			menu.ShowHelpMenu (open);
			menu.ShowCreditsMenu (open);
			menu.unShowCredits (open);
			Assert.Equal (new[] { open, open, open }, new[] { menu.PanelHelp.activeSelf, menu.PanelCredits.activeSelf, menu.ButtonhideCredits.activeSelf });
		}
		menu.fbClick ();
		menu.SITEClick ();
		Assert.Contains ("Open https://www.facebook.com/examplestudio/", Log);
		Assert.Contains ("Open http://www.examplestudio.example", Log);
		menu.ClickExit ();
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void SignsInAtStartAndLogsTheDailyLogin () {
		// A fresh Local means nobody is signed in; with zero frames nothing has started, and
		// unlocking must not print Login failed yet. One frame on, the player is signed in and one
		// day since last play is logged.
		Social.Active = new Local ();
		games.player.stats.DaysSinceLastPlayed = 1;
		Game (0, 0);
		GameObject.Find ("GooglePlayMgr").GetComponent<GooglePlayMgr> ().UnlockAchievement ("YOUR_ACHIEVEMENT_ID");
		Assert.DoesNotContain ("Login failed", Log);
		Engine.Frames (1);
		Assert.True (Social.localUser.authenticated);
		Assert.NotEmpty (GooglePlayMgr.mInstance.playerName ());
		Assert.Contains ("It has been 1 days", Log);
	}

	[Fact]
	public void LeaderboardAchievementsAndEvents () {
		Game (0);
		GooglePlayMgr mgr = GooglePlayMgr.mInstance;
		mgr.PostScore (1234);
		mgr.GetUserScores ();
		Assert.Equal (1234, mgr.usersScores [1]);
		mgr.GetUserScores_ ();
		Assert.Equal (1234, mgr.usersScores [1]);
		Assert.Contains ("Received 1 scores", Log);
		Assert.Contains ("Got 1 scores", Log);
		mgr.UnlockAchievement ("YOUR_ACHIEVEMENT_ID");
		Assert.Equal (100, games.achievements ["YOUR_ACHIEVEMENT_ID"]);
		// Event counts are not cleared between tests, so the count is read before the increment.
		uint count = games.Events.counts.GetValueOrDefault ("YOUR_EVENT_ID");
		mgr.IncrementEvent ("YOUR_EVENT_ID");
		Assert.Equal (count + 1, games.Events.counts ["YOUR_EVENT_ID"]);
	}

	[Fact]
	public void QuestsAreAcceptedAndTheirMilestonesClaimed () {
		Game (0);
		Quest quest = games.Quests.quests [0];
		// The pick set on the platform decides what the quest screen answers: first acceptance,
		// then claiming the milestone.
		games.Quests.pick = QuestUiResult.UserRequestsQuestAcceptance;
		GooglePlayMgr.mInstance.ViewQuests ();
		Assert.True (quest.accepted);
		Assert.False (quest.milestone.claimed);
		games.Quests.pick = QuestUiResult.UserRequestsMilestoneClaiming;
		GooglePlayMgr.mInstance.ViewQuests ();
		Assert.True (quest.milestone.claimed);
	}
}
