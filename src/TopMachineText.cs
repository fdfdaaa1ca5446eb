/*
 * Drives the top machine's text. Start hands its TextMesh to GameHudController and runs a short
 * coin-inserted sequence that clears and shows the upper-cased message three times, then starts a
 * blink loop. Awake saves the starting text colour and a copy with zero alpha. BlinkText swaps
 * between the two colours, staying visible for 2 seconds and hidden for 0.2 seconds, and
 * reschedules itself on every call.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class TopMachineText : TrickBehaviour2D {
	//------------------------------------------
	private TextMesh _textMesh;
	private Color _textColor;
	private Color _offColor;
	//------------------------------------------

	//--------------------------------------------
	public override void Awake() {
		base.Awake();
		_textMesh = GetComponent<TextMesh>();
		_textColor = _textMesh.color;
		_offColor = _textColor;
		_offColor.a = 0f;
	}
	//--------------------------------------------

	//--------------------------------------------
	private void Start() {
		GameHudController.TopMachineText = _textMesh;
		StartCoroutine(CoinInsertedText());
	}
	//--------------------------------------------

	//-------------------------------------------
	private IEnumerator CoinInsertedText() {
		yield return new WaitForSeconds(1f);
		_textMesh.text = string.Empty;
		yield return new WaitForSeconds(0.2f);	
		_textMesh.text = GlobalStrings.CoinInserteText.ToUpper();
		yield return new WaitForSeconds(0.5f);
		_textMesh.text = string.Empty;
		yield return new WaitForSeconds(0.2f);
		_textMesh.text = GlobalStrings.CoinInserteText.ToUpper();
		yield return new WaitForSeconds(0.5f);
		_textMesh.text = string.Empty;
		yield return new WaitForSeconds(0.2f);
		_textMesh.text = GlobalStrings.CoinInserteText.ToUpper();
		// The first BlinkText call comes 1 s after the last show and hides the text, unless its
		// alpha is already exactly 0.
		Invoke("BlinkText",1f);
	}

	private void BlinkText() {
		// Only an alpha of exactly zero counts as hidden; any other alpha is treated as visible
		// and switched off.
		if (_textMesh.color.a == 0f) {
			_textMesh.color = _textColor;
			Invoke("BlinkText",2f);
		}
		else {
			_textMesh.color = _offColor;
			Invoke("BlinkText",0.2f);
		}
	}
	//-------------------------------------------

}
