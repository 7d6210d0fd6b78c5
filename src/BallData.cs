/*
 * Inspector-edited shop entry for one ball; BallCollection overwrites id with its array index on
 * startup.
 */
using UnityEngine;
[System.Serializable]
public class BallData
{
    public string name;
    public int id;
    public string desc;
    public Sprite render;
    public GameObject ball;
    public bool active;
    public bool unlocked;
    public int price;
    public Color lightColor;
}
