/*
 * Shows one sprite from BumperSprites and moves to the next one on every collision, starting from
 * StartingIndex.
 */
using UnityEngine;

public class ChangeableColorBumper : TrickBehaviour2D
{
    public Sprite[] BumperSprites;
    public int StartingIndex;

    private int _currentIndex;
    private int _maxIndex;

    void Start()
    {
        _currentIndex = StartingIndex;
        spriteRenderer.sprite = BumperSprites[_currentIndex];
        _maxIndex = BumperSprites.Length - 1;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Wraps past the last index back to 0, so with three sprites index 2 goes to 0.
        _currentIndex = _currentIndex + 1 > _maxIndex ? 0 : _currentIndex + 1;
        spriteRenderer.sprite = BumperSprites[_currentIndex];
    }
}
