// The "Chapter1BaseBoard" scene (the board), built in code: the project's own components on named GameObjects with
// the fields the scene sets, buttons wired to the handlers its OnClick entries call, and the prefabs
// SceneLevelManager loads from Resources ("LevelResources/Level{n}_1", "BoardBaseResources/<base board>",
// "BoardResources/<level board>"), the ball and the pooled effects. Art is blank (empty sprites, clips with a length).
//
// Names the player types:
//   hud:        PauseButton, TiltLeft, TiltRight, PowerSlot1..PowerSlot3, HolyBallButton, EnergyBarGlow (missile, at full energy)
//   pause:      ResumeButton, RestartButton, MapButton, CameraShakeButton
//   confirm:    ConfirmButton, CancelButton
//   lost:       ContinueButton, RetryButton, FailedMapButton
//   won:        NextButton, DoubleCoinsButton
//   popups:     OutOfCreditsClose, OutOfCreditsShop, MiniShopCPack1, MiniShopClose, PurchaseStatusOk,
//               HolyBallBuy, HolyBallPopUpClose
//   tutorials:  IntroNext, IntroYes, IntroNo, IntroSkip, IntroLeftFlipper, IntroRightFlipper, IntroPause (Level1Tutorial),
//               TutorialNext, TutorialLeftFlipper, TutorialRightFlipper, TutorialPause, TutorialSkip (ControlsTutorial)
//   board (hit/enter/leave): Bumper1..Bumper3, SlingshotLeft, SlingshotRight, Switch1..Switch3, Target1..Target24,
//               Coin1..Coin5, Seat1..Seat3, Star1..Star3, MovingBox, MultiBallGate, SecondFloorEntrance,
//               SecondFloorExit, MiniPlungerLeft, MiniPlungerRight, LeftFlipperZone, RightFlipperZone,
//               FlipperLeft, FlipperRight, DeadZone, BaseGameOver, Invader1..InvaderN, Block1, IceBlock1, RingRope1,
//               LetterA, LetterC, LetterE, Energy1..Energy4, ExtraFlipperVicinity, ExtraFlipperZone, ExtraFlipperPost,
//               WormTail, WormBody, Head (the worm boss after a wave of targets), Ramp, SpitShot (an invader's
//               shot, from level 10 on), Asteroid(Clone)/PhysicsAndLogic (the asteroid belt's, level 7)
//
// Levels ("LevelResources/Level{n}_1", n = 1..16 as MissionConfig defines them): LevelUI holds the intro the first ball
// brings (ControlsTutorial: the full controls tutorial until T1CC is set, else a short "seen" path that brings the
// launcher out); level 1 instead opens with Level1Tutorial (ShowIntroUI) and has ControlsTutorial among its elements,
// so after the intro the launcher comes out at once and the first-ball timer brings it out again about 5 s later:
// launch after that. LevelElements hold the level's invaders (MissionConfig's TotalEnemies, spawned through
// SpawnPointSettings by the level's EnemyBlockController) and the story tutorials of levels 7, 15 and 16. Level 7 plays
// on the board with the asteroid belt (LevelBoardSymmetricalAsteroid), the others on PinballCadetBoard.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using Medvedya.SpriteDeformerTools;
using PathologicalGames;
using PigeonCoopToolkit.Effects.Trails;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static Scenes;

public static partial class Scenes {
    /// <summary>
    /// Supplies the body of the partial Board hook on Scenes, so building the board scene runs
    /// BoardScene.Build; a partial method with no body has every call to it removed by the
    /// compiler.
    /// </summary>
    static partial void Board() => BoardScene.Build();
}

/// <summary>
/// Build makes the scene objects each time it runs. BuildPrefabs makes the prefabs and Resources
/// entries only once, and this static state carries them into later builds: the four prefab fields
/// and the pool dictionary. Build reads that state for the effect pool, the coin shower, the ball
/// generator, the board's stars and the enemy templates, so BuildPrefabs has to run first.
/// </summary>
public static class BoardScene {
    /// <summary>
    /// LevelPrefab reads MissionConfig.LevelConfiguration[level - 1], so levels 1 to 16 read
    /// entries 0 to 15. This count must not be larger than the number of entries in that
    /// configuration.
    /// </summary>
    const int Levels = 16; // MissionConfig.LevelConfiguration holds 16 levels

    /// <summary>
    /// Once set, BuildPrefabs returns at once. Every later Build reuses the prefabs already made
    /// and does not register the Resources paths a second time.
    /// </summary>
    static bool _prefabsBuilt;
    /// <summary>
    /// Filled by BuildPrefabs from the values Engine.MakePrefab returns. Build hands the ball
    /// prefab to BallGenerator2d, the star prefab to BoardStateManager and the two templates to
    /// EnemyManager.
    /// </summary>
    static GameObject _ballPrefab, _starPrefab, _enemyTemplate, _asteroidTemplate;
    /// <summary>
    /// Keyed by the GlobalDeclarations names the pooled effects carry, and filled only by
    /// PoolPrefabs. Assigning by key means two equal names would leave only the later prefab. Build
    /// makes one PrefabPool for each value and looks up the coin entry for the coin shower.
    /// </summary>
    static readonly Dictionary<string, GameObject> _poolPrefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// Every object in this file is created through O, which passes the name, the optional parent
    /// and the optional tag on to Scenes.Obj.
    /// </summary>
    static GameObject O(string name, GameObject parent = null, string tag = null) => Scenes.Obj(name, parent, tag);

    /// <summary>
    /// The order matters. The prefabs come first because the pool and the coin spawner read
    /// _poolPrefabs. The flippers come before BoardStateManager, which stores them. The UI comes
    /// last.
    /// </summary>
    public static void Build() {
        // Returns at once on every call after the first, so a rebuilt scene shares one set of
        // prefabs.
        BuildPrefabs();

        // Camera: follows the ball (ProCamera2D), zooms for the kill cam and pans at the start.
        var cameraCenter = O("CameraCenter");
        var cam = O("Main Camera");
        // The camera starts at the orthographic size GlobalDeclarations gives for the bottom
        // floor.
        cam.AddComponent<Camera>().orthographicSize = GlobalDeclarations.BottomFloorOrthoSize;
        cam.AddComponent<ProCamera2D>();
        cam.AddComponent<ProCamera2DNumericBoundaries>();
        cam.AddComponent<ProCamera2DShake>();
        // CameraZoom gets the empty CameraCenter object made just above as its reference point.
        cam.AddComponent<CameraZoom>().CameraCenter = cameraCenter;
        cam.AddComponent<CameraSmoothness>();

        var grid = O("VectorGrid");
        grid.AddComponent<VectorGrid>();
        grid.AddComponent<MeshRenderer>();
        // This GridAppearance is kept so that BoardStateManager.Grid can be pointed at it further
        // down.
        var gridAppearance = grid.AddComponent<GridAppearance>();
        var secondFloor = O("SecondFloor");
        // The second floor starts inactive. BoardStateManager holds it as SecondFloorRoot, and no
        // other object in this scene references it.
        secondFloor.SetActive(false);

        // Pools the board's effects come from.
        var pool = PoolManager.Pools.Create(GlobalDeclarations.MainPoolName);
        // One PrefabPool per prefab that PoolPrefabs registered, all inside the pool named
        // GlobalDeclarations.MainPoolName.
        foreach (var prefab in _poolPrefabs.Values) pool.CreatePrefabPool(new PrefabPool(prefab.transform));

        var managers = O("Managers");
        var music = BuildMusic(managers);
        O("InventoryManager", managers).AddComponent<InventoryManager>();
        O("IAPManager", managers).AddComponent<IAPManager>();
        O("SceneLevelManager").AddComponent<SceneLevelManager>();
        var gameLogic = O("GameLogic", managers).AddComponent<GameLogic2d>();
        // With AutoStart set, GameLogic2d is left to start the game on its own, with no button
        // needed.
        gameLogic.AutoStart = true;
        // The board's three switches fill it.
        gameLogic.MaxEnergy = 3 * GlobalDeclarations.DefaultEnergyGranted;
        O("TrickPoolManager", managers).AddComponent<TrickPoolManager>();
        O("CollateralDamageManager", managers).AddComponent<CollateralDamageManager>();
        O("TapInput", managers).AddComponent<TapInput>();
        O("FreezeLogic", managers).AddComponent<FreezeLogic>();
        O("EnableForMultiball", managers).AddComponent<EnableForMultiball>();
        O("DisableAfterIntro", managers).AddComponent<DisableAfterIntro>();
        O("InGameTutorialsManager", managers).AddComponent<InGameTutorialsManager>();
        O("StarController", managers).AddComponent<StarController>();
        O("SeatController", managers).AddComponent<SeatController>();
        var effector = O("BaseAreaEffector", managers);
        // The effector's BoxCollider2D is a trigger, so it reports overlaps and does not push the
        // ball.
        effector.AddComponent<BoxCollider2D>().isTrigger = true;
        effector.AddComponent<BaseAreaEffector>();

        var coinShower = O("CoinShower", managers);
        var spawner = coinShower.AddComponent<CoinSpawner>();
        // The indexer throws KeyNotFoundException if the key is missing. The key exists only
        // because PoolPrefabs adds the coin prefab, which is one more reason BuildPrefabs runs at
        // the top of Build.
        spawner.CoinPrefab = _poolPrefabs[GlobalDeclarations.CoinPrefab];
        // XDelta is set to 4 here. Its meaning belongs to CoinSpawner.
        spawner.XDelta = 4f;
        var showerEnd = coinShower.AddComponent<AutoDestroy>();
        showerEnd.lifeTime = 3f;
        // With JustDisable set, AutoDestroy is told to disable the shower rather than destroy it,
        // which keeps the object for reuse through the reference BonusLevelManager holds.
        showerEnd.JustDisable = true;
        // The shower starts inactive. The only reference to it in this scene is
        // BonusLevelManager.CoinShower.
        coinShower.SetActive(false);
        O("BonusLevelManager", managers).AddComponent<BonusLevelManager>().CoinShower = coinShower;

        var prefabs = O("PrefabManager", managers).AddComponent<PrefabManager>();
        // Each array length here is the count passed to Sprites, for example three rock damage
        // sprites and four normal ball sprites.
        prefabs.RockDamageSprites = Sprites(3);
        prefabs.NormalBallTextures = Sprites(4);
        prefabs.FireBallTexture = new Sprite();
        prefabs.IceBallTexture = new Sprite();
        prefabs.SonicBallTexture = new Sprite();
        prefabs.HolyBallTexture = new Sprite();
        prefabs.BlockSprites = Sprites(4);
        prefabs.BlockDamageSprites = Sprites(4);
        prefabs.IceDamageSprites = Sprites(4);

        var enemies = O("EnemyManager", managers).AddComponent<EnemyManager>();
        // Counts the members of InvaderType. The per-type arrays below are built with this length,
        // so each type has an entry.
        int invaderTypes = Enum.GetValues(typeof(GlobalDeclarations.InvaderType)).Length;
        enemies.GlowSprites = Sprites(invaderTypes);
        enemies.GlowParticleSprites = Sprites(invaderTypes);
        enemies.BurntSprites = Sprites(invaderTypes);
        enemies.AsteroidSprites = Sprites(3);
        // Each index i is paired with the enum value (InvaderType)i. This matches every member
        // only when the enum's values run from 0 to count - 1; with nine members, the configs
        // cover 0 through 8.
        enemies.EnemySplatters = Enumerable.Range(0, invaderTypes).Select(i => new EnemySplatterConfig { EnemyType = (GlobalDeclarations.InvaderType)i, Splatters = Sprites(2) }).ToArray();
        // The controllers are named Invader0, Invader1 and so on. Each one has the Idle, Hit and
        // Shoot states that the enemy template's GraphicsRoot animator also uses.
        enemies.EnemyAnimations = Enumerable.Range(0, invaderTypes).Select(i => Controller("Invader" + i, "Idle", "Hit", "Shoot")).ToArray();
        enemies.AsteroidIceBreak = Controller("AsteroidIce", "Break");
        enemies.InvaderMainColors = Enumerable.Range(0, invaderTypes).Select(i => Color.white).ToArray();
        enemies.EnemyTemplate = _enemyTemplate;
        enemies.AsteroidTemplate = _asteroidTemplate;
        // 1 << 11 is 2048, which selects layer 11 only. That is the layer EnemyTemplate puts on
        // each invader's PhysicsAndLogic, while the ball sits on layer 12 and is outside this
        // mask.
        enemies.InvaderLayerMask = 1 << 11;

        var missions = O("PinballCadetMissionManager", managers).AddComponent<PinballCadetMissionManager>();
        missions.EnergyBallColors = Colors(4);
        // Twelve mission icons and four energy ball colours, sized by the counts passed to Sprites
        // and Colors.
        missions.MissionIcons = Sprites(12);

        var score = O("ScoreManager", managers).AddComponent<ScoreManager>();
        // Ten sprites each for Numbers and Multipliers, plus a single Multiplier sprite.
        score.Numbers = Sprites(10);
        score.Multipliers = Sprites(10);
        score.Multiplier = new Sprite();

        // Flippers and the board state (colours, sprites the board swaps as its stage rises).
        var flippers = O("Flippers");
        // The two main flippers mirror each other at x = -3 and x = 3 on the line y = -14. The
        // right one passes right = true, which flips its tip offset and its raised collider's
        // angle inside Flipper.
        var left = Flipper("FlipperLeft", "LeftFlipperZone", flippers, false, new Vector3(-3f, -14f, 0f));
        // Both flipper objects are named after the player's words, FlipperLeft and FlipperRight,
        // and BoardCommands.Touch reads their IsUp state through BoardStateManager.
        var right = Flipper("FlipperRight", "RightFlipperZone", flippers, true, new Vector3(3f, -14f, 0f));
        var board = O("BoardStateManager", managers).AddComponent<BoardStateManager>();
        // BoardCommands.Touch reads the flippers' state through these two references, so they must
        // point at the flippers built above.
        board.FlipperLeft = left;
        board.FlipperRight = right;
        board.Grid = gridAppearance;
        board.BaseStateColors = Colors(4);
        board.BallLightColors = Colors(4);
        board.InteractableGridColors = Colors(4);
        board.InteractableGrid = new Material();
        board.GridLight = new Material();
        board.SecondFloorMaterials = new[] { new Material() };
        board.SecondFloorRoot = secondFloor;
        board.TrailParticles = Sprites(4);
        board.SmoothTrailSprites = Sprites(4);
        board.GlowColor = Colors(4);
        board.TrailColor = Colors(4);
        // Slingshots gets an empty array. The two slingshot bumpers live in the base board prefab
        // and are not listed here.
        board.Slingshots = new SpriteRenderer[0];
        board.SlingshotLights = Sprites(4);
        board.YellowActive = new Sprite(); board.YellowInactive = new Sprite();
        board.RedActive = new Sprite(); board.RedInactive = new Sprite();
        board.BlueActive = new Sprite(); board.BlueInactive = new Sprite();
        board.MiniPlungerActive = new Sprite(); board.MiniPlungerInactive = new Sprite();
        board.CircularMiniPlungerActive = new Sprite(); board.CircularMiniPlungerInactive = new Sprite();
        board.BrokenSeatSprite = new Sprite(); board.RedSeatSprite = new Sprite(); board.GoldenSeatSprite = new Sprite();
        board.LaneLightSprites = Sprites(4);
        board.BoxSprites = Sprites(4);
        board.BalloonActivatedBG = new Sprite(); board.BalloonDeactivatedBG = new Sprite();
        board.NeonSprites = Sprites(4);
        board.GreenMultiplierGlows = Sprites(2);
        board.RedMultiplierGlows = Sprites(2);
        board.YellowMultiplierGlows = Sprites(2);
        board.BlueMultiplierGlows = Sprites(2);
        // MultiplierColors holds eleven entries. Colors fills all of them with white.
        board.MultiplierColors = Colors(11);
        // Four animator controllers, named Target0 to Target3. Each has the same four states
        // (Idle, Down, Hit, Up) that every board target's own animator is given.
        board.TargetAnimators = Enumerable.Range(0, 4).Select(i => Controller("Target" + i, "Idle", "Down", "Hit", "Up")).ToArray();
        // The star prefab made once in BuildPrefabs. The board's three fixed stars are built
        // separately by the same StarObject method.
        board.StarPrefab = _starPrefab;

        // The ball: spawned by BallGenerator2d, launched by the robot arm.
        var spawnPoint = O("BallSpawnPoint");
        // The spawn point sits at (6, -10), the same position the RobotArm's LaunchPoint is given
        // below.
        spawnPoint.transform.position = new Vector3(6f, -10f, 0f);
        var generatorGo = O("BallGenerator", managers);
        // BallInHand is a child of the generator object. Its renderer becomes the generator's
        // BallInHandSprite.
        var inHand = O("BallInHand", generatorGo).AddComponent<SpriteRenderer>();
        var generator = generatorGo.AddComponent<BallGenerator2d>();
        // Only one spawn point is listed, so every ball the generator spawns through spawnPoints
        // starts at (6, -10).
        generator.spawnPoints = new[] { spawnPoint.transform };
        generator.ballPrefab = _ballPrefab;
        generator.BallInHandSprite = inHand;

        var animations = O("Animations");
        var arm = O("RobotArm", animations);
        Anim(arm, "Idle", "Throw");
        var launchPoint = O("LaunchPoint", arm);
        launchPoint.transform.position = new Vector3(6f, -10f, 0f);
        // RobotArmAnimation is added after LaunchPoint exists, so its launch point is assigned in
        // the same statement.
        arm.AddComponent<RobotArmAnimation>().LaunchPoint = launchPoint.transform;
        // The arm starts inactive. BoardCommands.Arm uses FindObjectOfType, which skips inactive
        // objects, so the hold and release commands report no launcher until something activates
        // the arm.
        arm.SetActive(false);
        var radar = O("RadarAnimation", animations);
        // The radar and saver ball animations also start inactive. AnimationsManager holds the
        // only references to all three animation objects.
        radar.SetActive(false);
        var saverAnimation = O("SaverBallAnimation", animations);
        Anim(saverAnimation, "Entrance");
        saverAnimation.SetActive(false);
        var animationsManager = O("AnimationsManager", managers).AddComponent<AnimationsManager>();
        animationsManager.BallEntrance = arm;
        animationsManager.RadarAnimation = radar;
        animationsManager.SaverBallAnimation = saverAnimation;

        // BuildUi runs last, after the managers, flippers, ball and animations exist.
        BuildUi(music);
    }

    /// <summary>
    /// Builds the music manager tree. LevelMusic is an inactive parent that holds the gameplay
    /// music object, which is active but under it, and the mission failed object, which is inactive
    /// itself. The gameplay music object gets two theme clips and a one second activation delay.
    /// </summary>
    static MusicManager BuildMusic(GameObject managers) {
        var go = O("MusicManager", managers);
        var levelMusic = O("LevelMusic", go);
        levelMusic.SetActive(false);
        var gameplay = O("GameplayMusic", levelMusic);
        gameplay.AddComponent<AudioSource>();
        var gameplayMusic = gameplay.AddComponent<GameplayMusicManager>();
        gameplayMusic.GameplayThemes = new[] { Clip("Theme1"), Clip("Theme2") };
        gameplayMusic.MusicActivationDelay = 1f;
        var failed = O("MissionFailedMusic", levelMusic);
        failed.AddComponent<AudioSource>();
        failed.SetActive(false);
        var music = go.AddComponent<MusicManager>();
        music.LevelMusic = levelMusic;
        music.GameplayMusicAudio = gameplay;
        music.MissionFailedAudio = failed;
        // Every sound the manager plays: blank clips with a length.
        foreach (var f in typeof(MusicManager).GetFields()) {
            // A single clip field gets one clip named after the field.
            if (f.FieldType == typeof(AudioClip)) f.SetValue(music, Clip(f.Name));
            else if (f.FieldType == typeof(AudioClip[])) f.SetValue(music, Enumerable.Range(1, 4).Select(i => Clip(f.Name + i)).ToArray());
        }
        return music;
    }

    // The HUD, the panels and popups (MenuLogic2d), the power panel, the mission overlay.
    static void BuildUi(MusicManager music) {
        var canvas = O("Canvas");
        canvas.AddComponent<Canvas>();

        var transition = O("SceneTransition", canvas);
        transition.AddComponent<Image>();
        // SceneTransition is added to the same object as its Image and starts inactive.
        // MenuLogic2d gets it as SceneTransitionScreen.
        var sceneTransition = transition.AddComponent<SceneTransition>();
        transition.SetActive(false);

        // Game panel: score, balls left, energy, multiplier, pause and tilt.
        var gamePanel = O("GamePanel", canvas);
        var scoreText = Label("ScoreText", gamePanel, "0");
        var ballsRoot = O("BallIcons", gamePanel);
        // Eight ball icons placed 40 units apart from x = 0, so the last one sits at x = 280.
        // MenuLogic2d receives them as BallSprites.
        var ballSprites = new GameObject[8];
        for (int i = 0; i < ballSprites.Length; i++) {
            var icon = O("BallIcon" + (i + 1), ballsRoot);
            icon.transform.localPosition = new Vector3(i * 40f, 0f, 0f);
            var ball = O("Ball", icon);
            ball.AddComponent<CircleCollider2D>();
            O("Sphere", ball).AddComponent<Image>();
            ballSprites[i] = icon;
        }
        var ballHolderFront = O("BallHolderFront", gamePanel);
        var killCam = O("KillCam", gamePanel);
        killCam.SetActive(false);
        var energyGo = O("EnergyBar", O("EnergyBarRoot", gamePanel));
        var energyImage = energyGo.AddComponent<Image>();
        // A fillAmount of 0 starts the energy bar empty.
        energyImage.fillAmount = 0f;
        energyGo.AddComponent<EnergyBar>();
        // EnergyBarGlow is also the missile button. It is hidden until something shows it, and
        // MenuLogic2d receives it as EnergyBarGlow.
        var energyGlow = Btn("EnergyBarGlow", gamePanel, () => MenuLogic2d.Instance.PressMissileButton());
        energyGlow.SetActive(false);
        var energyFill = Label("EnergyFillPercentage", gamePanel, "0");
        var remaining = Label("RemainingTargets", gamePanel);
        var life = Label("Life", gamePanel);

        var pauseButton = Btn("PauseButton", gamePanel, () => MenuLogic2d.Instance.PressPauseButton());
        pauseButton.AddComponent<PauseMenuEnabled>();
        O("TiltBar", gamePanel).AddComponent<TiltBar>();
        // The two tilt buttons pass the directions (-1, 1) and (1, 1) to the same handler.
        Btn("TiltLeft", gamePanel, () => MenuLogic2d.Instance.PressInvadersTiltButton(new Vector3(-1f, 1f, 0f)));
        Btn("TiltRight", gamePanel, () => MenuLogic2d.Instance.PressInvadersTiltButton(new Vector3(1f, 1f, 0f)));

        var multiplierGo = O("MultiplierDisplay", gamePanel);
        var multiplier = multiplierGo.AddComponent<MultiplierDisplay>();
        multiplier.MultiplierLabel = O("MultiplierLabel", multiplierGo);
        // The multiplier label starts at "1X".
        multiplier.MultiplierLabel.AddComponent<TextMeshProUGUI>().text = "1X";
        multiplier.MultiplierGlow = O("MultiplierGlow", multiplierGo);
        multiplier.MultiplierGlow.AddComponent<Image>();
        multiplier.IsCircular = true;

        var goalLabel = O("GoalLabel", gamePanel);
        // GoalLabel uses the world space TextMeshPro component, not the canvas TextMeshProUGUI
        // used by the other labels.
        goalLabel.AddComponent<TextMeshPro>();
        goalLabel.AddComponent<GoalLabelDisplay>();

        // The power-up panel and the ball saver it shows.
        var powerGo = O("PowerPanel", gamePanel);
        var saverRoot = O("SaverBallRoot", powerGo);
        // The saver ball root starts inactive. PowerPanelController holds it as
        // SaverBallRootObject.
        saverRoot.AddComponent<SaverBall>();
        saverRoot.SetActive(false);
        var power = powerGo.AddComponent<PowerPanelController>();
        power.SaverBallRootObject = saverRoot;
        power.SlotButtons = new Button[3];
        power.SlotQuantities = new Text[3];
        for (int i = 0; i < 3; i++) {
            // Each iteration gets its own slot copy for the lambda to capture. If the lambda
            // captured i, every button would read i after the loop ended (3) and call
            // UsePowerUp(4).
            int slot = i + 1;
            var slotGo = Btn("PowerSlot" + slot, powerGo, () => PowerPanelController.Instance.UsePowerUp(slot));
            power.SlotButtons[i] = slotGo.GetComponent<Button>();
            power.SlotQuantities[i] = Label("PowerSlot" + slot + "Quantity", slotGo);
            // All three power slots start hidden. The controller keeps their Button and quantity
            // label in arrays indexed 0 to 2, for slots 1 to 3.
            slotGo.SetActive(false);
        }

        // The holy-ball offer.
        var holyPopUp = Popup("HolyBallPopUp", canvas);
        // The button is made with no handler because HolyBallButton does not exist yet. Its
        // listener is added once the component is on the object.
        var holyGo = Btn("HolyBallButton", gamePanel, null);
        Anim(holyGo, "Idle", "Open", "Opened", "Close", "Dismiss");
        var holy = holyGo.AddComponent<HolyBallButton>();
        holy.HolyButton = holyGo.GetComponent<Button>();
        holy.HolyBallPopUp = holyPopUp;
        holy.HolyButton.onClick.AddListener(holy.HolyBallButtonPressed);
        Btn("HolyBallPopUpClose", holyPopUp, holy.ClosePopUpButtonPressed);
        // The auto close component on the popup is pointed back at the HolyBallButton that opens
        // it.
        holyPopUp.AddComponent<AutoCloseHolyBallPopUp>().HollyBallButton = holy;

        // The HUD's centre: coins (energy) and the mission text.
        var hudGo = O("GameHud", canvas);
        Anim(O("CenterHud", hudGo), "ToFront", "ToBack");
        var hud = hudGo.AddComponent<GameHudController>();
        hud.HealthBar = O("HealthBar", hudGo);
        hud.Coins = O("Coins", hudGo);
        // The coin readout starts hidden with "0%".
        hud.Coins.SetActive(false);
        hud.CoinAmmount = Label("CoinAmount", hud.Coins, "0%");
        hud.MissionText = Label("MissionText", hudGo);

        var overlayGo = O("MissionOverlay", canvas);
        Anim(overlayGo, "Entrance", "Exit");
        var overlay = overlayGo.AddComponent<MissionOverlay>();
        overlay.TheText = O("MissionOverlayText", overlayGo).AddComponent<TextMeshProUGUI>();
        overlay.MissionIcon = O("MissionOverlayIcon", overlayGo).AddComponent<Image>();

        // Panels and popups (hidden until opened).
        var pausePanel = Popup("PausePanel", canvas, withTexts: true);
        // Resume calls the same PressCancelButton handler as the confirm panel's Cancel button.
        Btn("ResumeButton", pausePanel, () => MenuLogic2d.Instance.PressCancelButton());
        Btn("RestartButton", pausePanel, () => MenuLogic2d.Instance.PressRefreshButton());
        Btn("MapButton", pausePanel, () => MenuLogic2d.Instance.PressMenuButton()).AddComponent<MapButtonStatus>();
        var shakeButton = Btn("CameraShakeButton", pausePanel, () => MenuLogic2d.Instance.ChangeCameraShakeState()).AddComponent<CameraShakeButton>();
        shakeButton.ButtonOn = new Sprite { name = "ShakeOn" };
        shakeButton.ButtonOff = new Sprite { name = "ShakeOff" };
        var pauseMissions = O("PauseMissions", pausePanel);
        // Three mission rows, Mission1 to Mission3. Each has a label, a tick and a BlockFill whose
        // pulse animator starts disabled, with an AnimatorEnabler beside it.
        for (int i = 1; i <= 3; i++) {
            var mission = O("Mission" + i, pauseMissions);
            Label("Label", mission);
            O("Tick", mission);
            var fill = O("BlockFill", mission);
            fill.AddComponent<Image>();
            Anim(fill, "Pulse").enabled = false;
            fill.AddComponent<AnimatorEnabler>();
        }
        // PausePopUpMissions is added only after the three rows exist. Anything its Awake reads
        // from them is therefore already there.
        pauseMissions.AddComponent<PausePopUpMissions>();

        // The confirm panel is built with O and not Popup. It gets Open and Close animations and
        // starts inactive.
        var confirmPanel = O("ConfirmPanel", canvas);
        Anim(confirmPanel, "Open", "Close");
        var dialogText = Label("DialogText", confirmPanel);
        Btn("ConfirmButton", confirmPanel, () => MenuLogic2d.Instance.PressConfirmButton());
        Btn("CancelButton", confirmPanel, () => MenuLogic2d.Instance.PressCancelButton());
        confirmPanel.SetActive(false);

        var failedPanel = Popup("MissionFailedPanel", canvas, withTexts: true);
        var continueGo = Btn("ContinueButton", failedPanel, null);
        O("Label", continueGo).AddComponent<TextMeshProUGUI>();
        var purchaseContinue = continueGo.AddComponent<PurchaseContinue>();
        // The Continue button's listener is added after PurchaseContinue exists on the same
        // object, the same pattern as the holy ball button.
        continueGo.GetComponent<Button>().onClick.AddListener(purchaseContinue.OnPurchaseContinue);
        Btn("RetryButton", failedPanel, () => MenuLogic2d.Instance.PressRefreshButton());
        Btn("FailedMapButton", failedPanel, () => MenuLogic2d.Instance.PressMenuButton());

        var winPanel = Popup("WinPanel", canvas, withTexts: true);
        // This depends on Popup having put a LevelPanelManager on the win panel; the coins label
        // and stars are assigned to it below.
        var winPanelManager = winPanel.GetComponent<LevelPanelManager>();
        winPanelManager.Coins = Label("CoinsText", winPanel);
        winPanelManager.Stars = new GameObject[3];
        // Three star objects, WinStar1 to WinStar3, stored in order in the manager's Stars array.
        for (int i = 0; i < 3; i++) winPanelManager.Stars[i] = O("WinStar" + (i + 1), winPanel);
        Btn("NextButton", winPanel, () => MenuLogic2d.Instance.PressNextButton());
        O("AdManager", canvas).AddComponent<AdManager>();
        var doubleCoins = Btn("DoubleCoinsButton", winPanel, () => MenuLogic2d.Instance.PressDoubleCoinsButton());
        doubleCoins.GetComponent<Button>().onClick.AddListener(() => doubleCoins.SetActive(false)); // used once a win

        var outOfCredits = Popup("OutOfCreditsPopUp", canvas);
        Btn("OutOfCreditsClose", outOfCredits, () => MenuLogic2d.Instance.CloseOutOfCreditsPopUp());
        Btn("OutOfCreditsShop", outOfCredits, () => MenuLogic2d.Instance.OpenMiniShopPopUp());
        var miniShop = Popup("MiniShopPopUp", canvas);
        ShopItemButton("MiniShopCPack1", miniShop, "CPack1");
        Btn("MiniShopClose", miniShop, () => MenuLogic2d.Instance.CloseMiniShopPopUp());
        // HolyBallBuy goes into the holy ball popup built earlier, not into the mini shop.
        ShopItemButton("HolyBallBuy", holyPopUp, "HolyBall");
        var purchaseStatus = Popup("PurchaseStatusPopUp", canvas);
        var result = purchaseStatus.AddComponent<PurchaseResultDialog>();
        result.SuccessGraphic = O("SuccessGraphic", purchaseStatus);
        result.FailedGraphics = O("FailedGraphics", purchaseStatus);
        result.Title = Label("PurchaseStatusTitle", purchaseStatus);
        result.Description = Label("PurchaseStatusDescription", purchaseStatus);
        // The LevelPanelManager is looked up when the button is clicked, not when the button is
        // built.
        Btn("PurchaseStatusOk", purchaseStatus, () => purchaseStatus.GetComponent<LevelPanelManager>().ClosePanel());

        var blocking = O("BlockingLayer", canvas);
        var countdown = O("ResumeCountdown", canvas);
        Anim(countdown, "Countdown");

        var menuGo = O("MenuLogic", canvas);
        // AddComponent runs Awake, and OnEnable on an active object, straight away. The fields
        // assigned below are therefore in place from Start onward, not during Awake.
        var menu = menuGo.AddComponent<MenuLogic2d>();
        menu.SceneTransitionScreen = sceneTransition;
        menu.gamePanel = gamePanel;
        menu.gameCurrentScore = scoreText;
        menu.BallSprites = ballSprites;
        menu.Life = life;
        menu.HealthBarWarning = Color.yellow;
        menu.HealthBarDanger = Color.red;
        menu.KillCam = killCam;
        menu.EnergyBar = energyImage;
        menu.EnergyBarGlow = energyGlow;
        menu.TotalRemainingEnemiesLabel = remaining;
        menu.PauseButton = pauseButton;
        menu.EnergyFillPercentage = energyFill;
        menu.BallHolderFront = ballHolderFront;
        // gameOverNoRestartsPanel is the MissionFailedPanel with the Continue, Retry and Map
        // buttons.
        menu.gameOverNoRestartsPanel = failedPanel;
        menu.winPanel = winPanel;
        menu.pausePanel = pausePanel;
        menu.CancelConfirmPanel = confirmPanel;
        menu.OutOfCreditsPopUp = outOfCredits;
        menu.MiniShopPopUp = miniShop;
        menu.BlockingLayer = blocking;
        menu.PurchaseStatusPopUp = purchaseStatus;
        menu.ResumeCountdown = countdown;
        menu.DialogText = dialogText;
    }

    /// <summary>
    /// Used for both main flippers and the extra flipper. For a right flipper, the tip sits at x =
    /// -2.5 and the raised collider turns -40 degrees; for a left flipper they are +2.5 and +40.
    /// The raised collider starts inactive, and Flipper2d is added only after every child it is
    /// given exists.
    /// </summary>
    static Flipper2d Flipper(string name, string zoneName, GameObject parent, bool right, Vector3 position) {
        var go = O(name, parent);
        go.transform.position = position;
        var sprite = O("Sprite", go).AddComponent<SpriteRenderer>();
        var placeholder = O("Placeholder", go).AddComponent<SpriteRenderer>();
        placeholder.gameObject.SetActive(false);
        var top = O("Top", go);
        var tip = O("Tip", go);
        tip.transform.localPosition = new Vector3(right ? -2.5f : 2.5f, 0f, 0f);
        // Tagged FLIPPER, with a PhysicsMaterial2D named Flipper.
        var collider = O("Collider", go, "FLIPPER");
        collider.AddComponent<PolygonCollider2D>().sharedMaterial = new PhysicsMaterial2D { name = "Flipper" };
        var inactive = O("InactiveCollider", go);
        var active = O("ActiveCollider", go);
        active.transform.localRotation = Quaternion.Euler(0f, 0f, right ? -40f : 40f);
        active.AddComponent<PolygonCollider2D>();
        active.SetActive(false);
        var flipper = go.AddComponent<Flipper2d>();
        flipper.canPlaySound = true;
        flipper.FlipperSprite = sprite;
        flipper.PlaceholderActiveSprite = placeholder;
        flipper.ActiveSprite = new Sprite { name = "FlipperActive" };
        flipper.InactiveSprite = new Sprite { name = "FlipperInactive" };
        flipper.RightFlipper = right;
        flipper.TopPoint = top;
        flipper.TipPoint = tip;
        // This resolves to the PolygonCollider2D added to the Collider child above.
        flipper.Collider = collider.GetComponent<Collider2D>();
        flipper.InactiveCollider = inactive;
        flipper.ActiveCollider = active;
        // The zone's name is the one the player uses, such as LeftFlipperZone. It is a trigger
        // child whose ImpactTrigger points at this flipper.
        var zone = O(zoneName, go);
        zone.AddComponent<PolygonCollider2D>().isTrigger = true;
        zone.AddComponent<ImpactTrigger>().AssignedToFlipper = flipper;
        return flipper;
    }

    // ------------------------------------------------------------------ prefabs (Resources and pools)

    static void BuildPrefabs() {
        if (_prefabsBuilt) return;
        // Set before any prefab is made, so whatever this first call builds is all that later
        // calls see.
        _prefabsBuilt = true;
        // Everything below runs inside the scope Engine.Loading returns. The using block disposes
        // that scope when the block ends, also when an exception leaves it.
        using (Engine.Loading()) {
            _ballPrefab = Engine.MakePrefab(BallPrefab());
            _starPrefab = Engine.MakePrefab(StarObject("Star", null));
            _enemyTemplate = Engine.MakePrefab(EnemyTemplate());
            _asteroidTemplate = Engine.MakePrefab(AsteroidTemplate());
            PoolPrefabs();
            // Only the return value is discarded here. The pool dictionary keeps the objects
            // PoolPrefabs created.
            foreach (var prefab in _poolPrefabs.Values) Engine.MakePrefab(prefab);
            // Registers the paths Level1_1 to Level16_1 under LevelResourcesFolder, one
            // LevelPrefab for each.
            for (int level = 1; level <= Levels; level++)
                Resources.Register(GlobalDeclarations.LevelResourcesFolder + "/Level" + level + "_1", Prefab(LevelPrefab(level)));
            // One base board per BaseBoardNames member, each named after that member.
            foreach (GlobalDeclarations.BaseBoardNames name in Enum.GetValues(typeof(GlobalDeclarations.BaseBoardNames)))
                Resources.Register(GlobalDeclarations.BoardBaseFolder + "/" + name, Prefab(BaseBoardPrefab(name.ToString())));
            // One level board per LevelBoardNames member. LevelBoardPrefab compares the name it
            // gets to decide whether to add the asteroid belt.
            foreach (GlobalDeclarations.LevelBoardNames name in Enum.GetValues(typeof(GlobalDeclarations.LevelBoardNames)))
                Resources.Register(GlobalDeclarations.BoardResourcesFolder + "/" + name, Prefab(LevelBoardPrefab(name.ToString())));
        }
    }

    static GameObject Prefab(GameObject go) => Engine.MakePrefab(go);

    /// <summary>
    /// Tagged BALL on layer 12. Its CircleCollider2D has a 0.5 radius, the same radius the enemy
    /// template's collider gets.
    /// </summary>
    static GameObject BallPrefab() {
        var go = O("Ball", (GameObject)null, "BALL");
        go.layer = 12;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        var normal = O("NormalSprite", go);
        normal.AddComponent<SpriteRenderer>();
        var trail = O("EmissionTrail", normal).AddComponent<SmoothTrail>();
        trail.TrailData.TrailMaterialPrefab = new Material();
        O("NormalBallEmission", normal).AddComponent<SpriteRenderer>();
        // Finds the NormalBallEmission child just created, because O's result was not kept. The
        // Particles object nests under it.
        var particles = O("Particles", normal.transform.Find("NormalBallEmission").gameObject);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleSystemRenderer>();
        var ballTrail = O("BallTrail", normal);
        ballTrail.AddComponent<ParticleSystem>();
        ballTrail.AddComponent<ParticleBasedTrail>();
        Anim(O("InnerGlow", go), "Glow");
        var maskedRoot = O("MaskedSpriteRoot", go);
        var masked = O("MaskedSprite", maskedRoot);
        masked.AddComponent<SpriteRenderer>();
        masked.AddComponent<MaskedSpriteOffset>();
        // Ball2d is added last, after every child it may look up.
        go.AddComponent<Ball2d>();
        return go;
    }

    /// <summary>
    /// Used for the star prefab (no parent) and for the board's Star1 to Star3. The trigger
    /// collider reports the ball passing through. Star2d is added after the sprite and shadow it
    /// holds.
    /// </summary>
    static GameObject StarObject(string name, GameObject parent) {
        var go = O(name, parent);
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        var sprite = O("StarSprite", go);
        sprite.AddComponent<SpriteRenderer>();
        Anim(sprite, "Collect", "Spawn", "Idle", "Twinkle");
        var shadow = O("StarShadow", go).AddComponent<SpriteRenderer>();
        var star = go.AddComponent<Star2d>();
        star.StarSprite = sprite;
        star.StarShadow = shadow;
        return go;
    }

    // What EnemyManager.EnemyTemplate holds and SpawnPointSettings.SpawnEnemy copies: a root with the invader's
    // physics and logic ("PhysicsAndLogic") and its graphics below it.
    static GameObject EnemyTemplate() {
        // The root's name matters. Object.Instantiate names a copy of it "Invader(Clone)", which
        // is the name InvaderNames looks for.
        var root = O("Invader");
        var logic = O("PhysicsAndLogic", root, "TARGET");
        // Layer 11 is the layer EnemyManager.InvaderLayerMask selects with 1 << 11.
        logic.layer = 11;
        logic.AddComponent<Rigidbody2D>();
        logic.AddComponent<CircleCollider2D>().radius = 0.5f;
        var graphics = O("GraphicsRoot", logic);
        graphics.AddComponent<MeshRenderer>();
        Anim(graphics, "Idle", "Hit", "Shoot");
        var deformer = graphics.AddComponent<SpriteDeformerStatic>();
        // A 3 by 3 grid of nine deformer points at 0, 0.5 and 1 on each axis; for example, x = 2
        // and y = 1 gives (1.0, 0.5).
        for (int y = 0; y < 3; y++)
            for (int x = 0; x < 3; x++)
                deformer.points.Add(new SpritePoint(new Vector2(x * 0.5f, y * 0.5f)));
        graphics.AddComponent<SpriteDeformer>();
        var trail = O("Trail", graphics);
        trail.AddComponent<ParticleSystem>();
        trail.AddComponent<ParticleSystemRenderer>();
        O("ShadowFront", graphics).AddComponent<SpriteRenderer>();
        var frozen = O("FrozenGraphicsRoot", logic);
        frozen.AddComponent<SpriteRenderer>();
        Anim(frozen, "Shine", "Break", "Idle", "Melt");
        var fire = O("FireGraphicsRoot", logic);
        fire.AddComponent<SpriteRenderer>();
        var effects = O("EffectsRoot", logic);
        var death = O("DeathParticles", logic);
        death.AddComponent<SpriteRenderer>();
        death.AddComponent<DeathGlow>().SubParticleSystems = new GameObject[0];
        // The death particles start inactive, with an empty SubParticleSystems array.
        death.SetActive(false);
        var invader = logic.AddComponent<DeformableInvader>();
        invader.GraphicsRoot = graphics;
        invader.FrozenGraphicsRoot = frozen;
        invader.FireGraphicsRoot = fire;
        invader.EffectsRoot = effects;
        // The root stays inactive, and Object.Instantiate copies that state, so each copy is
        // inactive until something activates it.
        root.SetActive(false);
        return root;
    }

    // What EnemyManager.AsteroidTemplate holds and AsteroidSpawnPoint copies: a root with the asteroid's physics and
    // logic ("PhysicsAndLogic") and its graphics below it.
    static GameObject AsteroidTemplate() {
        var root = O("Asteroid");
        var logic = O("PhysicsAndLogic", root, "TARGET");
        // A gravityScale of 0 keeps gravity from pulling the asteroid.
        logic.AddComponent<Rigidbody2D>().gravityScale = 0f;
        logic.AddComponent<CircleCollider2D>();
        var graphics = O("GraphicsRoot", logic);
        graphics.AddComponent<SpriteRenderer>();
        Anim(graphics, "Idle", "Hit");
        logic.AddComponent<Asteroid>().GraphicsRoot = graphics;
        root.SetActive(false);
        return root;
    }

    // The pooled effects TrickPoolManager hands out, by the names GlobalDeclarations gives them.
    static void PoolPrefabs() {
        // Plain particle effects, each built the same way. BlockLifeBase appears four times, with
        // "0" to "3" appended.
        string[] plain = {
            GlobalDeclarations.BaseExplosion, GlobalDeclarations.BasePieces, GlobalDeclarations.BaseShortCircuit,
            GlobalDeclarations.BlockLifeBase + "0", GlobalDeclarations.BlockLifeBase + "1", GlobalDeclarations.BlockLifeBase + "2",
            GlobalDeclarations.BlockLifeBase + "3", GlobalDeclarations.IceBlockPrefab, GlobalDeclarations.IceBlockMelt,
            GlobalDeclarations.BurnPrefab, GlobalDeclarations.CoinAppearanceParticles, GlobalDeclarations.FireBallTransformation,
            GlobalDeclarations.CoinCollectParticles, GlobalDeclarations.FlyingCoinParticles, GlobalDeclarations.GrabStarEffect,
            GlobalDeclarations.ImpactSparklesLarge, GlobalDeclarations.ImpactSparklesMedium, GlobalDeclarations.ImpactSparklesSmall,
            GlobalDeclarations.LaserImpactSparkleGreen, GlobalDeclarations.LaserImpactSparkleRed, GlobalDeclarations.LaserImpactSparkleYellow,
            GlobalDeclarations.LaserImpactSparkleBlue, GlobalDeclarations.InteractableLightsActivate, GlobalDeclarations.NormalBallVsEnemy,
            GlobalDeclarations.RockHitEffect, GlobalDeclarations.RockHitSplatter, GlobalDeclarations.SpitExplosionParticles,
            GlobalDeclarations.SpitParticles, GlobalDeclarations.StarExplosionParticles, GlobalDeclarations.TargetLockPrefab
        };
        // Each name gets an object with a ParticleSystem and its renderer, stored under that name.
        foreach (var name in plain) {
            var go = O(name);
            go.AddComponent<ParticleSystem>();
            go.AddComponent<ParticleSystemRenderer>();
            _poolPrefabs[name] = go;
        }

        var explosion = O(GlobalDeclarations.BallExplosionAnimation);
        Anim(explosion, "Explode");
        _poolPrefabs[explosion.name] = explosion;

        var scoreRoot = O(GlobalDeclarations.ScoreRootPrefab);
        // Seven digit renderers, Digit0 to Digit6, are made eagerly by ToArray and given to
        // Score.Digits in order.
        var digits = Enumerable.Range(0, 7).Select(i => O("Digit" + i, scoreRoot).AddComponent<SpriteRenderer>()).ToArray();
        scoreRoot.AddComponent<Score>().Digits = digits;
        _poolPrefabs[scoreRoot.name] = scoreRoot;

        var multiplierRoot = O(GlobalDeclarations.MultiplierRootPrefab);
        Anim(O("ScoreAnimation", multiplierRoot), "Show");
        var multiplier = multiplierRoot.AddComponent<Multiplier>();
        multiplier.MultiplierSprite = O("MultiplierSprite", multiplierRoot).AddComponent<SpriteRenderer>();
        multiplier.ParticleEffectsRoot = O("Particles", multiplierRoot);
        multiplier.ParticleEffectsRoot.AddComponent<ParticleSystem>();
        _poolPrefabs[multiplierRoot.name] = multiplierRoot;

        var splatter = O(GlobalDeclarations.SplatterPrefab);
        splatter.AddComponent<SpriteRenderer>();
        splatter.AddComponent<Splatter>();
        _poolPrefabs[splatter.name] = splatter;

        var starParticle = O(GlobalDeclarations.StarCollectParticle);
        Anim(starParticle, "Fly", "Burst");
        starParticle.AddComponent<StarParticle>();
        _poolPrefabs[starParticle.name] = starParticle;

        // Tagged ENEMYPROJECTILE, a pooled bomb type projectile with its own body and collider.
        var spit = O(GlobalDeclarations.SpitShot, (GameObject)null, "ENEMYPROJECTILE");
        Anim(spit, "Fly");
        spit.AddComponent<Rigidbody2D>();
        spit.AddComponent<CircleCollider2D>();
        spit.AddComponent<EnemyProjectile>().ProjectileType = GlobalDeclarations.EnemyProjectileType.Bomb;
        _poolPrefabs[spit.name] = spit;

        // The normal and red coins share CoinObject and differ only in name.
        foreach (var coinName in new[] { GlobalDeclarations.CoinPrefab, GlobalDeclarations.RedCoinPrefab })
            _poolPrefabs[coinName] = CoinObject(coinName, null);

        // The pooled box uses the same DESTRUCTIBLE tag and components as the MovingBox placed on
        // the level board.
        var box = O(GlobalDeclarations.BoxPrefab, (GameObject)null, "DESTRUCTIBLE");
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<BoxCollider2D>();
        box.AddComponent<MovingBox>();
        _poolPrefabs[box.name] = box;

        // The worm boss the target group calls in: tail, body and head pieces, each vulnerable after the one before.
        var worm = O(GlobalDeclarations.WormPrefab);
        var bossGo = O("BossController", worm);
        // ToArray runs the Select exactly once. Left lazy, each enumeration would create a fresh
        // set of piece objects, and the pieces[0] and pieces[1] links below would point at copies
        // nobody uses.
        var pieces = new[] { "WormTail", "WormBody", "Head" }.Select((pieceName, i) => {
            var pieceGo = O(pieceName, bossGo, "TARGET");
            pieceGo.transform.localPosition = new Vector3(0f, -2f * i, 0f);
            pieceGo.AddComponent<SpriteRenderer>();
            Anim(pieceGo, "Idle", "Hit", "HitInvincible", "Destroy", "HeadDestroy");
            pieceGo.AddComponent<Rigidbody2D>();
            pieceGo.AddComponent<CircleCollider2D>();
            var piece = pieceGo.AddComponent<DeformablePiece>();
            piece.Life = 2;
            piece.IsVulnerable = i == 0;
            piece.IsHeadPiece = i == 2;
            piece.EnemyRoot = worm;
            // The death clips are named WormTailDeath, WormBodyDeath and HeadDeath.
            piece.PieceDeathSound = Clip(pieceName + "Death");
            return piece;
        }).ToArray();
        // The chain runs tail, then body, then head. The head's NextPiece is left unset.
        pieces[0].NextPiece = pieces[1].gameObject;
        pieces[1].NextPiece = pieces[2].gameObject;
        var boss = bossGo.AddComponent<PiecedEnemyController>();
        boss.EnemyPieces = pieces;
        boss.EnemyAudio = bossGo.AddComponent<AudioSource>();
        boss.BattleMusic = Clip("BossBattle");
        _poolPrefabs[worm.name] = worm;

        // The pooled energy ball is built like the board's Energy1 to Energy4 orbs: a trigger
        // collider with an EnergyBall.
        var energyBall = O(GlobalDeclarations.EnergyBallPrefab);
        energyBall.AddComponent<SpriteRenderer>();
        energyBall.AddComponent<CircleCollider2D>().isTrigger = true;
        energyBall.AddComponent<EnergyBall>();
        _poolPrefabs[energyBall.name] = energyBall;
    }

    /// <summary>
    /// Used for the pooled coins (no parent) and for the board's Coin1 to Coin5. The trigger
    /// collider reports the ball passing through.
    /// </summary>
    static GameObject CoinObject(string name, GameObject parent) {
        var go = O(name, parent);
        go.AddComponent<SpriteRenderer>();
        O("Shadow", go).AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<Coin2d>();
        return go;
    }

    // "LevelResources/Level{n}_1": the LevelController, its intro UI (tutorials) and the level's elements (invaders).
    static GameObject LevelPrefab(int level) {
        // Level n reads entry n - 1; level 1 reads entry 0.
        var config = MissionConfig.LevelConfiguration[level - 1];
        var root = O("Level" + level + "_1");
        var levelUi = O("LevelUI", root);
        // LevelUI and LevelElements both start inactive. LevelController gets both and decides
        // when each appears.
        levelUi.SetActive(false);
        var elements = O("LevelElements", root);
        elements.SetActive(false);
        var controller = root.AddComponent<LevelController>();
        controller.LevelUI = levelUi;
        controller.LevelElements = elements;
        controller.BaseBoardName = GlobalDeclarations.BaseBoardNames.PinballCadetBase;
        // Every level uses the PinballCadetBase frame. Only level 7 takes the asteroid board; all
        // others use PinballCadetBoard.
        controller.LevelBoardName = level == 7 ? GlobalDeclarations.LevelBoardNames.LevelBoardSymmetricalAsteroid : GlobalDeclarations.LevelBoardNames.PinballCadetBoard;

        // Both branches create an object named ControlsTutorial, under LevelElements for this
        // level and under LevelUI for every other level. Live<ControlsTutorial> reaches whichever
        // copy is active in the scene.
        if (level == GlobalDeclarations.ControlsTutorialLevel) {
            // Level 1 opens with the story intro; the controls tutorial comes with the level's elements.
            controller.ShowIntroUI = true;
            Level1Tutorial(levelUi, controller);
            ControlsTutorial(elements, controller);
        } else {
            // Other levels show the (short, already seen) controls intro when the first ball comes.
            ControlsTutorial(levelUi, controller);
        }

        // The story tutorials of later levels run with the level's elements.
        if (level == GlobalDeclarations.MissionExplainTutorialLevel)
            Story<ExplainObjectivesTutorial>(elements, controller, "Objectives", t => t.AdvanceText(), t => t.SkipTutorial());
        if (level == 15)
            Story<FireRobotHostageTutorial>(elements, controller, "Hostage", t => t.AdvanceText(), t => t.SkipTutorial());
        if (level == 16) {
            var fire = Story<FireRobotTutorial>(elements, controller, "FireBall", t => t.AdvanceText(), t => t.SkipTutorial());
            // Story returns its root so level 16 can add the extra Yes and No buttons, which look
            // up the live tutorial on click like the others.
            Btn("FireBallYes", fire, () => Live<FireRobotTutorial>()?.YesTutorial());
            Btn("FireBallNo", fire, () => Live<FireRobotTutorial>()?.NoTutorial());
            O("InfiniteFireBall", elements).AddComponent<InfiniteFireBallTutorial>();
        }

        // The invaders: spawn points the level's group fills when the elements come in.
        int count = config.TotalEnemies;
        // With zero enemies, the level has no Invaders object, no Block and no InvaderNames.
        if (count > 0) {
            var groupGo = O("Invaders", elements);
            for (int i = 0; i < count; i++) {
                var point = O("SpawnPoint" + (i + 1), groupGo);
                // Six spawn points per row, 2.4 apart from x = -6, with rows 2 apart from y = 4.
                // For i = 7 (SpawnPoint8) that gives x = -3.6 and y = 6.
                point.transform.localPosition = new Vector3(-6f + (i % 6) * 2.4f, 4f + (i / 6) * 2f, 0f);
                // The type cycles through 1 to 8: i = 0 gives 1, i = 7 gives 8, and i = 8 gives 1
                // again.
                point.AddComponent<SpawnPointSettings>().InvaderType = (GlobalDeclarations.InvaderType)(1 + i % 8);
            }
            // The level's Block: moves its invaders from side to side, steps them down on the walls and shoots
            // (GameLogic2d lets enemies shoot from level 10 on).
            var group = groupGo.AddComponent<EnemyBlockController>();
            // CountsTowardsWinning makes this group one the game counts towards the win. Its
            // EnableOnDeath list is empty.
            group.CountsTowardsWinning = true;
            group.EnableOnDeath = new GameObject[0];
            group.Shoots = true;
            group.TimeToFirstShot = 5f;
            group.EnableDoubleBombsWhenDying = true;
            group.MovementPadding = new Vector2(0.5f, -0.5f);
            group.MinimumYPosition = 2f;
            group.EnemyEntranceDelayMax = 1.5f;
            // The player names the invaders after their spawn points: Invader1, Invader2...
            groupGo.AddComponent<InvaderNames>();
        }
        return root;
    }

    /// <summary>
    /// Builds Level1Tutorial and its graphics. Every button callback finds the live tutorial at
    /// click time. The play, both flipper and pause buttons all call AdvanceText.
    /// </summary>
    static void Level1Tutorial(GameObject parent, LevelController controller) {
        var go = O("Level1Tutorial", parent);
        Anim(go, "Enter", "Exit");
        var dialog = O("IntroDialogBubble", go);
        Anim(dialog, "Idle", "Open");
        var bubble = dialog.AddComponent<Image>();
        var tutorialBubble = O("IntroTutorialBubble", go);
        Anim(tutorialBubble, "Idle", "Open");
        var hello = O("IntroHello", go);
        Anim(hello, "Idle", "Wave", "Point");
        var t = go.AddComponent<Level1Tutorial>();
        t.LevelController = controller;
        t.TutorialText = O("IntroTutorialText", tutorialBubble).AddComponent<TextMeshProUGUI>();
        t.NormalText = O("IntroText", dialog).AddComponent<TextMeshProUGUI>();
        t.SpikyText = O("IntroSpikyText", dialog).AddComponent<TextMeshProUGUI>();
        t.TextBubble = bubble;
        t.NormalTextBubble = new Sprite { name = "NormalBubble" };
        t.SpikyTextBubble = new Sprite { name = "SpikyBubble" };
        t.DialogBubble = dialog;
        t.TutorialDialogBubble = tutorialBubble;
        t.HelloGraphics = hello;
        t.PointingGraphics = O("IntroPointing", go);
        t.ScaredGraphics = O("IntroScared", go);
        t.SadGraphics = O("IntroSad", go);
        t.ApologeticGraphics = O("IntroApologetic", go);
        var choice = O("IntroChoice", go);
        t.ChoiceGraphics = choice;
        t.Alarm = O("IntroAlarm", go);
        // The alarm graphic starts hidden.
        t.Alarm.SetActive(false);
        t.ButtonPlay = Btn("IntroNext", go, () => Live<Level1Tutorial>()?.AdvanceText());
        t.RightFlipperButton = Btn("IntroRightFlipper", go, () => Live<Level1Tutorial>()?.AdvanceText());
        t.LeftFlipperButton = Btn("IntroLeftFlipper", go, () => Live<Level1Tutorial>()?.AdvanceText());
        t.PauseTutorial = Btn("IntroPause", go, () => Live<Level1Tutorial>()?.AdvanceText());
        t.SkipButton = Btn("IntroSkip", go, () => Live<Level1Tutorial>()?.SkipTutorial());
        // The choice buttons sit under IntroChoice. YesButton and NoButton receive the labels
        // inside them, not the buttons themselves.
        t.YesButton = Label("Label", Btn("IntroYes", choice, () => Live<Level1Tutorial>()?.YesTutorial()));
        t.NoButton = Label("Label", Btn("IntroNo", choice, () => Live<Level1Tutorial>()?.NoTutorial()));
    }

    // A story dialog: every graphic it names is a child with an image and an animator, every text a child text;
    // ButtonPlay (PREFIXNext) advances the text, SkipButton (PREFIXSkip) skips.
    static GameObject Story<T>(GameObject parent, LevelController controller, string prefix, Action<T> next, Action<T> skip) where T : BaseTutorial {
        var go = O(typeof(T).Name, parent);
        Anim(go, "Enter", "Exit");
        var t = go.AddComponent<T>();
        t.LevelController = controller;
        // Only fields T declares itself are filled. Fields inherited from BaseTutorial are left as
        // they are, apart from LevelController set above.
        foreach (var f in typeof(T).GetFields().Where(f => f.DeclaringType == typeof(T))) {
            // The name checks come before the type checks, so ButtonPlay and SkipButton get
            // buttons rather than plain graphics. The delegate is skipped when no live T exists.
            if (f.Name == "ButtonPlay") f.SetValue(t, Btn(prefix + "Next", go, () => { var live = Live<T>(); if (live != null) next(live); }));
            else if (f.Name == "SkipButton") f.SetValue(t, Btn(prefix + "Skip", go, () => { var live = Live<T>(); if (live != null) skip(live); }));
            else if (f.FieldType == typeof(GameObject)) {
                var graphic = O(prefix + f.Name, go);
                graphic.AddComponent<Image>();
                Anim(graphic, "Idle", "Enter", "Exit");
                f.SetValue(t, graphic);
            }
            else if (f.FieldType == typeof(TextMeshProUGUI)) f.SetValue(t, O(prefix + f.Name, go).AddComponent<TextMeshProUGUI>());
            else if (f.FieldType == typeof(Image)) f.SetValue(t, O(prefix + f.Name, go).AddComponent<Image>());
            else if (f.FieldType == typeof(Sprite)) f.SetValue(t, new Sprite { name = f.Name });
        }
        // The root is returned so a caller can add more buttons to it.
        return go;
    }

    /// <summary>
    /// Builds the controls tutorial. Its pause button calls PressPauseButton and its skip button
    /// calls ButtonSkipPressed, unlike the intro, where they call AdvanceText and SkipTutorial.
    /// </summary>
    static void ControlsTutorial(GameObject parent, LevelController controller) {
        var go = O("ControlsTutorial", parent);
        Anim(go, "Enter", "Exit");
        var dialog = O("TutorialDialogBubble", go);
        Anim(dialog, "Idle", "Open");
        var bubble = dialog.AddComponent<Image>();
        var tutorialBubble = O("TutorialFlipperBubble", go);
        Anim(tutorialBubble, "Idle", "Open");
        var t = go.AddComponent<ControlsTutorial>();
        t.LevelController = controller;
        t.TutorialText = O("TutorialText", tutorialBubble).AddComponent<TextMeshProUGUI>();
        t.NormalText = O("TutorialNormalText", dialog).AddComponent<TextMeshProUGUI>();
        t.TextBubble = bubble;
        t.NormalTextBubble = new Sprite { name = "NormalBubble" };
        t.DialogBubble = dialog;
        t.TutorialDialogBubble = tutorialBubble;
        t.ButtonPlay = Btn("TutorialNext", go, () => Live<ControlsTutorial>()?.AdvanceText());
        t.ButtonPlay.SetActive(false); // hidden in the scene until a step shows it
        t.LeftFlipperButton = Btn("TutorialLeftFlipper", go, () => Live<ControlsTutorial>()?.AdvanceText());
        // Each flipper button gets a Hand child with a Tap animation.
        Anim(O("Hand", t.LeftFlipperButton), "Tap");
        t.RightFlipperButton = Btn("TutorialRightFlipper", go, () => Live<ControlsTutorial>()?.AdvanceText());
        Anim(O("Hand", t.RightFlipperButton), "Tap");
        t.PauseTutorial = Btn("TutorialPause", go, () => Live<ControlsTutorial>()?.PressPauseButton());
        t.SkipButton = Btn("TutorialSkip", go, () => Live<ControlsTutorial>()?.ButtonSkipPressed());
        t.NextTextArrow = O("TutorialNextArrow", go);
        t.ResumeArrow = O("TutorialResumeArrow", go);
    }

    // "BoardBaseResources/<name>": the board's frame: settings, dead zone, slingshots, mini plungers, the base line.
    static GameObject BaseBoardPrefab(string name) {
        var root = O(name);
        var settings = root.AddComponent<BoardSettings>();
        settings.DoCameraPan = true;
        settings.CameraPanDelay = 0.5f;
        settings.CameraPanDuration = 1f;
        settings.CameraPanReturnDelay = 0.5f;
        settings.CameraPanAmount = new Vector3(0f, 10f, 0f);

        // Tagged DEADZONE at y = -20, a trigger that carries GameOverZone.
        var dead = O("DeadZone", root, "DEADZONE");
        dead.transform.position = new Vector3(0f, -20f, 0f);
        dead.AddComponent<BoxCollider2D>().isTrigger = true;
        dead.AddComponent<GameOverZone>();

        // Tagged BASEGAMEOVER at y = -12, which lies above the dead zone's y = -20 and above the
        // flippers' y = -14.
        var baseLine = O("BaseGameOver", root, "BASEGAMEOVER");
        baseLine.transform.position = new Vector3(0f, -12f, 0f);
        baseLine.AddComponent<BoxCollider2D>().isTrigger = true;

        // The slingshots are Bumper2d objects with IsSlingshot set, placed at x = -4 and x = 4.
        Bumper("SlingshotLeft", root, new Vector3(-4f, -10f, 0f), slingshot: true);
        Bumper("SlingshotRight", root, new Vector3(4f, -10f, 0f), slingshot: true);

        // Tuple deconstruction gives one plunger at x = -6 and one at x = 6, both at y = -8 with a
        // force vector of (0, 1).
        foreach (var (plungerName, x) in new[] { ("MiniPlungerLeft", -6f), ("MiniPlungerRight", 6f) }) {
            var plunger = O(plungerName, root);
            plunger.transform.position = new Vector3(x, -8f, 0f);
            plunger.AddComponent<SpriteRenderer>();
            plunger.AddComponent<BoxCollider2D>().isTrigger = true;
            plunger.AddComponent<MiniPlunger>().PlungerForceVector = new Vector2(0f, 1f);
        }

        // BallInArea carries a trigger with a BallInAreaTrigger.
        var area = O("BallInArea", root);
        area.AddComponent<BoxCollider2D>().isTrigger = true;
        area.AddComponent<BallInAreaTrigger>();
        return root;
    }

    // "BoardResources/<name>": the playfield: bumpers, switches and the multiball gate, targets, coins, seats,
    // stars, a moving box, the second floor's entrance and exit, a ramp; LevelBoardSymmetricalAsteroid adds an
    // asteroid belt.
    static GameObject LevelBoardPrefab(string name) {
        var root = O(name);
        // Three bumpers at x = -3, 0 and 3 on y = 6.
        for (int i = 1; i <= 3; i++) Bumper("Bumper" + i, root, new Vector3(-3f + 3f * (i - 1), 6f, 0f), slingshot: false);

        var switches = O("SwitchGroup", root);
        var bonus = O("SwitchGroupBonus", switches);
        bonus.SetActive(false);
        for (int i = 1; i <= 3; i++) {
            var sw = O("Switch" + i, switches);
            sw.transform.position = new Vector3(-2f + 2f * (i - 1), 10f, 0f);
            sw.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "SwitchUp" };
            sw.AddComponent<BoxCollider2D>();
            var logic = sw.AddComponent<Switch>();
            logic.PressedSprite = new Sprite { name = "SwitchDown" };
            // Only Switch3 starts the bonus level. All three switches sit at y = 10 (x = -2, 0, 2)
            // with solid colliders.
            logic.StartsBonusLevel = i == 3;
        }
        // SwitchGroup is added after its three switches exist. SwitchGroupBonus starts inactive
        // and is its EnableOnDeath object.
        switches.AddComponent<SwitchGroup>().EnableOnDeath = bonus;

        var gateGo = O("MultiBallGate", root);
        gateGo.transform.position = new Vector3(0f, 14f, 0f);
        // The gate itself is a trigger. GateBlocker is the solid child collider.
        gateGo.AddComponent<BoxCollider2D>().isTrigger = true;
        var blocker = O("GateBlocker", gateGo);
        blocker.AddComponent<BoxCollider2D>();
        var lights = Enumerable.Range(1, 3).Select(i => Anim(O("GateLight" + i, gateGo), "On")).ToList();
        var extraSpawn = O("ExtraBallSpawn", gateGo);
        var gate = gateGo.AddComponent<MultiBallGate>();
        gate.GateBlocker = blocker;
        gate.GateLights = lights;
        gate.ExtraBallSpawnPoints = new[] { extraSpawn.transform };
        // The extra ball force points down, (0, -5).
        gate.ExtraBallForce = new Vector2(0f, -5f);

        var targets = O("Targets", root);
        // ShootingTargetGroup goes on before any target exists, unlike SwitchGroup and
        // CurrencyBlock, which are added after their children.
        targets.AddComponent<ShootingTargetGroup>();
        for (int row = 0; row < 4; row++) {
            var rowGo = O("TargetRow" + (row + 1), targets);
            for (int i = 0; i < 6; i++) {
                // Targets are numbered row by row from 1 to 24. Row index 2 with i = 3 gives
                // Target16 at x = 1 and y = 19.
                int n = row * 6 + i + 1;
                var target = O("Target" + n, rowGo, "TARGET");
                target.transform.position = new Vector3(-5f + i * 2f, 16f + row * 1.5f, 0f);
                Anim(target, "Idle", "Down", "Hit", "Up");
                target.AddComponent<BoxCollider2D>();
                target.AddComponent<ShootingTarget>();
            }
        }

        var coins = O("Coins", root);
        // Five coins at x = -4 to 4, 2 apart, on y = 0. CurrencyBlock is added after them.
        for (int i = 1; i <= 5; i++) CoinObject("Coin" + i, coins).transform.position = new Vector3(-4f + 2f * (i - 1), 0f, 0f);
        coins.AddComponent<CurrencyBlock>();

        var seats = O("Seats", root);
        for (int i = 1; i <= 3; i++) {
            var seat = O("Seat" + i, seats);
            seat.transform.position = new Vector3(-2f + 2f * (i - 1), 22f, 0f);
            seat.AddComponent<SpriteRenderer>();
            seat.AddComponent<BoxCollider2D>();
            // Seat2 is the only gold seat.
            seat.AddComponent<Seat>().IsGold = i == 2;
        }

        var stars = O("Stars", root);
        // Three stars at x = -3, 0 and 3 on y = 3.
        for (int i = 1; i <= 3; i++) StarObject("Star" + i, stars).transform.position = new Vector3(-3f + 3f * (i - 1), 3f, 0f);

        var box = O("MovingBox", root, "DESTRUCTIBLE");
        box.transform.position = new Vector3(0f, 12f, 0f);
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<BoxCollider2D>();
        box.AddComponent<MovingBox>();

        // Blocks, an ice block, a ring rope and the letter balloons.
        var block = O("Block1", root, "DESTRUCTIBLE");
        block.transform.position = new Vector3(-5f, 8f, 0f);
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<BoxCollider2D>();
        // The block and the ice block both start with two life points and the DESTRUCTIBLE tag.
        block.AddComponent<InteractableBlock>().Life = 2;
        var ice = O("IceBlock1", root, "DESTRUCTIBLE");
        ice.transform.position = new Vector3(5f, 8f, 0f);
        ice.AddComponent<SpriteRenderer>();
        Anim(ice, "Crack");
        ice.AddComponent<BoxCollider2D>();
        ice.AddComponent<IceBlock>().Life = 2;
        // The ring rope is tagged BUMPER and uses an EdgeCollider2D.
        var rope = O("RingRope1", root, "BUMPER");
        rope.transform.position = new Vector3(-6f, 2f, 0f);
        Anim(rope, "Idle", "Hit");
        rope.AddComponent<EdgeCollider2D>();
        rope.AddComponent<RingRope>();
        var letters = O("Letters", root);
        // Each letter of "ACE" names a balloon (LetterA, LetterC, LetterE) at x = -2, 0 and 2 on y
        // = 18. Its Dropper.Text is that letter.
        string word = "ACE";
        for (int i = 0; i < word.Length; i++) {
            var letter = O("Letter" + word[i], letters);
            letter.transform.position = new Vector3(-2f + 2f * i, 18f, 0f);
            letter.AddComponent<CircleCollider2D>();
            O("ActivatedCharacter", letter).AddComponent<TextMeshPro>();
            Anim(O("DropperGraphics", letter), "Inflate", "Idle", "Explode");
            O("Background", letter).AddComponent<SpriteRenderer>();
            letter.AddComponent<Dropper>().Text = word[i].ToString();
        }

        // Energy balls (the rainbow road's orbs).
        var energy = O("EnergyBalls", root);
        for (int i = 1; i <= 4; i++) {
            var orb = O("Energy" + i, energy);
            // Four orbs at x = -3, -1, 1 and 3 on y = 24.
            orb.transform.position = new Vector3(-3f + 2f * (i - 1), 24f, 0f);
            orb.AddComponent<SpriteRenderer>();
            orb.AddComponent<CircleCollider2D>().isTrigger = true;
            orb.AddComponent<EnergyBall>();
        }

        // An extra flipper that only flips with a ball near it, and its post.
        var extraRoot = O("ExtraFlipperRoot", root);
        // Built by the same Flipper method as the main flippers, with right = true. Its zone is
        // named ExtraFlipperZone.
        var extra = Flipper("ExtraFlipper", "ExtraFlipperZone", extraRoot, true, new Vector3(6f, 4f, 0f));
        extra.gameObject.AddComponent<ExtraFlipper>();
        var vicinity = O("ExtraFlipperVicinity", extraRoot);
        vicinity.AddComponent<CircleCollider2D>().isTrigger = true;
        // The vicinity trigger affects only this one flipper.
        vicinity.AddComponent<FlipperVicinity>().AffectedFlippers = new List<Flipper2d> { extra };
        // The post is tagged BOARD. Its PostPass points at the extra flipper and carries the force
        // (-10, 20).
        var post = O("ExtraFlipperPost", extraRoot, "BOARD");
        post.AddComponent<CircleCollider2D>();
        var postPass = post.AddComponent<PostPass>();
        postPass.AssignedToFlipper = extra;
        postPass.ForceVector = new Vector2(-10f, 20f);

        var entrance = O("SecondFloorEntrance", root);
        entrance.AddComponent<BoxCollider2D>().isTrigger = true;
        entrance.AddComponent<SecondFloorEntrance>();
        var exit = O("SecondFloorExit", root);
        exit.AddComponent<BoxCollider2D>().isTrigger = true;
        exit.AddComponent<SecondFloorExit>();

        // A ramp: its trigger carries the ball along the path's points.
        var ramp = O("Ramp", root);
        ramp.transform.position = new Vector3(5f, 2f, 0f);
        ramp.AddComponent<BoxCollider2D>().isTrigger = true;
        // The three path points become RampPoint1 to RampPoint3, children of the ramp placed at
        // those world positions. ToArray builds them exactly once.
        ramp.AddComponent<PutBallOnPath>().Path = new[] { new Vector3(5f, 4f, 0f), new Vector3(5f, 12f, 0f), new Vector3(2f, 16f, 0f) }
            .Select((p, i) => { var point = O("RampPoint" + (i + 1), ramp); point.transform.position = p; return point.transform; }).ToArray();

        // The name arrives as the enum member's ToString from BuildPrefabs, so this match picks
        // out the asteroid board alone.
        if (name == GlobalDeclarations.LevelBoardNames.LevelBoardSymmetricalAsteroid.ToString()) AsteroidBelt(root);
        return root;
    }

    // Every few seconds a copy of the belt's spawn point template, at the next spawn point, sends an asteroid.
    static void AsteroidBelt(GameObject parent) {
        var go = O("AsteroidBelt", parent);
        var template = O("AsteroidSpawnPoint", go);
        var spawn = template.AddComponent<AsteroidSpawnPoint>();
        spawn.PlaceholderSprite = O("Placeholder", template);
        spawn.PlaceholderSprite.AddComponent<SpriteRenderer>();
        // Both AsteroidLife on the template and AsteroidsDieIn on the belt are set to 10.
        spawn.AsteroidLife = 10f;
        template.SetActive(false);
        var belt = go.AddComponent<AsteroidBelt>();
        belt.AsteroidSpawnPointTemplate = template;
        belt.SpawnPoints = new[] { -6f, 6f }.Select((x, i) => { var point = O("AsteroidBeltPoint" + (i + 1), go); point.transform.position = new Vector3(x, 20f, 0f); return point.transform; }).ToArray();
        belt.TimeToFirstSpawn = 2f;
        belt.TimeBetweenSpawns = 4f;
        belt.AsteroidsDieIn = 10f;
        belt.RandomizeSprites = true;
        belt.AsteroidSpeed = new Vector3(0f, -2f, 0f);
    }

    /// <summary>
    /// Used for the three playfield bumpers and the two slingshots. Each is tagged BUMPER and gets
    /// a circle collider and an animated BumperSprite child that Bumper2d holds.
    /// </summary>
    static void Bumper(string name, GameObject parent, Vector3 position, bool slingshot) {
        var go = O(name, parent, "BUMPER");
        go.transform.position = position;
        go.AddComponent<CircleCollider2D>();
        var sprite = O("BumperSprite", go);
        sprite.AddComponent<SpriteRenderer>();
        Anim(sprite, "Hit", "SoftHit");
        var bumper = go.AddComponent<Bumper2d>();
        bumper.bumperSprite = sprite;
        bumper.IsSlingshot = slingshot;
    }

    // ------------------------------------------------------------------ small builders (those both scenes use: Scenes.cs)

    // The live (scene) instance of T: a prefab's button reaches the copy the level made of it.
    static T Live<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Fills the array with white; Colors(4) gives four Color.white entries.
    /// </summary>
    static Color[] Colors(int n) => Enumerable.Range(0, n).Select(i => Color.white).ToArray();
}

// Host side: names the invaders the level's Block spawns after their spawn points' order (Invader1, Invader2...),
// so the player can hit them by name; replacements of fallen invaders take the next numbers.
public class InvaderNames : MonoBehaviour {
    /// <summary>
    /// Counts every name this component has handed out and is never reset. After Invader1 to
    /// Invader5, the next copy becomes Invader6, even if Invader2 has fallen.
    /// </summary>
    int _named;

    /// <summary>
    /// LateUpdate runs after every Update in a frame, so a copy spawned during Update is renamed
    /// before the frame ends.
    /// </summary>
    void LateUpdate() {
        // SpawnPointSettings.SpawnEnemy copies the enemy template ("Invader") under the Block.
        foreach (Transform child in transform)
            if (child.name == "Invader(Clone)") child.name = "Invader" + ++_named;
    }
}
