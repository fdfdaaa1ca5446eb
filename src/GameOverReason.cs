/// <summary>
/// Why a ball round ended. GameLogic2d.GameOver takes it as its int argument; the value of
/// GameOverUIClassic is the 1 GameOver uses by default, the classic path that shows the next-ball
/// or mission-failed UI.
/// </summary>
public enum GameOverReason
{
    /// <summary>
    /// The last ball on the board was lost.
    /// </summary>
    GameOverUIClassic = 1
}
