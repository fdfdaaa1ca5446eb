/// <summary>
/// Player rank and score as text; GetPlayerRank fills Rank with "?" when unknown.
/// </summary>
public class PlayerRank {
	//------------------------------------------Fields
	public string Rank;
	public string Score;
}
