/*
 * A countdown on game time: Startup sets it going, TimeOver tells whether it has run out.
 */
using UnityEngine;

public class Timer
{
    private float _EndTime;

    public void Startup(float seconds)
    {
        _EndTime = Time.time + seconds;
    }

    public bool TimeOver()
    {
        return Time.time >= _EndTime;
    }
}
