/*
 * Keeps three online leaderboards (all-time, monthly, weekly), logs the player in, posts a pending
 * high score and fetches the player's rank, all through form POSTs run as coroutines. Start posts
 * a pending score when a player id is stored, then loads the boards with staggered delays. Each
 * retrieve parses the reply into entries, sorts them highest first, stores the list and marks the
 * board Ready, then chains a rank request for that board when logged in. A post that the service
 * accepts reloads all three boards. Login stores name, id and token in PlayerPrefs, and later
 * requests send the id and token in their username and password fields. Callers poll
 * IsLeaderboardReady or IsLeaderboardError and read results through GetDataForLeaderBoard and
 * GetPlayerRank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LeaderboardsController : TrickBehaviour2D {

	//------------------------------------------Inner Class LeaderBoardSort
	private class LeaderBoardSort : IComparer<LeaderBoardEntry> {
		public int Compare(LeaderBoardEntry _objA, LeaderBoardEntry _objB) {
			int objAScore = _objA.IntScore;
			int objBScore = _objB.IntScore;
			// Compares B against A so the list sorts highest first. With A=100 and B=250,
			// 250.CompareTo(100) is positive, so A goes after B. Entries whose score failed to
			// parse carry 0 and sink to the end.
			return objBScore.CompareTo(objAScore);
		}
	}


	//------------------------------------------Fields
	public static LeaderboardsController Instance;
	/// <summary>
	/// Each list is replaced whole by AssignListToLeaderboard and stays null until that board's
	/// first successful retrieve.
	/// </summary>
	public List<LeaderBoardEntry> AllTimeScores;
	public List<LeaderBoardEntry> WeeklyScores;
	public List<LeaderBoardEntry> MonthlyScores;
	/// <summary>
	/// NotLoaded while a retrieve is pending, Ready once a list is assigned, and Error when the
	/// request or its parsing fails.
	/// </summary>
	private GlobalDeclarations.ServiceStatus _allTimeStatus;
	private GlobalDeclarations.ServiceStatus _monthlyStatus;
	private GlobalDeclarations.ServiceStatus _weeklyStatus;
	/// <summary>
	/// A handle is passed to CancelCoroutine before a new coroutine is started for the same job, so
	/// a relaunch stops the earlier request.
	/// </summary>
	private Coroutine _loginCoroutine;
	private Coroutine _alltimeCoroutine;
	private Coroutine _monthlyCoroutine;
	private Coroutine _weeklyCoroutine;
	private Coroutine _postingHighScoreCoroutine;
	private Coroutine _alltimeCoroutineRank;
	private Coroutine _monthlyCoroutineRank;
	private Coroutine _weeklyCoroutineRank;
	/// <summary>
	/// Set only after the post coroutine's delay has passed, and cleared once the response has been
	/// handled.
	/// </summary>
	private bool _postingHighScore;
	/// <summary>
	/// Filled by the rank service. An empty score means no rank is known for that board, and
	/// GetPlayerRank then falls back to local values.
	/// </summary>
	private string _playerSyncedAllTimeScore;
	private string _playerSyncedAllTimeRank;
	private string _playerSyncedWeeklyScore;
	private string _playerSyncedWeeklyRank;
	private string _playerSyncedMonthlyScore;
	private string _playerSyncedMonthlyRank;


	//------------------------------------------Mono Methods
	public override void Awake() {
		base.Awake();
		Instance = this;
		// Starting from empty rather than null lets GetPlayerRank call Equals on these before any
		// rank has arrived.
		_playerSyncedAllTimeScore = string.Empty;
		_playerSyncedAllTimeRank = string.Empty;
		_playerSyncedWeeklyScore = string.Empty;
		_playerSyncedWeeklyRank = string.Empty;
		_playerSyncedMonthlyScore = string.Empty;
		_playerSyncedMonthlyRank = string.Empty;
	}

	private void Start() {
		// Post high score if necessary
		if(IsPlayerLoggedIn() && PinballCadetMissionManager.MustSyncHighScore()) {
			// The post waits 3 seconds while LoadLeaderboards starts right away. If the service
			// accepts the post, it triggers a second full reload so the boards include the new
			// score.
			SaveHighScore(3.0f);
		}

		LoadLeaderboards();
	}


	//------------------------------------------Events
	public void AttemptLogin(string userName, string password, Action<string> callback) {
		// Stopping the earlier attempt means only the latest attempt can reach its callback.
		CancelCoroutine(_loginCoroutine);
		_loginCoroutine = StartCoroutine(_LoginFromService(userName, password, callback, 0.0f));
	}

	public void AbortLogin() {
		// An aborted attempt never calls its callback, so the caller must reset its own UI.
		CancelCoroutine(_loginCoroutine);
	}

	public void LoadLeaderboards() {
		_allTimeStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
		_monthlyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
		_weeklyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;

		// The delays of 2, 4 and 8 seconds spread the three requests out instead of sending them
		// together.
		LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType.Alltime, 2.0f);
		LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType.Monthly, 4.0f);
		LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType.Weekly, 8.0f);
	}

	//------------------------------------------Public Methods
	public bool IsLeaderboardError(GlobalDeclarations.LeaderboardType leaderboardType) {
		// Any type not listed here reports no error.
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				return _allTimeStatus == GlobalDeclarations.ServiceStatus.Error;
			case GlobalDeclarations.LeaderboardType.Monthly:
				return _monthlyStatus == GlobalDeclarations.ServiceStatus.Error;
			case GlobalDeclarations.LeaderboardType.Weekly:
				return _weeklyStatus == GlobalDeclarations.ServiceStatus.Error;
		}

		return false;
	}

	public bool IsPlayerLoggedIn() {
		// A player counts as logged in when a non-empty id is stored; a successful login is what
		// stores it.
		return !PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey, string.Empty).Equals(string.Empty);
	}

	public bool IsPostingHighScore() {
		return _postingHighScore;
	}

	public int GetPlayerHighScore() {
		// Return high score from all attempts and continues
		return PinballCadetMissionManager.GetHighScoreWithoutContinues();
	}

	//This method returns the player rank. Only works after a player log in succesfully
	public PlayerRank GetPlayerRank(GlobalDeclarations.LeaderboardType leaderboardType) {
		// Default used when nothing is synced for the board, for example before login or before
		// the rank reply arrives. With a local high score of 1200, the result is Rank "?" and
		// Score "1200".
		PlayerRank pR = new PlayerRank() { Rank = "?", Score = GetPlayerHighScore() + "" };
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				if(_playerSyncedAllTimeScore.Equals(string.Empty)) {
					return pR;
				}
				pR.Score = _playerSyncedAllTimeScore;
				pR.Rank = _playerSyncedAllTimeRank;
				break;
			case GlobalDeclarations.LeaderboardType.Monthly:
				if(_playerSyncedMonthlyScore.Equals(string.Empty)) {
					return pR;
				}
				pR.Score = _playerSyncedMonthlyScore;
				pR.Rank = _playerSyncedMonthlyRank;
				break;
			case GlobalDeclarations.LeaderboardType.Weekly:
				if(_playerSyncedWeeklyScore.Equals(string.Empty)) {
					return pR;
				}
				pR.Score = _playerSyncedWeeklyScore;
				pR.Rank = _playerSyncedWeeklyRank;
				break;
		}

		return pR;
	}

	public string GetPlayerName() {
		// By default set GuestX in local storage
		if(!PlayerPrefs.HasKey(GlobalDeclarations.PlayerNameKey)) {
			// Random.Range with integer bounds excludes the upper bound, so the suffix runs from 1
			// to 99999. The name is stored, so later calls return the same guest name until a
			// login overwrites it.
			PlayerPrefs.SetString(GlobalDeclarations.PlayerNameKey, "Guest" + UnityEngine.Random.Range(1, 100000));
		}

		return PlayerPrefs.GetString(GlobalDeclarations.PlayerNameKey);
	}

	// Check if the latest scores are loaded
	public bool IsLeaderboardReady(GlobalDeclarations.LeaderboardType leaderboardType) {
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				return _allTimeStatus == GlobalDeclarations.ServiceStatus.Ready;
			case GlobalDeclarations.LeaderboardType.Monthly:
				return _monthlyStatus == GlobalDeclarations.ServiceStatus.Ready;
			case GlobalDeclarations.LeaderboardType.Weekly:
				return _weeklyStatus == GlobalDeclarations.ServiceStatus.Ready;
		}
		return false;
	}

	// Get the latest scores loaded
	public List<LeaderBoardEntry> GetDataForLeaderBoard(GlobalDeclarations.LeaderboardType leaderboardType) {
		// Returns the stored list itself, not a copy; this is null for a board that has never
		// loaded.
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				return AllTimeScores;
			case GlobalDeclarations.LeaderboardType.Monthly:
				return MonthlyScores;
			case GlobalDeclarations.LeaderboardType.Weekly:
				return WeeklyScores;
		}
		return null;
	}


	//------------------------------------------Private Methods
	//Post highscore - de-coupling it from the End Level path
	private void SaveHighScore(float delay) {
		// Any earlier post is stopped first. The pending score is read at call time and sent as
		// text, with the stored id and token as credentials.
		CancelCoroutine(_postingHighScoreCoroutine);
		_postingHighScoreCoroutine =
			StartCoroutine(_PostScoreToService(PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
				PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey), GlobalDeclarations.APIPlatform,
				GlobalDeclarations.PostScoreLeaderboardName, PinballCadetMissionManager.GetPendingScore() + "", delay));
	}

	//Initial leaderboard launch
	private void LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType leaderboardType, float delay) {
		// Resets the board's status to NotLoaded and restarts its retrieve coroutine, dropping any
		// retrieve still in flight for that board.
		string leaderboardName = string.Empty;
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				_allTimeStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
				leaderboardName = GlobalDeclarations.AllTimeLeaderboardName;
				CancelCoroutine(_alltimeCoroutine);
				_alltimeCoroutine = StartCoroutine(_RetrieveScoresFromService(leaderboardName, leaderboardType, delay));
				break;
			case GlobalDeclarations.LeaderboardType.Monthly:
				_monthlyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
				leaderboardName = GlobalDeclarations.MonthlyLeaderboardName;
				CancelCoroutine(_monthlyCoroutine);
				_monthlyCoroutine = StartCoroutine(_RetrieveScoresFromService(leaderboardName, leaderboardType, delay));
				break;
			case GlobalDeclarations.LeaderboardType.Weekly:
				_weeklyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
				leaderboardName = GlobalDeclarations.WeeklyLeaderboardName;
				CancelCoroutine(_weeklyCoroutine);
				_weeklyCoroutine = StartCoroutine(_RetrieveScoresFromService(leaderboardName, leaderboardType, delay));
				break;
		}
	}

	//Player rank retrieve (do it after scores retrieve)
	private void LaunchRankRetrieve(GlobalDeclarations.LeaderboardType leaderboardType, float delay) {
		// Rank needs stored credentials, so nothing is requested and the synced values are left
		// untouched when logged out.
		if(!IsPlayerLoggedIn()) {
			return;
		}

		string leaderboardName = string.Empty;
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				// Cleared before the request so GetPlayerRank shows the fallback until the new
				// rank arrives, or for good if the request fails.
				_playerSyncedAllTimeScore = string.Empty;
				_playerSyncedAllTimeRank = string.Empty;
				
				leaderboardName = GlobalDeclarations.AllTimeLeaderboardName;
				CancelCoroutine(_alltimeCoroutineRank);
				_alltimeCoroutineRank = StartCoroutine(_GetRankFromService(PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
				PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey), leaderboardName, leaderboardType, delay));
				break;
			case GlobalDeclarations.LeaderboardType.Monthly:
				_playerSyncedMonthlyScore = string.Empty;
				_playerSyncedMonthlyRank = string.Empty;

				leaderboardName = GlobalDeclarations.MonthlyLeaderboardName;
				CancelCoroutine(_monthlyCoroutineRank);
				_monthlyCoroutineRank = StartCoroutine(_GetRankFromService(PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
				PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey), leaderboardName, leaderboardType, delay));
				break;
			case GlobalDeclarations.LeaderboardType.Weekly:
				_playerSyncedWeeklyScore = string.Empty;
				_playerSyncedWeeklyRank = string.Empty;

				leaderboardName = GlobalDeclarations.WeeklyLeaderboardName;
				CancelCoroutine(_weeklyCoroutineRank);
				_weeklyCoroutineRank = StartCoroutine(_GetRankFromService(PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
				PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey), leaderboardName, leaderboardType, delay));
				break;
		}
	}


	private void CancelCoroutine(Coroutine coroutine) {
		// Any exception from stopping is swallowed, so a stale handle never blocks a relaunch.
		try {
			if(coroutine != null) {
				StopCoroutine(coroutine);
			}

			coroutine = null;
		} catch(Exception) {
		}
	}


	//------------------------------------------Service Methods
	// Login as player
	private IEnumerator _LoginFromService(string username, string password, Action<string> callback, float delay) {
		// The reply's "values" array is read as id then token. Any exception in handling the reply
		// reports the generic login error.
		yield return new WaitForSeconds(delay);
		string apiURL = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiLoginMethod);
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("password", password);

		WWW webRequest = new WWW(apiURL, form);
		yield return webRequest;

		try {
			if(!string.IsNullOrEmpty(webRequest.error)) {
				Debug.Log(webRequest.error);
				callback(GlobalStrings.LogInError);
			} else {
				List<LeaderBoardEntry> scores = new List<LeaderBoardEntry>();
				JSONNode jsonScores = JSON.Parse(webRequest.text);
				JSONNode jsonValues = jsonScores["values"];
				JSONArray jsonArray = jsonValues.AsArray;

				// Fewer than two values means no id and token came back.
				if(jsonArray.Count < 2) {
					callback(GlobalStrings.LogInError);
				} else {
					// A "0" in either slot is treated as rejected credentials rather than a
					// service failure.
					if(jsonArray[0].Value.Equals("0") || jsonArray[1].Value.Equals("0")) {
						callback(GlobalStrings.EmailOrPassIncorrect);
					} else {
						string id = jsonArray[0].Value;
						string token = jsonArray[1].Value;

						PlayerPrefs.SetString(GlobalDeclarations.PlayerNameKey, username);
						PlayerPrefs.SetString(GlobalDeclarations.PlayerIdKey, id);
						PlayerPrefs.SetString(GlobalDeclarations.PlayerTokenKey, token);

						// An empty string is the success signal the caller checks; any other text
						// is an error message to show.
						callback(string.Empty);

						// Post high score if login went succesfull
						if(PinballCadetMissionManager.MustSyncHighScore()) {
							SaveHighScore(2.0f);
						}
					}
				}
			}
		} catch(Exception) {
			callback(GlobalStrings.LogInError);
		}
	}

	// Retrieve score from a leaderboard
	private IEnumerator _RetrieveScoresFromService(string leaderboardName, GlobalDeclarations.LeaderboardType leaderboardType, float delay) {
		yield return new WaitForSeconds(delay);

		// Requests only the first 50 entries, starting at offset 0.
		string apiURL = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiRetrieveScoresMethod);
		WWWForm form = new WWWForm();
		form.AddField("leaderboard", leaderboardName);
		form.AddField("offset", 0);
		form.AddField("count", 50);

		WWW webRequest = new WWW(apiURL, form);
		yield return webRequest;

		try {
			if(!string.IsNullOrEmpty(webRequest.error)) {
				Debug.Log(webRequest.error);
				SetLeaderboardStatus(leaderboardType, GlobalDeclarations.ServiceStatus.Error);
			} else {
				List<LeaderBoardEntry> scores = new List<LeaderBoardEntry>();
				JSONNode jsonScores = JSON.Parse(webRequest.text);
				JSONNode jsonValues = jsonScores["values"];
				JSONArray jsonArray = jsonValues.AsArray;

				// Every three values combine a score entry
				for(int i = 0; i < jsonArray.Count; i += 3) {
					try {
						LeaderBoardEntry leaderBoardEntry = new LeaderBoardEntry();
						leaderBoardEntry.UserName = jsonValues[i];
						leaderBoardEntry.Score = jsonValues[i + 1];
						leaderBoardEntry.Platform = jsonValues[i + 2];
						int intScore = 0;
						// A non-numeric score gets IntScore 0, so it sorts last.
						bool wasParsed = int.TryParse(leaderBoardEntry.Score, out intScore);
						leaderBoardEntry.IntScore = wasParsed ? intScore : 0;

						scores.Add(leaderBoardEntry);
					} catch {
					}
				}

				// Sort scores by score
				scores.Sort(new LeaderBoardSort());

				// Marks the board Ready before the rank request, so the list can be shown while
				// the rank is still loading.
				AssignListToLeaderboard(leaderboardType, scores);
				Debug.Log("Scores retrieve succesfully for: " + leaderboardType);

				// Now get player rank if it is logged in
				LaunchRankRetrieve(leaderboardType, 0.0f);
			}
		} catch(Exception) {
			// Any failure while handling the reply marks the board Error; the previously assigned
			// list is left in place.
			SetLeaderboardStatus(leaderboardType, GlobalDeclarations.ServiceStatus.Error);
		}
	}

	// Post Score to leaderboard
	private IEnumerator _PostScoreToService(string username, string password, string platform, string leaderboardName, string score, float delay) {
		yield return new WaitForSeconds(delay);

		// Set only after the delay, so the flag does not cover the waiting period.
		_postingHighScore = true;
		string apiURL = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiPostScoreMethod);
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("password", password);
		form.AddField("platform", platform);
		form.AddField("leaderboard", leaderboardName);
		form.AddField("score", score);

		WWW webRequest = new WWW(apiURL, form);
		yield return webRequest;

		try {
			if(!string.IsNullOrEmpty(webRequest.error)) {
				Debug.Log(webRequest.error);
			} else {
				// Both sides are lowercased, so the check ignores case. Only a reply containing
				// "result: valid" counts as accepted; any other reply leaves the score pending for
				// a later sync.
				if(webRequest.text.ToLower().Contains("result: VALID".ToLower())) {
					// Posting succeeded, mark high score as saved
					PinballCadetMissionManager.SetHighScoreSynced();

					// Posting succesfull reload scores
					LoadLeaderboards();
				}
			}
		} catch(Exception) {
		}

		// Reached after both the error and success branches, since exceptions in handling the
		// reply are caught above.
		_postingHighScore = false;
	}

	// Retrieve the player rank
	private IEnumerator _GetRankFromService(string username, string password, string leaderboardName, GlobalDeclarations.LeaderboardType leaderboardType, float delay) {
		yield return new WaitForSeconds(delay);

		string apiURL = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiGetRankMethod);
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("password", password);
		form.AddField("leaderboard", leaderboardName);

		WWW webRequest = new WWW(apiURL, form);
		yield return webRequest;

		try {
			if(!string.IsNullOrEmpty(webRequest.error)) {
				Debug.Log(webRequest.error);
			} else {
				List<LeaderBoardEntry> scores = new List<LeaderBoardEntry>();
				JSONNode jsonScores = JSON.Parse(webRequest.text);
				JSONNode jsonValues = jsonScores["values"];
				JSONArray jsonArray = jsonValues.AsArray;

				// The reply must hold at least four values. Index 1 is read as the player's score
				// and index 2 as the rank; otherwise the synced values stay empty.
				if(jsonArray.Count >= 4) {
					JSONNode playerScore = jsonArray[1];
					JSONNode playerRank = jsonArray[2];
					
					Debug.Log("Rank retreived successfully for: " + leaderboardName);
					AssignRankToLeaderboard(leaderboardType, playerScore.Value, playerRank.Value);
				}
			}
		} catch(Exception) {
		}
	}

	// Assign the position of the player on the leaderboard
	private void AssignRankToLeaderboard(GlobalDeclarations.LeaderboardType leaderboardType, string score, string rank) {
		// Store the score and rank that GetPlayerRank returns once the score is non-empty.
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				_playerSyncedAllTimeScore = score;
				_playerSyncedAllTimeRank = rank;
				break;
			case GlobalDeclarations.LeaderboardType.Monthly:
				_playerSyncedMonthlyScore = score;
				_playerSyncedMonthlyRank = rank;
				break;
			case GlobalDeclarations.LeaderboardType.Weekly:
				_playerSyncedWeeklyScore = score;
				_playerSyncedWeeklyRank = rank;
				break;
		}
	}

	// Assign the scores to leaderboards
	private void AssignListToLeaderboard(GlobalDeclarations.LeaderboardType leaderboardType, List<LeaderBoardEntry> theList) {
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				AllTimeScores = theList;
				break;
			case GlobalDeclarations.LeaderboardType.Monthly:
				MonthlyScores = theList;
				break;
			case GlobalDeclarations.LeaderboardType.Weekly:
				WeeklyScores = theList;
				break;
		}

		// Ready is set only after the list is in place, so a caller that sees Ready finds the new
		// data.
		SetLeaderboardStatus(leaderboardType, GlobalDeclarations.ServiceStatus.Ready);
	}

	// Set the status of a leaderboard
	private void SetLeaderboardStatus(GlobalDeclarations.LeaderboardType leaderboardType, GlobalDeclarations.ServiceStatus status) {
		// Types not listed here change nothing.
		switch(leaderboardType) {
			case GlobalDeclarations.LeaderboardType.Alltime:
				_allTimeStatus = status;
				break;
			case GlobalDeclarations.LeaderboardType.Monthly:
				_monthlyStatus = status;
				break;
			case GlobalDeclarations.LeaderboardType.Weekly:
				_weeklyStatus = status;
				break;
		}
	}
}
