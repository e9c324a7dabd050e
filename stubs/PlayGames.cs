// Stand-in for the Google Play Games plugin, a sign-in service that is not rebuilt: the machine's
// user signs in, and the service keeps scores, achievements, event counts and quests in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;

namespace GooglePlayGames {

	public class PlayGamesLocalUser : LocalUser {
		public readonly PlayerStats stats = new PlayerStats ();

		/// <summary>
		/// Sign-in always succeeds at once here, with the machine's user name; the real plugin
		/// signs in through Google Play Games, which can fail.
		/// </summary>
		public override void Authenticate (Action<bool> callback) {
			authenticated = true;
			userName = Environment.UserName;
			callback (true);
		}

		public void GetStats (Action<CommonStatusCodes, PlayerStats> callback) {
			callback (authenticated ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, stats);
		}
	}

	public class PlayGamesPlatform : Local {
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();
		public readonly PlayGamesLocalUser player = new PlayGamesLocalUser ();
		public readonly EventsClient Events = new EventsClient ();
		public readonly QuestsClient Quests = new QuestsClient ();

		public override ILocalUser localUser => player;

		public static void Activate () => Social.Active = Instance;

		/// <summary>
		/// Prints the board as a line; the real plugin opens its leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI (string id) {
			Console.WriteLine ("Leaderboard " + id + ": " + string.Join (", ", Scores (id).Select (s => s.rank + ". " + s.formattedValue)));
		}

		public void ShowLeaderboardUI () {
			foreach (string id in scores.Keys)
				ShowLeaderboardUI (id);
		}
	}
}

namespace GooglePlayGames.BasicApi {

	public enum CommonStatusCodes { Success = 0, SignInRequired = 4 }

	public class PlayerStats {
		public int DaysSinceLastPlayed = -1;

		public bool HasDaysSinceLastPlayed () => DaysSinceLastPlayed != -1;
	}

	public class EventsClient {
		public readonly Dictionary<string, uint> counts = new Dictionary<string, uint> ();

		public void IncrementEvent (string eventId, uint stepsToIncrement) {
			counts [eventId] = counts.GetValueOrDefault (eventId) + stepsToIncrement;
		}
	}
}

namespace GooglePlayGames.BasicApi.Quests {

	public enum QuestUiResult { UserRequestsQuestAcceptance, UserRequestsMilestoneClaiming }

	public enum QuestAcceptStatus { Success, NotAuthorized }

	public enum QuestClaimMilestoneStatus { Success, NotAuthorized }

	public interface IQuest { }

	public interface IQuestMilestone { }

	public class Quest : IQuest {
		public bool accepted;
		public readonly QuestMilestone milestone;

		public Quest () => milestone = new QuestMilestone { quest = this };
	}

	public class QuestMilestone : IQuestMilestone {
		public Quest quest;
		public bool claimed;
	}

	// The host adds the quests and makes the player's pick in the quest screen, for the first quest.
	public class QuestsClient {
		public readonly List<Quest> quests = new List<Quest> ();
		public QuestUiResult pick;

		static bool SignedIn => PlayGamesPlatform.Instance.localUser.authenticated;

		/// <summary>
		/// Answers at once with the host's pick; the real plugin opens its quest screen for the
		/// player.
		/// </summary>
		public void ShowAllQuestsUI (Action<QuestUiResult, IQuest, IQuestMilestone> callback) {
			callback (pick, quests [0], quests [0].milestone);
		}

		public void Accept (IQuest quest, Action<QuestAcceptStatus, IQuest> callback) {
			((Quest) quest).accepted |= SignedIn;
			callback (SignedIn ? QuestAcceptStatus.Success : QuestAcceptStatus.NotAuthorized, quest);
		}

		public void ClaimMilestone (IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback) {
			QuestMilestone m = (QuestMilestone) milestone;
			m.claimed |= SignedIn;
			callback (SignedIn ? QuestClaimMilestoneStatus.Success : QuestClaimMilestoneStatus.NotAuthorized, m.quest, m);
		}
	}
}
