/*
 * Moves a pooled box toward a point with a DOTween tween and returns it to the pool when it
 * arrives or when a ball hits it. A ball hit places sparkles at the contact point and plays a
 * sound scaled by impact speed. It also adds score and drops shards whose color follows the
 * board's base state.
 */
using DG.Tweening;
using UnityEngine;

public class MovingBox : TrickBehaviour2D
{
    public void Move(Vector3 to, float delay)
    {
        // The second argument is the tween duration in seconds, not a wait. On completion the box
        // is despawned back to the pool.
        transform.DOMove(to, delay).OnComplete(ArrivedToPosition);
    }

    void ArrivedToPosition()
    {
        TrickPoolManager.Instance.DespawnPooledObject(transform);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("BALL"))
        {
            DoCollision(collision);
            return;
        }
    }

    void DoCollision(Collision2D collision)
    {
        // Only the first contact is used, both for placing effects and for orienting them.
        ContactPoint2D hit = collision.contacts[0];

        PinballCadetMissionManager.IncreaseTotalBoxes(1);

        //Sparkle Impact GFX
        GameObject sparkles = TrickPoolManager.Instance.GetLaserImpactSparkles();
        // Turns the sparkle effect so its local left axis points along the contact normal.
        sparkles.transform.rotation = Quaternion.FromToRotation(Vector3.left, hit.normal);
        sparkles.transform.position = hit.point;

        // The volume argument grows with impact speed: a relative speed of 20 gives 0.4 + 0.6 *
        // 0.5 = 0.7, and 40 gives 1.0. Faster impacts go above 1.
        MusicManager.Instance.PlayBorderLaserHit(0.4f + 0.6f * (collision.relativeVelocity.magnitude / 40));
        ScoreManager.Instance.SaveAndShowScore(GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier, transform.position, 0.2f, transform);

        //Get Proper Shatter based on Base Color
        GameObject shatter = null;
        // Any base state not listed falls back to green shards.
        switch ((BoardStateManager.BoardBaseState)BoardStateManager.Instance.GetBaseState())
        {
            case BoardStateManager.BoardBaseState.GreenState:
                shatter = TrickPoolManager.Instance.GetGreenShards();
                break;

            case BoardStateManager.BoardBaseState.YellowState:
                shatter = TrickPoolManager.Instance.GetYellowShards();
                break;

            case BoardStateManager.BoardBaseState.RedState:
                shatter = TrickPoolManager.Instance.GetRedShards();
                break;

            case BoardStateManager.BoardBaseState.BlueState:
                shatter = TrickPoolManager.Instance.GetBlueShards();
                break;

            default:
                shatter = TrickPoolManager.Instance.GetGreenShards();
                break;
        }

        shatter.transform.position = hit.point;
        // This multiplies onto whatever rotation the pooled shard object already has. The result
        // turns its left axis toward the direction from the box center to the hit point.
        shatter.transform.rotation *= Quaternion.FromToRotation(Vector3.left, (Vector3)hit.point - transform.position);

        // The move tween must be killed before despawning. Otherwise its OnComplete would later
        // despawn the box again, after the pool may have handed it out anew.
        transform.DOKill();
        TrickPoolManager.Instance.DespawnPooledObject(transform);
    }

    int GetIndexByMagnitude(float magnitude)
    {
        int returnValue = 0;

        if (magnitude > 30)
            returnValue = 2;

        else if (magnitude > 15)
            returnValue = 1;

        return returnValue;
    }
}
