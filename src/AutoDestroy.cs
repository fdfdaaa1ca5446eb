/*
 * Removes its object lifeTime seconds after each enable, either by deactivating it when
 * JustDisable is set or by destroying it; disabling first cancels the pending call.
 */
using UnityEngine;

public class AutoDestroy : TrickBehaviour2D {
    public float lifeTime = 1f;
    public bool JustDisable;

    void OnEnable()
    {
        Invoke("Die", lifeTime);
    }

    void OnDisable()
    {
        CancelInvoke("Die");
    }

    void Die() {
        if (JustDisable) {
            gameObject.SetActive(false);
        }
        else {
            Destroy(gameObject);
        }
    }
}
