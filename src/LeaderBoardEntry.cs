/// <summary>
/// One leaderboard row: player name, score as received, the score parsed to an integer for sorting,
/// and platform.
/// </summary>
public class LeaderBoardEntry {
	//------------------------------------------Fields
	public string UserName;
	public string Score;
	public int IntScore;
	public string Platform;
}
