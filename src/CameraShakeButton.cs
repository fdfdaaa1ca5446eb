/*
 * Every frame, sets the button's image and its disabled, highlighted and pressed sprites from
 * MenuLogic2d.CamShakeEnabled. The toggle then shows On or Off whether the button is hovered,
 * pressed or idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraShakeButton : TrickBehaviour2D
{
    public Sprite ButtonOn;
    public Sprite ButtonOff;

    private Button _button;
    private Image _buttonImg;

    void Start()
    {
        _button = this.GetComponent<Button>();
        _buttonImg = this.GetComponent<Image>();
    }

    void Update()
    {
        //gotta be a better way to do this, but whatever
        Sprite sprite = MenuLogic2d.CamShakeEnabled ? ButtonOn : ButtonOff;
        var spriteState = new SpriteState() {
            disabledSprite = sprite,
            highlightedSprite = sprite,
            pressedSprite = sprite};
        _button.spriteState = spriteState;
        _buttonImg.sprite = sprite;
    }
}
