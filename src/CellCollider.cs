/*
 * Holds the obstacle bands of one road cell, set in the inspector, and turns a runner's position
 * on the cell into a collision result. Each band is a range of cell progress. The jump and duck
 * bands look only at progress and the current action, while the two lean bands also test the
 * player's sideways tilt against left and right limits, with an inner stumble strip on each side.
 * getCollisionResult runs the jump, duck, lean1 and lean2 checks in that order and keeps the last
 * hit, so a later band overrides an earlier one. The chaser overload applies a reduced set of
 * checks, and OnDrawGizmos draws the same bands in the editor.
 */
using UnityEngine;

public class CellCollider : MonoBehaviour
{
    /// <summary>
    /// These are latches set by the lean1 and lean2 stumble checks, so each band reports
    /// noLeanStumble at most once; only these setters clear them, since nothing else in this class
    /// does.
    /// </summary>
    public bool hasStumbled1
    {
        get { return _hasStumbled1; }
        set { _hasStumbled1 = value; }
    }

    public bool hasStumbled2
    {
        get { return _hasStumbled2; }
        set { _hasStumbled2 = value; }
    }

    /// <summary>
    /// Half-width of the player across the cell, applied to tilt on both sides in the lean tests;
    /// the player spans 0.1, so an edge width under 0.1 leaves no room to stumble.
    /// </summary>
    private static float _playerRadiusX = 0.05f;
    private static float _playerRadiusZ = 0.1f;

    /// <summary>
    /// Jump thresholds in cell progress; the graded gap bands run from jumpStart to jumpSplat to
    /// jumpStumble to jumpEnd, so each band is empty unless the values ascend.
    /// </summary>
    public bool jumpActive;
    public float jumpStart;
    public float jumpSplat;
    public float jumpStumble;
    public float jumpEnd;

    /// <summary>
    /// Duck band in cell progress, checked from duckStart to duckEnd and also on the frame the
    /// runner passes duckEnd.
    /// </summary>
    public bool duckActive;
    public float duckStart;
    public float duckEnd;
    

    /// <summary>
    /// Lean band made of a progress range Start to End, a lateral range Left to Right compared with
    /// player.tilt, and EdgeWidth strips inside each side that give a stumble instead of a hit;
    /// getCollisionResult mirrors these values on the _R half tile types.
    /// </summary>
    public bool lean1Active;
    public float lean1Start;
    public float lean1End;
    public float lean1Left;
    public float lean1Right;
    public float lean1EdgeWidth;

    /// <summary>
    /// Same layout as lean1, but with its own latch and with jumping always exempt.
    /// </summary>
    public bool lean2Active;
    public float lean2Start;
    public float lean2End;
    public float lean2Left;
    public float lean2Right;
    public float lean2EdgeWidth;

    public string splatSound = string.Empty;

    /// <summary>
    /// When true, jumping also clears a duck band; when false, only sliding does.
    /// </summary>
    public bool canJumpOverDuck = false;

    private bool _hasStumbled1 = false;
    private bool _hasStumbled2 = false;


    /// <summary>
    /// Starts from none and lets each active section overwrite result, so if several bands hit on
    /// one frame, lean2 wins over lean1, lean1 over duck, and duck over jump.
    /// </summary>
    public PlayerController.playerCollisionResult getCollisionResult(PlayerController player)
    {
        PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;

        // jump cell
        if (jumpActive)
        {
            if ((player.currentCell.type == RoadCell.cellType.I_Tile_Broken) || (player.currentCell.type == RoadCell.cellType.I_Tile_Switch))
            {
                // The graded bands share endpoints, and at a shared value the later check wins;
                // progress exactly equal to jumpSplat yields noJumpGapAlmost.
                if ((player.cellProgress >= jumpStart) && (player.cellProgress <= jumpSplat) && (player.currentAction != PlayerController.playerAction.jumping))
                {
                    result = PlayerController.playerCollisionResult.noJumpGap;
                }
                if ((player.cellProgress >= jumpSplat) && (player.cellProgress <= jumpStumble) && (player.currentAction != PlayerController.playerAction.jumping))
                {
                    result = PlayerController.playerCollisionResult.noJumpGapAlmost;
                }
                if ((player.cellProgress >= jumpStumble) && (player.cellProgress <= jumpEnd) && (player.currentAction != PlayerController.playerAction.jumping))
                {
                    result = PlayerController.playerCollisionResult.NoJumpGapOnlyJust;
                }
                // Covers the frame on which progress moves past jumpEnd, coming from at or before
                // it or with cellProgressAdvancedThisFrame set, so a large step cannot skip the
                // band; a runner who is not jumping gets noJumpGap.
                if ((player.cellProgressLastFrame <= jumpEnd) || (player.cellProgressAdvancedThisFrame))
                {
                    if ((player.cellProgress > jumpEnd) && (player.currentAction != PlayerController.playerAction.jumping))
                    {
                        result = PlayerController.playerCollisionResult.noJumpGap;
                    }
                }
            }

            // A jump obstacle has no graded bands: anywhere from jumpStart to jumpEnd, or on the
            // frame of passing jumpEnd, a runner who is not jumping gets noJumpObstacle.
            if (player.currentCell.type == RoadCell.cellType.I_Tile_Jump)
            {
                if (
                        ((player.cellProgress >= jumpStart) && (player.cellProgress <= jumpEnd)) ||
                        (((player.cellProgressLastFrame <= jumpEnd) || (player.cellProgressAdvancedThisFrame)) && (player.cellProgress > jumpEnd))
                    )
                {
                    if (player.currentAction != PlayerController.playerAction.jumping)
                    {
                        result = PlayerController.playerCollisionResult.noJumpObstacle;
                    }
                }
            }
        }

        // ducking cell
        if (duckActive)
        {
            // Same band-or-crossing test as the jump tile, using duckStart and duckEnd.
            if (
                    ((player.cellProgress >= duckStart) && (player.cellProgress <= duckEnd)) ||
                    (((player.cellProgressLastFrame <= duckEnd) || (player.cellProgressAdvancedThisFrame)) && (player.cellProgress > duckEnd))
                )
            {
                if (canJumpOverDuck)
                {
                    if ((player.currentAction != PlayerController.playerAction.jumping) && (player.currentAction != PlayerController.playerAction.sliding))
                    {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
                else
                {
                    if (player.currentAction != PlayerController.playerAction.sliding)
                    {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
            }
        }

        // lean1 cell
        if (lean1Active)
        {
            float left = lean1Left;
            float right = lean1Right;
            float start = lean1Start;
            float end = lean1End;

            // On right-hand half tiles the band is mirrored: the sides swap and negate, and
            // progress becomes 1 minus itself, reordered if needed. For example, Left -0.5, Right
            // 0.2, Start 0.2, End 0.6 gives left -0.2, right 0.5, start 0.8, end 0.4, which swaps
            // to 0.4 and 0.8.
            if ((player.currentCell.type == RoadCell.cellType.I_Tile_Half_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R))
            {
                left = lean1Right * -1;
                right = lean1Left * -1;
                start = 1 - lean1Start;
                end = 1 - lean1End;

                if (start > end)
                {
                    start = 1 - lean1End;
                    end = 1 - lean1Start;
                }
            }

            // Jumping clears lean1 except on Half_Rear tiles, where the band is checked even
            // mid-jump.
            if ((player.currentAction != PlayerController.playerAction.jumping) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L))
            {
                if ((player.cellProgress >= start) && (player.cellProgress <= end))
                {
                    // Only a player wholly inside left to right, counting its 0.05 half-width,
                    // collides; a player overlapping a side or outside the band gets no lean1
                    // result.
                    if (
                        ((player.tilt - _playerRadiusX) >= left) &&
                        ((player.tilt + _playerRadiusX) <= right)
                    )
                    {
                        // A player wholly within EdgeWidth of either side stumbles instead of
                        // hitting. With left -0.5, right 0.2 and edge 0.2, tilt -0.42 spans -0.47
                        // to -0.37, inside the -0.3 strip limit, so it stumbles; tilt -0.2 spans
                        // -0.25 to -0.15 and is in the interior.
                        if (((player.tilt + _playerRadiusX) <= (left + lean1EdgeWidth)) || ((player.tilt - _playerRadiusX) >= (right - lean1EdgeWidth)))
                        {
                            // Half_Rear tiles never stumble, so on them the edge strip gives no
                            // lean1 result; elsewhere only one stumble is reported until
                            // hasStumbled1 is cleared.
                            if ((!_hasStumbled1) && (player.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_R) && (player.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_L))
                            {
                                _hasStumbled1 = true;
                                result = PlayerController.playerCollisionResult.noLeanStumble;
                            }
                        }
                        else
                        {
                            // The interior of the band is a hit: an obstacle on Half_Rear tiles
                            // and a gap on all others.
                            if ((player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L))
                            {
                                result = PlayerController.playerCollisionResult.noJumpObstacle;
                            }
                            else
                            {
                                result = PlayerController.playerCollisionResult.noJumpGap;
                            }
                        }
                    }
                }
            }
            
        }

        // lean2 cell
        if (lean2Active)
        {
            float left = lean2Left;
            float right = lean2Right;
            float start = lean2Start;
            float end = lean2End;

            if ((player.currentCell.type == RoadCell.cellType.I_Tile_Half_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R) || (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R))
            {
                left = lean2Right * -1;
                right = lean2Left * -1;
                start = 1 - lean2Start;
                end = 1 - lean2End;

                if (start > end)
                {
                    start = 1 - lean2End;
                    end = 1 - lean2Start;
                }
            }

            // Unlike lean1, any jump clears lean2 on every tile type.
            if ((player.currentAction != PlayerController.playerAction.jumping) && (player.cellProgress >= start) && (player.cellProgress <= end))
            {
                if (
                    ((player.tilt - _playerRadiusX) >= left) &&
                    ((player.tilt + _playerRadiusX) <= right)
                    )
                {
                    // Same edge-strip test as lean1, using lean2EdgeWidth.
                    if (
                        ((player.tilt + _playerRadiusX) <= (left + lean2EdgeWidth)) ||
                        ((player.tilt - _playerRadiusX) >= (right - lean2EdgeWidth))
                        )
                    {
                        // Lean2 has its own latch, _hasStumbled2, so a stumble in lean1's band
                        // does not block one here.
                        if (!_hasStumbled2)
                        {
                            _hasStumbled2 = true;
                            result = PlayerController.playerCollisionResult.noLeanStumble;
                        }
                    }
                    else
                    {
                        // The interior of the lean2 band reports noLean, whatever the tile type.
                        result = PlayerController.playerCollisionResult.noLean;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Reduced checks for the chaser: on broken or switch tiles only jumpStart to jumpSplat counts,
    /// with no graded bands, no lean sections and no test for progress passing an end between
    /// frames. Results still use the player enum and the same rule that the last section to hit
    /// wins.
    /// </summary>
    public PlayerController.playerCollisionResult getCollisionResult(ChaserController chaser)
    {
        PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;

        // jump cell
        if (jumpActive)
        {
            if ((chaser.currentCell.type == RoadCell.cellType.I_Tile_Broken) || (chaser.currentCell.type == RoadCell.cellType.I_Tile_Switch))
            {
                if ((chaser.cellProgress >= jumpStart) && (chaser.cellProgress <= jumpSplat) && (chaser.currentAction != ChaserController.chaserAction.jumping))
                {
                    result = PlayerController.playerCollisionResult.noJumpGap;
                }
            }
            if (chaser.currentCell.type == RoadCell.cellType.I_Tile_Jump)
            {
                if ((chaser.cellProgress >= jumpStart) && (chaser.cellProgress <= jumpEnd) && (chaser.currentAction != ChaserController.chaserAction.jumping))
                {
                    result = PlayerController.playerCollisionResult.noJumpObstacle;
                }
            }
        }

        // ducking cell
        if (duckActive)
        {
            if ((chaser.cellProgress >= duckStart) && (chaser.cellProgress <= duckEnd))
            {
                if (canJumpOverDuck)
                {
                    if ((chaser.currentAction != ChaserController.chaserAction.jumping) && (chaser.currentAction != ChaserController.chaserAction.sliding))
                    {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
                else
                {
                    if (chaser.currentAction != ChaserController.chaserAction.sliding)
                    {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Editor view of the bands, drawn without mirroring for a north-facing cell; a throwaway
    /// RoadCell maps progress to an offset from this transform, and every mark is raised by 0.8.
    /// </summary>
    void OnDrawGizmos()
    {
        RoadCell dummyCell = new RoadCell();
        dummyCell.direction = RoadCell.cellDirection.north;

        // jump cell
        if (jumpActive)
        {
            Vector3 iconStart = transform.position + dummyCell.getCellProgressPosition(jumpStart, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            iconStart.y += 0.8f;
            // Each jump threshold gets a 2-unit line centred on it, plus its own icon.
            Gizmos.DrawRay(iconStart + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(iconStart, "ico_js.png");

            Vector3 iconSplat = transform.position + dummyCell.getCellProgressPosition(jumpSplat, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            iconSplat.y += 0.8f;
            Gizmos.DrawRay(iconSplat + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(iconSplat, "ico_jh.png");

            Vector3 iconStumble = transform.position + dummyCell.getCellProgressPosition(jumpStumble, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            iconStumble.y += 0.8f;
            Gizmos.DrawRay(iconStumble + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(iconStumble, "ico_jt.png");

            Vector3 iconEnd = transform.position + dummyCell.getCellProgressPosition(jumpEnd, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            iconEnd.y += 0.8f;
            Gizmos.DrawRay(iconEnd + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(iconEnd, "ico_je.png");
        }

        // ducking cell
        if (duckActive)
        {
            // Duck start and duck end each get a line and an icon, like the jump marks.
            Vector3 iconStart = transform.position + dummyCell.getCellProgressPosition(duckStart, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            iconStart.y += 0.8f;
            Gizmos.DrawRay(iconStart + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(iconStart, "ico_ds.png");

            Vector3 iconEnd = transform.position + dummyCell.getCellProgressPosition(duckEnd, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            iconEnd.y += 0.8f;
            Gizmos.DrawRay(iconEnd + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(iconEnd, "ico_de.png");
        }

        // lean1 cell
        if (lean1Active)
        {
            // The lean band is drawn as a rectangle from Start to End and from Left to Right on x,
            // with one inner line EdgeWidth in from each side to mark the stumble strips.
            Vector3 barStart = transform.position + dummyCell.getCellProgressPosition(lean1Start, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            Vector3 barEnd = transform.position + dummyCell.getCellProgressPosition(lean1End, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            barStart.y += 0.8f;
            barEnd.y += 0.8f;

            Vector3 barStartLeft = barStart;
            barStartLeft.x += lean1Left;
            Vector3 barStartRight = barStart;
            barStartRight.x += lean1Right;
            Vector3 barEndLeft = barEnd;
            barEndLeft.x += lean1Left;
            Vector3 barEndRight = barEnd;
            barEndRight.x += lean1Right;

            Gizmos.DrawLine(barStartLeft, barStartRight);
            Gizmos.DrawLine(barEndLeft, barEndRight);
            Gizmos.DrawLine(barStartLeft, barEndLeft);
            Gizmos.DrawLine(barStartRight, barEndRight);

            Vector3 barStartLeft2 = barStartLeft;
            barStartLeft2.x += lean1EdgeWidth;
            Vector3 barEndLeft2 = barEndLeft;
            barEndLeft2.x += lean1EdgeWidth;
            Gizmos.DrawLine(barStartLeft2, barEndLeft2);

            Vector3 barStartRight2 = barStartRight;
            barStartRight2.x -= lean1EdgeWidth;
            Vector3 barEndRight2 = barEndRight;
            barEndRight2.x -= lean1EdgeWidth;
            Gizmos.DrawLine(barStartRight2, barEndRight2);
        }

        // lean2 cell
        if (lean2Active)
        {
            // Same rectangle and edge lines as lean1, drawn with the lean2 values.
            Vector3 barStart = transform.position + dummyCell.getCellProgressPosition(lean2Start, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            Vector3 barEnd = transform.position + dummyCell.getCellProgressPosition(lean2End, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            barStart.y += 0.8f;
            barEnd.y += 0.8f;

            Vector3 barStartLeft = barStart;
            barStartLeft.x += lean2Left;
            Vector3 barStartRight = barStart;
            barStartRight.x += lean2Right;
            Vector3 barEndLeft = barEnd;
            barEndLeft.x += lean2Left;
            Vector3 barEndRight = barEnd;
            barEndRight.x += lean2Right;

            Gizmos.DrawLine(barStartLeft, barStartRight);
            Gizmos.DrawLine(barEndLeft, barEndRight);
            Gizmos.DrawLine(barStartLeft, barEndLeft);
            Gizmos.DrawLine(barStartRight, barEndRight);

            Vector3 barStartLeft2 = barStartLeft;
            barStartLeft2.x += lean2EdgeWidth;
            Vector3 barEndLeft2 = barEndLeft;
            barEndLeft2.x += lean2EdgeWidth;
            Gizmos.DrawLine(barStartLeft2, barEndLeft2);

            Vector3 barStartRight2 = barStartRight;
            barStartRight2.x -= lean2EdgeWidth;
            Vector3 barEndRight2 = barEndRight;
            barEndRight2.x -= lean2EdgeWidth;
            Gizmos.DrawLine(barStartRight2, barEndRight2);
        }
    }
}
