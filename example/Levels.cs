/*
 * Builds level prefabs from eight text maps. Register gives Host one factory per level number, and
 * Build picks the map, turns each character into trigger markers, ground cubes and scripted
 * objects, and fills a LevelData with the time limit, jump flag, tile mode and mean waypoint
 * position. Rows before the 'v' row are placed on a vertical face; the rest lie flat at y = 0,
 * with the start cell at the origin. Piece makes every marker, so each one has a small trigger
 * BoxCollider and a tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level prefabs "Levels/Level1" to "Levels/Level50"; level N uses map (N - 1) % 8. A map lists its rows north
/// (+z) first, one column per x, on the top face (y = 0): '.' waypoint, 'S' start (the world origin, facing +z),
/// 'K' key, 'C' coin, 'T' clock, 'G' goal, 't' colour tile, 'B' breakable block, 'O' obstacle crossing from x-1
/// to x+1, 'X' spring trap, '#' stopper on a waypoint, ' ' nothing. A row with 'v' (twisters) is the edge: the rows north of
/// it run down the side face beyond that edge, one unit lower each.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Two maps use -1 for time; Build copies the value to levelTime unchanged.
    /// </summary>
    static readonly (string map, float time, bool jump)[] maps =
    {
        ("G/./K/S", 30, false),
        ("#/GCK#/./S", 60, false),
        ("G/./ /T/S", 20, true),
        ("G/K/./v/./K/S", -1, false),
        ("tt/tt/S", -1, false),
        ("t.K/t ./S.G", 40, false),
        ("G/X/./O/S", 30, true),
        ("G/./B/B/S", 30, true),
    };

    public static void Register()
    {
        for (int n = 1; n <= 50; n++)
        {
            // The copy is needed because a for loop's variable is shared by all iterations;
            // capturing n directly would make every factory see 51.
            int level = n;
            Host.RegisterPrefab("Levels/Level" + n, () => Build(level));
        }
    }

    static GameObject Build(int n)
    {
        (string map, float time, bool jump) = maps[(n - 1) % maps.Length];
        string[] rows = map.Split('/');
        // start is the row holding 'S' and sx its column; subtracting sx puts the start cell at x
        // = 0. Every map has an 'S'.
        int start = Array.FindIndex(rows, r => r.Contains('S')), sx = rows[start].IndexOf('S');
        // fold is -1 when no row has 'v', so r < fold is false for every row and the whole map
        // lies flat.
        int fold = Array.FindIndex(rows, r => r.Contains('v'));

        LevelData data = Kit.Add<LevelData>("Level" + n);
        Transform level = data.transform;
        data.levelTime = time;
        data.jumpAllowed = jump;
        // Tiles with keys set mixed, tiles alone set coloredTiles: "t.K/t ./S.G" is mixed,
        // "tt/tt/S" is coloredTiles, and maps without 't' set neither.
        data.mixed = map.Contains('t') && map.Contains('K');
        data.coloredTiles = map.Contains('t') && !data.mixed;
        data.keyHolder = Kit.AddObject("KeyHolder", level).transform;
        GameObject hud = KeyHud();
        Material painted = new Material("Painted");
        HashSet<Vector3> grounds = new HashSet<Vector3>();
        Vector3 sum = Vector3.zero;
        int count = 0;

        for (int r = 0; r < rows.Length; r++)
        {
            for (int c = 0; c < rows[r].Length; c++)
            {
                char ch = rows[r][c];
                bool side = r < fold;
                // Flat cells use z = start - r, so in "G/./K/S" (start 3) G lies at z = 3. In
                // "G/K/./v/./K/S" (start 6, fold 3) G is a side cell at (0, -3, 3), and the 'v'
                // row itself lies flat at (0, 0, 3).
                Vector3 p = side ? new Vector3(c - sx, r - fold, start - fold) : new Vector3(c - sx, 0, start - r);
                Vector3 up = side ? Vector3.forward : Vector3.up;
                if (ch == ' ')
                {
                    continue;
                }
                // A '#' cell gets a stopper and then falls through to an ordinary waypoint, while
                // a 'v' cell gets only the twister: no waypoint, no ground, no place in the centre
                // average.
                if (ch == 'v' || ch == '#')
                {
                    Piece(ch == 'v' ? "Twister" : "Stopper", level, p, ch == 'v' ? "Twister" : "Stopper").layer = LayerMask.NameToLayer("Waypoints");
                    if (ch == 'v')
                    {
                        continue;
                    }
                }
                GameObject waypoint = Piece("Waypoint", level, p, "Waypoint");
                waypoint.layer = LayerMask.NameToLayer("Waypoints");
                // Side waypoints are turned 90 degrees about x so they stand on the vertical face.
                waypoint.transform.rotation = side ? Quaternion.Euler(90, 0, 0) : Quaternion.identity;
                sum += p;
                count++;
                GameObject ground = null;
                // Add returns false for a position already taken, leaving ground null. In the
                // folded map, the side '.' at (0, -1, 3) and the flat '.' at (0, 0, 2) both need
                // (0, -1, 2), so only one cube is made.
                if (grounds.Add(p - up))
                {
                    ground = Kit.AddObject("Ground", level);
                    ground.transform.position = p - up;
                    ground.AddComponent<MeshRenderer>();
                }
                switch (ch)
                {
                    case 'K':
                        // Keys go under keyHolder rather than the level root, and every key in a
                        // level gets the same HUD prefab made by KeyHud.
                        Item(data.keyHolder, p, CollectibleType.Key, 1).UIPrefab = hud;
                        break;
                    case 'C':
                        Item(level, p, CollectibleType.Coin, 10);
                        break;
                    case 'T':
                        Item(level, p, CollectibleType.Clock, 5);
                        break;
                    case 'G':
                        Goal goal = Piece("Goal", level, p, "Goal").AddComponent<Goal>();
                        // The closed effect starts active and the open effect inactive.
                        goal.particleMala = Kit.AddObject("ClosedEffect", goal.transform);
                        goal.particle = Kit.AddObject("OpenEffect", goal.transform, false);
                        break;
                    case 't':
                        ChangingGround tile = Piece("Tile", level, p, "Block").AddComponent<ChangingGround>();
                        tile.rend = tile.gameObject.AddComponent<MeshRenderer>();
                        // All tiles of a level share the one painted material.
                        tile.activeColor = painted;
                        break;
                    case 'O':
                        // The obstacle starts one unit to the left of the cell and has endPos one
                        // unit to the right; its box is 0.6 instead of Piece's default 0.2.
                        MovingObstacle obstacle = Piece("Obstacle", level, p - Vector3.right, "Obstacle", 0.6f).AddComponent<MovingObstacle>();
                        obstacle.endPos = p + Vector3.right;
                        obstacle.timeToMove = obstacle.rollingTime = 1;
                        obstacle.curve = Kit.Linear();
                        break;
                    case 'X':
                        SpringTrap trap = Kit.Add<SpringTrap>("SpringTrap", level);
                        trap.transform.position = p;
                        // The spikes are a child of the trap, one unit below it at the ground
                        // position.
                        trap.spikes = Piece("Spikes", trap.transform, p - up, "Obstacle").transform;
                        trap.waitTime = 2;
                        trap.springTime = 0.2f;
                        trap.spikeTime = 1;
                        trap.curve = Kit.Linear();
                        break;
                    case 'B':
                        // The breakable block is the ground cube under this cell, so it exists
                        // only when this cell made that cube; adjacentWayPoints starts empty.
                        BreakableBlock block = ground.AddComponent<BreakableBlock>();
                        block.adjacentWayPoints = new List<GameObject>();
                        block.fallingSpeed = 5;
                        block.fallingTime = 1;
                        block.shakingTime = 0.5f;
                        block.shakingAmount = 0.05f;
                        break;
                }
            }
        }
        // center is the mean of all waypoint positions, '#' cells included and twisters excluded;
        // the 'S' cell always adds one, so count is never zero.
        data.center = sum / count;
        return data.gameObject;
    }

    /// <summary>A small trigger marker, so the scripts' short sweeps meet only what they should.</summary>
    public static GameObject Piece(string name, Transform parent, Vector3 position, string tag, float size = 0.2f)
    {
        // Position is set in world space, not relative to parent.
        GameObject piece = Kit.AddObject(name, parent);
        piece.transform.position = position;
        piece.tag = tag;
        BoxCollider box = piece.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = true;
        return piece;
    }

    static Collectible Item(Transform parent, Vector3 position, CollectibleType type, int value)
    {
        // The object takes the enum's name, e.g. "Coin" or "Key", and every item gets the
        // "Collectible" tag whatever its type.
        Collectible item = Piece(type.ToString(), parent, position, "Collectible").AddComponent<Collectible>();
        item.collectibleType = type;
        item.value = value;
        item.orientation = Orientation.Up;
        item.degreesToRotate = 90;
        item.wobblingSpeed = 0.1f;
        item.timeFloating = 0.5f;
        return item;
    }

    /// <summary>The key's HUD slot prefab, shown as a text so the console prints it.</summary>
    static GameObject KeyHud()
    {
        KeyTracker tracker = Kit.Add<KeyTracker>("KeySlot");
        // "missing" starts visible and "found" starts inactive.
        tracker.missingkey = Kit.AddText("KeyMissing", tracker.transform, "missing").gameObject;
        tracker.foundKey = Kit.AddText("KeyFound", tracker.transform, "found", false).gameObject;
        return tracker.gameObject;
    }
}
