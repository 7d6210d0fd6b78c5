/*
 * Holds per-level settings in inspector fields: time limit, key holder, center point and play
 * options.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
    public float levelTime;
    public Transform keyHolder;
    public Vector3 center;
    public bool coloredTiles;
    public bool mixed;
    public bool jumpAllowed = true;
    public float distance = 45;
}
