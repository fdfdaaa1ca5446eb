/*
 * Runs waves of shooting targets and a worm boss. Targets register themselves, and one second
 * after Start, ResetGroup raises a shuffled subset whose size grows with the current targets
 * level. Each NotifyTargetDown lowers the active count, and at zero FinishGroup runs one second
 * later. It either starts the boss or, after a boss fight, shows a completion goal and resets
 * again one second later. ActivatingNextGroup is true from the moment a wave is cleared until
 * GroupActivated, and targets ignore hits while it is true.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ShootingTargetGroup : TrickBehaviour2D
{
    /// <summary>
    /// Static, so it is shared by every group in the scene.
    /// </summary>
    public static bool                  IsFightingBoss;
    
    List<ShootingTarget>    _targets;
    int                     _totalTargets;
    int                     _activeTargets;
    bool                    _mustEnableWorm;
    public bool             ActivatingNextGroup;

    public override void Awake()
    {
        base.Awake();

        _targets = new List<ShootingTarget>();
        _totalTargets = 0;
        _activeTargets = 0;
    }

    void Start()
    {       
        // The delay lets targets register in their own Start before the first wave is chosen.
        Invoke("ResetGroup", 1);    
    }    

    public void RegisterNewTarget(ShootingTarget newTarget)
    {
        _targets.Add(newTarget);
        _totalTargets++;
        _activeTargets++;
    }

    public void NotifyTargetDown()
    {
        _activeTargets--;
        PinballCadetMissionManager.IncreaseTotalTargets(1);

        MenuLogic2d.Instance.SetTotalRemainingEnemies(_activeTargets.ToString());
        MenuLogic2d.Instance.SetGoal(_activeTargets, true);

        // At zero, hits are blocked and the next step runs one second later. All these Invoke
        // strings must match the method names.
        if (_activeTargets.Equals(0))
        {
            ActivatingNextGroup = true;
            Invoke("FinishGroup", 1);            
        }
    }

    void FinishGroup()
    {
        // Both branches pause the balls. The first shows a completion goal and resets, and the
        // second spawns the boss one second later.
        if (!_mustEnableWorm || IsFightingBoss)
        {
            BallGenerator2d.Instance.PauseAllBalls();

            if (!IsFightingBoss)
            {
                MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.TargetsHitCompleteText , 
                    PinballCadetMissionManager.Instance.GetTargetsIcon());
                PinballCadetMissionManager.Instance.TargetsComplete();
                PinballCadetMissionManager.IncreaseHitTargets();
            }
            else
            {
                GameplayMusicManager.Instance.PlayRandomGameplayMusic();
                MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.WormBossDefeatedText, 
                    PinballCadetMissionManager.Instance.GetWormIcon());
                PinballCadetMissionManager.Instance.TargetsComplete();
                PinballCadetMissionManager.IncreaseDefeatWorm();
            }

            Invoke("ResetGroup", 1);
        }
        else
        {
            BallGenerator2d.Instance.PauseAllBalls();
            Invoke("ActivateBoss", 1);
        }
    }

    void ResetGroup()
    {
        IsFightingBoss = false; 

        BallGenerator2d.Instance.ResumeAllBalls();

        // For example, with 3 initial targets and 2 per level, level 4 asks for 3 + 2 * 3 = 9
        // targets, capped at MaxNumberOfTargets.
        var totalTargetsForThisLevel = GlobalDeclarations.InitialNumberOfTargets + GlobalDeclarations.TargetsPerLevel * (PinballCadetMissionManager.CurrentTargetsLevel - 1);

        // Both paths leave _mustEnableWorm true, so the next cleared wave leads FinishGroup to the
        // boss.
        _mustEnableWorm = true;
        if (totalTargetsForThisLevel > GlobalDeclarations.MaxNumberOfTargets)
        {            
            _mustEnableWorm = true;
            totalTargetsForThisLevel = GlobalDeclarations.MaxNumberOfTargets;         
        }

        // Shuffling picks a different subset of registered targets for each wave. The loop needs
        // at least as many registered targets as the computed count.
        _targets.Shuffle();
        for (int i = 0; i<totalTargetsForThisLevel; i++)
        {
            _targets[i].ResetTarget();
        }

        _activeTargets = totalTargetsForThisLevel;

        MenuLogic2d.Instance.SetTotalRemainingEnemies(totalTargetsForThisLevel.ToString());
        Invoke("GroupActivated", 1);
    }

    void ActivateBoss()
    {
        BallGenerator2d.Instance.ResumeAllBalls();

        IsFightingBoss = true;
        _mustEnableWorm = false;
        GameObject worm = TrickPoolManager.Instance.GetWorm();
        worm.transform.parent = transform;
        worm.transform.localPosition = Vector3.zero;
        // The head's Manager is pointed at this group. With _activeTargets set to 1, a single
        // NotifyTargetDown ends the boss fight.
        worm.transform.Find("BossController/Head").GetComponent<DeformablePiece>().Manager = this;
        worm.SetActive(true);

        _activeTargets = 1;

        MenuLogic2d.Instance.SetTotalRemainingEnemies(_activeTargets.ToString());
        Invoke("GroupActivated", 1);
    }

    void GroupActivated()
    {
        ActivatingNextGroup = false;
        MenuLogic2d.Instance.SetGoal(_activeTargets, true);
    }
}
