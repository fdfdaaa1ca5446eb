// Board rules: the continue's rising token cost, the score multiplier on a hit, invaders on movement paths, the
// level's best result kept, and the rewarded video's reward going to its latest caller.
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests : GameTest {
    static GameObject Panel(string name, Component parent, bool active = false) {
        var go = Child(name, parent);
        go.AddComponent<LevelPanelManager>();
        go.AddComponent<Animator>().runtimeAnimatorController = TwoClips();
        go.SetActive(active);
        return go;
    }

    static RuntimeAnimatorController TwoClips() => new RuntimeAnimatorController {
        animationClips = new[] { new AnimationClip { name = "In", length = 0.5f }, new AnimationClip { name = "Out", length = 0.5f } }
    };

    // The lose panel of a board in play: its Continue button and what a continue drives (HUD, menu, game logic,
    // ball generator), its balls all lost.
    PurchaseContinue LosePanel(int tokens) {
        PlayerPrefs.SetInt("CredTokenQty", tokens);
        PurchaseContinue purchase;
        using (Engine.Loading()) {
            Make<MusicManager>();
            Make<InventoryManager>();
            Make<ScoreManager>();
            Make<Camera>(c => { c.gameObject.tag = "MainCamera"; c.gameObject.AddComponent<ProCamera2D>(); });
            Make<GameLogic2d>(g => g.enabled = false);
            Make<BallGenerator2d>(b => { b.enabled = false; b.ballPrefab = Engine.MakePrefab(new GameObject("Ball")); });
            Make<GameHudController>(hud => {
                Child("CenterHud", hud).AddComponent<Animator>().runtimeAnimatorController = TwoClips();
                hud.MissionText = Child("MissionText", hud).AddComponent<Text>();
            });
            var menu = Make<MenuLogic2d>(m => {
                m.enabled = false;
                m.gamePanel = Child("GamePanel", m);
                m.gameCurrentScore = Child("Score", m).AddComponent<Text>();
                m.pausePanel = Panel("Pause", m);
                m.CancelConfirmPanel = Panel("CancelConfirm", m);
                m.MiniShopPopUp = Panel("MiniShop", m);
                m.BlockingLayer = Child("BlockingLayer", m);
                m.BallHolderFront = Child("BallHolderFront", m);
                m.gameOverNoRestartsPanel = Panel("MissionFailed", m, true);
                m.BallSprites = new GameObject[8];
                for (int i = 0; i < 8; i++) {
                    m.BallSprites[i] = Child("Ball" + i, m);
                    var ball = Child("Ball", m.BallSprites[i].transform);
                    ball.AddComponent<CircleCollider2D>();
                    Child("Sphere", ball.transform);
                }
            });
            purchase = Make<PurchaseContinue>(p => {
                p.gameObject.AddComponent<Button>().onClick.AddListener(p.OnPurchaseContinue);
                Child("Label", p).AddComponent<TextMeshProUGUI>();
            }, menu.gameOverNoRestartsPanel.transform);
        }
        Engine.Step(0.02f);
        return purchase;
    }

    // Each continue doubles the next one's cost; short of tokens, the button opens the mini shop instead.
    [Fact]
    public void ContinueCostsOneTwoFourTokensThenOpensTheShop() {
        var purchase = LosePanel(7);
        var button = purchase.GetComponent<Button>();
        Assert.Equal("3 Extra balls! (1 Credit)", purchase.transform.Find("Label").GetComponent<TextMeshProUGUI>().text);

        foreach (int left in new[] { 6, 4, 0 }) {
            purchase.gameObject.SetActive(false);
            purchase.gameObject.SetActive(true);
            Assert.True(button.Click());
            Assert.Equal(left, PlayerPrefs.GetInt("CredTokenQty"));
            Assert.False(button.interactable);
        }

        purchase.gameObject.SetActive(false);
        purchase.gameObject.SetActive(true);
        Assert.True(button.Click());
        Assert.Equal(0, PlayerPrefs.GetInt("CredTokenQty"));
        Assert.True(MenuLogic2d.Instance.MiniShopPopUp.activeSelf);
        Assert.True(button.interactable);
    }

    // Points from a hit are the object's score times the chain multiplier in force when it is hit.
    [Fact]
    public void HitScoresTimesTheMultiplier() {
        Make<MusicManager>(m => m.BumperSounds = new[] { new AudioClip() });
        var score = Make<ScoreManager>();
        var ring = Make<RingRope>(r => {
            r.gameObject.AddComponent<Animator>().runtimeAnimatorController = TwoClips();
            r.gameObject.AddComponent<CircleCollider2D>();
        });
        var ball = Make<TrickBehaviour2D>(b => {
            b.gameObject.tag = "BALL";
            b.gameObject.AddComponent<Rigidbody2D>();
            b.gameObject.AddComponent<CircleCollider2D>();
            b.transform.position = Vector3.up;
        });

        Engine.Collide(ring.collider2D, ball.collider2D, Vector2.up * 0.5f, Vector2.down * 10f);
        Engine.Run(0.3f);
        Assert.Equal(GlobalDeclarations.BumperScore, score.GetCurrentScore());

        Ball2d.GlobalScoreMultiplier = 3;
        Engine.Collide(ring.collider2D, ball.collider2D, Vector2.up * 0.5f, Vector2.down * 10f);
        Engine.Run(0.3f);
        Assert.Equal(4 * GlobalDeclarations.BumperScore, score.GetCurrentScore());
    }

    static Transform[] Points(Component path, params float[] xs) => xs.Select(x => {
        var point = Child("Point", path);
        point.transform.position = new Vector3(x, 0f, 0f);
        return point.transform;
    }).ToArray();

    // Invaders on a square path start at the point each holds; one put on after the moves began takes a free point,
    // and the invader that moved on keeps stepping.
    [Fact]
    public void SquarePathKeepsEachInvaderOnItsPoint() {
        var path = Make<SquarePath>(p => { p.PathStartDelay = 1f; p.DelayBetweenMoves = 2f; p.PathPoints = Points(p, 0f, 2f, 4f); });
        IFollowPath follow = path;
        BaseEnemy Put() { var enemy = Make<DeformableInvader>(); follow.PutOnPath(enemy.gameObject, false); return enemy; }

        var first = Put();
        Assert.Equal(0f, follow.GetPathInitialPosition().x);
        Engine.Run(1.5f);
        Put();
        Assert.Equal(0f, follow.GetPathInitialPosition().x);
        Engine.Run(2.7f);
        Put();
        Assert.Equal(0f, follow.GetPathInitialPosition().x);
        Assert.Equal(new Vector3(4f, 0f, 0f), first.transform.position);
    }

    // An invader put on a point path at run time (the path's own walker unset) moves under its own id, as the
    // worm's pause by id expects.
    [Fact]
    public void PointPathMovesUnderTheWalkersId() {
        var path = Make<SimplePointPath>(p => { p.PathDuration = 2f; p.PathPoints = Points(p, 0f, 4f); });
        var walker = new GameObject("Invader");
        ((IFollowPath)path).PutOnPath(walker, false);
        Engine.Run(0.1f);
        Assert.Equal(1, DOTween.Pause(walker.GetInstanceID() + "move"));
    }

    [Fact]
    public void CompletingALevelKeepsItsBestStarsAndScore() {
        PlayerPrefs.SetInt("LevelNumber", 3);
        var levels = Make<SceneLevelManager>();
        var progress = new PlayerPrefsMapProgressManager();

        levels.CompleteLevel(2, 1500);
        levels.CompleteLevel(1, 2000);
        Assert.Equal(2, progress.LoadLevelStarsCount(3));
        Assert.Equal(2000, progress.LoadLevelScore(3));

        levels.CompleteLevel(3, 100);
        Assert.Equal(3, progress.LoadLevelStarsCount(3));
        Assert.Equal(2000, progress.LoadLevelScore(3));
        Assert.Equal(0, progress.LoadLevelStarsCount(1));
    }

    // A later scene's rewarded video rewards its own caller only: the earlier caller's handler is detached.
    // Its leave and close handlers run once each when the user taps the ad, leaves and comes back.
    [Fact]
    public void ARewardedVideoRewardsOnlyItsLatestCaller() {
        int first = 0, second = 0, left = 0, closed = 0;
        Make<AdManager>();
        Engine.Step(0.02f);
        AdManager.Instance.ShowAdMobRewardedVideoAd(null, (sender, reward) => first++, null, null, null);
        Make<AdManager>();
        Engine.Step(0.02f);
        GoogleMobileAds.Api.RewardBasedVideoAd.TestLeavesApplication = true;
        AdManager.Instance.ShowAdMobRewardedVideoAd(null, (sender, reward) => second++, (sender, args) => left++, (sender, args) => closed++, null);
        GoogleMobileAds.Api.RewardBasedVideoAd.TestLeavesApplication = false;
        Assert.Equal((1, 1, 1, 1), (first, second, left, closed));
    }
}
