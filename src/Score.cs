using UnityEngine;

/// <summary>
/// A pooled score popup drawn with one sprite per digit. ScoreManager clears it and then fills
/// the digits from the least significant end: slot 0 holds the units digit.
/// </summary>
public class Score : TrickBehaviour2D {
    /// <summary>
    /// Digit renderers ordered from the units digit up; slots beyond the score's length stay
    /// empty.
    /// </summary>
    public SpriteRenderer[] Digits;

    /// <summary>
    /// Empties every digit, so a reused popup shows no leftover digits of its previous score.
    /// </summary>
    public void ResetScore() {
        for (int i = 0; i < Digits.Length; i++) {
            Digits[i].sprite = null;
        }
    }

    /// <summary>
    /// Shows the sprite in the digit slot; a score longer than the slots loses its highest digits.
    /// </summary>
    public void SetSprite(int index, Sprite sprite) {
        if (index < 0 || index >= Digits.Length) {
            return;
        }

        Digits[index].sprite = sprite;
    }
}
