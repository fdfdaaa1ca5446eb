/*
 * Plays gameplay music through one AudioSource on the same object. Awake keeps the source disabled
 * until Start, after MusicActivationDelay seconds, picks a random theme. Each clip change is a
 * DOTween sequence: it fades to zero over half a second, swaps the clip while silent, then fades
 * up to the target volume.
 */
using DG.Tweening;
using UnityEngine;

public class GameplayMusicManager : TrickBehaviour2D
{
    public static GameplayMusicManager Instance;
    private AudioSource _audioSource;
    
    public AudioClip[] GameplayThemes;
    public float MusicActivationDelay;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        _audioSource = GetComponent<AudioSource>();
        _audioSource.enabled = false;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        Invoke("PlayRandomGameplayMusic", MusicActivationDelay);
    }

    private void ActivateMusic()
    {
        _audioSource.enabled = true;
    }

    public void ChangeSoundClip(AudioClip audioClip, float volume)
    {
        Sequence newSequence = DOTween.Sequence();
        // The swap runs in the first fade's OnComplete, so the new clip is set only once the old
        // one is silent.
        newSequence.Append(_audioSource.DOFade(0, 0.5f)
            .OnComplete(() =>
            {
                InternalAudioClipChange(audioClip);
            }))
            .Append(_audioSource.DOFade(volume, 0.5f))
            .SetEase(Ease.Linear);
    }

    public void PlayRandomGameplayMusic()
    {
        // With int arguments Random.Range excludes the upper bound, so any index from 0 to Length
        // - 1 can be picked.
        AudioClip newClip = GameplayThemes[Random.Range(0, GameplayThemes.Length)];
        ChangeSoundClip(newClip, 0.3f);
        ChangePitch(1f);
    }

    public void ChangePitch(float pitch)
    {
        _audioSource.pitch = pitch;
    }

    public void ChangeVolume(float volume)
    {
        _audioSource.volume = volume;
    }
    
    private void InternalAudioClipChange(AudioClip audioClip)
    {
        // Re-enabling here also turns on the source that Awake left disabled.
        _audioSource.enabled = false;
        _audioSource.clip = audioClip;
        _audioSource.enabled = true;
    }
}
