//    Global String Declarations
//    This class stores all the string declared within the game.
//    Instead of having the strings hard-coded throughout the multiple
//    scripts, they are stored here.
//
//    This allows them to be modified and changed quickly in order
//    to help with translations and text edits.
public class GlobalStrings
{
    #region Custom Declarations
    #region LEVEL TITLES
    /// <summary>
    /// Every field in this class is a public static string or array without readonly, so any code
    /// can reassign it at runtime and every later reader sees the new value for the rest of the
    /// process. LevelPrefix holds only the word, with no trailing space or number.
    /// </summary>
    public static string LevelPrefix = "MISSION";

    #endregion

    #region Mission Objective Strings
    //Mission Strings
    public static string StarCollectedCompleteText = "COLLECT ALL THE STARS: COMPLETE";
    /// <summary>
    /// These completion lines are fixed text with no placeholder, so they can be shown without
    /// formatting; each is its own field, so editing one leaves the others untouched.
    /// </summary>
    public static string TargetsHitCompleteText = "HIT ALL THE TARGETS: COMPLETE";
    public static string WormBossDefeatedText = "DEFEAT THE WORM: COMPLETE";
    public static string CollectEnergyText = "COLLECT ENERGY: COMPLETE";
    public static string ActivateMultiBallText = "ACTIVATE MULTIBALL: COMPLETE";
    public static string MultiballGateOpen = "MULTIBALL GATE READY!";
    public static string ActivateLettersText = "ACTIVATE LETTERS: COMPLETE";
    public static string TheaterCompleteText = "CLEAR THE THEATER: COMPLETE";
    /// <summary>
    /// The {0} slot is a composite-format placeholder: string.Format(HitTargetsBaseText, 5) gives
    /// "HIT 5 PRACTICE TARGETS". Formatting it with no argument throws FormatException, and any
    /// literal brace added to the text would have to be doubled.
    /// </summary>
    public static string HitTargetsBaseText = "HIT {0} PRACTICE TARGETS";
    /// <summary>
    /// DefeatWormText and WormBossDefeatedText are separate fields, so the objective wording and
    /// its completion wording drift apart if only one is edited.
    /// </summary>
    public static string DefeatWormText = "DEFEAT THE WORM";
    /// <summary>
    /// The figure "500.000" is literal text using a dot as thousands separator; it is not filled
    /// from any score value, so changing a score target does not change this message.
    /// </summary>
    public static string GetPointsCompleteText = "GET 500.000 POINTS: COMPLETE";

    //Ingame Menu text
    public static string BackToMenuText = "QUIT MISSION?";
    /// <summary>
    /// Both confirmation prompts are plain questions with no placeholder.
    /// </summary>
    public static string RestartMissionText = "RESTART MISSION?";
    #endregion

    #region Framework_Strings
    //Framework strings
    public static string CurrentObjectiveText = "CURRENT OBJECTIVE: ";
    /// <summary>
    /// These prefixes end with a colon and a space, so appending an objective directly works:
    /// ObjectiveCompleteText + "DEFEAT THE WORM" gives "OBJECTIVE COMPLETE: DEFEAT THE WORM".
    /// </summary>
    public static string ObjectiveCompleteText = "OBJECTIVE COMPLETE: ";
    public static string NextObjectiveText = "NEXT OBJECTIVE: ";
    public static string MissionCompleteText = "MISSION COMPLETE!!!";
    /// <summary>
    /// Two placeholders: string.Format(BallCountText, 2, 3) yields "BALL 2 of 3", the first
    /// argument filling {0} and the second {1}; supplying fewer than two arguments throws
    /// FormatException.
    /// </summary>
    public static string BallCountText = "BALL {0} of {1}";
    public static string GenericGoalText = "Defeat all the Invaders";
    public static string CoinInserteText = "Credit Inserted";
    #endregion

    #region Tutorial_Strings
    //Tutorial Button Text strings
    public static string YesButtonText = "yeah!";
    /// <summary>
    /// Button labels keep their own casing and punctuation, such as the all-lowercase YesButtonText
    /// and the trailing ellipsis here, and reach the screen exactly as written.
    /// </summary>
    public static string NoButtonText = "naaah...";
    public static string OfCourseButtonText = "Of course!";
    public static string ForSureButtonText = "For sure...";
    public static string DontTouchText = "DON'T TOUCH IT!!!";
    public static string TapToStartMission = "TAP here to start the MISSION.";
    public static string TapToDeploySaverBall = "Go ahead, PRESS this button to deploy a SAVER BALL!";
    /// <summary>
    /// The leading space lets this be appended straight after an objective: "SCORE 70000 POINTS" +
    /// OptionalObjectiveText gives "SCORE 70000 POINTS (optional)".
    /// </summary>
    public static string OptionalObjectiveText = " (optional)";

    public static string NoVideoAvailable = "No videos available";
    /// <summary>
    /// VideoAvailable and WatchToPlay hold identical text but are separate fields, so editing one
    /// does not change the other.
    /// </summary>
    public static string VideoAvailable = "Watch a video";
    #endregion

    #region Credit Menu Strings
    public static string FreeGame = "Free Game!";
    public static string WatchToPlay = "Watch a video";
    public static string ExtraBall = "Extra ball";
    public static string AlreadyWatched = "Already Watched";
    /// <summary>
    /// SingleCreditCost and MultipleCreditCost differ only in "Credit" versus "Credits"; each has
    /// one {0} slot, so string.Format(SingleCreditCost, 1) gives "3 Extra balls! (1 Credit)". The
    /// "3" is literal text, not a placeholder.
    /// </summary>
    public static string SingleCreditCost = "3 Extra balls! ({0} Credit)";
    public static string MultipleCreditCost = "3 Extra balls! ({0} Credits)";
    #endregion

    #region Login Strings
    /// <summary>
    /// Login and purchase-state labels are plain uppercase text with no placeholders.
    /// </summary>
    public static string EmailOrPassIncorrect = "EMAIL OR PASSWORD INCORRECT";
    public static string LogInError = "LOG IN FAILED";
    public static string PurchaseLocked = "LOCKED";
    public static string PurchasePurchased = "PURCHASED";
    #endregion

    #region Tutorial Strings
    /// <summary>
    /// Tutorial arrays hold ordered dialogue, element 0 first. Level1Tutorial has 14 entries,
    /// indices 0 to 13; inserting or removing a line shifts every later index, which matters to any
    /// code that addresses lines by position.
    /// </summary>
    public static string[] Level1Tutorial = new string[] { "Beep... Boop... you must be the new recruit. I was expecting you!",
                                                    "The ship has been abandoned since the incident. Now we can finally...",
                                                    "..... ..... .....!?",
                                                    "BEEEEP... BOOOOP... OH NO! WE ARE UNDER ATACK!",
                                                    "WE... ARE... ALL... GOING TO DIE!",
                                                    "Ehrm... sorry about that.",
                                                    "We need to protect the ship. I think it's time to show us what you've got!",
                                                    "But before that, do you need me to explain the Spaceship's controls?",
                                                    "Ok, here we go!",
                                                    "Tap on the left side of the screen to move the left flipper...",
                                                    "...and on the right side to move the right flipper.",
                                                    "Piece of cake!",
                                                    "Tap anywhere on the top of the screen if you need to PAUSE the action.",
                                                    "And that's all there is to it. Have fun defeating the Invaders!"};

    /// <summary>
    /// Nine entries, indices 0 to 8. Like every array here it is a mutable object: replacing an
    /// element changes it for every holder of the reference, while reassigning the field leaves
    /// references already taken pointing at the old array.
    /// </summary>
    public static string[] ControlsTutorial = new string[] { "TAP on the left side of the screen to move the LEFT FLIPPER...",
                                                     "...and on the right side to move the RIGHT FLIPPER.",
                                                     "Piece of cake!",
                                                     "TAP anywhere on the top of the screen if you need to PAUSE.",
                                                     "And TAP on the Play button to RESUME.",
                                                     "Nice! Now let me explain how to LAUNCH a BALL.",
                                                     "TOUCH and HOLD to CHARGE.",
                                                     "RELEASE to LAUNCH.",
                                                     "That's all for now. Have fun defeating the Invaders!"};

    /// <summary>
    /// Five entries, indices 0 to 4.
    /// </summary>
    public static string[] MissionSelectTutorial = new string[] { "Great. BEEPING. Work. I'm impressed!",
                                                         "You must be the new recruit, I was expecting you.",
                                                         "My name is ASH and I've been running this ship since the incident...",
                                                         "Now that you are here we can finally work on the MISSIONS HQ has assigned to us.",
                                                         "To take on a new MISSION, TAP on this icon."};

    /// <summary>
    /// The trailing comma after the last element is allowed in C# array initializers and adds no
    /// empty entry, so the array holds seven lines, indices 0 to 6. The "30 seconds" is literal
    /// text, not tied to any duration value.
    /// </summary>
    public static string[] PowerUpUsageTutorial = new string[]   {"Hello your royal beepiness. I would like to show you something.",
                                                        "Do you see this BUTTON?",
                                                        "Great! If you PRESS it, I will LAUNCH a SAVER BALL.",
                                                        "A SAVER BALL will prevent your other balls from falling between the FLIPPERS.",
                                                        "Don't worry if you run out, we can always BUY more from HQ.",
                                                        "The basic version lasts for 30 seconds, but you can always UPGRADE them in the SHOP.",
                                                        "That's all, beep...boop...",};

    /// <summary>
    /// Six entries, indices 0 to 5.
    /// </summary>
    public static string[] HealBallUsageTutorial = new string[]{   "GROSS! Is that ALIEN SPIT?",
                                                         "Be careful. If our BASE is HIT, it'll get DAMAGED.",
                                                         "Oh no, this PIECE over here has been DAMAGED!",
                                                         "That's not good, BALLS could FALL through the cracks.", 
                                                         "TAP here to launch a HEAL BALL and partially REPAIR any DAMAGED pieces.",
                                                         "Mmmmh, I wonder what happened to that other shipment... I gotta go call HQ."
                                                    };

    /// <summary>
    /// Seven entries, indices 0 to 6.
    /// </summary>
    public static string[] PowerUpEquipTutorial = new string[]{   "You have two POWER UPS now!",
                                                         "Let me to show you how to EQUIP one or the other.",
                                                         "TAP here to open the POWER UP selection screen.",
                                                         "And TAP on the EQUIP button to select the SAVER BALL.",
                                                         "Easy, right? That way you can choose which POWER UPS you bring into a MISSION.",
                                                         "I highly recommend we purchase a new POWER UP SLOT in the SHOP.",
                                                         "With a SECOND SLOT we'll be able to use TWO POWER UPS at the same time."
                                                    };

    /// <summary>
    /// Four entries; the trailing comma after the last line adds no element.
    /// </summary>
    public static string[] FireRobotThanks = new string[]{"Thanks for the help back there!",
                                                          "I would have defeated that guy in no time anyway...",
                                                          "I wonder what they were doing in the FRIENDLY SKIES. They never venture this far.",
                                                          "What do you say we follow them?",
                                                    };

    /// <summary>
    /// Four entries. The "70000" in index 2 is literal text and is not read from any level's score
    /// target, so it stays the same if a ScoreTarget changes.
    /// </summary>
    public static string[] ExplainObjectivesTutorial = new string[] {   "Looks like you're getting the hang of it! It's time I tell you about MISSION OBJECTIVES.",
                                                                            "See this over here? That's the CURRENT OBJECTIVE.",
                                                                            "This time it's pretty simple: SCORE 70000 POINTS in order to complete the MISSION.",
                                                                            "Pay attention, some MISSIONS have multiple OBJECTIVES. That's all, ASH-BOT out."
                                                                        };

    /// <summary>
    /// Eight entries; index 5 also contains a literal "70000" that no configuration value updates.
    /// </summary>
    public static string[] MissionExplainTutorial = new string[] {
                                                        "Looks like you are getting the hang of it!",
                                                        "I think you are ready to learn about MISSION OBJECTIVES.",
                                                        "See this over here?",
                                                        "Some MISSIONS require us to complete different OBJECTIVES.",
                                                        "You can check those OBJECTIVES before the MISSION and prepare accordingly.",
                                                        "Who knows beep boop, apparently this one's pretty simple: Score 70000 points...",
                                                        "...I wonder who came up with that? HQ is not even trying.",
                                                        "Well, I'll leave you to it. Great job so far, everyone is really happy to have you."
                                                    };

    /// <summary>
    /// Five entries, indices 0 to 4.
    /// </summary>
    public static string[] FireRobotHostageTutorial = new string[]{   "LET ME OUT! YOU... YOU... ALIEN SPIT!",
                                                         "HEY YOU! OVER HERE! HELP!",
                                                         "OH NO! HE'S BEEN CAPTURED!",
                                                         "I know this guy, we have to help him Captain, please!",
                                                         "That enemy looks tough. I wonder what will happen if you hit it's TAIL."
                                                    };

    /// <summary>
    /// Six entries; the first two lines split one exclamation across indices 0 and 1, so they must
    /// stay adjacent and in order.
    /// </summary>
    public static string[] FireBallTutorial = new string[]{   "HOOOLD...",
                                                         "...IT!",
                                                         "WHOA WHOA WHOA, not so fast, it's my turn to show you what I can do.",
                                                         "I'll cut through the enemy lines like fire through butter.",
                                                         "...I don't think that's how it goes...",
                                                         "Anyway, who cares, HERE WE GO!"
                                                    };
    /// <summary>
    /// Six entries; the trailing comma adds no element, and the last line is index 5.
    /// </summary>
    public static string[] AlienQueenStoryScene = new string[]{"Hey boss, what's that?",
                                                          "Is that... is that..?",
                                                          "THAT'S AN ALIEN QUEEN!",
                                                          "Oh no, I heard about them, but never seen one so close.",
                                                          "They are supposed to be ruthless.",
                                                          "COMING SOON!!!",
                                                    };
    #endregion
    #endregion

    /// <summary>
    /// Six descriptions, indices 0 to 5. Only index 2 has a placeholder:
    /// string.Format(MissionDescription[2], 40000) gives "Score 40000 points". Formatting the other
    /// entries with an argument returns them unchanged, since string.Format ignores unused
    /// arguments.
    /// </summary>
    public static string[] MissionDescription = new string[]
    {
        "Defeat all the enemies",
        "Collect all the coins",
        "Score {0} points",
        "Defeat the remaining enemies",
        "Defeat the Boss",
        "Defeat All the Pink Enemies"
    };
    
    /// <summary>
    /// Independent of MissionCompleteText above, which ends in exclamation marks; editing one title
    /// leaves the other as it was.
    /// </summary>
    public static string MissionCompletePanelTitle = "MISSION COMPLETE";
    public static string MissionFailedPanelTitle = "GAME OVER";

    #region Item Store Titles and Descriptions
    //Titles for items in Store
    public static string CreditPackTitle1 = "CREDIT PACK";
    /// <summary>
    /// The credit pack series is numbered 1 to 5 only in the field names; the strings themselves
    /// carry no number.
    /// </summary>
    public static string CreditPackTitle2 = "CREDIT PILE";
    public static string CreditPackTitle3 = "CREDIT BAG";
    public static string CreditPackTitle4 = "CREDIT BOX";
    public static string CreditPackTitle5 = "CREDIT CHEST";
    public static string InfiniteCreditsTitle = "INFINITE CREDITS";
    public static string SaverBallTitle = "SAVER BALL";
    public static string FireBallTitle = "FIRE BALL";
    public static string IceBallTitle = "ICE BALL";
    public static string HealBallTitle = "HEAL BALL";
    public static string RefCredTitle = "REFILL CREDITS";
    public static string ExtraSlotTitle = "EXTRA SLOT";
    public static string ThirdSlotTitle = "THIRD SLOT";
    /// <summary>
    /// The three base level titles hold their level number as literal text.
    /// </summary>
    public static string BaseLevelTwoTitle = "BASE LEVEL 2";
    public static string BaseLevelThreeTitle = "BASE LEVEL 3";
    public static string BaseLevelFourTitle = "BASE LEVEL 4";

    //Titles for items in Upgrade Tab
    public static string SaverBallQuantityUpgradeTitle = "SAVER BALL QUANTITY";
    /// <summary>
    /// Upgrade titles pair with the descriptions below by shared name stem, such as
    /// FireBallQuantityUpgradeTitle with FireBallQuantityUpgradeDescription; nothing in the class
    /// links them except naming.
    /// </summary>
    public static string FireBallQuantityUpgradeTitle = "FIRE BALL QUANTITY";
    public static string IceBallQuantityUpgradeTitle = "ICE BALL QUANTITY";
    public static string HealBallQuantityUpgradeTitle = "HEAL BALL QUANTITY";
    public static string SaverBallDurationUpgradeTitle = "SAVER BALL DURATION";
    public static string FireBallDurationUpgradeTitle = "FIRE BALL DURATION";
    public static string IceBallDurationUpgradeTitle = "ICE BALL DURATION";
    public static string HealBallRepairLevelUpgradeTitle = "HEAL BALL REPAIR LEVEL";

    //GP titles for IAPS
    public static string HolyBallTitle = "Holy Ball";
    /// <summary>
    /// Same naming pattern: HolyBallTitle pairs with HolyBallDescription and ContinueTitle with
    /// ContinueDescription.
    /// </summary>
    public static string ContinueTitle = "Extra Credit";

    //Descriptions for items in Upgrade Tab
    public static string SaverBallQuantityUpgradeDescription = "Increase Saver Ball Quantity by 1 per level";
    public static string FireBallQuantityUpgradeDescription = "Increase Fire Ball Quantity by 1 per level";
    public static string IceBallQuantityUpgradeDescription = "Increase Ice Ball Quantity by 1 per level";
    public static string HealBallQuantityUpgradeDescription = "Increase Heal Ball Quantity by 1 per level";
    /// <summary>
    /// The per-level amounts (10 seconds here, 5 for fire and ice) are literal text; nothing in
    /// this class ties them to any numeric setting.
    /// </summary>
    public static string SaverBallDurationUpgradeDescription = "Increase Saver Ball Duration by 10 seconds per level";
    public static string FireBallDurationUpgradeDescription = "Increase Fire Ball Duration by 5 seconds per level";
    public static string IceBallDurationUpgradeDescription = "Increase Ice Ball Duration by 5 seconds per level";
    public static string HealBallRepairLevelUpgradeDescription = "Increase Heal Ball Restoration power by 1 per level";

    //Desciptions for GP IAPS
    public static string HolyBallDescription = "One-time opportunity!";
    /// <summary>
    /// "three" here and the "3" in the credit cost strings agree only as written text.
    /// </summary>
    public static string ContinueDescription = "Get three extra balls";
    #endregion

    #region Purchase Success and Fail GameNotificationPanel Strings
    //Purchase Success and Fail GameNotificationPanel Strings
    public static string PurchaseSuccessTitle = "Thanks for your purchase!";
    /// <summary>
    /// Notification text comes in Title and Description pairs with matching name stems.
    /// </summary>
    public static string PurchaseSuccessDescription = "The new items have been added to your inventory.";
    public static string PurchaseFullTitle = "Item is Full!";
    public static string PurchaseFullDescription = "This Item is at full capacity. Have you tried Upgrading?";
    public static string PurchaseUpgradeMaxTitle = "Hurray!";
    public static string PurchaseUpgradeMaxDescription = "You've reached MAX level for this upgrade.";
    public static string PurchaseNotEnoughCoinsTitle = "Not enough coins!";
    public static string PurchaseNotEnoughCoinsDescription = "Oh no, looks like you are out of Coins. Tip: You can purchase Coin Packs in the Shop Tab.";
    public static string PurchaseNotFundedTitle = "Oh No!";
    public static string PurchaseNotFundedDescription = "Something went wrong.";
    /// <summary>
    /// Several titles share identical text ("Congrats!" three times, "Oh No!" three times) yet are
    /// separate fields, so each notification's title can be reworded alone.
    /// </summary>
    public static string RewardDuplicatedTitle = "Congrats!";
    public static string RewardDuplicatedDescription = "You have duplicated your coin reward for this level";
    public static string ExtraBallAwardedTitle = "Congrats!";
    public static string ExtraBallAwardedDescription = "You have been awarded an extra ball, use it wisely";
    public static string PurchaseContinueTitle = "Congrats!";
    public static string PurchaseContinueDescription = "You now have three extra balls, use them wisely";
    public static string CreditsRefillTitle = "Woohoo!";
    public static string CreditsRefillDescription = "Enjoy your free game!";
    public static string AdSkippedTitle = "Oh No!";
    public static string AdSkippedDescription = "The Ad has been Skipped! Try watching another one to get your reward";
    public static string AdFailedToLoadTitle = "Oh No!";
    /// <summary>
    /// Neither this nor AdSkippedDescription has a placeholder, so both are shown as written.
    /// </summary>
    public static string AdFailedToLoadDescription = "The Ad has failed to Load, enjoy a free game on us!";
    #endregion
}
