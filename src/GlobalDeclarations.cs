/*
 * Holds the game's shared settings as public static fields of one static class: store product ids
 * and purchase kinds, ad options, key strings for saved values, tuning numbers for enemies, balls,
 * flippers, scoring and timing, names of pooled objects, camera shakes and leaderboard items, plus
 * the game's enums. No field is const or readonly, so each value comes from its static initializer
 * before the class is first used, any code can overwrite it later, and every reader sees the
 * change. Two dictionaries map a position on a fixed scale to a setting. OffsetMatrix is the one
 * field that needs a call first, since its rows stay null until InitOffsetMatrix fills them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public static class GlobalDeclarations
{
    #region IAP

    /// <summary>
    /// Maps a short in-game product name to its store product id. ProductsTypes uses the same seven
    /// keys, so a product added here needs the same key there as well; otherwise a lookup by that
    /// name in the other dictionary throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> ProductsIds = new Dictionary<string, string>
    {
        // Credits
        {"CPack1", "com.solbetecstudios.pinballcadet.credits_10"},
        {"CPack2", "com.solbetecstudios.pinballcadet.credits_20"},
        {"CPack3", "com.solbetecstudios.pinballcadet.credits_50"},
        {"CPack4", "com.solbetecstudios.pinballcadet.credits_150"},
        {"CPack5", "com.solbetecstudios.pinballcadet.credits_400"},
        // Current Powerup
        {"HolyBall", "com.solbetecstudios.pinballcadet.extra_ball"},
        // Other
        {"InfCred", "com.solbetecstudios.pinballcadet.remove_ads"}
    };

    /// <summary>
    /// Purchase kind per short product name, using the purchasing library's ProductType. The five
    /// credit packs are Consumable and can be bought again and again. HolyBall and InfCred are
    /// NonConsumable, the kind that library treats as a one-time purchase that can be restored.
    /// </summary>
    public static Dictionary<string, ProductType> ProductsTypes = new Dictionary<string, ProductType>
    {
        {"CPack1", ProductType.Consumable},
        {"CPack2", ProductType.Consumable},
        {"CPack3", ProductType.Consumable},
        {"CPack4", ProductType.Consumable},
        {"CPack5", ProductType.Consumable},

        {"HolyBall", ProductType.NonConsumable},
        {"InfCred", ProductType.NonConsumable}
    };

    #endregion

    #region AdVariables

    /// <summary>
    /// Members get implicit values 0 to 2 in the order listed, so Admob is both the first member
    /// and the enum's default value.
    /// </summary>
    public enum AdNetworks
    {
        Admob,
        Chartboost,
        UnityAds
    }

    /// <summary>
    /// Starts on Admob. It is a plain static field, so code can switch it at runtime and every
    /// later reader sees the new network.
    /// </summary>
    public static AdNetworks SelectedAdNetwork = AdNetworks.Admob;

    // UnityAds
    public static string RewardedVideoPlacementId = "rewardedVideo";
    public static string GameId = "YOUR_UNITY_ADS_GAME_ID";

    // AdMob
    public static string AdUnitId = "YOUR_ADMOB_AD_UNIT_ID";

    // Video Ad
    public static string LastVideoSeenTimestamp = "LVSeen";
    /// <summary>
    /// Lower and upper bounds for the gap between video ads. Any change should keep 10 below 240.
    /// LastVideoSeenTimestamp, just above, holds a key name, not a time value.
    /// </summary>
    public static int MinTimeBetweenVideos = 10;
    public static int MaxTimeBetweenVideos = 240;

    #endregion

    // Socials

    public static string KickstarterURL = "http://www.studio.example/kickstarter-redirect.html";
    public static string RegisterUrl = "https://www.analytics.example/Account/";
    public static string TrickFacebookPageId = "YOUR_FACEBOOK_PAGE_ID";
    public static string SolbeTeckFacebookPageId = "YOUR_SECOND_FACEBOOK_PAGE_ID";


    #region Managers & Resources

    //Folders
    public static string BoardBaseFolder = "BoardBaseResources";
    public static string LevelResourcesFolder = "LevelResources";
    public static string BoardResourcesFolder = "BoardResources";

    /// <summary>
    /// The scene name is stored as text. If that scene is renamed, this string has to change too,
    /// because nothing links the literal to the asset at compile time.
    /// </summary>
    public static string DefaultScene = "PinballInvadersEmptyZone";

    #endregion

    #region PlayerPrefs

    //Tutorials
    public static string Tutorial1_ControlsComplete = "T1CC";
    /// <summary>
    /// Short key codes for tutorial progress. Each must differ from every other key used in the
    /// same store; two equal strings would read and write the same saved value.
    /// </summary>
    public static string Tutorial2_MissionSelectionComplete = "T2MSC";
    public static string Tutorial3_PowerUpUsage = "T3PUU";
    public static string Tutorial4_MissionExplainComplete = "T4MEC";
    public static string Tutorial5_HealBallUsage = "T5HBU";
    public static string Tutorial6_PowerUpEquip = "T6PUE";

    /// <summary>
    /// The same uniqueness rule covers these later tutorial and story keys, which share the
    /// short-code style of the numbered ones.
    /// </summary>
    public static string Tutorial_FireRobotHostage = "TFRH";
    public static string Tutorial_FireBall = "TFB";
    public static string Tutorial_AlienQueen = "TAQ";
    public static string Tutorial_DeploySaverBall = "TDSB";

    public static string Story_FireRobotThanks = "SFRT";


    //Tutorial levels

    public static int ControlsTutorialLevel = 1;
    /// <summary>
    /// Level numbers that go with the tutorial flags above. The first four run 1, 4, 7, 10, three
    /// apart. FireRobotThanksLevel is 16, one past LevelsPerChapter (15).
    /// </summary>
    public static int PowerUpTutoriallevel = 4;
    public static int MissionExplainTutorialLevel = 7;
    public static int HealBallTutorialLevel = 10;
    public static int FireRobotThanksLevel = 16;


    #endregion

    #region Enemy Config

    //Movement
    public static float DirectionChangeCooldownTime = 2f;

    //Collision

    public static float EnemyMass = 6.5f;

    //Scale
    public static Vector3 EnemyScale = Vector3.one * 1.9f;
    /// <summary>
    /// Uniform scale: Vector3.one * 0.75 gives (0.75, 0.75, 0.75), against EnemyScale's 1.9 on
    /// every axis.
    /// </summary>
    public static Vector3 JellyEnemyScale = Vector3.one * .75f;

    //Force
    public static float EnemyForce = 0f;


    //Punch
    public static Vector3 PunchAmmount = new Vector3(1.01f, 1.01f, 1.01f);

    /// <summary>
    /// GlowScale doubles each axis to (2, 2, 2). PunchAmmount just above grows each axis by one
    /// percent, to 1.01.
    /// </summary>
    public static Vector3 GlowScale = Vector3.one * 2;
    public static float PunchDuration = .5f;

    // Death

    public static float DeathGlowDuration = .8f;
    public static int EnemySplatterAmount = 1;

    public static float DeathAnimationBounceOffset = .5f;

    // Sprite

    public static int EnemySpriteOrder = 40;
    /// <summary>
    /// EnemyEntranceSortOrder (500) is higher than EnemySpriteOrder (40), FlipperSpriteOrder (180)
    /// and BallSpriteOrder (150). Within one sorting layer, a sprite given it draws in front of
    /// sprites using those orders.
    /// </summary>
    public static int EnemyEntranceSortOrder = 500;


    //Physics
    public static float EnemyGravity = 2f;
    public static float EnemyEntranceSpeed = 7f;

    public static float MinimumTimeToMove = 1;

    #endregion

    #region Level Manager Config

    public static int LevelsPerChapter = 15;

    public static float CameraBottomCoordinate = -12.8f;

    #endregion

    #region Base Config

    public static int BaseMaxLife = 5000;

    public static int BallCollisionEffectForce = 50;

    public static int InitialBaseDurability = 2;

    public static int MaxForcesOnGrid = 10;


    #endregion

    #region Performance

    public static int EnemyUpdateFrequency = 2;

    public static int GridUpdateFrequency = 2;

    #endregion

    #region Ball

    public static int FirstShootingLevel = 10;

    /// <summary>
    /// FirstShootingLevel (10) matches HealBallTutorialLevel, and FirstLevelWithStars (6) comes
    /// four levels earlier.
    /// </summary>
    public static int FirstLevelWithStars = 6;

    #endregion

    #region Sprite Manipulation

    public static int FlipperSpriteOrder = 180;

    /// <summary>
    /// At 1000, the highest sort order in this class, above EnemyEntranceSortOrder (500).
    /// </summary>
    public static int CoinTowardsUIOrder = 1000;

    public static int BallSpriteOrder = 150;

    #endregion


    #region Shooting

    //Strength Values

    public static int StarStrength = 1;

    public static int MissileStrength = 1;

    /// <summary>
    /// MissileStrength starts at 1 and this cap is 5. Keep the start value no greater than the cap.
    /// </summary>
    public static int MaxMissileStrength = 5;

    public static int EnemyShotLife = 5;

    /// <summary>
    /// Like most force vectors here, z is 0, so it only pushes in the x–y plane.
    /// </summary>
    public static Vector3 EnemyProjectileForceVector = new Vector3(6f, 6f, 0f);

    public static float ShootingForce = 3f;

    /// <summary>
    /// Negative, unlike the other spawn and shooting forces. The sign reverses the push along
    /// whatever axis it is applied to.
    /// </summary>
    public static float EnergySpawnForce = -75f;

    public static int EnergySpawnBaseQuantity = 3;

    public static int DefaultEnergyGranted = 5;


    #endregion

    #region Experimental

    public static float KillCameraTimeScale = .1f;
    public static float KillCameraDuration = .4f;
    public static float KillCameraEaseOutDuration = .2f;

    #endregion

    #region Durations

    public static float BreakoutBumperMovementPerFrame = .175f;

    public static float EnemyActivationDelay = 1f;

    public static float CameraBlinkDuration = 1f;

    public static float GameOverDuration = 0f;

    public static float MenuEntranceDuration = .4f;

    public static float MenuExitDuration = .2f;

    public static float StarParticleExplosionDuration = .5f;

    public static float MiniFishileExplosionDuration = .7f;

    public static float PlayerProjectilePathDuration = 1f;

    public static float FreezeCountdown = .5f;

    public static float TiltReadyTime = 3f;

    public static float FirstBallSpawnDelay = 5f;

    public static float BallSpawnDelay = 1f;

    public static float TargetLockTime = 1.2f;

    public static float EnergyFreeFallTime = .4f;

    public static float EnergyToUIDelayTime = 1f;

    public static float CoinTowardsUIDuration = 1f;

    /// <summary>
    /// Coin distance bounds: the minimum 2 stays below the maximum 4. MinEnemyVoiceDelay and
    /// MaxEnemyVoiceDelay below follow the same min-below-max rule, at 5 and 20.
    /// </summary>
    public static float MinCoinDistance = 2f;

    public static float MaxCoinDistance = 4f;

    public static float MinEnemyVoiceDelay = 5f;

    public static float MaxEnemyVoiceDelay = 20f;

    public static float LetterDelay = .03f;

    /// <summary>
    /// Twice LetterDelay (0.06 against 0.03), so the pause at a word break is two letter pauses
    /// long.
    /// </summary>
    public static float WordDelay = .06f;

    public static float MapPathDelay = .7f;

    public static float MapPathDuration = 1f;

    public static float ThreadSleepDelta = .25f;


    public static float EnergyFirstTimeDelay = 1f;

    #endregion



    #region PlayerPrefs

    public static int DefaultPowerUpQty = 1;

    public static int MaxCreditQty = 5;

    public static int MinutesBetweenLives = 7;

    /// <summary>
    /// Key strings for saved values. The stored text, spelling included, must stay exactly as it
    /// is, or data saved under the old string is no longer found.
    /// </summary>
    public static string CoinsKey = "CoinAmmount";

    public static string ScoresKey = "Score";

    public static string PowerUpKey = "PowerUp";

    public static string MaxQuantityUpgradeKey = "MQtyUpg";
    public static string MaxDurationUpgradeKey = "MDurUpg";
    public static string MaxHealRepairUpgradeKey = "MRepUpg";

    public static string SlotEquipmentKey = "Slot";
    public static string NumerOfSlotsKey = "NumSlots";

    /// <summary>
    /// Despite the "Is" prefix, these four fields are key strings, not booleans.
    /// </summary>
    public static string IsInfiniteCredits = "InfCredPurch";
    public static string IsBaseLevelTwo = "BLvl2";
    public static string IsBaseLevelThree = "BLvl3";
    public static string IsBaseLevelFour = "BLvl4";

    public static string CreditsKey = "CredQty";

    public static string CreditsTokenKey = "CredTokenQty";

    public static string BaseUpgradeKey = "BUpgLvl";

    public static string CredRefTimestamp = "CredTime";

    public static string IsHolyBallPurchased = "HolyPurch";

    public static string CameraShakeState = "CShake";

    #endregion

    #region PowerUps

    // Max Upgrade levels

    public static int BallMaxQtyUpgradeMaxLevel = 5;
    /// <summary>
    /// Every power-up upgrade caps at level 5. MaxBaseUpgradeLevel (4) matches the three base-level
    /// keys IsBaseLevelTwo to IsBaseLevelFour and the BaseUpgradeLevel2 to BaseUpgradeLevel4
    /// purchase types.
    /// </summary>
    public static int BallDurationUpgradeMaxLevel = 5;
    public static int DefaultUpgradeMaxLevel = 5;
    public static int HealBallUpgradeMaxLevel = 5;

    //Base Upgrade

    public static int MaxBaseUpgradeLevel = 4;

    /// <summary>
    /// Unity's Color * float scales alpha along with r, g and b. Color.blue * 0.6 is (0, 0, 0.6,
    /// 0.6), so this colour is partly transparent.
    /// </summary>
    public static Color IceBlinkColor = Color.blue * .6f;

    /// <summary>
    /// Magenta (1, 0, 1, 1) * 0.8 gives (0.8, 0, 0.8, 0.8). The alpha drops to 0.8 along with the
    /// colour.
    /// </summary>
    public static Color MissileBlinkColor = Color.magenta * .8f;

    public static Color StarBlinkColor = Color.yellow;

    public static Color BaseDamageColor = Color.red;

    /// <summary>
    /// Custom colours use the 0–1 range per channel with alpha 1, so they are fully opaque, unlike
    /// the scaled blink colours above.
    /// </summary>
    public static Color SonicBallBlinkColor = new Color(.30f, .40f, 1f, 1f);

    public static Color FireBallBlinkColor = new Color(.79f, .54f, .20f, 1f);

    public static Color RadarOriginalColor = new Color(.22f, 1f, .49f, 1f);
    public static Color RadarActiveColor = new Color(.74f, 1f, .83f, 1f);

    /// <summary>
    /// Both particle colours set alpha to 0.6, so the particles stay partly see-through whatever
    /// their hue.
    /// </summary>
    public static Color YellowCoinParticles = new Color(1f, .90f, .60f, .6f);

    public static Color RedCoinParticles = new Color(.9f, .1f, .1f, .6f);

    #region

    /// <summary>
    /// MultiBallProbability is 0. The other three are equal at 4, so none of them is favoured over
    /// another. Their sum is 12, not 1 or 100.
    /// </summary>
    public static float MultiBallProbability = 0f;
    public static float FireBallProbability = 4f;
    public static float IceBallProbability = 4f;
    public static float SonicBallProbability = 4f;

    #endregion

    #endregion

    #region Scoring

    public static int ScoreMultiplierLogarithmicBase = 2;

    public static float ScoreMultiplierDuration = 7.5f;

    /// <summary>
    /// BaseEnemyScore (500) equals MissileScore and SwitchGroupScore. StarScore and RampScore are
    /// 1000, and InteractableGroupScore, at 2000, is the largest per-event score in this region.
    /// </summary>
    public static int BaseEnemyScore = 500;

    public static int FreezeEnemyScore = 200;

    public static int SplatterScore = 200;

    public static int InteractiveBlockScore = 200;

    public static int StarScore = 1000;

    public static int MissileScore = 500;

    public static int SpitScore = 100;

    public static int BumperScore = 100;
    public static int InteractableGroupScore = 2000;
    public static int SlingshotScore = 100;
    public static int SwitchScore = 100;
    public static int SwitchGroupScore = 500;

    public static int CoinScore = 100;

    public static int RampScore = 1000;

    public static int BaseCoinValue = 1;

    /// <summary>
    /// A red coin is worth ten base coins (10 against 1).
    /// </summary>
    public static int RedCoinValue = 10;


    #endregion

    #region Table Related

    //Table

    public enum BaseBoardNames
    {
        BoardBase,
        PinballCadetBase
    }

    /// <summary>
    /// Nine members with implicit values 0 to 8. An enum's ToString returns the member name, so
    /// renaming a member changes any text built from it.
    /// </summary>
    public enum LevelBoardNames
    {
        LevelBoard1,
        LevelBoardWithRainbowRoad,
        SpaceCadetBoard,
        LevelBoard1WithMetalRails,
        LevelBoardFishile,
        LevelBoardSymmetricalAsteroid,
        LevelBoard1Symmetrical,
        LevelBoardDoubleArches,
        PinballCadetBoard
    }

    public static float BoardScale = 13.5f;

    public static float MapObjectsScale = .018f;

    //Ball

    public static float MaxBallLauncherForce = 100f;

    /// <summary>
    /// Tilt pushes harder vertically (35) than horizontally (25), with z at 0.
    /// </summary>
    public static Vector3 TiltForce = new Vector3(25f, 35f, 0f);

    public static float BallForceMagnitude = 10f;

    public static float SonicBallForceMagnitude = 1f;

    public static float ProjectileForceMagnitude = 10f;

    public static float BallVelocityAtMaxForce = 30f;

    public static float MinBallForceScale = .35f;

    //Interactive Force

    public static float InteractiveBlockForce = 1f;

    public static float InteractiveRandomRange = 3f;

    public static float InteractiveBlockMaxUpwardsForce = 15f;

    /// <summary>
    /// The sign carries the direction: the upward cap is +15 and the downward cap is -20.
    /// </summary>
    public static float InteractiveBlockMaxDownwardsForce = -20f;

    public static Vector3 InteractiveBlockForceDirectionVector = new Vector3(15f, 30f, 0f);

    public static Vector3 IceBlockForceDirectionVector = new Vector3(1f, 1f, 0f);

    //Grid

    public static float BallGridForce = .3f;

    /// <summary>
    /// Stars push the grid more than three times as hard as balls (1 against 0.3).
    /// </summary>
    public static float StarGridForce = 1f;

    //Scale

    public static Vector3 BallScale = Vector3.one * 1.5f;

    //Physics 
    public static float BallGravity = 1.9f;

    /// <summary>
    /// BallMass (2.2) is below EnemyMass (6.5) and FlipperMass (15).
    /// </summary>
    public static float BallMass = 2.2f;

    public static float BallSpinControl = 2.5f;

    public static float SpeedMagnitudeForTrails = 15f;

    #endregion

    #region Powerup Power

    //Base Power (in seconds)

    public static float BaseFireBallDuration = 15f;

    public static float BaseSonicBallDuration = 15f;

    public static float BaseFreezeDuration = 15f;

    /// <summary>
    /// The saver ball has the longest base duration, 25 against 15 for the others, and the largest
    /// per-level step below, 10 against 5.
    /// </summary>
    public static float BaseSaverBallDuration = 25f;

    //Upgrade per level (in seconds)
    public static float FireBallDurationUpgradePerLevel = 5f;

    public static float SonicBallDurationUpgradePerLevel = 5f;

    public static float FreezeBallDurationUpgradePerLevel = 5f;

    /// <summary>
    /// Over the five upgrade levels allowed above, five 10-second steps come to 50 seconds, and
    /// five 5-second steps to 25.
    /// </summary>
    public static float SaverBallDurationUpgradePerLevel = 10f;

    #endregion

    #region Physics Clamps

    public static float MaxSpeedDelta = 1.2f;

    public static float BallSpeedLimit = 55f;

    /// <summary>
    /// Same value as MaxSpeedDelta (1.2). BallSpeedLimit (55) is well above BallVelocityAtMaxForce
    /// (30).
    /// </summary>
    public static float BallAccelerationLimit = 1.2f;

    public static float BallSpinTextureOffset = .15f;

    /// <summary>
    /// 0.015 seconds per step is about 66.7 steps per second (1 / 0.015).
    /// </summary>
    public static float DeltaTimeTarget = .015f;

    #endregion

    #region Flipper Config

    //Angle

    public static float AngleAtTop = -15f;

    /// <summary>
    /// AngleAtTop (-15) and AngleAtTip (75) are 90 degrees apart.
    /// </summary>
    public static float AngleAtTip = 75f;

    //Force

    public static Vector3 FlipperDefaultForce = new Vector3(1f, 1.4f, 0f);

    /// <summary>
    /// Both nonzero factors are below 1. Scaling FlipperDefaultForce (1, 1.4, 0) by them axis by
    /// axis would give (0.9, 0.98, 0).
    /// </summary>
    public static Vector3 ForceDampeningAtTop = new Vector3(.9f, .7f, 0f);

    public static float FlipperForce = 500f;

    public static float FlipperImpulse = 200f;

    //Max horizontal force

    public static float MaxHorizontalFlipperForceFactor = .4f;

    public static float FlipUpActivationDelay = .05f;

    public static float FlipDownActivationDelay = 0f;

    public static float FlipUpDelay = 0f;

    public static float FlipDownDelay = .1f;

    public static float MaxAllowedBounceVelocityY = 20f;

    /// <summary>
    /// The vertical bounce bound (20) is four times the horizontal one (5).
    /// </summary>
    public static float MaxAllowedBounceVelocityX = 5f;

    public static float FlipperUpBounceMinForce = 7f;

    /// <summary>
    /// Down bounces need a smaller minimum force (5) than up bounces (7). FlipperBounceForceBase
    /// (3.5) is below both.
    /// </summary>
    public static float FlipperDownBounceMinForce = 5f;

    public static float FlipperBounceForceBase = 3.5f;

    /// <summary>
    /// Twenty settings keyed by a 0–1 fraction; each key equals that entry's Percentage. Angle
    /// never falls, running from -20 up to 25. Power has equal x and y: 0 up to 0.14, 0.40 at 0.15,
    /// rising to 1 at 0.48, holding there through 0.75, then falling to 0.64 at 1. The indexer
    /// needs an exact float key: 0.5 is not a key and throws, so code wanting it must choose
    /// between 0.48 and 0.56 itself. A Dictionary also gives no guaranteed order when enumerated.
    /// </summary>
    public static Dictionary<float, FlipperSetting> FlipperSettings = new Dictionary<float, FlipperSetting>
    {
        {
            0f,
            new FlipperSetting
            {
                Angle = -20f,
                Percentage = 0f,
                Power = new Vector2(0, 0)
            }
        },
        {
            .14f,
            new FlipperSetting
            {
                Angle = -20f,
                Percentage = .14f,
                Power = new Vector2(0, 0)
            }
        },
        {
            .15f,
            new FlipperSetting
            {
                Angle = -20f,
                Percentage = 0.15f,
                Power = new Vector2(.40f, .40f)
            }
        },
        {
            .18f,
            new FlipperSetting
            {
                Angle = -20f,
                Percentage = .18f,
                Power = new Vector2(.40f, .40f)
            }
        },
        {
            .21f,
            new FlipperSetting
            {
                Angle = -20f,
                Percentage = .21f,
                Power = new Vector2(.50f, .50f)
            }
        },
        {
            .24f,
            new FlipperSetting
            {
                Angle = -12f,
                Percentage = .24f,
                Power = new Vector2(.60f, .60f)
            }
        },
        {
            .33f,
            new FlipperSetting
            {
                Angle = -10f,
                Percentage = .33f,
                Power = new Vector2(.70f, .70f)
            }
        },
        {
            .40f,
            new FlipperSetting
            {
                Angle = -5f,
                Percentage = .40f,
                Power = new Vector2(.85f, .85f)
            }
        },
        {
            .48f,
            new FlipperSetting
            {
                Angle = 1f,
                Percentage = .48f,
                Power = new Vector2(1f, 1f)
            }
        },
        {
            .56f,
            new FlipperSetting
            {
                Angle = 6f,
                Percentage = .56f,
                Power = new Vector2(1f, 1f)
            }
        },
        {
            .68f,
            new FlipperSetting
            {
                Angle = 10f,
                Percentage = .68f,
                Power = new Vector2(1f, 1f)
            }
        },
        {
            .75f,
            new FlipperSetting
            {
                Angle = 17f,
                Percentage = .75f,
                Power = new Vector2(1f, 1f)
            }
        },
        {
            .82f,
            new FlipperSetting
            {
                Angle = 18f,
                Percentage = .82f,
                Power = new Vector2(.9f, .9f)
            }
        },
        {
            .89f,
            new FlipperSetting
            {
                Angle = 19f,
                Percentage = .89f,
                Power = new Vector2(.8f, .8f)
            }
        },
        {
            .92f,
            new FlipperSetting
            {
                Angle = 20f,
                Percentage = .92f,
                Power = new Vector2(.75f, .75f)
            }
        },
        {
            .94f,
            new FlipperSetting
            {
                Angle = 21f,
                Percentage = .94f,
                Power = new Vector2(.72f, .72f)
            }
        },
        {
            .96f,
            new FlipperSetting
            {
                Angle = 22f,
                Percentage = .96f,
                Power = new Vector2(.7f, .7f)
            }
        },
        {
            .97f,
            new FlipperSetting
            {
                Angle = 23f,
                Percentage = .97f,
                Power = new Vector2(.68f, .68f)
            }
        },
        {
            .98f,
            new FlipperSetting
            {
                Angle = 24f,
                Percentage = .98f,
                Power = new Vector2(.66f, .66f)
            }
        },
        {
            1f,
            new FlipperSetting
            {
                Angle = 25f,
                Percentage = 1f,
                Power = new Vector2(.64f, .64f)
            }
        }
    };


    #region Directional Fix Variables

    /// <summary>
    /// Each value equals 1 minus the key's absolute value: -0.63 gives 0.37 and 0.25 gives 0.75.
    /// The sixteen keys are symmetric around 0, but 0 itself is missing; the nearest keys, ±0.12,
    /// give the largest value, 0.88. As with FlipperSettings, lookup needs an exact key.
    /// </summary>
    public static Dictionary<float, float> RotationOffsets = new Dictionary<float, float>
    {
        {-1, 0},
        {-.87f, .13f},
        {-.75f, .25f},
        {-.63f, .37f},
        {-.5f, .5f},
        {-.37f, .63f},
        {-.25f, .75f},
        {-.12f, .88f},
        {.12f, .88f},
        {.25f, .75f},
        {.37f, .63f},
        {.5f, .5f},
        {.63f, .37f},
        {.75f, .25f},
        {.87f, .13f},
        {1, 0}
    };

    public static float OffsetRollingMagicNumber = .5f;

    public static float SpeedForMaxRollingSound = 6f;

    public static float MinRollingSoundVolume = .3f;

    /// <summary>
    /// The volume range 0.3 to 0.8 lies inside 0 to 1, with the minimum below the maximum.
    /// </summary>
    public static float MaxRollingSoundVolume = .8f;

    #endregion

    #region Flipper Mass

    public static float FlipperMass = 15f;

    #endregion

    #endregion

    #region Table Objects

    //Force

    public static Vector3 SlingshotForceVector = new Vector3(40f, 10f, 0f);

    /// <summary>
    /// Equal x and y, so the base bumper push is diagonal. BumperForceRandomRange (3) sits beside
    /// it.
    /// </summary>
    public static Vector3 BumperForceVector = new Vector3(30f, 30f, 0f);

    public static float BumperForceRandomRange = 3f;

    public static float MiniPlungerForce = 90f;

    //Splat
    public static float MinSplatterScale = .55f;
    /// <summary>
    /// Splatter scale stays between 0.55 and 0.75. Each Min/Max pair below likewise keeps the
    /// minimum at or below the maximum.
    /// </summary>
    public static float MaxSplatterScale = .75f;

    public static float MinSplatterForce = 0f;
    public static float MaxSplatterForce = 30f;

    public static float LaserSplatFadeDuration = 3;
    public static float SplatterStayDuration = 10;
    public static float SplatterFadeIn = .4f;

    public static float MinSplatterRange = .8f;
    public static float MaxSplatterRange = 1.2f;

    public static float MinSplatterAngle = 0f;
    /// <summary>
    /// 0 to 360 covers a full circle if read in degrees.
    /// </summary>
    public static float MaxSplatterAngle = 360f;

    public static float FadeInInitialScale = 0f;

    public static float MinColorIntensity = 1f;

    /// <summary>
    /// Equal to MinColorIntensity, so this range holds the single value 1.
    /// </summary>
    public static float MaxColorIntensity = 1f;

    /// <summary>
    /// An alpha below 1 (0.85), so splatter is never fully opaque at this cap.
    /// </summary>
    public static float MaxAlpha = .85f;

    #endregion

    #region Camera Stuff

    /// <summary>
    /// Shake names are plain strings, so a misspelling in a lookup is not caught at compile time.
    /// All ten values differ from one another.
    /// </summary>
    public static string LargeImpactShake = "LargeImpact";

    public static string SmallImpactShake = "SmallImpact";

    public static string FlipperLeftShake = "FlipperLeft";

    public static string FlipperRightShake = "FlipperRight";

    public static string PlayerProjectileShake = "PlayerProjectile";

    public static string BumperHitShake = "BumperHit";

    public static string UpShake = "UpShake";

    public static string StartBonusLevelShake = "StartBonusLevel";

    public static string KillCamShake = "KillCamShake";

    public static string StoryScareCamShake = "StoryScare";

    #endregion

    #region LevelMaintainer

    // Targets

    public static int InitialNumberOfTargets = 12;

    public static int TargetsPerLevel = 6;

    /// <summary>
    /// From the initial 12, two additions of TargetsPerLevel (12 + 6 + 6) reach this cap of 24.
    /// </summary>
    public static int MaxNumberOfTargets = 24;

    // Positions

    public static int SecondFloorOrthoSize = 26;

    public static int MultiBallOrthoSize = 40;

    /// <summary>
    /// The three orthographic sizes rank BottomFloor (20) below SecondFloor (26) below MultiBall
    /// (40).
    /// </summary>
    public static int BottomFloorOrthoSize = 20;

    public static float EnergyBallCompletionPercentage = .25f;

    #endregion

    #region UI

    /// <summary>
    /// Font sizes rise step by step: 25, 30, 40, 45.
    /// </summary>
    public static int ExtraSmallDialogFontSize = 25;

    public static int SmallDialogFontSize = 30;

    public static int MediumDialogFontSize = 40;

    public static int LargeDialogFontSize = 45;

    #endregion

    #region Blocks

    /// <summary>
    /// Other is value 0, so an unassigned field of this type reads as Other.
    /// </summary>
    public enum InvaderType
    {
        Other,
        Blue,
        DarkBlue,
        LightBlue,
        Pink,
        Green,
        Yellow,
        LightPink,
        Violet
    }

    public enum BlockShardsColor
    {
        Red,
        Yellow,
        Green,
        Blue
    }

    #endregion

    #region Visuals

    public static float MaxDeformationDelta = .4f;

    public static float DeformationDuration = .5f;

    /// <summary>
    /// Allocated with nine null rows. Reading OffsetMatrix[i][j] before InitOffsetMatrix has run
    /// throws NullReferenceException.
    /// </summary>
    public static Vector2[][] OffsetMatrix = new Vector2[9][];

    /// <summary>
    /// Seven entries, indices 0 to 6; index 7 or above throws IndexOutOfRangeException.
    /// </summary>
    public static float[] MaxYBounds = new float[] { -20f, 52f, 100f, 0f, 0f, 0f, 0f };

    #endregion

    #region PopUps
    #region Enums
    /// <summary>
    /// The three members line up by name with the all-time, monthly and weekly leaderboard name
    /// strings further down. Nothing in this class maps one to the other.
    /// </summary>
    public enum LeaderboardType
    {
        Alltime,
        Monthly,
        Weekly
    }
    public enum PopUpType
    {
        StartLevel,
        LevelWon,
        LevelLost,
        OutOfCredits
    }
    public enum BonusLevelType
    {
        CoinShower,
    }
    public enum LevelSceneNames
    {
        Chapter1BaseBoard
    }

    public enum DeathType
    {
        NormalDeath,
        DeathByFire,
        Kamikaze,
        DeathByIce,
        StarParticle,
        EndLevel
    }

    public enum MissionType
    {
        Default,
        CollectAllCoins,
        MakeXPoints,
        KillRemainingEnemies,
        DefeatBoss,
        DefeatPinkEnemies
    }

    /// <summary>
    /// NormalBall is value 0, the default for an unassigned PowerUps field.
    /// </summary>
    public enum PowerUps
    {
        NormalBall,
        FireBall,
        IceBall,
        SonicBall,
        SaverBall,
        ElectricBall,
        HealBall,
        RockBall,
        MetalBall
    }

    public enum PurchaseType
    {
        CreditsPack,
        CoinPack,
        InfiniteCredits,
        PowerUpRefill,
        QuantityUpgrade,
        DurationUpgrade,
        HealBallRepariUpgrade,
        BaseUpgradeLevel2,
        BaseUpgradeLevel3,
        BaseUpgradeLevel4,
        SecondSlot,
        ThirdSlot,
        RefillCredits,
        HolyBall,
        Continue,
        Other
    }

    /// <summary>
    /// Members carry implicit values from 0 (NotFunded) to 14 (VideoFailedToLoad). Inserting a
    /// member in the middle shifts every later value, which matters wherever a value is saved or
    /// compared as a number.
    /// </summary>
    public enum PurchaseResult
    {
        NotFunded,
        Cancelled,
        Success,
        SuccessShow,
        NotEnoughCoins,
        ItemFull,
        MaxLevel,
        RewardDuplicated,
        ExtraBallAwarded,
        Continue,
        CreditsRefillVideo,
        CreditsRefillSocial,
        RestorePurchases,
        VideoSkipped,
        VideoFailedToLoad
    }

    public enum CancelConfirmType
    {
        LoadMenu,
        ReloadScene
    }

    #endregion

    #region Pool

    /// <summary>
    /// Name strings for pooled objects. Each must be spelled exactly as the object is registered,
    /// since the compiler cannot check a string.
    /// </summary>
    public static string MainPoolName = "PoolManager";

    public static string BallExplosionAnimation = "BallExplosion";
    public static string BaseExplosion = "BaseExplosion";
    public static string BasePieces = "BasePieces";
    public static string BaseShortCircuit = "BaseShortCircuit";
    public static string BlockLifeBase = "BlockLife";
    public static string IceBlockPrefab = "BlockLifeIce";
    public static string IceBlockMelt = "IceBlockMelt";
    public static string BurnPrefab = "Burn";
    public static string CoinAppearanceParticles = "CoinAppearSparkles";
    public static string CoinPrefab = "CoinBase";
    public static string EnergyBallPrefab = "EnergyBall";
    public static string RedCoinPrefab = "CoinRed";
    public static string FireBallTransformation = "FireBallTransformation";
    public static string CoinCollectParticles = "GrabCoinSparkles";
    public static string FlyingCoinParticles = "FlyingCoinEffect";
    public static string GrabStarEffect = "GrabStarEffect";
    public static string ImpactSparklesLarge = "ImpactSparklesLarge";
    public static string ImpactSparklesMedium = "ImpactSparklesMedium";
    public static string ImpactSparklesSmall = "ImpactSparklesSmall";
    public static string LaserImpactSparkleGreen = "LaserImpactSparkleGreen";
    public static string LaserImpactSparkleRed = "LaserImpactSparkleRed";
    public static string LaserImpactSparkleYellow = "LaserImpactSparkleYellow";
    public static string LaserImpactSparkleBlue = "LaserImpactSparkleBlue";
    public static string InteractableLightsActivate = "InteractableLightsCollected";
    public static string MultiplierRootPrefab = "MultiplierRoot";
    public static string NormalBallVsEnemy = "NormalBallVsEnemyHit";
    public static string RockHitEffect = "RockHitEffect";
    public static string RockHitSplatter = "RockHitSplatter";
    public static string ScoreRootPrefab = "ScoreRoot";
    public static string SpitExplosionParticles = "SpitExplosionParticles";
    public static string SpitParticles = "SpitParticles";
    public static string SpitShot = "SpitShot";
    public static string SplatterPrefab = "SplatterPrefab";
    public static string StarCollectParticle = "StarCollectParticle";
    public static string StarExplosionParticles = "StarExplosionParticles";
    public static string TargetLockPrefab = "TargetLock";
    public static string BoxPrefab = "BoxRoot";
    public static string WormPrefab = "WormBoss";


    #endregion

    #region Missions

    public static int PointTarget = 500000;

    /// <summary>
    /// Mission key strings; like the saved-value keys, each must stay unique and spelled exactly as
    /// it is.
    /// </summary>
    public static string CollectEnergy = "CEnergy";
    public static string HitTargets = "HTargets";
    public static string ActivateMultiball = "AMulti";
    public static string CollectStars = "CStars";
    public static string GetPoints = "GPoints";
    public static string ActivateLetters = "ALetters";
    public static string DefeatWorm = "DWorm";
    public static string ClearTheater = "CTheater";
    public static string SecretMission = "SMission";

    public static string TotalStars = "TStars";

    public static string TotalTargets = "TTargets";

    public static string TotalPoints = "TPoints";

    public static string TotalSeats = "TSeats";

    public static string TotalBoxes = "TBoxes";

    public static string TotalEnergy = "TEnergy";

    #endregion

    // Leaderboard Constants

    public static string MaxScore = "MaxScore";
    public static string MaxScoreWithoutContinues = "MaxScoreNoCont";
    /// <summary>
    /// A separate key from MaxScoreWithoutContinues, keeping the same short-code style.
    /// </summary>
    public static string MaxScoreWithoutContinuesIsDirty = "MSCoreNoContDirty";

    public static string ApiEndpoint = @"https://gameservices.example/Leaderboards/";
    public static string ApiLoginMethod = "Login";
    public static string ApiRetrieveScoresMethod = "RetrieveScores";
    public static string ApiPostScoreMethod = "PostScore";
    public static string ApiGetRankMethod = "GetRank";
    /// <summary>
    /// The three period leaderboard names share one prefix. PostScoreLeaderboardName below is that
    /// prefix without the "_all", "_month" or "_week" suffix.
    /// </summary>
    public static string AllTimeLeaderboardName = "pbc_generalHSKSNOContinues_all";
    public static string MonthlyLeaderboardName = "pbc_generalHSKSNOContinues_month";
    public static string WeeklyLeaderboardName = "pbc_generalHSKSNOContinues_week";
    /// <summary>
    /// Key strings for the player's name, id, token and pending scores, each distinct from the
    /// others.
    /// </summary>
    public static string PlayerNameKey = "PName";
    public static string PlayerIdKey = "PId";
    public static string PlayerTokenKey = "PToken";
    public static string PendingScoreKey = "SScores";
    public static string PostScoreLeaderboardName = "pbc_generalHSKSNOContinues";

    #endregion

    #region Enums

    /// <summary>
    /// Members take values 0 to 2, so Menu is the default.
    /// </summary>
    public enum STATE
    {
        Menu,
        Game,
        GameOver
    }

    /// <summary>
    /// NotLoaded is value 0, so a new field of this type starts as NotLoaded.
    /// </summary>
    public enum ServiceStatus
    {
        NotLoaded,
        Loading,
        Ready,
        Error
    }

    /// <summary>
    /// Explicit values make a cast to int give a sign: (int)Left * 3 is -3.
    /// default(HorizontalDirection) is 0, which matches neither member.
    /// </summary>
    public enum HorizontalDirection
    {
        Left = -1,
        Right = 1
    }

    /// <summary>
    /// Up is -1 and Down is 1, so the cast gives -1 for Up. As with HorizontalDirection, the
    /// default value 0 matches neither member.
    /// </summary>
    public enum VerticalDirection
    {
        Up = -1,
        Down = 1
    }


    public enum EnemyCategory
    {
        BasicInvader,
        Asteroid
    }

    public enum VictoryType
    {
        KillAll,
        KillAmmount,
        BonusTime,
        Missions
    }

    /// <summary>
    /// Index of each store item's icon in StoreIcons.StoreIconsSprites, in the order the items
    /// first appear in ShopConfig. The second and third slots share SecondTripleSlot.
    /// </summary>
    public enum StoreIdsIndex
    {
        CreditPack1,
        CreditPack2,
        CreditPack3,
        CreditPack4,
        CreditPack5,
        InfiniteCredits,
        HolyBall,
        SaverBall,
        FireBall,
        IceBall,
        HealBall,
        CreditsRefill,
        SecondTripleSlot,
        BaseLevelTwo,
        BaseLevelThree,
        BaseLevelFour,
        Continue
    }

    /// <summary>
    /// The board's colour stages, also the first four entries of the mission icons.
    /// </summary>
    public enum BoardLevels
    {
        Green,
        Yellow,
        Red,
        Blue
    }

    /// <summary>
    /// None is value 0, so the colour members start at 1 (Red) and end at 4 (Blue), unlike
    /// BoardLevels, where Green is 0.
    /// </summary>
    public enum StoreFramesIndexColors
    {
        None,
        Red,
        Yellow,
        Green,
        Blue
    }

    public enum EnemyProjectileType
    {
        Laser,
        Bomb
    }

    #endregion

    #region Apkpure constants
    /// <summary>
    /// Plain platform string, "android".
    /// </summary>
    public static string APIPlatform = "android";
    #endregion

    /// <summary>
    /// Replaces all nine rows of OffsetMatrix with new nine-element arrays, so every
    /// OffsetMatrix[i][j] for i and j in 0 to 8 is defined afterwards. Run it before any row is
    /// read. Calling it again builds fresh arrays; code holding a reference to an old row keeps the
    /// old array.
    /// </summary>
    public static void InitOffsetMatrix()
    {
        // Row 0. Most entries are (0, 0). The entry at index 2, (0.02968591, -0.005937159), also
        // appears at index 2 of rows 1, 3, 7 and 8.
        OffsetMatrix[0] = new Vector2[]
        {
            new Vector2(0.2105694f, -0.1323581f),
            new Vector2(0f, 0f),
            new Vector2(0.02968591f, -0.005937159f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(-0.03910547f, 0.009024382f),
            new Vector2(0f, 0f),
            new Vector2(0.03609768f, -0.03308946f),
            new Vector2(0f, 0f)
        };

        OffsetMatrix[1] = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(0.1504067f, 0.2857729f),
            new Vector2(0.02968591f, -0.005937159f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0.08121949f, 0.1473987f),
            new Vector2(0.1263417f, 0.07821155f)
        };

        OffsetMatrix[2] = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(-0.1588376f, -0.153221f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(-0.008836746f, -0.002945662f),
            new Vector2(-0.03240252f, -0.005891383f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f)
        };

        OffsetMatrix[3] = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0.02968591f, -0.005937159f),
            new Vector2(-0.09024382f, 0.288781f),
            new Vector2(-0.006015956f, -0.009024411f),
            new Vector2(0f, 0f),
            new Vector2(-0.1263417f, 0.1594312f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0.01504067f)
        };

        // Every entry in row 4 is (0, 0).
        OffsetMatrix[4] = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f)
        };

        // Unlike the other rows, row 5 uses values rounded to tenths.
        OffsetMatrix[5] = new Vector2[]
        {
            new Vector2(-0.1f, -0.25f),
            new Vector2(0f, 0f),
            new Vector2(0.1f, -0.25f),
            new Vector2(0f, 0f),
            new Vector2(0f, -0.1f),
            new Vector2(0f, -0.4f),
            new Vector2(0.1f, -0.1f),
            new Vector2(-0.1f, -0.1f),
            new Vector2(0f, 0f)
        };

        OffsetMatrix[6] = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(-0.1838918f, 0.09333134f),
            new Vector2(-0.06918728f, -0.0270732f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(-0.2556916f, 0.07821137f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f)
        };

        OffsetMatrix[7] = new Vector2[]
        {
            new Vector2(0.1624392f, 0.05414641f),
            new Vector2(0.08723608f, -0.04813018f),
            new Vector2(0.02968591f, -0.005937159f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0.2617076f, 0.09626031f),
            new Vector2(0f, 0f)
        };

        // Row 8, the last index the nine-row array allows.
        OffsetMatrix[8] = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(-0.1534147f, 0.2286184f),
            new Vector2(0.02968591f, -0.005937159f),
            new Vector2(0.09626073f, 0.243659f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0f),
            new Vector2(-0.006015986f, 0.3278868f)
        };
    }
}
