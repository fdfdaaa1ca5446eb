/*
 * Bobs an object up and down along local y without end: each leg moves it PaddingY times the
 * direction value, then flips CurrentDirection and starts the next leg from where it stopped. Only
 * y is driven; x and z follow whatever the transform holds each frame. ShouldMove pauses the
 * running coroutine without losing its progress, Stop ends it, and OnEnable finishes a leg cut off
 * by disabling.
 */
using System.Collections;
using UnityEngine;

public class UpAndDown : TrickBehaviour2D
{
   public GlobalDeclarations.VerticalDirection StartingDirection = GlobalDeclarations.VerticalDirection.Down;
   public GlobalDeclarations.VerticalDirection CurrentDirection;
   
   public float PaddingY = -.7f;

   public float MovementTime = 2f;

   public bool ShouldMove = false;
   
   private bool _movementStarted;

   private IEnumerator _currentCoRoutine;

   private Vector3 _legEnd;

   private void Start()
   {
      CurrentDirection = StartingDirection;
      
      if (ShouldMove)
      {
         StartMoving();
      }
   }

   private void OnDisable()
   {
      Pause();
   }

   private void OnEnable()
   {
      if (_movementStarted)
      {
         // The interrupted leg is finished from where it stopped, in the part of MovementTime left.
         ShouldMove = true;
         // With MovementTime 2 and PaddingY -0.7, a leg stopped 0.35 short of _legEnd resumes over
         // 2 * 0.35 / 0.7 = 1 second.
         DoMove(transform.localPosition, _legEnd, MovementTime * Mathf.Abs(_legEnd.y - transform.localPosition.y) / Mathf.Abs(PaddingY), gameObject);
      }
   }

   public void StartMoving()
   {
      ShouldMove = true;
      DoMove(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y + (int)CurrentDirection * PaddingY, transform.localPosition.z), MovementTime, gameObject);
   }

   public void Pause()
   {
      ShouldMove = false;
   }

   public void Stop()
   {
      ShouldMove = false;
      _movementStarted = false;
      if (_currentCoRoutine != null)
      {
         StopCoroutine(_currentCoRoutine);
      }
   }

   public void Resume()
   {
      ShouldMove = true;
      // After Stop there is no leg to continue, so a new one begins from the current position;
      // otherwise clearing the pause is enough.
      if (!_movementStarted)
      {
         StartMoving();
      }
   }

   private void DoMove(Vector3 start, Vector3 end, float totalTime, GameObject target)
   {
      _movementStarted = true;
      _legEnd = end;
      // Only one leg coroutine runs at a time; the previous one is stopped before the new one
      // replaces it.
      if (_currentCoRoutine != null)
      {
         StopCoroutine(_currentCoRoutine);
      }

      _currentCoRoutine = CR_DoMove(start, end, totalTime, target);
      StartCoroutine(_currentCoRoutine);
   }

   private IEnumerator CR_DoMove(Vector3 start, Vector3 end, float totalTime, GameObject target)
   {
      float t = 0;
      Vector3 oldPos = start;
      Vector3 newPos = end;
      while (t < totalTime)
      {
         if (ShouldMove)
         {
            newPos = new Vector3(transform.localPosition.x, end.y, transform.localPosition.z);
            target.transform.localPosition = Vector3.Lerp(oldPos, newPos, t / totalTime);
            yield return null;
            // Time advances only on frames that move, so while paused t is frozen and the leg
            // later finishes with its remaining share.
            t += Time.deltaTime;
            oldPos = new Vector3(transform.localPosition.x, start.y, transform.localPosition.z);
         }
         else
         {
            yield return null;
         }
      }

      // Snaps to the exact end y, since the last Lerp step uses a t still below totalTime.
      target.transform.localPosition = newPos;
      
      CurrentDirection = CurrentDirection.Equals(GlobalDeclarations.VerticalDirection.Up) ? GlobalDeclarations.VerticalDirection.Down : GlobalDeclarations.VerticalDirection.Up;
      DoMove(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y + (int)CurrentDirection * PaddingY, transform.localPosition.z), MovementTime, gameObject);
   }
}
