/*
 * Collectible star: it registers with StarController on Start, plays a spawn clip and a recurring
 * clip, and on a ball's first touch scores, shakes the camera, hides its shadow and reports
 * collection half a second later. Reset makes it collectible again. Clips are picked by index from
 * the Animator's clip list: 0 on collection, 1 on spawn, 3 on the recurring timer.
 */
using System;
using MovementEffects;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Star2d : TrickBehaviour2D
{
    public bool isCollected;
    [Tooltip("Sprite GameObject Which Contains Animations")]
    public GameObject StarSprite;
    public SpriteRenderer StarShadow;

    public int SortingOrder;
    public int SortingLayerID;

    private bool _activated;
    private Vector3 _initialScale;
    private Animator _animator;
	
    #region UnityEvents

    public override void Awake()
    {
        base.Awake();
        _initialScale = StarSprite.transform.localScale;
        _animator = StarSprite.gameObject.GetComponent<Animator>();
        // From here on spriteRenderer means the child sprite's renderer, so sorting in Spawn goes
        // to the child.
        spriteRenderer = StarSprite.GetComponent<SpriteRenderer>();
        // Kept off until Spawn or collection, so no clip plays before then.
        if (_animator != null)
            _animator.enabled = false;
    }

    private void Start()
    {
        if (StarController.Instance != null)
            StarController.Instance.AddStarToList(this);
    }
	
	private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isCollected && other.CompareTag("BALL"))
        {
            // Stops the pending DoRandomStuff loop so it cannot replay a clip after collection.
            CancelInvoke();
            isCollected = true;
		    MusicManager.Instance.PlayStarCollect();
		    MusicManager.Instance.PlayStarExplosionSound();
            var effect = TrickPoolManager.Instance.GetGrabStarEffect();
            effect.transform.position = transform.position;
            if (_animator != null)
            {
                _animator.enabled = true;
                var clip = _animator.runtimeAnimatorController.animationClips[0];
                _animator.Play(clip.name, 0, 0);
            }

            // Score is the star value times the global ball multiplier.
            ScoreManager.Instance.AddScore(GlobalDeclarations.StarScore * Ball2d.GlobalScoreMultiplier);
            ScoreManager.Instance.ShowScore(GlobalDeclarations.StarScore * Ball2d.GlobalScoreMultiplier, transform.position);
            PinballCadetMissionManager.IncreaseTotalStars(1);
            AnimationsManager.CameraShake(GlobalDeclarations.PlayerProjectileShake);
            StarShadow.gameObject.SetActive(false);
            Invoke("Recycle", 0.5f);
        }
    }
    #endregion

    public void Spawn()
    {
        // Without an Animator, sorting, shadow and the recurring clip are all skipped.
        if (_animator == null)
            return;

        _animator.enabled = true;
        var clip = _animator.runtimeAnimatorController.animationClips[1];
        _animator.Play(clip.name,0,0);
        spriteRenderer.sortingOrder = SortingOrder;
        spriteRenderer.sortingLayerID = SortingLayerID;
        // The shadow sits one order below the star, e.g. 10 gives 9.
        StarShadow.sortingOrder = SortingOrder - 1;
        StarShadow.sortingLayerID = SortingLayerID;
        StarShadow.gameObject.SetActive(true);
        Invoke("DoRandomStuff", Random.Range(5f, 10f));
    }

    private void Recycle()
    {
        if (StarController.Instance != null)
            StarController.Instance.CollectStar();
    }

    public void Reset()
    {
        transform.localScale = Vector3.one;
        StarSprite.transform.localScale = _initialScale;
        isCollected = false;
        Spawn();
    }

    private void DoRandomStuff()
    {
        var clip = _animator.runtimeAnimatorController.animationClips[3];
        _animator.Play(clip.name, 0,0);
        // Reschedules itself every 5 to 10 s until CancelInvoke runs on collection.
        Invoke("DoRandomStuff", Random.Range(5f, 10f));
    }
}
