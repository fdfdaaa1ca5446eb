/*
 * A pooled effect that returns itself to the pool lifeTime seconds after Enable; disabling cancels
 * the pending return.
 */
using UnityEngine;
using MovementEffects;

public class Burn : Explosion
{

    public float lifeTime = 1f;
    
    public override void Init()
    {
    }

    public override void Enable()
    {	
        Invoke("Die", lifeTime); 
    }

    void OnDisable()
    {
        CancelInvoke("Die");	
    }
    
    void Die()
    {
		TrickPoolManager.Instance.DespawnPooledObject(this.transform);
    }

}
