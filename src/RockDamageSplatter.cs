/*
 * On each enable, picks a random rock-damage sprite and a scale from 0.8 to 1.2, then runs the
 * base enable.
 */
using UnityEngine;

public class RockDamageSplatter : Splatter
{
    public override void OnEnable()
    {
        int spriteCount = PrefabManager.Instance.RockDamageSprites.Length;
        SplatterSprite = PrefabManager.Instance.RockDamageSprites[Random.Range(0, spriteCount)];
        transform.localScale = Vector3.one * Random.Range(0.8f, 1.2f);
        base.OnEnable();
    }

}
