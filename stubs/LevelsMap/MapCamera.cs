// Small replacement for the "Smart Levels Map" asset's MapCamera: the map camera's position and
// whether the player may scroll it. Moves are done over scaled time on MEC coroutines.
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class MapCamera : MonoBehaviour
{
    public static MapCamera Instance;

    /// <summary>Camera y at the bottom of the map (scene data).</summary>
    public float BottomY;

    public bool IsScrollEnabled { get; set; } = true;

    private CoroutineHandle _moveHandle;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Timing.KillCoroutines(_moveHandle);
        if (Instance == this)
            Instance = null;
    }

    /// <summary>A value above zero enables scrolling, zero or less disables it.</summary>
    public void SetScrollEnabled(float enabled)
    {
        IsScrollEnabled = enabled > 0f;
    }

    /// <summary>Puts the camera over the point (x and y; the camera keeps its z).</summary>
    public void SetPosition(Vector3 position)
    {
        Timing.KillCoroutines(_moveHandle);
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public void RepositionAtBottom()
    {
        SetPosition(new Vector3(transform.position.x, BottomY, 0f));
    }

    public void MoveCameraToPosition(Vector3 position, float time)
    {
        Timing.KillCoroutines(_moveHandle);
        _moveHandle = Timing.RunCoroutine(_Move(new Vector3(position.x, position.y, transform.position.z), time));
    }

    private IEnumerator<float> _Move(Vector3 target, float time)
    {
        Vector3 start = transform.position;
        float elapsed = 0f;
        while (elapsed < time) {
            transform.position = Vector3.Lerp(start, target, elapsed / time);
            yield return 0f;
            elapsed += Time.deltaTime;
        }
        transform.position = target;
    }
}
