using UnityEngine;

/// <summary>
/// Result of WaypointMovement.ScanWaypoints.
/// </summary>
public class FoundWay
{
    public bool found;
    public bool down;
    public bool deadEnd;
    public Vector3 tween;
    public Vector3 target;
}
