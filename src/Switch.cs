/*
 * One-shot switch: the first ball collision shows the pressed sprite, disables its collider,
 * scores, tells its SwitchGroup, toggles two optional objects, grants energy and can open a bonus
 * level. Reset undoes the sprite, collider and object changes so it can be pressed again; the
 * switch registers with the mission manager on Start.
 */
using UnityEngine;

public class Switch : TrickBehaviour2D
{
    SpriteRenderer _spriteRenderer;
    bool _pressed;
    Sprite _defaultSprite;

    public Sprite PressedSprite;
    public GameObject EnableOnDeath;
    public GameObject DisableOnDeath;
    public bool StartsBonusLevel;
    public GlobalDeclarations.BonusLevelType BonusLevelType;
    [HideInInspector]
    public SwitchGroup MyManager;

    #region UnityEvents

    public override void Awake()
    {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _defaultSprite = _spriteRenderer.sprite;
    }

    void Start()
    {
        PinballCadetMissionManager.Instance.AddSwitch(this);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (_pressed)
            return;

        string tag = collision.gameObject.tag;
        if (!tag.Equals("BALL"))
            return;

        _spriteRenderer.sprite = PressedSprite;
        // Set before the group is told, since the group checks every switch's pressed state.
        _pressed = true;
        // Disabling the collider stops further hits until Reset.
        collider2D.enabled = false;

		MusicManager.Instance.PlaySound(MusicManager.Instance.audioClipGameHitSwitch, 0f, 1f, 1f);
		
        // Worth SwitchScore times the global ball multiplier, shown at the switch.
        ScoreManager.Instance.AddScore(GlobalDeclarations.SwitchScore * Ball2d.GlobalScoreMultiplier);
        ScoreManager.Instance.ShowScore(GlobalDeclarations.SwitchScore * Ball2d.GlobalScoreMultiplier, transform.position);


        if (MyManager != null)
            MyManager.OnSwitchDeactivated(transform.position);

        if (EnableOnDeath != null)
            EnableOnDeath.SetActive(true);

        if (DisableOnDeath != null)
            DisableOnDeath.SetActive(false);

        GameLogic2d.Instance.GrantEnergy(GlobalDeclarations.DefaultEnergyGranted);

        if (StartsBonusLevel)
            BonusLevelManager.Instance.GetBonusLevelByType(BonusLevelType).SetActive(true);

        PinballCadetMissionManager.Instance.ActivateButton();
    }
    #endregion
    public void Reset()
    {
		// Reset plays the same hit sound as a press.
		MusicManager.Instance.PlaySound(MusicManager.Instance.audioClipGameHitSwitch, 0f, 1f, 1f);

        _spriteRenderer.sprite = _defaultSprite;
        collider2D.enabled = true;
        _pressed = false;

        // Reverses the press: DisableOnDeath comes back on and EnableOnDeath goes off.
        if (DisableOnDeath != null)
            DisableOnDeath.SetActive(true);

        if (EnableOnDeath != null)
            EnableOnDeath.SetActive(false);
    }

    public bool GetIsPressed()
    {
        return _pressed;
    }
}
