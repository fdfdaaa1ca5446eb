/*
 * Spawns pooled moving boxes at a fixed interval and sends each one from a StartPoint child to an
 * EndPoint child over BoxMoveTime seconds, using a sprite chosen by the board state.
 */
using DG.Tweening;
using UnityEngine;

public class MovingBoxSpawnPoint : TrickBehaviour2D
{
    public float BoxFrequency;
    public float BoxMoveTime;

    private Vector3 _boxStartPos, _boxEndPos;

    public override void Awake()
    {
        base.Awake();
        // Both child positions are read once here, so moving the children later has no effect.
        _boxStartPos = transform.Find("StartPoint").transform.position;
        _boxEndPos = transform.Find("EndPoint").transform.position;

        // Spawning starts 5 seconds after Awake and repeats every BoxFrequency seconds. The string
        // must match the method name, or nothing spawns.
        InvokeRepeating("SpawnBox", 5, BoxFrequency);
    }

    void SpawnBox()
    {
        GameObject box = TrickPoolManager.Instance.GetBox();
        box.transform.position = _boxStartPos;

        MovingBox boxController = box.transform.GetComponent<MovingBox>();
        boxController.spriteRenderer.sprite = BoardStateManager.Instance.GetBoxSpriteByState();

        boxController.Move(_boxEndPos, BoxMoveTime);
    }
}
