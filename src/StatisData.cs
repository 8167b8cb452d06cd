/*
 * Holds per-id figures for time, output and suffer; Reset empties the id and zeroes every number.
 */
using UnityEngine;

public class StatisData
{
    public string id;
    public float time;
    public float output;
    public float suffer;

    public StatisData()
    {

    }

    public void Reset()
    {
        id = string.Empty;
        time = 0;
        output = 0;
        suffer = 0;
    }
}
