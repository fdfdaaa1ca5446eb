/*
 * HUD badge for the global score multiplier. Each display registers with MenuLogic2d in Start and
 * from then on receives every SetMultiplier call. The glow sprite depends on
 * Ball2d.GlobalScoreMultiplier, and the label gets the text and colour. Each is written to
 * whichever component the object carries (SpriteRenderer or Image, TextMeshPro or
 * TextMeshProUGUI), so one script serves both world-space and UI badges.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MultiplierDisplay : TrickBehaviour2D
{
	public GameObject   MultiplierLabel;
	public GameObject   MultiplierGlow;

	public bool         IsCircular;

	private Sequence    _updateSequence;
	private float       _currProgress;

	private void Start()
	{
		MenuLogic2d.Instance.Multipliers.Add(this);
		MultiplierGlow.SetActive(false);
	}

	public void SetMultiplier(string multiplierText, float multiplierDuration, Color multiplierColor)
	{
		if (_updateSequence != null)
			_updateSequence.Kill();

		MultiplierGlow.gameObject.SetActive(false);

		Sprite multiplierGlow;
		// 1 picks green, 2 yellow, 3 red and any other value blue; index 0 is the circular variant
		// and index 1 the other shape.
		switch (Ball2d.GlobalScoreMultiplier)
		{
			case 1:
				multiplierGlow = BoardStateManager.Instance.GreenMultiplierGlows[IsCircular ? 0 : 1];
				break;
			case 2:
				multiplierGlow = BoardStateManager.Instance.YellowMultiplierGlows[IsCircular ? 0 : 1];
				break;
			case 3:
				multiplierGlow = BoardStateManager.Instance.RedMultiplierGlows[IsCircular ? 0 : 1];
				break;
			default:
				multiplierGlow = BoardStateManager.Instance.BlueMultiplierGlows[IsCircular ? 0 : 1];
				break;
		}
	
		SetSpriteOrImage(multiplierGlow, MultiplierGlow);
		SetTextOrGUIText(multiplierColor, multiplierText, MultiplierLabel);
		// At multiplier 1 the green sprite is still assigned, but the glow stays hidden.
		MultiplierGlow.gameObject.SetActive(!Ball2d.GlobalScoreMultiplier.Equals(1));
	}

	private void SetSpriteOrImage(Sprite newSprite, GameObject root)
	{
		SpriteRenderer transSprite = root.GetComponent<SpriteRenderer>();
		// A SpriteRenderer takes priority over an Image; if the object has neither, nothing
		// changes.
		if (transSprite != null)
		{
			transSprite.sprite = newSprite;
			return;
		}

		Image image = root.GetComponent<Image>();
		if (image != null)
		{
			image.sprite = newSprite;
		}
	}

	private void SetTextOrGUIText(Color color, string text, GameObject root)
	{
		TextMeshPro meshPro = root.GetComponent<TextMeshPro>();
		if (meshPro != null)
		{
			meshPro.text  = text;
			meshPro.color = color;
			return;
		}

		TextMeshProUGUI meshProUI = root.GetComponent<TextMeshProUGUI>();
		if (meshProUI != null)
		{
			meshProUI.text  = text;
			meshProUI.color = color;
		}
	}
}
