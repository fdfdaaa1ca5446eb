/*
 * Counts the seats that register at start and how many are still unbroken. Each seat break lowers
 * the count, and at zero it plays a sound, shows the theatre-complete goal, updates mission
 * progress and flags a reset. ResetSeats only restores the seats once that flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeatController : TrickBehaviour2D {
    public static SeatController Instance;
    [HideInInspector]
    public List<Seat> Seats;

    /// <summary>
    /// _totalSeats bounds the reset loop over Seats, and _currentSeats is how many are left to
    /// break.
    /// </summary>
    private int _totalSeats;
    private int _currentSeats;

    private bool _isPendingReset;

    public override void Awake() {
        base.Awake();

        Instance = this;

        Seats = new List<Seat>();
        _totalSeats = 0;
        _currentSeats = 0;
        _isPendingReset = false;
    }

    public void AddSeatToList(Seat newSeat) {
        Seats.Add(newSeat);
        _totalSeats++;
        _currentSeats++;
    }

    public void HitSeat() {
        _currentSeats--;
        PinballCadetMissionManager.IncreaseTotalSeats(1);
        // With 4 registered seats, the 4th break brings the count to 0 and triggers completion
        // once.
        if(_currentSeats == 0) {
            MusicManager.Instance.PlayRainbowRoadActivationSound();
            MissionOverlay.Instance.ShowCurrentGoal(1, GlobalStrings.TheaterCompleteText, PinballCadetMissionManager.Instance.GetTheatreIcon());
            PinballCadetMissionManager.IncreaseClearTheater();
            _isPendingReset = true;
        }
    }

    public void ResetSeats() {
        // Calls made before every seat has broken do nothing, so partly broken seats stay broken.
        if (!_isPendingReset) {
            return;
        }

        for(int i = 0; i < _totalSeats; i++) {
            Seats[i].Reset();
        }
        _currentSeats = _totalSeats;
        _isPendingReset = false;
    }
}
