/*
 * Scrolls the main texture vertically over time while keeping its horizontal offset.
 */
using UnityEngine;

public class Background : TrickBehaviour2D
{
    public float speed = 0.1F;

    void Update()
    {
        // Repeat wraps into 0..1: at time 12 with speed 0.1, 1.2 becomes 0.2.
        float offset = Mathf.Repeat(Time.time * speed, 1);
        Vector2 offsetTextures = GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
        Vector2 scroll = new Vector2(offsetTextures.x, offset );
        
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", scroll);
    }
}
