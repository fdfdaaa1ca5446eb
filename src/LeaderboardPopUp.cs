/*
 * Shows a paged leaderboard pop-up for the all-time, monthly or weekly board, polling
 * LeaderboardsController every frame. Opening, refreshing or switching boards resets to page 0 and
 * hides every page. Update shows the loading indicator until the board is ready or reports an
 * error. Page buttons only hide pages and move the counter; Update sees that the counter differs
 * from the last drawn page and fills that page, ten entries per page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class LeaderboardPopUp : TrickBehaviour2D
{
	public GameObject[] Pages;
	public Button NextButton;
	public Button PreviousButton;

	public TextMeshProUGUI PlayerScore;
	public TextMeshProUGUI PlayerName;
	public TextMeshProUGUI PlayerRank;

	public Button AllTimeButton;
	public Button MonthlyButton;
	public Button WeeklyButton;
    public GameObject LoadingIndicator;
    public GameObject LoadFailed;
    public GameObject LoginToPost;
    public GameObject PostingHighScore;
    public GameObject LogInButton;
    public GameObject RegisterButton;

    private GlobalDeclarations.LeaderboardType _leaderboardType;
	private int _currentPage;
	/// <summary>
	/// Page last drawn by Update; -1 means none, which makes Update draw the current page again.
	/// </summary>
	private int _lastPageEnabled;

    /// <summary>
    /// All-time is the default board, so its button starts disabled, the same way the filter
    /// methods disable the selected button.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        AllTimeButton.interactable = false;
		_leaderboardType = GlobalDeclarations.LeaderboardType.Alltime;
	}

	public void OnEnable()
	{
        SetLoading();
	}

    /// <summary>
    /// Hiding all pages sets _lastPageEnabled to -1, so Update draws page 0 once data is ready;
    /// navigation stays disabled until then.
    /// </summary>
    void SetLoading()
    {
        _currentPage = 0;
        SetAllPagesEnabled(false);
        LoadingIndicator.SetActive(true);
        LoadFailed.SetActive(false);
        NextButton.interactable = false;
        PreviousButton.interactable = false;
    }

	void Update()
	{
        SetPlayerStats();

		// An error ends the frame before any page is drawn; LoadFailed stays visible until
		// SetLoading hides it.
		if(LeaderboardsController.Instance.IsLeaderboardError(_leaderboardType)){
            LoadFailed.SetActive(true);
            return;
		}

        if (!LeaderboardsController.Instance.IsLeaderboardReady(_leaderboardType))
            return;

        LoadingIndicator.SetActive(false);

        // Draws only when the counter moved or a reset set _lastPageEnabled to -1. The value is
        // recorded after the call whether or not the page was filled.
        if (_currentPage != _lastPageEnabled){
			SetPageEnabled(_currentPage);
			_lastPageEnabled = _currentPage;
		}
	}

	/// <summary>
	/// Hides all pages and advances the counter; Update draws the new page.
	/// </summary>
	public void NextPage()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		SetAllPagesEnabled(false);
		_currentPage++;
    }

	public void PreviousPage()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		SetAllPagesEnabled(false);
		_currentPage--;
	}

	public void RefreshLeaderBoards()
	{
		MusicManager.Instance.PlayButtonPressedSound();
        SetLoading();

        LeaderboardsController.Instance.LoadLeaderboards();
	}

	public void SetAllTimeEnabled()
	{
		AllTimeButton.interactable = false;
		MonthlyButton.interactable = true;
		WeeklyButton.interactable = true;
		SetModeFilter(GlobalDeclarations.LeaderboardType.Alltime);
	}

	public void SetMonthlyEnabled()
	{
		AllTimeButton.interactable = true;
		MonthlyButton.interactable = false;
		WeeklyButton.interactable = true;
		SetModeFilter(GlobalDeclarations.LeaderboardType.Monthly);
	}

	public void SetWeeklyEnabled()
	{
		AllTimeButton.interactable = true;
		MonthlyButton.interactable = true;
		WeeklyButton.interactable = false;
		SetModeFilter(GlobalDeclarations.LeaderboardType.Weekly);
	}

	private void SetAllPagesEnabled(bool status)
	{
		_lastPageEnabled = -1;

		for (int i = 0; i < Pages.Length; i++) {
			Pages[i].SetActive(status);
		}
	}

	/// <summary>
	/// Switching boards goes through SetLoading, so the new board starts at page 0.
	/// </summary>
	private void SetModeFilter(GlobalDeclarations.LeaderboardType leaderBoardType)
	{
		MusicManager.Instance.PlayButtonPressedSound();
		_leaderboardType = leaderBoardType;

        SetLoading();
    }

    private void SetPageEnabled(int pageIndex)
    {
		try {
			List<LeaderBoardEntry> leaderBoardEntries = GetLeaderboardData(_leaderboardType);
			if (leaderBoardEntries == null) {
				return;
			}

			List<Transform> childrenTransform = new List<Transform>();
			GameObject page = Pages[pageIndex];
			// Only direct children named RankEntry are slots; hiding them first keeps slots past
			// the last entry hidden.
			foreach (Transform score in page.transform)
			{
				if(score.name == "RankEntry")
				{
					childrenTransform.Add(score);
					score.gameObject.SetActive(false);
				}
			}

			bool isExtraPage = false;
			int index = 0;

			// Example: page 2 with 23 entries fills 20, 21 and 22, then reaches 23 and marks this
			// as the last page with data.
			for (int i = _currentPage * 10; i < (_currentPage * 10) + 10; i++) {
				if (i >= leaderBoardEntries.Count) {
					isExtraPage = true;
					break;
				}

				// Slots are filled in child order. A page with fewer than ten RankEntry children
				// throws here and ends in the catch.
				Transform tr = childrenTransform[index];
				index++;

				LeaderBoardEntry leaderBoardEntry = leaderBoardEntries[i];

				tr.transform.Find("Title").GetComponent<TextMeshProUGUI>().text = leaderBoardEntry.UserName;
				tr.transform.Find("Score").GetComponent<TextMeshProUGUI>().text = leaderBoardEntry.Score;
				
				// The first three entries on page 0 keep whatever their Rank label already holds;
				// every other entry gets its one-based position.
				if(pageIndex != 0 || i > 2)
				{
					tr.transform.Find("Rank").GetComponent<TextMeshProUGUI>().text = (i + 1).ToString();
				}

				tr.gameObject.SetActive(true);
			}

			page.SetActive(true);

			// Previous is off on page 0. Next is off on the last page object, or when this page
			// ran out of entries.
			PreviousButton.interactable = _currentPage != 0;
			NextButton.interactable = _currentPage != Pages.Length - 1 && !isExtraPage;
		} catch (Exception) {
			LoadFailed.SetActive(true);
			LoadingIndicator.SetActive(false);
		}
	}

	private List<LeaderBoardEntry> GetLeaderboardData(GlobalDeclarations.LeaderboardType leaderBoardType)
	{
		return LeaderboardsController.Instance.GetDataForLeaderBoard(leaderBoardType);
	}

	/// <summary>
	/// Runs every frame, even while loading or after an error, so the player row and login prompts
	/// follow the controller's current state; rank 5 shows as "#5".
	/// </summary>
	private void SetPlayerStats()
	{
        bool isLoggedIn = LeaderboardsController.Instance.IsPlayerLoggedIn();
        PlayerRank playerRank = LeaderboardsController.Instance.GetPlayerRank(_leaderboardType);

        PlayerScore.text = playerRank.Score;
		PlayerName.text = LeaderboardsController.Instance.GetPlayerName();
		PlayerRank.text = $"#{playerRank.Rank}";

        LoginToPost.SetActive(!isLoggedIn);
        LogInButton.SetActive(!isLoggedIn);
        RegisterButton.SetActive(!isLoggedIn);
        PostingHighScore.SetActive(LeaderboardsController.Instance.IsPostingHighScore());
    }
}

public class UILeaderboardEntry
{
	public int Rank { get; set; }
	public string Name { get; set; }
	public int Score { get; set; }
}
