/*
 * A plain data record pairing an id with a buff id and its start and end times.
 */
using UnityEngine;

public class ActivityBuffNode
{
    public int Id;
    public int BuffId;
    public int StartTime;
    public int EndTime;
}
