using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndGameLight : TrickBehaviour2D
{
    #region Exposed Properties
    /// <summary>
    /// Light that will blink at the top of the lights.
    /// </summary>
    public Image LightLeft;

    /// <summary>
    /// Light that will blink at the top of the lights.
    /// </summary>
    public Image LightRight;

    /// <summary>
    /// Particles of the light.
    /// </summary>
    public GameObject ParticleSystem;

    /// <summary>
    /// The gameobject scaled that will be changed when game win happens.
    /// </summary>
    public GameObject CabinDoor;

    /// <summary>
    /// The total length of the animation to perform the game win.
    /// </summary>
    public float IntroLength;

    /// <summary>
    /// The color to start the game.
    /// </summary>
    public Color StartLevelLight;

    /// <summary>
    /// The Light at the end of the scene.
    /// </summary>
    public Color EndLevelLight;

    /// <summary>
    /// The initial position of the CabinDoor.
    /// </summary>
    private Vector3 _cabinInitialPosition;

    /// <summary>
    /// Checks if the cabin door is animating.
    /// </summary>
    private bool _animatingCabinDoor;
    #endregion

    public override void Awake()
    {
        base.Awake();

        // Saved before hiding. The door rises from this point and returns to it.
        _cabinInitialPosition = CabinDoor.transform.position;
        // Starts hidden until a level is opened or closed.
        gameObject.SetActive(false);
    }

    #region Private Methods

    /// <summary>
    /// Configures the animation to make the door to go up.
    /// This way we can see the cabin doing the moviment of
    /// going up and at the middle of the animation, doing it
    /// disappear until it goes down again.
    /// </summary>
    private void BringCabinDoorUp()
    {
        Vector3 destination = _cabinInitialPosition;
        // 20 units above the start, over 1.2 times IntroLength, e.g. IntroLength 2 gives 2.4 s.
        // Disable is timed for the same moment, so the object hides when the door stops.
        destination.y += 20.0f;

        // Go up the cabin.
        var tween = CabinDoor.transform.DOMove(destination, IntroLength * 1.2f);

        Invoke("Disable", IntroLength * 1.2f);
    }

    /// <summary>
    /// Configures the animation to make the cabin go down.
    /// This is used to reopen the door, doing it slowly like the 
    /// animation is developed.
    /// </summary>
    private void BringCabinDoorDown()
    {
        CabinDoor.transform.DOMove(_cabinInitialPosition, IntroLength);
    }

    /// <summary>
    /// Hides this object once the cabin door has gone up.
    /// </summary>
    private void Disable()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Opens the cabin door and the lights.
    /// </summary>
    public void OpenLevel()
    {
        // Must always implement this initializions since this
        // level happens multiple times in the same stage reference
        // making the animations to did not work because this variable
        // is already setup to true.
        _animatingCabinDoor = false;

        MusicManager.Instance.PlayCabinDoorSound();

        // Find lights and make them invisible. Afterwards it will be showed.
        LightLeft.color = StartLevelLight;
        LightRight.color = StartLevelLight;
        float value = 1;

        // Fill runs from full to empty. The first update is already at or above 0.7, so the door
        // starts rising almost at once.
        var tween = DOTween.To(() => value, x => value = x, 0, IntroLength)
            .OnUpdate(() => CloseTweenOnUpdateCallBack(value));
    }

    /// <summary>
    /// Closes the cabin door and the lights.
    /// </summary>
    public void CloseLevel()
    {
        // Must always implement this initializions since this
        // level happens multiple times in the same stage reference
        // making the animations to did not work because this variable
        // is already setup to true.
        _animatingCabinDoor = false;

        MusicManager.Instance.PlayCabinDoorSound();

        // Find lights and make them invisible. Afterwards it will be showed.
        LightLeft.color = EndLevelLight;
        LightRight.color = EndLevelLight;
        float value = 0;

        // Fill runs from empty to full, and the door comes down once it reaches 0.07.
        var tween = DOTween.To(() => value, x => value = x, 1, IntroLength)
            .OnUpdate(() => OpenTweenOnUpdateCallBack(value));
    }
    #endregion

    #region DOTween Callbacks
    private void CloseTweenOnUpdateCallBack(float newValue)
    {
        LightLeft.fillAmount = newValue;
        LightRight.fillAmount = newValue;
        // OnUpdate fires every frame, and the flag lets the door tween start only once per light
        // tween.
        if (newValue >= 0.7f && !_animatingCabinDoor)
        {
            _animatingCabinDoor = true;
            BringCabinDoorUp();
        }
    }

    private void OpenTweenOnUpdateCallBack(float newValue)
    {
        LightLeft.fillAmount = newValue;
        LightRight.fillAmount = newValue;
        if (newValue >= 0.07f && !_animatingCabinDoor)
        {
            _animatingCabinDoor = true;
            ParticleSystem.SetActive(true);
            BringCabinDoorDown();
        }
    }
    #endregion
}
