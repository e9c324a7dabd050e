/*
 * Wraps Google Play Games sign-in and Unity Social calls for leaderboards, achievements, events
 * and quests. Awake publishes the instance in mInstance, and Start signs the player in if not
 * already authenticated. Methods that open leaderboard UIs pass themselves as the login callback
 * when signed out, so the UI opens once sign-in succeeds. Leaderboard loading rebuilds
 * usersScores, mapping rank to score value, inside asynchronous callbacks.
 */
using UnityEngine;
using GooglePlayGames.BasicApi.Quests;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GooglePlayMgr : MonoBehaviour {
	
	#region

	public string iosLeaderBoard = "yourIosLeaderboardId";
	private string googleLeaderBoardId = "yourAndroidLeaderboardId";
	public static GooglePlayMgr mInstance;
	
	#endregion
	
	/// <summary>
	/// Copied from googleLeaderBoardId in Start; only the score-loading methods read it, so they
	/// rely on Start having run.
	/// </summary>
	private string leaderBoardIdLocal;
	public Dictionary<int, int> usersScores;

	#region
	
	private void Awake()
	{	
		mInstance = this;
	}
	// Use this for initialization
	void Start () {
		leaderBoardIdLocal = googleLeaderBoardId;
		
		if(!playerIsLoggedIn())
		{
			LoginIn ();
		}
	}
	
	
	public void LoginIn(System.Action onLogin = null)
	{
		// When already authenticated nothing happens, and onLogin is not invoked either.
		if(!Social.localUser.authenticated)
		{
			PlayGamesPlatform.DebugLogEnabled = false; // Set to true if you want to troubleshoot something.   
			// Activate makes Play Games the active Social platform, so later Social calls go
			// through it; it must precede Authenticate.
			PlayGamesPlatform.Activate();

			Social.localUser.Authenticate((bool success) =>{
				if (success) {
					print ("You have successfully logged in");
					// The daily-login check runs before the caller's onLogin callback.
					UserRewardIfDailyLogin();
					if (onLogin != null)
						onLogin ();
				} else {
					print ("Login failed..");
				}
			});
		}
	}
	
	public string playerName()
	{
		if(playerIsLoggedIn())
			return Social.localUser.userName;
		
		return string.Empty;
	}
	
	public bool playerIsLoggedIn()
	{
		return Social.localUser.authenticated;
	}

	public void UserRewardIfDailyLogin()
	{
		// The cast relies on Play Games being the active platform, which LoginIn arranges before
		// calling this.
		PlayGamesLocalUser playerUser = ((PlayGamesLocalUser) Social.localUser);
		
		playerUser.GetStats((CommonStatusCodes rc, PlayerStats stats) => {
			// Non-positive status codes are treated as success; positive codes skip the stats
			// entirely.
			if (rc <= 0)
			{
				if (stats.HasDaysSinceLastPlayed())
				{
					Debug.Log("It has been " + stats.DaysSinceLastPlayed + " days");
					
					if (stats.DaysSinceLastPlayed == 1)
					{
					}
				}
			}
			
			
		});
	}
	
	
	public void GetUserScores_(){

		// The dictionary is replaced before the asynchronous load, so readers see it empty until
		// the callback fills it.
		usersScores = new Dictionary<int, int> ();
		Social.LoadScores (leaderBoardIdLocal, scores => {
			if (scores.Length > 0) {
				Debug.Log ("Got " + scores.Length + " scores");
				foreach(IScore temScore in scores)
				{
					// Keyed by rank, so a repeated rank keeps the last value; the long score is
					// cast to int.
					usersScores[temScore.rank] = (int)temScore.value;
					
				}
			}
			else
				Debug.Log ("No scores loaded");
		});
	}
	
	
	// updated function for new social API
	public void GetUserScores(){
		
		usersScores = new Dictionary<int, int> ();
		ILeaderboard l = Social.CreateLeaderboard();
		l.id = leaderBoardIdLocal;
		// The callback reads l.scores whatever the result flag says.
		l.LoadScores(result => {
			
			Debug.Log ("Received " + l.scores.Length + " scores");
			foreach (IScore temScore in l.scores) {
				
				usersScores [temScore.rank] = (int) temScore.value;
			}
			
		});
	}
	
	// Unlocking card achievement using their ids on google play console
	
	public void UnlockAchievement(string _id)
	{
		// Signed-out players are skipped silently, with no login attempt.
		if(!playerIsLoggedIn())
			return;
		
		Social.ReportProgress(_id, 100.0f, (bool success) => {
			if (success) {
			} else {
				print ("Login failed..");
			}
		});
	}
	
	// Post to leader board on google play console  	
	
	public void PostScore(int _score)
	{
		Social.ReportScore (_score, googleLeaderBoardId, (bool success) => { 
			if(success)
			{
				print ("Score Posted..");
			}
			
		}); 
	}
	
	public void ShowLeaderUI()
	{
		if(!playerIsLoggedIn())
		{
			// Passing itself as the callback reopens the leaderboard after a successful login; a
			// failed login shows nothing.
			LoginIn(ShowLeaderUI);
			return;
		}
		
		PlayGamesPlatform.Instance.ShowLeaderboardUI(googleLeaderBoardId);
	}
	
	public void ShowLeaderUIAll()
	{
		if(!playerIsLoggedIn())
		{
			LoginIn(ShowLeaderUIAll);
			return;
		}
		
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}
	
	// Achievement UI
	public void ShowAchievement()
	{
		Social.ShowAchievementsUI ();
	}
	
	// Increment event
	
	public void IncrementEvent(string id)
	{
		// Each call adds exactly 1 to the event.
		PlayGamesPlatform.Instance.Events.IncrementEvent(id, 1);
	}
	#endregion
	
	// Quests
	public void ViewQuests()
	{
		
		Debug.Log("clicked:ViewQuests");
		// The callback routes quest acceptance to AcceptQuest and milestone claims to
		// ClaimMilestone; other results are ignored.
		PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI((QuestUiResult result, IQuest quest, IQuestMilestone milestone)=>
		                                                  {
			if (result == QuestUiResult.UserRequestsQuestAcceptance)
			{
				
				Debug.Log("User Requests Quest Acceptance");
				
				AcceptQuest(quest);
				
			}
			
			if (result == QuestUiResult.UserRequestsMilestoneClaiming)
			{
				
				Debug.Log("User Requests Milestone Claim");
				
				ClaimMilestone(milestone);
			}
		});
	}
	
	
	
	
	private void AcceptQuest(IQuest toAccept)
	{
		PlayGamesPlatform.Instance.Quests.Accept(toAccept, (status, quest) =>
		                                         {
			if (status == QuestAcceptStatus.Success)
			{
			}
		});
	}
	
	
	private void ClaimMilestone(IQuestMilestone toClaim)
	{
		PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim, (status, quest, milestone) =>
		                                                 {
			if (status == QuestClaimMilestoneStatus.Success)
			{
			}
		});
	}
}
