/*
 * Holds the UI panels and texts and offers setters that the other scripts drive: CarController
 * writes CurScore every physics step, GameManager fills the game-over texts and toggles pause,
 * start and game-over panels. Start shows the stored top score and moves WorldCanvas to an X equal
 * to that score, marking the best distance in the world, since the score is the car's X. The
 * game-over and win panels animate through "In" and "Out" animator triggers, while the help, pause
 * and credits panels and the two buttons are switched with SetActive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	public static MenuManager Instance;

	public GameObject PanelGameOver;
	public GameObject PanelWin;
	public GameObject PanelHelp;
	public GameObject ButtonPause;
	public GameObject PanelCredits;
	public GameObject ButtonhideCredits;
	public GameObject PanelPause;

	public Text TopScoreGO;
	public Text CurScoreGO;
	public Text TopScoreStart;

	public Text CurScore;

	public GameObject WorldCanvas;
	public Text CurSoreWorld;



	// Google play session.
	public bool IsConnectedToGoogleServices
	{
		get;
		set;
	}

	void Awake(){
		// Set in Awake so CarController and GameManager can use it from Start onward.
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		if (!PanelWin) {
			Debug.LogError ("Panel Win not set!");
		}

		if (!PanelGameOver) {
			Debug.LogError ("Panel Game Over not set!");
		}

		SetCURScoreSTART (PlayerPrefs.GetInt("TopScore").ToString());

		// The top score doubles as a world X position because the score is the car's rounded X.
		WorldCanvas.transform.position = new Vector3(PlayerPrefs.GetInt("TopScore"), WorldCanvas.transform.position.y);
		CurSoreWorld.text = PlayerPrefs.GetInt("TopScore").ToString();

		if (ButtonPause) {
			ButtonPause.SetActive (false);
		}
	}




	public void ShowGameOverPanel(bool _show)
	{
		if (!_show) {

			PanelGameOver.GetComponent<Animator> ().SetTrigger ("Out");

		}

		if (_show) {
			
			PanelGameOver.GetComponent<Animator> ().SetTrigger ("In");
			// Showing the game-over panel also requests an interstitial ad through Demo.
			Demo.Instance.ShowInterstitial ();
		}
	}

	public void ShowWinPanel(bool _show)
	{
		if (!_show) {

			PanelWin.GetComponent<Animator> ().SetTrigger ("Out");

		}

		if (_show) {

			PanelWin.GetComponent<Animator> ().SetTrigger ("In");
			
		}
	}


	public void SetCurScore(string _score)
	{
		CurScore.text = _score;
	}

	public void SetTOPScoreGO(string _score)
	{
		TopScoreGO.text = "TOP: " + _score;
		// The world marker label is kept in step with the new top score.
		CurSoreWorld.text = _score;
	}

	public void SetCURScoreGO(string _score)
	{
		CurScoreGO.text = "SCORE: " + _score;
	}

	public void SetCURScoreSTART(string _score)
	{
		TopScoreStart.text = "TOP: " + _score;
	}

	public void HideButtonPause(bool _show)
	{
		// The argument is the active state: true shows the button, false hides it.
		ButtonPause.SetActive (_show);
	}
	
	public void ShowHelpMenu(bool _show){
		PanelHelp.SetActive (_show);
	}
	
	public void ShowPauseMenu(bool _show){
		PanelPause.SetActive (_show);
	}
	
	public void ShowCreditsMenu(bool _show){
		PanelCredits.SetActive (_show);
	}
	
	public void unShowCredits(bool _hide)
	{
		ButtonhideCredits.SetActive (_hide);
	}

	public void ClickExit(){
		
		Application.Quit();
	}
	
	
	// Open Fb page
	public void fbClick()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio/");
	}

	public void SITEClick () {
		Application.OpenURL("http://www.examplestudio.example");
	}
	
}
