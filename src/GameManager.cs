/*
 * Runs the game loop around the car. StartGame hides the win and game-over panels, shows a banner
 * and starts the car's ResetPosition coroutine. GameIsOver, called by CarController on a crash,
 * hides the pause button and starts ResetAndSaveScore, which after one second stores the score in
 * PlayerPrefs, reports leaderboard and achievement progress through Unity's Social API and shows
 * the game-over panel. Update polls SwipeScript every frame: up and down swipes add plus or minus
 * 90 degrees on the local X axis of curRotatingRoad through a DOTween tween, and a touch
 * alternates the player animator between "Lift" and "Down". Each handled swipe is reset to Empty
 * so it acts only once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SocialPlatforms;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;
	GameObject car;
	bool gameOverCalled;
	public GameObject player;
	Animator animPlayer;

	bool carInTheAir;

	public GameObject curRotatingRoad;
	public float rotationTime = 0.5f;

	int reachedscore75 = 75;
	int reachedscore200 = 200;
	int reachedscore500 = 500;
	int reachedscore1000 = 1000;
	int reachedscore2500 = 2500;

	void Awake(){
		// Assigned in Awake so other scripts can reach it from their Start; a later instance would
		// replace it.
		Instance = this;

		// Falls back to the object tagged "Player" when none is assigned in the inspector.
		if (!player) {
			player = GameObject.FindGameObjectWithTag ("Player");
		}

		if (player) {
			animPlayer = player.GetComponent<Animator> ();

		}
	}



	public void GameIsOver(){
		if (!gameOverCalled) {

			MenuManager.Instance.HideButtonPause (false);

			StartCoroutine (ResetAndSaveScore ());

		}
	}

	public void StartGame(){



		MenuManager.Instance.ShowWinPanel (false);

		Demo.Instance.RequestBanner ();

		Demo.bannerView.Show ();

		// The reset coroutine runs on this manager, not on the car.
		if (player.GetComponent<CarController> ()) {
			StartCoroutine(player.GetComponent<CarController> ().ResetPosition ());
		}




		MenuManager.Instance.HideButtonPause (true);
		MenuManager.Instance.ShowGameOverPanel(false);
	}

	void Update() {


		if (SwipeScript.Instance.swipeDirection == SwipeScript.SwipeDirection.Up) {
			// Do whatever when user swipes up


			curRotatingRoad.transform.DOLocalRotate (new Vector3 (90f, 0, 0f), rotationTime, RotateMode.LocalAxisAdd);

			SwipeScript.Instance.swipeDirection = SwipeScript.SwipeDirection.Empty;


		}
		else if (SwipeScript.Instance.swipeDirection == SwipeScript.SwipeDirection.Down) {
			// Do whatever when user swipes down
			curRotatingRoad.transform.DOLocalRotate (new Vector3 (-90f, 0, 0f), rotationTime, RotateMode.LocalAxisAdd);

			SwipeScript.Instance.swipeDirection = SwipeScript.SwipeDirection.Empty;
		}

		else if (SwipeScript.Instance.swipeDirection == SwipeScript.SwipeDirection.Touch) {


			// This flag records the last trigger sent, so touches alternate Lift, Down, Lift.
			if (carInTheAir) {

				carInTheAir = false;

				animPlayer.SetTrigger ("Down");


			} else {
				
				carInTheAir = true;

				animPlayer.SetTrigger ("Lift");

			}


			SwipeScript.Instance.swipeDirection = SwipeScript.SwipeDirection.Empty;


		}




	}

	IEnumerator ResetAndSaveScore()
	{
		yield return new WaitForSeconds (1f);
		string curScoreStr = MenuManager.Instance.CurScore.text;
		// Parses the HUD text that CarController writes; non-numeric text would throw a
		// FormatException.
		int curScore = int.Parse (curScoreStr);

		// GetInt yields 0 for a missing key, so on a first run any positive score becomes the top
		// score.
		int topScore = PlayerPrefs.GetInt ("TopScore");


		PlayerPrefs.SetInt ("CurScore", curScore);



		// Strictly greater: equalling the top score changes nothing.
		if (curScore > topScore) {
			topScore = curScore;

			PlayerPrefs.SetInt ("TopScore", curScore);

			// Moves the world-space marker to the car's X, where the new best was reached; z
			// becomes 0.
			MenuManager.Instance.WorldCanvas.transform.position = new Vector3 (player.transform.position.x, MenuManager.Instance.WorldCanvas.transform.position.y);



			Social.ReportScore (topScore, "YOUR_LEADERBOARD_BEST_LENGTH_ID", (bool success) => {
			});
		}



		// The thresholds are independent checks, so a score of 600 reports the 75, 200 and 500
		// achievements; exactly 75 reports none.
		if (curScore > this.reachedscore75) {

			Debug.Log ("reached 50");

			Social.ReportProgress ("YOUR_ACHIEVEMENT_TRAVEL_75_ID", 100.0, (bool success) => {
			});
		}

		if (curScore > this.reachedscore200) {


			Social.ReportProgress ("YOUR_ACHIEVEMENT_TRAVEL_200_ID", 100.0, (bool success) => {
			});
		}

		if (curScore > this.reachedscore500) {


			Social.ReportProgress ("YOUR_ACHIEVEMENT_TRAVEL_500_ID", 100.0, (bool success) => {
			});
		}

		if (curScore > this.reachedscore1000) {


			Social.ReportProgress ("YOUR_ACHIEVEMENT_TRAVEL_1000_ID", 100.0, (bool success) => {
			});
		}

		if (curScore > this.reachedscore2500) {


			Social.ReportProgress ("YOUR_ACHIEVEMENT_TRAVEL_2500_ID", 100.0, (bool success) => {
			});
		}



		MenuManager.Instance.SetTOPScoreGO (topScore.ToString ());
		MenuManager.Instance.SetCURScoreGO (curScore.ToString ());



		MenuManager.Instance.ShowGameOverPanel(true);
	}

	public void TogglePauseMenu(){
		if (MenuManager.Instance.PanelPause.activeInHierarchy) {
			MenuManager.Instance.ShowPauseMenu (false);
			Time.timeScale = 1;


		} else {

			MenuManager.Instance.ShowPauseMenu (true);
			// A timeScale of 0 also halts FixedUpdate and WaitForSeconds until unpaused.
			Time.timeScale = 0;

		}
	}
	
	
 }
