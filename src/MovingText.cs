/*
 * Types AddThisToTheText onto InitialText one character every Delay seconds. After the last
 * character it appends a space and types the text again, so with "Loading" and "..." the label
 * goes "Loading.", "Loading..", "Loading...", "Loading... ", "Loading... .". Enabling resets the
 * label to InitialText, and disabling stops the typing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingText : TrickBehaviour2D
{
    public Text   TheText;
    public string AddThisToTheText;
    public string InitialText;
    public float  Delay;

    private int _currentIndex;

    private void OnEnable()
    {
        CancelInvoke("AddCharToText");
        TheText.text  = InitialText;
        _currentIndex = 0;
        InvokeRepeating("AddCharToText", 0, Delay);
    }

    private void OnDisable()
    {
        CancelInvoke("AddCharToText");
    }

    private void AddCharToText()
    {
        if (_currentIndex < AddThisToTheText.Length)
        {
            TheText.text += AddThisToTheText[_currentIndex];
            _currentIndex++;
        }
        else
        {
            TheText.text += " ";
            _currentIndex = 0;
        }
    }
}
