using UnityEngine;

public class AutoCanvasScaler : TrickBehaviour2D
{
    /// <summary>Use this component to automatically scale canvas objects to fit device resolution</summary>
    // Use this for initialization
    void Start()
    {
        //scale canvas object, 1920x1080 is base aspect ratio,
        //change to match your base resolution

        float canvasScaler = 1080f / 1920f;

        // A wider screen shrinks the scale. For example, at 2:1 the scale is 0.5625 / 2 ≈ 0.28.
        float aspectRatio = (float)Screen.width / Screen.height;

        canvasScaler /= aspectRatio;

        transform.localScale = new Vector3(canvasScaler, canvasScaler, canvasScaler);
    }
}
