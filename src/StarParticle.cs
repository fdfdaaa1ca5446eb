/*
 * A projectile that resets itself on every enable. It records its start position, clears elapsed
 * time, updates its path, plays its first clip and starts a 2.5 s countdown. Its _DieIn plays the
 * second clip, shows a star explosion attached as a child, and despawns itself to the pool after
 * the given seconds.
 */
using UnityEngine;
using MovementEffects;
using System.Collections.Generic;


public class StarParticle : PlayerProjectile {

  private GameObject _starExplosion;

  private void OnEnable() {
    Initialize();
  }

  private void Initialize() {
    _initialPosition = transform.position;
    _elapsedTime = 0;
    // An explosion kept from an earlier use stays a child of this object and is hidden on reuse.
    if (_starExplosion != null) {
      _starExplosion.SetActive(false);
    }
    UpdatePath();
    Animator animator = this.gameObject.GetComponent<Animator>();
    animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);

    // The handle is stored in _coroutineHandles with the others.
    _coroutineHandles.Add(Timing.RunCoroutine(_SelfDestructionCountdown(2.5f)));
  }

  protected override IEnumerator<float> _DieIn(float seconds) {
    if (this.gameObject == null) {
      yield break;
    }

    Animator animator = this.gameObject.GetComponent<Animator>();
    animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);


    // The explosion is taken from the pool only once per instance; after that the child is reused.
    if (_starExplosion == null) {
      _starExplosion = TrickPoolManager.Instance.GetStarExplosion();
      _starExplosion.transform.parent = this.transform;
      _starExplosion.transform.localPosition = Vector3.zero;
    }

    _starExplosion.SetActive(true);

    yield return Timing.WaitForSeconds(seconds);

    // The explosion child leaves the scene together with this object.
    TrickPoolManager.Instance.DespawnPooledObject(this.transform, 0f);
  }
}
