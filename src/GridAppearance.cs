/*
 * Fades a VectorGrid's thick lines in at start and paints soft light patches onto the grid. Start
 * caches the renderer, grid, material and original thick-line colour, then AppearGrid resets the
 * grid with a fully transparent copy of that colour and tweens from transparent to the original
 * over 2.5 seconds. Each tween update repaints a light patch of radius 5.5 at this object's
 * position through AddLightToGrid, which stacks eight grid forces of shrinking radius and rising
 * alpha. The public methods use fields cached in Start, so they need Start to have run first.
 */
using UnityEngine;
using DG.Tweening;

public class GridAppearance : TrickBehaviour2D {
	//******************************************
	private Color _originalColor;
	private MeshRenderer _cachedMeshRenderer;
	private Material _cachedMaterial;
	private Vector3 _originalPosition;
	private VectorGrid _vectorGrid;
	//******************************************

	//------------------------------------------------------------
	private void Start () {
		_cachedMeshRenderer = GetComponent<MeshRenderer>();
		_vectorGrid = GetComponent<VectorGrid>();
		_originalColor = _vectorGrid.m_ThickLineSpawnColor;
		_originalPosition = transform.position;
		_cachedMaterial = _cachedMeshRenderer.material;
		AppearGrid();
	}
	//------------------------------------------------------------

	//------------------------------------------------------------
	private void AppearGrid() {
		// Only alpha drops to zero, so the fade keeps the original hue throughout.
		var invisibleColor = _originalColor;
		invisibleColor.a = 0f;
		_vectorGrid.m_ThickLineSpawnColor = invisibleColor;
		_vectorGrid.Reset();
		TransitionColor(invisibleColor,_originalColor);
	}
	//------------------------------------------------------------

	//------------------------------------------------------------
	public void TransitionColor(Color fromColor, Color toColor) {
		// The tween drives the captured parameter copy of fromColor (Color is a struct), and each
		// update passes its current value on, so the caller's colours are left unchanged.
		DOTween.To(() => fromColor, x => fromColor = x, toColor, 2.5f)
		.OnUpdate(()=> UpdateColor(fromColor));
	}
	//------------------------------------------------------------

	//------------------------------------------------------------
	public void SetColor(Sprite newTexture) {
		// Replaces the material's main texture with the texture behind the given sprite; no colour
		// is involved.
		_cachedMaterial.mainTexture = newTexture.texture;
	}
	//------------------------------------------------------------

	//------------------------------------------------------------
	private void UpdateColor(Color newValue) {
		// The patch is always centred on this object with a fixed radius of 5.5, and overrideColor
		// is passed as false.
		AddLightToGrid(transform.position,5.5f, newValue, false);
	}
	//------------------------------------------------------------

	//------------------------------------------------------------
	public void AddLightToGrid(Vector3 position, float radius, Color color, bool overrideColor = true) {
		var color0 = color;
		var color1 = color;
		var color2 = color;
		var color3 = color;
		var color4 = color;
		var color5 = color;
		var color6 = color;
		var color7 = color;
		color1.a *= 0.9f;
		color2.a *= 0.8f;
		color3.a *= 0.65f;
		color4.a *= 0.55f;
		color5.a *= 0.45f;
		color6.a *= 0.2f;
		color7.a *= 0.1f;
		// Forces are added from the widest, faintest ring inward to the narrowest, full-alpha one.
		_vectorGrid.AddGridForce(position, 0, radius * 1.5f, color7, true, true, overrideColor);
		_vectorGrid.AddGridForce(position, 0, radius * 1.3f, color6, true, true, overrideColor);
		_vectorGrid.AddGridForce(position, 0, radius * 0.9f, color5, true, true, overrideColor);
		_vectorGrid.AddGridForce(position, 0, radius * 0.8f, color4, true, true, overrideColor);
		_vectorGrid.AddGridForce(position, 0, radius * 0.7f, color3, true, true, overrideColor);
		_vectorGrid.AddGridForce(position, 0, radius * 0.55f,color2, true, true, overrideColor);
		_vectorGrid.AddGridForce(position, 0, radius * 0.45f,color1, true, true, overrideColor);
		_vectorGrid.AddGridForce(position, 0, radius * 0.35f,color0, true, true, overrideColor);
	}
	//------------------------------------------------------------

	//------------------------------------------------------------
	private void FinishGridActivation() {

	}
	//------------------------------------------------------------

}
