using UnityEngine;

/// <summary>
/// One square cell of the road, 2 units across; north is +z and east is +x.
/// </summary>
public class RoadCell
{
    public enum cellType
    {
        I_Tile,
        I_Tile_Switch,
        I_Tile_Half_L,
        I_Tile_Half_R,
        I_Tile_Half_Front_L,
        I_Tile_Half_Front_R,
        I_Tile_Half_Rear_L,
        I_Tile_Half_Rear_R,
        I_Tile_Half_Both_L,
        I_Tile_Half_Both_R,
        I_Tile_Half_Wide_L,
        I_Tile_Half_Wide_R,
        I_Tile_Broken,
        I_Tile_Jump,
        I_Tile_JumpDuck,
        I_Tile_Duck,
        L_Tile,
        T_Tile
    }

    public enum cellDirection
    {
        north,
        east,
        south,
        west
    }

    public cellType type;
    public cellDirection direction;
    public GameObject mesh;
    public GameObject coinObject;
    public int roadThemeSubSet;

    /// <summary>
    /// The offset from the cell's centre of the point at progress (0 to 1) on the line from the
    /// middle of the edge where the runner comes in, heading entry, to the middle of the edge where
    /// it leaves, heading exit.
    /// </summary>
    public Vector3 getCellProgressPosition(float progress, cellDirection entry, cellDirection exit)
    {
        Vector3 start = Vector3.zero - headingTo(entry);
        Vector3 end = headingTo(exit);
        return start + (end - start) * progress;
    }

    /// <summary>
    /// A turn about the vertical axis by the direction; the right-hand half tiles that CellCollider
    /// mirrors use the left mesh turned round.
    /// </summary>
    public static Quaternion GetMeshOrientation(cellDirection direction, cellType type, int roadThemeSubSet)
    {
        float angle = 90f * (int)direction;
        if ((type == cellType.I_Tile_Half_R) || (type == cellType.I_Tile_Half_Front_R) || (type == cellType.I_Tile_Half_Rear_R) || (type == cellType.I_Tile_Half_Wide_R))
        {
            angle += 180f;
        }
        return Quaternion.Euler(0f, angle, 0f);
    }

    // The middle of the cell's edge that lies that way, 1 unit from the centre.
    private static Vector3 headingTo(cellDirection direction)
    {
        return Quaternion.Euler(0f, 90f * (int)direction, 0f) * Vector3.forward;
    }
}
