// One test for each thing a player does on the board, each driven through the host as a player drives it: the
// host starts (in-memory PlayerPrefs), level 1 is picked on the map and played, and the play runs by host commands.
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("game")]
public class BoardPlayTests : IDisposable {
    public void Dispose() => Program.Stop();

    static void Do(params string[] lines) { foreach (var line in lines) Commands.Run(line); }

    // A new start of the game with the player's saved PlayerPrefs (key, value), then level 1 from the map.
    static void ToBoard(params (string key, int value)[] saved) => ToLevel(1, saved);

    // The same for a level unlocked by a star on each level before it.
    static void ToLevel(int level, params (string key, int value)[] saved) {
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        for (int i = 1; i < level; i++) new PlayerPrefsMapProgressManager().SaveLevelStarsCount(i, 1);
        Time.timeScale = 1f;
        Program.Start(null);
        Do("tap Level" + level, "tap PlayButton", "wait 3");
    }

    // A player who has seen the controls before: skips the story, waits for the launcher and launches the first ball.
    static void Play(params (string key, int value)[] saved) {
        ToBoard(saved.Append(("T1CC", 1)).ToArray());
        Do("tap IntroSkip", "wait 6", "hold", "wait 1", "release");
    }

    static int Score => ScoreManager.Instance.GetCurrentScore();
    static GameObject Ball => BallGenerator2d.Instance.GetMainBall();
    static bool Open(string name) => GameObject.Find(name) != null;

    // Level 1 chosen on the map loads its level, boards and missions; 3 balls, 4 with the holy ball bought; once
    // the intro closes, the level's theme fades in.
    [Fact]
    public void StartLevel() {
        ToBoard(("HolyPurch", 1), ("T1CC", 1));
        Assert.Equal("Chapter1BaseBoard", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneLevelManager.Instance.GetCurrentLevel());
        Assert.NotNull(GameObject.Find("Bumper1"));
        Assert.Equal(MissionConfig.LevelConfiguration[0].LevelObjectives, MissionSystem.Missions);
        Assert.Equal(MissionConfig.LevelConfiguration[0].TotalEnemies, MissionSystem.TotalEnemies);
        Assert.Equal(4, GameLogic2d.Instance.InitialNumberOfBalls);
        Do("tap IntroSkip", "wait 1");
        var music = GameplayMusicManager.Instance.GetComponent<AudioSource>();
        for (int i = 0; i < 150 && music.clip == null; i++) Do("wait 0.02");
        Assert.Contains(music.clip, GameplayMusicManager.Instance.GameplayThemes);
        Assert.True(music.volume < 0.15f);
    }

    // Hold and release the launcher: the ball flies up, the 7 s ball saver runs.
    [Fact]
    public void LaunchBall() {
        Play();
        Assert.Equal(1, BallGenerator2d.Instance.GetNumActiveBalls());
        Assert.True(Ball.GetComponent<Rigidbody2D>().velocity.y > 0f);
        Assert.False(GameLogic2d.AreFlippersDisabled);
        Assert.True(PowerPanelController.SaverBallRoot.activeSelf);
        Do("wait 7.5");
        Assert.False(PowerPanelController.SaverBallRoot.activeSelf);
    }

    // Touches on the screen's halves move the flippers.
    [Fact]
    public void Flippers() {
        Play();
        var board = BoardStateManager.Instance;
        Do("touch left");
        Assert.True(board.FlipperLeft.IsUp() && !board.FlipperRight.IsUp());
        Do("touch both");
        Assert.True(board.FlipperLeft.IsUp() && board.FlipperRight.IsUp());
        Do("touch none");
        Assert.False(board.FlipperLeft.IsUp() || board.FlipperRight.IsUp());
        // A ball drained from the flipper's zone has left it: the next ball in the zone is struck.
        Do("enter LeftFlipperZone", "enter DeadZone", "wait 3", "hold", "wait 1", "release", "enter LeftFlipperZone");
        var velocity = Ball.GetComponent<Rigidbody2D>().velocity;
        Do("touch left");
        Assert.NotEqual(velocity, Ball.GetComponent<Rigidbody2D>().velocity);
        // A quick tap (one frame down) with a ball on the flipper: the flipper's collider comes back down with it.
        Do("touch none", "enter LeftFlipperZone");
        Input.Touches.Add(new Touch(new Vector2(Screen.width * 0.25f, Screen.height * 0.3f), TouchPhase.Began));
        Engine.Step(0.02f);
        Input.Touches.Clear();
        Engine.Run(0.3f);
        Assert.Equal(board.FlipperLeft.InitRotation.eulerAngles, board.FlipperLeft.Collider.transform.localRotation.eulerAngles);
    }

    // Tilt pushes the ball, then needs 3 s to recharge.
    [Fact]
    public void Tilt() {
        Play();
        var body = Ball.GetComponent<Rigidbody2D>();
        var before = body.velocity;
        Do("tap TiltLeft");
        var tilted = body.velocity;
        Assert.True(tilted.x < before.x && tilted.y > before.y);
        Do("tap TiltRight");
        Assert.Equal(tilted, body.velocity);
    }

    // A bumper hit scores its points, shown on the HUD.
    [Fact]
    public void ScoreFromBoard() {
        Play();
        Do("hit Bumper1");
        Assert.Equal(GlobalDeclarations.BumperScore, Score);
        Do("hit Switch1", "enter Star1");
        Assert.True(Score > GlobalDeclarations.BumperScore + GlobalDeclarations.SwitchScore);
        Assert.Equal(Score.ToString(), MenuLogic2d.Instance.gameCurrentScore.text);
    }

    // The ball kills an invader: kill counted for the mission, points scored, invader gone.
    [Fact]
    public void KillInvader() {
        Play();
        var deformer = GameObject.Find("Invader1").GetComponentInChildren<Medvedya.SpriteDeformerTools.SpriteDeformerStatic>();
        Do("hit Invader1");
        Assert.Contains(deformer.points, p => p.offset2d != Vector2.zero);
        Do("wait 3");
        Assert.Equal(1, MissionSystem.KillCount);
        Assert.True(Score > 0);
        Assert.Null(GameObject.Find("Invader1"));
    }

    // An ice ball kill freezes the other invaders, which thaw and move again after the freeze.
    [Fact]
    public void IceBallFreezesInvaders() {
        Play(("Slot1", (int)GlobalDeclarations.PowerUps.IceBall), (GlobalDeclarations.PowerUpKey + (int)GlobalDeclarations.PowerUps.IceBall, 1));
        var invader = GameObject.Find("Invader2").GetComponentInChildren<BaseEnemy>();
        Do("tap PowerSlot1", "wait 0.5", "hit Invader1");
        Assert.True(invader.FrozenGraphicsRoot.activeSelf && !invader.ShouldMove);
        Do("wait " + (FreezeLogic.Instance.FreezeDuration + 3));
        Assert.True(!invader.FrozenGraphicsRoot.activeSelf && invader.ShouldMove);
    }

    // On level 7's board: the asteroid belt sends asteroids; the ball breaks one for the enemy score. The belt's
    // lifetime holds for the asteroids it sends.
    [Fact]
    public void KillAsteroid() {
        PlayLevel7();
        Do("hit Asteroid(Clone)/PhysicsAndLogic", "wait 1");
        Assert.Equal(GlobalDeclarations.BaseEnemyScore, Score);

        UnityEngine.Object.FindObjectOfType<AsteroidBelt>().AsteroidsDieIn = 1f;
        var sent = UnityEngine.Object.FindObjectsOfType<Asteroid>();
        Asteroid next = null;
        for (int i = 0; i < 250 && next == null; i++) { Do("wait 0.02"); next = UnityEngine.Object.FindObjectsOfType<Asteroid>().Except(sent).FirstOrDefault(); }
        Assert.NotNull(next);
        Do("wait 1.5");
        Assert.True(next == null);
    }

    static void PlayLevel7() {
        ToLevel(7, ("T1CC", 1), (GlobalDeclarations.Tutorial4_MissionExplainComplete, 1));
        Do("tap ObjectivesSkip", "wait 6", "hold", "wait 1", "release");
    }

    // A wave of targets brings the worm boss; its hits score; beating it raises the board's stage, counts the mission in
    // PlayerPrefs and shows the banner; a collected energy ball counts in the energy total.
    [Fact]
    public void TargetsAndWormMission() {
        Play();
        // The wave raises 12 of the 24 targets; a hit on one left down does not count.
        var targets = Enumerable.Range(1, 24).Select(i => "Target" + i).ToList();
        bool up(string target) => GameObject.Find(target).GetComponent<Animator>().currentState.EndsWith("Up");
        Do("hit " + targets.First(t => !up(t)));
        Assert.Equal("12", MenuLogic2d.Instance.TotalRemainingEnemiesLabel.text);
        foreach (var target in targets.Where(up).ToList()) Do("hit " + target);
        int score = Score;
        foreach (var piece in new[] { "WormTail", "WormTail", "WormBody", "WormBody", "Head", "Head" }) Do("wait 3", "hit " + piece);
        Do("enter DeadZone", "wait 2.5"); // the ball drains while the worm dies
        Assert.True(Score > score);
        Assert.Equal(1, BoardStateManager.Instance.GetBaseState());
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalDeclarations.DefeatWorm));
        Assert.Equal(GlobalStrings.WormBossDefeatedText, MissionOverlay.Instance.TheText.text);
        Do("hold", "wait 1", "release", "enter Energy1");
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalDeclarations.TotalEnergy));
    }

    // Three switches open the multiball gate; the gate gives a second ball; multiball ends at one ball.
    [Fact]
    public void Multiball() {
        Play();
        Do("hit Switch1", "hit Switch2", "hit Switch3", "enter MultiBallGate", "wait 1");
        Assert.Equal(2, BallGenerator2d.Instance.GetNumActiveBalls());
        Assert.True(BallGenerator2d.Instance.IsMultiBall);
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalDeclarations.ActivateMultiball));
        // Both balls rolling on surfaces: the one leaving its surface stops rolling, the other rolls on.
        var balls = BallGenerator2d.Instance.GetAllActiveBalls().Select(b => b.GetComponent<Ball2d>()).ToArray();
        foreach (var ball in balls) ball.SetIsRolling(false);
        Do("wait 0.3");
        balls[0].StopRolling();
        Assert.False(balls[0].IsRolling);
        Assert.True(balls[1].IsRolling);
        Do("enter DeadZone", "wait 1");
        Assert.Equal(1, BallGenerator2d.Instance.GetNumActiveBalls());
        Assert.False(BallGenerator2d.Instance.IsMultiBall);
    }

    // The ramp's entrance lifts the ball to the second floor, the exit brings it down.
    [Fact]
    public void SecondFloor() {
        Play();
        var floor = BoardStateManager.Instance.SecondFloorRoot;
        Do("enter SecondFloorEntrance", "wait 1");
        Assert.True(floor.activeSelf);
        Assert.Contains(Ball, SecondFloorExit.BallsInSecondFloor);
        Do("leave SecondFloorExit", "wait 2");
        Assert.DoesNotContain(Ball, SecondFloorExit.BallsInSecondFloor);
        Assert.False(floor.activeSelf);
        // The ramp carries the ball along its path to the last point.
        Do("enter Ramp", "wait 2.5");
        Assert.Equal(GameObject.Find("RampPoint3").transform.position, Ball.transform.position);
        // A ball left on the upper floor when the level is loaded again is not on the new board's.
        Do("enter SecondFloorEntrance", "tap PauseButton", "tap RestartButton", "tap ConfirmButton", "wait 2");
        Assert.Empty(SecondFloorExit.BallsInSecondFloor);
    }

    // Collected coins count for the round and are added to the player's coins on a win.
    [Fact]
    public void CoinsKeptOnWin() {
        Play(("CoinAmmount", 50));
        Do("enter Coin1", "enter Coin2");
        Assert.Equal(2, GameHudController.CoinsThisRound);
        KillAll();
        Assert.Equal(52, InventoryManager.Instance.GetCoinAmount());
    }

    // The bonus switch starts the coin shower: coins rain on the board and count when collected.
    [Fact]
    public void CoinShower() {
        Play();
        int coins = UnityEngine.Object.FindObjectsOfType<Coin2d>().Length;
        Do("hit Switch3", "wait 1");
        Assert.True(UnityEngine.Object.FindObjectsOfType<Coin2d>().Length > coins);
        Do("enter " + GlobalDeclarations.CoinPrefab + "(Clone)");
        Assert.Equal(1, GameHudController.CoinsThisRound);
        Do("wait 3");
        coins = UnityEngine.Object.FindObjectsOfType<Coin2d>().Length;
        Do("wait 1");
        Assert.Equal(coins, UnityEngine.Object.FindObjectsOfType<Coin2d>().Length);
    }

    // Switches grant energy, which fills the energy bar; at full energy the glow fires a missile that uses it
    // up and kills an invader.
    [Fact]
    public void SwitchEnergyFiresMissile() {
        Play();
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a phone with a decimal comma
        try { Do("hit Switch1"); } finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.Equal(GlobalDeclarations.DefaultEnergyGranted / (float)GameLogic2d.Instance.MaxEnergy, MenuLogic2d.Instance.EnergyBar.fillAmount, 3);
        Assert.Equal((100 * GlobalDeclarations.DefaultEnergyGranted / GameLogic2d.Instance.MaxEnergy).ToString(), MenuLogic2d.Instance.EnergyFillPercentage.text);
        Assert.False(Open("EnergyBarGlow"));
        Do("hit Switch2", "hit Switch3", "tap EnergyBarGlow");
        var stars = UnityEngine.Object.FindObjectsOfType<StarParticle>();
        Do("wait 3");
        Assert.Equal(1, MissionSystem.KillCount);
        Assert.All(stars, star => Assert.Equal(0, star.transform.DOKill())); // no path tween left behind by the flight
        Assert.Equal(0f, MenuLogic2d.Instance.EnergyBar.fillAmount);
        Assert.False(Open("EnergyBarGlow"));
    }

    // On level 10, where invaders shoot: with bombs on the board the missile (strength 1) goes to every bomb,
    // not to an invader.
    [Fact]
    public void MissileTakesBombs() {
        ToLevel(10, ("T1CC", 1));
        Do("wait 5", "hold", "wait 1", "release", "hit Switch1", "hit Switch2", "hit Switch3", "wait 3");
        var bombs = GameObject.FindGameObjectsWithTag("ENEMYPROJECTILE");
        Assert.True(bombs.Length > 1);
        Do("tap EnergyBarGlow", "wait 1.5");
        Assert.All(bombs, bomb => Assert.False(bomb.activeSelf));
        Assert.Equal(0, MissionSystem.KillCount);
    }

    // The ball drains: one ball fewer, the level's best score kept, the next ball comes to the launcher.
    [Fact]
    public void BallLostNextBall() {
        Play();
        Do("hit Bumper1", "enter DeadZone", "wait 3");
        Assert.Equal(1, GameLogic2d.Instance.GetRemainingBalls());
        Assert.Equal(0, BallGenerator2d.Instance.GetNumActiveBalls());
        Assert.Equal(GlobalDeclarations.BumperScore, PlayerPrefs.GetInt(GlobalDeclarations.ScoresKey + "1"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<RobotArmAnimation>());
        Do("hold", "wait 1", "release");
        Assert.Equal(1, BallGenerator2d.Instance.GetNumActiveBalls());
    }

    // The last ball lost: "Mission Failed" panel, the high score saved; with the holy ball bought, its fourth
    // ball counts in the best score without continues.
    [Fact]
    public void LoseLevel() {
        Play(("HolyPurch", 1));
        Do("hit Bumper1", "enter DeadZone", "wait 3");
        for (int ball = 2; ball <= 4; ball++) Do("hold", "wait 1", "release", "hit Bumper1", "enter DeadZone", "wait 3");
        Assert.True(Open("MissionFailedPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(4 * GlobalDeclarations.BumperScore, PlayerPrefs.GetInt(GlobalDeclarations.MaxScore));
        Assert.Equal(4 * GlobalDeclarations.BumperScore, PlayerPrefs.GetInt(GlobalDeclarations.MaxScoreWithoutContinues));
    }

    static void LoseAllBalls() {
        Do("enter DeadZone", "wait 3");
        while (!Open("MissionFailedPanel") && UnityEngine.Object.FindObjectOfType<RobotArmAnimation>() != null)
            Do("hold", "wait 1", "release", "enter DeadZone", "wait 3");
    }

    // All invaders killed: win panel with the stars, then the map with the stars, best score and next level.
    [Fact]
    public void WinLevel() {
        Play();
        KillAll();
        Assert.True(Open("WinPanel"));
        int score = Score, stars = MissionSystem.GetStarNumber();
        Assert.Equal(stars, GameObject.Find("WinPanel").GetComponent<LevelPanelManager>().Stars.Count(s => s.activeSelf));
        Do("tap NextButton", "wait 3");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(2, LevelsMap.GetMaxUnlockedLevel());
        var progress = new PlayerPrefsMapProgressManager();
        Assert.Equal(stars, progress.LoadLevelStarsCount(1));
        Assert.Equal(score, progress.LoadLevelScore(1));
    }

    // Continue after a loss with a token: more balls, the panel gone, the next ball at the launcher.
    [Fact]
    public void ContinueWithToken() {
        Play(("CredTokenQty", 3));
        LoseAllBalls();
        Do("tap ContinueButton", "wait 3");
        Assert.Equal(2, InventoryManager.Instance.GetCreditsAmount());
        Assert.False(Open("MissionFailedPanel"));
        Assert.True(GameLogic2d.Instance.GetRemainingBalls() > 0);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<RobotArmAnimation>());
    }

    // The win panel's double coins shows the rewarded video; its reward counts the round's coins
    // twice and opens the "Congrats!" popup.
    [Fact]
    public void DoubleCoinsAfterRewardedVideo() {
        Play(("CoinAmmount", 50));
        Do("enter Coin1", "enter Coin2");
        KillAll();
        Do("tap DoubleCoinsButton");
        Assert.Equal(54, InventoryManager.Instance.GetCoinAmount());
        Assert.Equal("4", GameObject.Find("WinPanel").GetComponent<LevelPanelManager>().Coins.text);
        Assert.True(PlayerPrefs.HasKey(GlobalDeclarations.LastVideoSeenTimestamp));
        Assert.True(Open("PurchaseStatusPopUp"));
        Assert.Equal(GlobalStrings.RewardDuplicatedTitle, GameObject.Find("PurchaseStatusPopUp").GetComponent<PurchaseResultDialog>().Title.text);
        Assert.False(Open("DoubleCoinsButton"));
    }

    // A power-up equipped in slot 1 is used on the board: the ball turns into it, one fewer left.
    [Fact]
    public void UsePowerUp() {
        Play(("Slot1", (int)GlobalDeclarations.PowerUps.FireBall), (GlobalDeclarations.PowerUpKey + (int)GlobalDeclarations.PowerUps.FireBall, 3));
        Do("tap PowerSlot1", "wait 0.5");
        Assert.Equal(GlobalDeclarations.PowerUps.FireBall, Ball.GetComponent<Ball2d>().GetBallType());
        Assert.Equal(2, InventoryManager.GetBallAmount(GlobalDeclarations.PowerUps.FireBall));
    }

    // The holy-ball offer opens its popup and closes it again.
    [Fact]
    public void HolyBallOffer() {
        Play();
        Do("tap HolyBallButton");
        Assert.True(Open("HolyBallPopUp"));
        Do("tap HolyBallPopUpClose", "wait 1");
        Assert.False(Open("HolyBallPopUp"));
        Assert.True(GameObject.Find("HolyBallButton").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    // The objective is shown on the HUD, in the banner and in the pause panel's list.
    [Fact]
    public void ObjectivesShown() {
        Play();
        Do("wait 5");
        string goal = MissionSystem.GetCurrentGoal();
        Assert.Contains(goal.ToUpper(), GameHudController.Instance.MissionText.text);
        Assert.Equal(goal, MissionOverlay.Instance.TheText.text);
        Do("tap PauseButton", "wait 1");
        Assert.Equal(GlobalStrings.GenericGoalText, MenuLogic2d.Instance.pausePanel.transform.Find("PauseMissions/Mission2/Label").GetComponent<UnityEngine.UI.Text>().text);
    }

    // On a level with missions (level 7): in the pause panel's list an objective not yet done has its fill's
    // pulse off.
    [Fact]
    public void MissionsInPause() {
        PlayLevel7();
        Do("tap PauseButton", "wait 1");
        Assert.False(MenuLogic2d.Instance.pausePanel.transform.Find("PauseMissions/Mission1/BlockFill").GetComponent<AnimatorEnabler>().enabled);
    }

    // On level 9, with two objectives: a ball lost while the completed objective's text fades out shows the
    // ball count, and the next objective's text is shown again, not left faded out.
    [Fact]
    public void ObjectiveTextAfterBallLost() {
        ToLevel(9, ("T1CC", 1));
        Do("wait 5", "hold", "wait 1", "release", "hit Invader1", "hit Invader2");
        var text = GameHudController.Instance.MissionText;
        for (int i = 0; i < 200 && text.color.a == 1f; i++) Do("wait 0.1");
        Do("enter DeadZone", "wait 3");
        Assert.Equal(string.Format(GlobalStrings.BallCountText, 2, 3), text.text);
        Assert.Equal(1f, text.color.a);
    }

    // Pause stops the game; resume counts down 3 s and plays on.
    [Fact]
    public void PauseAndResume() {
        Play();
        Do("tap PauseButton");
        Assert.True(Open("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Do("tap PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Do("tap ResumeButton", "wait 1");
        Assert.True(Open("ResumeCountdown"));
        Assert.True(GameLogic2d.AreFlippersDisabled);
        Do("wait 3");
        Assert.False(Open("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameLogic2d.AreFlippersDisabled);
        Do("tap PauseButton", "tap ResumeButton", "wait 1", "tap PauseButton", "wait 4");
        Assert.True(Open("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
    }

    // Restart with a credit left: confirm, a credit spent, the level loaded afresh; with none, the
    // out-of-credits popup instead; after a loss, the lose panel's retry loads the level again.
    [Fact]
    public void Restart() {
        Play();
        int credits = InventoryManager.GetCredits(), balls = GameLogic2d.Instance.GetRemainingBalls();
        var level = SceneLevelManager.Instance;
        Do("enter DeadZone", "wait 3", "hold", "wait 1", "release", "hit Bumper1", "tap PauseButton", "tap RestartButton");
        Assert.True(Open("ConfirmPanel"));
        Do("tap ConfirmButton", "wait 2");
        Assert.Equal(credits - 1, InventoryManager.GetCredits());
        Assert.NotSame(level, SceneLevelManager.Instance);
        Assert.Equal(0, Score);
        Assert.Equal(balls, GameLogic2d.Instance.GetRemainingBalls());

        PlayerPrefs.SetInt(GlobalDeclarations.CreditsKey, 0);
        Do("tap IntroSkip", "wait 6", "hold", "wait 1", "release", "tap PauseButton", "tap RestartButton");
        Assert.True(Open("OutOfCreditsPopUp"));
        Assert.False(Open("ConfirmPanel"));

        level = SceneLevelManager.Instance;
        Do("tap OutOfCreditsClose", "tap ResumeButton", "wait 4", "hold", "wait 1", "release");
        LoseAllBalls();
        PlayerPrefs.SetInt(GlobalDeclarations.CreditsKey, 1);
        Do("tap RetryButton", "wait 2");
        Assert.NotSame(level, SceneLevelManager.Instance);
        Assert.False(Open("MissionFailedPanel"));
    }

    // Back to the map from the pause panel after confirming.
    [Fact]
    public void BackToMap() {
        Play(("T2MSC", 1));
        Do("tap PauseButton", "tap MapButton");
        Assert.True(Open("ConfirmPanel"));
        Do("tap ConfirmButton", "wait 3");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    // The pause panel's camera shake button toggles the setting and saves it.
    [Fact]
    public void CameraShakeToggle() {
        Play();
        Do("tap PauseButton", "tap CameraShakeButton");
        Assert.True(MenuLogic2d.CamShakeEnabled);
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalDeclarations.CameraShakeState));
        Do("tap CameraShakeButton");
        Assert.False(MenuLogic2d.CamShakeEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt(GlobalDeclarations.CameraShakeState, 1));
    }

    // A new player's level-1 tutorial, yes to the controls: every step through to the launcher; seen once.
    [Fact]
    public void Level1Tutorial() {
        ToBoard();
        string[] buttons = { "IntroYes", "IntroLeftFlipper", "IntroRightFlipper", "IntroPause", "IntroNext" };
        for (int i = 0; i < 60 && Open("Level1Tutorial"); i++) {
            var button = buttons.FirstOrDefault(Open);
            if (button != null) Do("tap " + button);
            Do("wait 0.5");
        }
        Assert.False(Open("Level1Tutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete));
        Do("wait 6", "hold", "wait 1", "release");
        Assert.Equal(1, BallGenerator2d.Instance.GetNumActiveBalls());
    }

    // Level 1's story skipped while a line types, then Next tapped: the level still starts.
    [Fact]
    public void Level1TutorialSkippedWhileTyping() {
        ToBoard(("T1CC", 1));
        Do("tap IntroNext", "wait 1.5", "tap IntroNext", "wait 1.5", "tap IntroNext", "wait 0.3", "tap IntroSkip", "wait 0.1", "tap IntroNext", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(MusicManager.Instance.LevelMusic.activeSelf);
    }

    // The controls tutorial (level 2, not seen): a tap that completes a typing line keeps the flipper button's
    // hand animating.
    [Fact]
    public void ControlsTutorialTapWhileTyping() {
        ToLevel(2);
        Do("wait 10", "tap TutorialLeftFlipper", "wait 0.5", "tap TutorialRightFlipper", "wait 1");
        Assert.True(GameObject.Find("TutorialRightFlipper").transform.GetChild(0).GetComponent<Animator>().enabled);
        Do("tap TutorialSkip", "wait 2"); // clears the launcher's static callbacks for the next test
    }

    // The objectives tutorial (level 7, seen before) skipped while a line types, then Next tapped: it still
    // hands the level back.
    [Fact]
    public void ObjectivesTutorialSkippedWhileTyping() {
        ToLevel(7, ("T1CC", 1), (GlobalDeclarations.Tutorial4_MissionExplainComplete, 1));
        Do("wait 2", "tap ObjectivesNext", "wait 1.2", "tap ObjectivesNext", "tap ObjectivesSkip", "wait 0.4", "tap ObjectivesNext", "wait 2");
        Assert.True(PauseMenuEnabled.IsPauseMenuEnabled);
        Assert.True(MusicManager.Instance.LevelMusic.activeSelf);
    }

    static void KillAll() {
        for (int i = 1; i <= MissionSystem.TotalEnemies; i++) Do("hit Invader" + i, "wait 0.5");
        Do("wait 8");
    }
}
