/*
 * Tracks the base's remaining life, turns it into a colour stage numbered 0 to 3, and repaints the
 * board for that stage; it also drives the flippers and the second floor. UpdateLife changes life
 * and calls SetBaseSprites, which picks a stage from life thresholds and hands it to SetFlippers
 * and SetAll, while SetBaseState sets a stage directly. SetAll starts with SetGridColor, the one
 * place that stores _baseState, which the getters, TurnUpGridLight and the sparkle and box lookups
 * then read. Awake recreates the object lists empty, so their entries must be added after Awake
 * runs. FadeOutSecondFloor and FadeInSecondFloor share one coroutine handle, so starting either
 * cancels the other's pending work.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;

public class BoardStateManager : TrickBehaviour2D
{
    /// <summary>
    /// Set in each Awake, so it points to the last instance to wake and is null before any has.
    /// </summary>
    public static BoardStateManager Instance;

    /// <summary>
    /// The board's colour stages by name, in the order of the stage numbers 0 to 3.
    /// </summary>
    public enum BoardBaseState
    {
        GreenState,
        YellowState,
        RedState,
        BlueState
    }

    [HideInInspector] public int MaxLife;
    /// <summary>
    /// Only increased here, in ApplyForceToGrid; once it reaches
    /// GlobalDeclarations.MaxForcesOnGrid, that method adds no force until other code lowers it.
    /// </summary>
    [HideInInspector] public int CurrentForcesOnGrid;

    [Header("Set Flippers Here:")]
    [Tooltip("Left Flipper Controller")]
    public Flipper2d FlipperLeft;
    [Tooltip("Right Flipper Controller")]
    public Flipper2d FlipperRight;

    [Space(25)]
    [Tooltip("Flipper Extra Controllers, this one gets assigned Programmatically")]
    [HideInInspector] public List<Flipper2d> Extraflippers;
    [Tooltip("Mini Plunger Controllers, assign programmatically")]
    [HideInInspector] public List<MiniPlunger> MiniPlungers;

    [Header("Set Grid Here:")]
    public GridAppearance Grid;

    [Header("Set Base State Colors Here:")]
    public Color[] BaseStateColors;
    /// <summary>
    /// This and the other stage-indexed arrays (NeonSprites, LaneLightSprites, SlingshotLights,
    /// TargetAnimators, BoxSprites) are read by stage number, so each needs entries up to stage 3,
    /// which SetBaseState can reach.
    /// </summary>
    public Color[] BallLightColors;
    public Color[] InteractableGridColors;

    [Header("Set Shared Grid Materials Here:")]
    public Material InteractableGrid;
    public Material GridLight;

    [Header("Set Shared Second Floor Material Here:")]
    public Material[] SecondFloorMaterials;
    /// <summary>
    /// FadeInSecondFloor turns these on except for collected stars, and DisableSecondFloorObjects
    /// turns them all off.
    /// </summary>
    public List<GameObject> SecondFloorObjects;
    public GameObject SecondFloorRoot;

    [Header("Set all objects that need to be updated here:")]
    public List<GameObject> ColorChangingLights;
    public List<GameObject> LaneLights;
    public List<ShootingTarget> ColorChangingTargets;
    public List<LaneCover> LaneCovers;
    public List<BreakoutBumper> BreakoutBumpers;
    public List<GameObject> Sirens;

    [Header("Ball Trail Sprites")]
    public Sprite[] TrailParticles;
    public Sprite[] SmoothTrailSprites;
    public Color[] GlowColor;
    public Color[] TrailColor;

    [Header("Slingshot stuff:")]
    public SpriteRenderer[] Slingshots;
    public Sprite[] SlingshotLights;

    [Header("Flipper sprites:")]
    public Sprite YellowActive;
    public Sprite YellowInactive;
    public Sprite RedActive;
    public Sprite RedInactive;
    public Sprite BlueActive;
    public Sprite BlueInactive;

    [Header("Trigger sprites:")]
    public Sprite MiniPlungerActive;
    public Sprite MiniPlungerInactive;
    public Sprite CircularMiniPlungerActive;
    public Sprite CircularMiniPlungerInactive;

    [Header("Seat sprites:")]
    public Sprite BrokenSeatSprite;
    public Sprite RedSeatSprite;
    public Sprite GoldenSeatSprite;

    [Header("Lane lights sprites:")]
    public Sprite[] LaneLightSprites;

    [Header("Box sprites:")]
    public Sprite[] BoxSprites;

    [Header("Balloon Letter backgrounds:")]
    public Sprite BalloonActivatedBG;
    public Sprite BalloonDeactivatedBG;

    [Header("Neon Path sprites & others:")]
    public List<LineRenderer> NeonPath;
    public Sprite[] NeonSprites;

    [Header("Multiplier sprites & colors:")]
    public Sprite[] GreenMultiplierGlows;
    public Sprite[] RedMultiplierGlows;
    public Sprite[] YellowMultiplierGlows;
    public Sprite[] BlueMultiplierGlows;
    public Color[] MultiplierColors;

    [Header("Target Animators:")]
    public RuntimeAnimatorController[] TargetAnimators;

    [Header("Star Prefab:")]
    public GameObject StarPrefab;

    //Private variables:
    private int _currentLife;
    private bool _gameWon;
    /// <summary>
    /// Last stage passed to SetGridColor.
    /// </summary>
    private int _baseState;
    private VectorGrid _vectorGrid;
    /// <summary>
    /// The left flipper's sprites at Awake, used as the green-stage sprites for every flipper.
    /// </summary>
    private Sprite _initialFlipperActive;
    private Sprite _initialFlipperInactive;
    /// <summary>
    /// Life lost per stage step; SetBaseSprites compares life against multiples of it.
    /// </summary>
    private int _initialBaseDurability;
    /// <summary>
    /// One handle for both fade directions, so starting either kills the other.
    /// </summary>
    private CoroutineHandle _secondFloorFade;

    //Functions: 
    public override void Awake() 
    {
        base.Awake();

        Instance = this;

        //Initial setup
        InteractableGrid.color = InteractableGridColors[0];
        for (int i = 0; i < SecondFloorMaterials.Length; i++)
            SecondFloorMaterials[i].color = Color.white;
        GridLight.color = BallLightColors[0];
        Extraflippers = new List<Flipper2d>();
        MiniPlungers = new List<MiniPlunger>();

        //Setup base state:
        _baseState = 0;

        //Get the vector grid:
        _vectorGrid = GameObject.Find("VectorGrid").GetComponent<VectorGrid>();

        //Create list of neon paths, ball light lists and others:
        NeonPath = new List<LineRenderer>();
        ColorChangingLights = new List<GameObject>();
        LaneLights = new List<GameObject>();
        SecondFloorObjects = new List<GameObject>();
        LaneCovers = new List<LaneCover>();
        BreakoutBumpers = new List<BreakoutBumper>();
        Sirens = new List<GameObject>();

        //Store initial sprites for flippers:
        _initialFlipperActive = FlipperLeft.ActiveSprite;
        _initialFlipperInactive = FlipperLeft.InactiveSprite;

        //Update base durability:
        _initialBaseDurability = InventoryManager.IsBaseLevelFour() ? 4 : InventoryManager.IsBaseLevelThree() ? 3 : GlobalDeclarations.InitialBaseDurability;
    }

    void Start()
    {
        MaxLife = GlobalDeclarations.BaseMaxLife;
        // With an amount of zero, UpdateLife leaves the sprites alone and only ends the game if
        // MaxLife is zero or less.
        _currentLife = MaxLife;
        UpdateLife(0);
    }

    public void ApplyForceToGrid(Vector3 position, float force)
    {
        // The counter goes up before the null check on the grid, so calls count toward the cap
        // even when there is no grid.
        if (CurrentForcesOnGrid >= GlobalDeclarations.MaxForcesOnGrid)
            return;

        CurrentForcesOnGrid++;

        if (_vectorGrid == null)
            return;

        // Uses a fixed radius of 2.0 and a white colour, and passes false for all three flags.
        _vectorGrid.AddGridForce(position, force, 2.0f, Color.white, false, false, false);
    }

    public void ApplyLightToGrid(Vector3 position, float radius, Color lightColor)
    {
        if (_vectorGrid == null)
            return;

        Grid.AddLightToGrid(position, radius, lightColor, true);
    }

    public void TurnUpGridLight()
    {
        // Example: a stage colour (0.4, 0.8, 0.2, a) gets alpha 1, and the 1.5 multiply then
        // scales every channel including alpha, giving (0.6, 1.2, 0.3, 1.5); DOColor eases back to
        // the untouched stage colour over 0.3 s.
        Color newLight = BallLightColors[_baseState];
        Color originalLight = newLight;
        newLight.a = Color.white.a;
        newLight *= 1.5f;
        GridLight.color = newLight;

        // SetGridColor kills this tween, so a stage change during it is not overwritten by the old
        // colour.
        GridLight.DOColor(originalLight, 0.3f);
    }

    public void UpdateLife(int ammount)
    {
        // Negative amounts damage the base and positive ones heal it; calls are ignored once
        // _gameWon is true.
        if (_gameWon) //If game is won, we don't care
            return;

        bool changeSprites = ammount != 0; //If ammount is zero, don't change the sprites :)

        _currentLife += ammount;

        // Life is clamped at zero, the ball count is set to none and the game ends; the sprites
        // are not updated on this path.
        if (_currentLife <= 0) //We lost
        {
            _currentLife = 0;
            GameLogic2d.Instance.SetNumberOfBalls(0);
            GameLogic2d.Instance.GameOver();
        }
        else if (changeSprites) //Otherwise, update base sprites
            SetBaseSprites();
    }

    public void DisableExtraFlippers()
    {
        // i holds the starting count and each pass removes the first entry, so the loop empties
        // the list; what gets destroyed is each flipper's parent object.
        for (int i = Extraflippers.Count, counter = 0; counter < i; ++counter)
        {
            var temp = Extraflippers[0];
            Extraflippers.Remove(temp);
            Destroy(temp.transform.parent.gameObject);
        }
    }

    public void FadeOutSecondFloor(float duration, bool moveCamera = true, bool skipFade = false)
    {
        // Killing the previous handle stops an older fade from running its delayed
        // DisableSecondFloor over this one; the new handle also goes into the inherited
        // _coroutineHandles list.
        Timing.KillCoroutines(_secondFloorFade);
        _secondFloorFade = Timing.RunCoroutine(_FadeOutSecondFloorInternal(duration, moveCamera, skipFade));
        _coroutineHandles.Add(_secondFloorFade);
    }

    private IEnumerator<float> _FadeOutSecondFloorInternal(float duration, bool moveCamera, bool skipFade)
    {
        // The fade target is white with zero alpha.
        Color newColor = Color.white;
        newColor.a = 0;

        // With skipFade the materials keep their colour, but the wait and DisableSecondFloor below
        // still run.
        if (!skipFade)
        {

            //Ensure second floor is enabled
            SecondFloorRoot.SetActive(true);

            for (int i = 0; i < SecondFloorMaterials.Length; i++)
            {
                SecondFloorMaterials[i].DOKill(); //So we don't step on any toes
                SecondFloorMaterials[i].DOColor(newColor, duration).SetEase(Ease.Linear);
            }
        }

        //Move camera
        if(moveCamera && !BallGenerator2d.Instance.IsMultiBall)
            Camera.main.DOOrthoSize(GlobalDeclarations.BottomFloorOrthoSize, 1.7f).SetEase(Ease.Linear);

        yield return Timing.WaitForSeconds(duration);

        // Runs after the wait whether or not the fade ran.
        DisableSecondFloor();
    }

    public void DisableSecondFloor()
    {
        DisableSecondFloorObjects();
        DisableSecondFloorRoot();
    }

    public void DisableSecondFloorObjects()
    {
        for (int i = 0; i < SecondFloorObjects.Count; i++)
            SecondFloorObjects[i].SetActive(false);
    }

    public void DisableSecondFloorRoot()
    {
        SecondFloorRoot.SetActive(false);
    }

    public void EnableSecondFloorRoot()
    {
        SecondFloorRoot.SetActive(true);

        //Update seats according to inventory
        SeatController.Instance.ResetSeats();
    }

    public void FadeInSecondFloor()
    {
        // Cancels a pending fade-out so its delayed DisableSecondFloor cannot hide the floor being
        // shown.
        Timing.KillCoroutines(_secondFloorFade);

        //Do fading:
        EnableSecondFloorRoot();

        for (int i = 0; i < SecondFloorMaterials.Length; i++)
        {
            SecondFloorMaterials[i].DOKill(); //So we don't step on any toes
            SecondFloorMaterials[i].DOColor(Color.white, 0.1f).SetEase(Ease.Linear);
        }

        for (int i = 0; i < SecondFloorObjects.Count; i++)
        {
            Star2d starCheck = SecondFloorObjects[i].GetComponent<Star2d>();
            // Collected stars stay hidden.
            if(starCheck != null && starCheck.isCollected) //Do not turn on collected stars
                continue;
            SecondFloorObjects[i].SetActive(true);
        }

        // Follows the same multiball rule as the fade-out; this zoom takes 1.0 s.
        if(!BallGenerator2d.Instance.IsMultiBall)
            Camera.main.DOOrthoSize(GlobalDeclarations.SecondFloorOrthoSize, 1.0f).SetEase(Ease.Linear);
    }

    public void SetBaseSprites()
    {
        //Think of new base state
        if (_currentLife <= MaxLife - (_initialBaseDurability * 3))
        {
            //Lose yellow and red state
            SetFlippers(RedActive, RedInactive);
            SetAll(2); //Red state
        }
        else if (_currentLife <= MaxLife - _initialBaseDurability)
        {
            //Lose yellow state
            SetFlippers(YellowActive, YellowInactive);
            SetAll(1); //Yellow state
        }
        else //Default state
        {
            SetFlippers(_initialFlipperActive, _initialFlipperInactive);
            SetAll(0);
            SetGridColor(0);
        }
    }

    public void SetBaseState(int newState)
    {
        // Any value other than 0, 1 or 2, negatives included, falls to the blue branch and is
        // stored as 3.
        int clampedState = newState;

        switch(newState)
        {
            case 0: //Default
                SetFlippers(_initialFlipperActive, _initialFlipperInactive);
                break;
            case 1: //Yellow
                SetFlippers(YellowActive, YellowInactive);
                break;
            case 2: //Red
                SetFlippers(RedActive, RedInactive);
                break;
            default: //Blue
                SetFlippers(BlueActive, BlueInactive);
                clampedState = 3;
                break;
        }

        //Update mission overlay:
        MissionOverlay.Instance.ShowCurrentGoal(4);

        //Update multpliers:
        // The worm's death may end after the ball has drained: the popup then shows at the centre.
        GameObject mainBall = BallGenerator2d.Instance.GetMainBall();
        // newState + 1 is taken before clamping: stage 1 passes 2, and a value of 5 passes 6 while
        // the visuals use stage 3.
        Ball2d.ForceScoreMultiplier(newState + 1, 0, mainBall != null ? mainBall.transform.position : Vector3.zero);

        SetAll(clampedState);
    }

    public int GetBaseState()
    {
        return _baseState;
    }

    public Sprite GetBoxSpriteByState()
    {
        // Needs a BoxSprites entry for each stage.
        return BoxSprites[_baseState];
    }

    public void LowerLaneCovers()
    {
        for (int i = 0; i < LaneCovers.Count; i++)
            LaneCovers[i].LowerCover();
    }

    public string GetCurrentLaserSparkleName()
    {
        // Unknown stages fall back to the green sparkle.
        switch(_baseState)
        {
            case 0: //Green, default
                return GlobalDeclarations.LaserImpactSparkleGreen;
            case 1: //Yellow
                return GlobalDeclarations.LaserImpactSparkleYellow;
            case 2: //Red
                return GlobalDeclarations.LaserImpactSparkleRed;
            case 3: //Blue
                return GlobalDeclarations.LaserImpactSparkleBlue;
            default:
                return GlobalDeclarations.LaserImpactSparkleGreen;
        }
    }

    //Private functions:
    private void SetAll(int baseState)
    {
        // SetGridColor goes first because it stores _baseState. SetBalls takes no stage and only
        // asks the ball generator for its normal texture.
        SetGridColor(baseState);
        SetLights(baseState);
        SetLaneLights(baseState);
        SetSirens(baseState);
        SetSlingshots(baseState);
        SetBalls();
        SetNeonPath(baseState);
        SetTargets(baseState);
    }

    private void SetFlippers(Sprite newActive, Sprite newInactive)
    {
        // Swaps sprites on both main flippers and on every extra flipper, whether or not it is
        // active.
        FlipperLeft.SwapSprites(newActive, newInactive);
        FlipperRight.SwapSprites(newActive, newInactive);

        foreach(var f in Extraflippers)
            f.SwapSprites(newActive, newInactive);
    }
    private void SetLights(int baseState)
    {
        foreach (var r in ColorChangingLights)
        {
            Animator a = r.GetComponent<Animator>();
            // Plays, from its start on layer 0, the clip at the stage's position in each light's
            // controller clip list, so those clips must be ordered by stage.
            a.Play(a.runtimeAnimatorController.animationClips[baseState].name, 0, 0);
        }
    }
    private void SetLaneLights(int baseState)
    {
        foreach (var l in LaneLights)
        {
            SpriteRenderer sr = l.GetComponent<SpriteRenderer>();
            sr.sprite = LaneLightSprites[baseState];
        }
    }
    private void SetTargets(int baseState)
    {
        // One controller per stage, handed to every target.
        RuntimeAnimatorController r = TargetAnimators[baseState];

        foreach(var t in ColorChangingTargets)
            t.SetNewAnimator(r);
    }
    private void SetSirens(int baseState)
    {
        foreach (var s in Sirens)
        {
            Animator a = s.GetComponent<Animator>();
            // Follows the same clip-by-stage rule as SetLights.
            a.Play(a.runtimeAnimatorController.animationClips[baseState].name, 0, 0);
        }
    }
    private void SetGridColor(int baseState)
    {
        // The only place _baseState changes.
        _baseState = baseState;
        // Kills tweens on this object's transform and the GridLight colour tween started in
        // TurnUpGridLight, which would end on the old stage's colour.
        transform.DOKill();
        GridLight.DOKill();
        // The grid takes the stage's neon sprite, and the grid light snaps to the stage colour.
        Grid.SetColor(NeonSprites[baseState]);
        GridLight.color = BallLightColors[baseState];
    }
    private void SetSlingshots(int baseState)
    {
        for (int i = 0; i < Slingshots.Length; i++)
            Slingshots[i].sprite = SlingshotLights[baseState];
    }

    public Color GetCurrentGridColor()
    {
        // Returns Unity's built-in colours, not BallLightColors; the default branch only runs for
        // a stage outside 0 to 3.
        switch(_baseState)
        {
            case 0: //Green, default
                return Color.green;
            case 1: //Yellow
                return Color.yellow;
            case 2: //Red
                return Color.red;
            case 3: //Blue
                return Color.blue;
            default:
                return BallLightColors[_baseState];
        }
    }
    
    private void SetBalls()
    {
        //Balls now loop all colors, except for the last one:
        BallGenerator2d.Instance.SetBallsNormalTexture();
    }
    private void SetNeonPath(int baseState)
    {
        for (int i = 0; i < NeonPath.Count; i++)
            NeonPath[i].material.mainTexture = NeonSprites[baseState].texture;
    }

    #region Flipper callers
    public void PlayRightFlipperAnimation()
    {
        // Flippers that are inactive or disabled are skipped here and in the other flipper calls.
        if (FlipperRight.isActiveAndEnabled)
            FlipperRight.FlipUpAnimation();
    }
    public void PlayLeftFlipperAnimation()
    {
        if (FlipperLeft.isActiveAndEnabled)
            FlipperLeft.FlipUpAnimation();
    }

    public void BringFlippersDown()
    {
        // Unlike MoveFlippers, this lowers every flipper, extras included, whatever the input.
        if (FlipperLeft.isActiveAndEnabled)
            FlipperLeft.FlipDown();
        if (FlipperRight.isActiveAndEnabled)
            FlipperRight.FlipDown();

        foreach (var f in Extraflippers)
        {
            if (f.isActiveAndEnabled)
                f.FlipDown();
        }
    }
    public void MoveFlippers()
    {
        // Set if either side is pressed; the mini plungers activate while any side is held and
        // deactivate only when neither is.
        bool mini_plungers = false;

        // Each side is handled on its own: pressing raises that side's main and extra flippers and
        // moves the breakout bumpers, while not pressing lowers them and releases the bumpers.
        if (TapInput.Instance.IsLeftScreenPressed)
        {
            if (FlipperLeft.isActiveAndEnabled)
                FlipperLeft.FlipUp();

            mini_plungers = true;

            for (int i = 0; i < Extraflippers.Count; i++)
            {
                var temp = Extraflippers[i];

                // Extra flippers are sorted by RightFlipper: the left passes skip right ones, and
                // the right passes skip the rest.
                if (temp.RightFlipper)
                    continue;

                if (temp.isActiveAndEnabled)
                    temp.FlipUp();
            }
            for (int i = 0; i < BreakoutBumpers.Count; i++)
                BreakoutBumpers[i].MoveLeft();
        }
        else
        {
            if (FlipperLeft.isActiveAndEnabled)
                FlipperLeft.FlipDown();

            for (int i = 0; i < Extraflippers.Count; i++)
            {
                var temp = Extraflippers[i];

                if (temp.RightFlipper)
                    continue;

                if (temp.isActiveAndEnabled)
                    temp.FlipDown();
            }
            for (int i = 0; i < BreakoutBumpers.Count; i++)
                BreakoutBumpers[i].ReleaseLeft();
        }

        if (TapInput.Instance.IsRightScreenPressed)
        {
            if (FlipperRight.isActiveAndEnabled)
                FlipperRight.FlipUp();

            mini_plungers = true;

            for (int i = 0; i < Extraflippers.Count; i++)
            {
                var temp = Extraflippers[i];

                if (!temp.RightFlipper)
                    continue;

                if (temp.isActiveAndEnabled)
                    temp.FlipUp();
            }
            for (int i = 0; i < BreakoutBumpers.Count; i++)
                BreakoutBumpers[i].MoveRight();
        }
        else
        {
            if (FlipperRight.isActiveAndEnabled)
                FlipperRight.FlipDown();

            for (int i = 0; i < Extraflippers.Count; i++)
            {
                var temp = Extraflippers[i];

                if (!temp.RightFlipper)
                    continue;

                if (temp.isActiveAndEnabled)
                    temp.FlipDown();
            }
            for (int i = 0; i < BreakoutBumpers.Count; i++)
                BreakoutBumpers[i].ReleaseRight();
        }

        if (mini_plungers)
        {
            for (int i = 0; i < MiniPlungers.Count; i++)
            {
                if (MiniPlungers[i].isActiveAndEnabled)
                    MiniPlungers[i].Activate();
            }
        }
        else
        {
            for (int i = 0; i < MiniPlungers.Count; i++)
            {
                if (MiniPlungers[i].isActiveAndEnabled)
                    MiniPlungers[i].Deactivate();
            }
        }
    }
    #endregion
}
