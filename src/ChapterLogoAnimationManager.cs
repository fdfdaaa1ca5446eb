/*
 * Compares the main camera's Y with the previous frame and plays the logo's out clip on leaving
 * the open range between MinY and MaxY, and its in clip on re-entering it.
 */
using UnityEngine;

public class ChapterLogoAnimationManager : TrickBehaviour2D
{
    public float MinY;
    public float MaxY;

    private float _previousY;

    void Update()
    {
        float currentCameraY = Camera.main.transform.position.y;
        // Bounds are exclusive: a frame exactly on MinY or MaxY counts as neither side, so
        // crossing through that value plays nothing.
        if ((currentCameraY > MaxY || currentCameraY < MinY)
            && (_previousY < MaxY && _previousY > MinY))
        {
            //animate out
            animator.Play(animator.runtimeAnimatorController.animationClips[2].name, 0, 0);
        }
        else if ((_previousY < MinY || _previousY > MaxY)
            && (currentCameraY > MinY && currentCameraY < MaxY))
        {
            //animate in
            animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
        }

        _previousY = currentCameraY;
    }
}
