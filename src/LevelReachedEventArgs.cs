/*
 * Event data carrying the integer number of a reached level.
 */
using System;

public class LevelReachedEventArgs : EventArgs
{
    public LevelReachedEventArgs(int number)
    {
        Number = number;
    }

    public int Number { get; private set; }
}
