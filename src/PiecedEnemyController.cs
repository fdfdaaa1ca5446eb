/*
 * Drives a multi-piece enemy's life bar, audio and speed from the summed Life of its pieces. Start
 * totals the pieces' lives, finds the head piece and its damage clip, hides the bar, and after 2
 * seconds fills it over 1 second. Update does nothing until that fill completes. After that, each
 * frame it recounts the surviving pieces, and each dead piece slows the path and raises the music
 * pitch. The head plays its damage clip whenever total life changes while the head is not
 * vulnerable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PiecedEnemyController : TrickBehaviour2D 
{
    public  DeformablePiece[]   EnemyPieces;
    public  SectionedMovementPath PathController;
    public  AudioClip BattleMusic;
    public  AudioSource EnemyAudio;

    Image   _energyBar;
    bool    _inLastPiece;
    int     _totalLife;
    int     _currentLife;
    int     _initialPieces;
    int     _lifeLastFrame;
    bool    _isLoadingBar;

    DeformablePiece _headPiece;
    Animator        _headPieceAnimator;
    AnimationClip   _headPieceDamageAnimation;

    void Start()
    {
        if(BattleMusic != null)
            GameplayMusicManager.Instance.ChangeSoundClip(BattleMusic, 0.5f);

        EnemyAudio.enabled = false;
        _isLoadingBar = true;

        _energyBar = EnergyBar.Instance.gameObject.GetComponent<Image>();

        foreach (var piece in EnemyPieces)
        {
            _totalLife += piece.Life;
            _initialPieces++;

            if (piece.IsHeadPiece)
            {
                _headPiece = piece;
                _headPieceAnimator = _headPiece.GetComponent<Animator>();
                // Clip index 1 of the head's animator controller is taken as the damage animation.
                _headPieceDamageAnimation = _headPieceAnimator.runtimeAnimatorController.animationClips[1];
            }
                
        }

        // Starting the last-frame value at full life means the first Update does not count as
        // damage.
        _lifeLastFrame = _totalLife;
        _currentLife = _totalLife;

        _energyBar.transform.parent.gameObject.SetActive(false);
        Invoke("EnableBar", 2);
    }

    void EnableBar()
    {
        _energyBar.transform.parent.gameObject.SetActive(true);
        _energyBar.fillAmount = 0;
        _energyBar.DOFillAmount(1, 1f).OnComplete(FillComplete);
    }

    void FillComplete()
    {
        // From here on Update runs. Until then the bar keeps its fill tween's value.
        _isLoadingBar = false;
    }

    void Update()
    {
        if (_isLoadingBar)
            return;

        // Muted while the game is paused (timeScale 0). This can be overridden just below when one
        // piece remains.
        EnemyAudio.enabled = Time.timeScale > 0;

        var deadPieces = 0;
        _currentLife = 0;

        foreach (DeformablePiece piece in EnemyPieces)
        {
            // Destroyed pieces compare equal to null, so they count as dead and add no life.
            if (piece != null)
                _currentLife += piece.Life;
            else
                deadPieces++;
        }

        if ((_initialPieces - deadPieces) == 1)
        {
            EnemyAudio.enabled = false;
        }

        // For example, 150 remaining of 300 total fills the bar to 0.5.
        float lifePercent = (float)_currentLife / _totalLife;
        _energyBar.fillAmount = lifePercent;

        if (PathController != null)
        {
            // With 3 dead pieces the path runs at 0.7 speed, and both the music and the enemy
            // audio play at pitch 1.15.
            PathController.SpeedMultiplier = 1 - (0.1f * deadPieces);
            GameplayMusicManager.Instance.ChangePitch(1 + (0.05f * deadPieces));
            EnemyAudio.pitch = 1 + (0.05f * deadPieces);
        }

        if(_currentLife != _lifeLastFrame && !_headPiece.IsVulnerable)
        {
            _headPieceAnimator.Play(_headPieceDamageAnimation.name, 0, 0);
        }

        _lifeLastFrame = _currentLife;
    }
}
