/*
 * Checks how CellCollider turns a runner's cell type, progress through the cell, action and tilt
 * into a collision result, and how it draws its zones as gizmos. Each test builds a collider on a
 * fresh GameObject, switches on one or more zones (jump, duck, two lean zones) with progress
 * bands, then asks getCollisionResult about runners or a chaser that carry only the fields the
 * check reads. Some tests call the same collider several times in a row, because a lean zone
 * latches a stumble on the collider between calls, so the order of those asserts matters.
 */
using System;
using UnityEngine;
using Xunit;

using Result = PlayerController.playerCollisionResult;
using Action = PlayerController.playerAction;
using CellType = RoadCell.cellType;

public class CellColliderTests
{
    private static CellCollider Collider()
    {
        // Setup.Clear unloads the previous scene first, so each collider starts alone, and any
        // zone a test does not switch on keeps the component's default.
        Setup.Clear();
        return new GameObject("Cell").AddComponent<CellCollider>();
    }

    private static PlayerController Runner(CellType type, float progress, Action action, float tilt)
    {
        PlayerController runner = new GameObject("Runner").AddComponent<PlayerController>();
        runner.currentCell = new RoadCell();
        runner.currentCell.type = type;
        runner.cellProgress = progress;
        // Setting last-frame progress equal to the current one makes the frame cover no distance,
        // so only the band at this exact progress can be hit; the overshoot test widens that span
        // by hand.
        runner.cellProgressLastFrame = progress;
        runner.currentAction = action;
        runner.tilt = tilt;
        return runner;
    }

    private static Result Check(CellCollider collider, CellType type, float progress, Action action, float tilt)
    {
        return collider.getCollisionResult(Runner(type, progress, action, tilt));
    }

    private static CellCollider JumpCollider()
    {
        CellCollider collider = Collider();
        collider.jumpActive = true;
        collider.jumpStart = 0.2f;
        collider.jumpSplat = 0.4f;
        collider.jumpStumble = 0.6f;
        collider.jumpEnd = 0.8f;
        return collider;
    }

    [Fact]
    public void JumpBandsOnGapTilesAndJumpObstacles()
    {
        CellCollider collider = JumpCollider();
        // With JumpCollider's bands, 0.3 lies between 0.2 and 0.4, 0.5 between 0.4 and 0.6, and
        // 0.7 between 0.6 and 0.8, giving three graded gap results; broken and switch tiles both
        // count as gaps, and sliding does not clear one.
        Assert.Equal(Result.noJumpGap, Check(collider, CellType.I_Tile_Broken, 0.3f, Action.running, 0f));
        Assert.Equal(Result.noJumpGapAlmost, Check(collider, CellType.I_Tile_Switch, 0.5f, Action.running, 0f));
        Assert.Equal(Result.NoJumpGapOnlyJust, Check(collider, CellType.I_Tile_Broken, 0.7f, Action.sliding, 0f));
        // Jumping clears the gap, and a plain tile reports nothing even with the jump zone on.
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Broken, 0.5f, Action.jumping, 0f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile, 0.5f, Action.running, 0f));
        // A jump tile gives noJumpObstacle at 0.5 rather than the graded gap result a broken tile
        // gets there.
        Assert.Equal(Result.noJumpObstacle, Check(collider, CellType.I_Tile_Jump, 0.5f, Action.running, 0f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Jump, 0.5f, Action.jumping, 0f));
    }

    [Fact]
    public void OvershootPastTheJumpEndStillCounts()
    {
        CellCollider collider = JumpCollider();
        PlayerController runner = Runner(CellType.I_Tile_Broken, 0.95f, Action.running, 0f);
        // Progress 0.95 is past jumpEnd 0.8, so any hit comes from the span since last frame: 0.7
        // to 0.95 reaches back into the zone.
        runner.cellProgressLastFrame = 0.7f;
        Assert.Equal(Result.noJumpGap, collider.getCollisionResult(runner));
        // From 0.9 to 0.95 the whole frame lies past the zone, so nothing is hit.
        runner.cellProgressLastFrame = 0.9f;
        Assert.Equal(Result.none, collider.getCollisionResult(runner));
        // With cellProgressAdvancedThisFrame set, the same 0.9 to 0.95 frame counts as noJumpGap,
        // and as noJumpObstacle once the tile is a jump tile.
        runner.cellProgressAdvancedThisFrame = true;
        Assert.Equal(Result.noJumpGap, collider.getCollisionResult(runner));
        runner.currentCell.type = CellType.I_Tile_Jump;
        Assert.Equal(Result.noJumpObstacle, collider.getCollisionResult(runner));
    }

    [Fact]
    public void DuckZoneClearedBySlidingAndByJumpingOnlyWhenAllowed()
    {
        CellCollider collider = Collider();
        collider.duckActive = true;
        collider.duckStart = 0.3f;
        collider.duckEnd = 0.6f;
        // Progress 0.4 lies in the duck band 0.3 to 0.6; while canJumpOverDuck is off only sliding
        // clears it, so jumping still gives noDuck.
        Assert.Equal(Result.noDuck, Check(collider, CellType.I_Tile_Duck, 0.4f, Action.running, 0f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Duck, 0.4f, Action.sliding, 0f));
        Assert.Equal(Result.noDuck, Check(collider, CellType.I_Tile_Duck, 0.4f, Action.jumping, 0f));
        // With canJumpOverDuck on, jumping clears a JumpDuck tile while running into it still
        // fails.
        collider.canJumpOverDuck = true;
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_JumpDuck, 0.4f, Action.jumping, 0f));
        Assert.Equal(Result.noDuck, Check(collider, CellType.I_Tile_JumpDuck, 0.4f, Action.running, 0f));
    }

    private static CellCollider LeanCollider()
    {
        CellCollider collider = Collider();
        // The zone spans tilt -0.5 to 0.2 between progress 0.3 and 0.6; tilt -0.42 lies within the
        // edge width 0.15 of its left border, at -0.5 to -0.35, and that tilt gives a stumble in
        // the next test.
        collider.lean1Active = true;
        collider.lean1Left = -0.5f;
        collider.lean1Right = 0.2f;
        collider.lean1Start = 0.3f;
        collider.lean1End = 0.6f;
        collider.lean1EdgeWidth = 0.15f;
        return collider;
    }

    [Fact]
    public void LeanZoneMirrorsOnRightHandHalfTilesAndCatchesJumpsOnRearTiles()
    {
        CellCollider collider = LeanCollider();
        // On a left half tile, progress 0.35 and tilt -0.2 fall inside the zone clear of that edge
        // strip and give noJumpGap; jumping clears it.
        Assert.Equal(Result.noJumpGap, Check(collider, CellType.I_Tile_Half_L, 0.35f, Action.running, -0.2f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Half_L, 0.35f, Action.jumping, -0.2f));
        // Mirrored: left -0.2, right 0.5, start 0.4, end 0.7.
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Half_R, 0.35f, Action.running, 0.2f));
        // On the right half tile 0.35 comes before the mirrored start, while 0.65 with tilt 0.2
        // lies inside the mirrored zone; tilt -0.2 sits on its mirrored left border and gives
        // none.
        Assert.Equal(Result.noJumpGap, Check(collider, CellType.I_Tile_Half_R, 0.65f, Action.running, 0.2f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Half_R, 0.65f, Action.running, -0.2f));

        // On a rear half tile a jump inside the zone is caught as noJumpObstacle, and running at
        // tilt -0.42, which stumbled on the front tile, gives none.
        Assert.Equal(Result.noJumpObstacle, Check(collider, CellType.I_Tile_Half_Rear_L, 0.4f, Action.jumping, -0.2f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Half_Rear_L, 0.4f, Action.running, -0.42f));
    }

    [Fact]
    public void EachLeanZoneLatchesItsOwnStumble()
    {
        CellCollider collider = LeanCollider();
        collider.lean2Active = true;
        collider.lean2Left = -0.5f;
        collider.lean2Right = 0.2f;
        collider.lean2Start = 0.7f;
        collider.lean2End = 0.9f;
        collider.lean2EdgeWidth = 0.15f;

        // Tilt -0.42 gives noLeanStumble once; the next call at 0.45 gives none because
        // hasStumbled1 is now set on the collider.
        Assert.Equal(Result.noLeanStumble, Check(collider, CellType.I_Tile_Half_L, 0.4f, Action.running, -0.42f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Half_L, 0.45f, Action.running, -0.42f));
        // Lean2 keeps its own flag, so the same tilt at 0.8 stumbles again before that flag
        // latches too.
        Assert.Equal(Result.noLeanStumble, Check(collider, CellType.I_Tile_Half_L, 0.8f, Action.running, -0.42f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Half_L, 0.85f, Action.running, -0.42f));
        Assert.True(collider.hasStumbled1);
        Assert.True(collider.hasStumbled2);
        // With both flags set, tilt -0.2 inside lean2 gives noLean, and jumping clears it.
        Assert.Equal(Result.noLean, Check(collider, CellType.I_Tile_Half_L, 0.8f, Action.running, -0.2f));
        Assert.Equal(Result.none, Check(collider, CellType.I_Tile_Half_L, 0.8f, Action.jumping, -0.2f));
    }

    [Fact]
    public void ChaserFailsOnlyTheStartOfGapsJumpObstaclesAndDucks()
    {
        CellCollider collider = JumpCollider();
        collider.duckActive = true;
        collider.duckStart = 0.3f;
        collider.duckEnd = 0.6f;
        // Lean1 spans tilt -1 to 1 up to progress 1, yet none of the chaser results below is a
        // lean result.
        collider.lean1Active = true;
        collider.lean1Left = -1f;
        collider.lean1Right = 1f;
        collider.lean1End = 1f;
        ChaserController chaser = new GameObject("Chaser").AddComponent<ChaserController>();
        chaser.currentCell = new RoadCell();

        chaser.currentCell.type = CellType.I_Tile_Broken;
        chaser.cellProgress = 0.3f;
        chaser.currentAction = ChaserController.chaserAction.sliding;
        // Sliding at 0.3 falls in the first jump band and fails as a runner would; at 0.7, where a
        // runner gets NoJumpGapOnlyJust, the chaser gets none.
        Assert.Equal(Result.noJumpGap, collider.getCollisionResult(chaser));
        chaser.cellProgress = 0.7f;
        Assert.Equal(Result.none, collider.getCollisionResult(chaser));
        chaser.currentCell.type = CellType.I_Tile_Jump;
        // A jump tile at 0.7 still fails with noJumpObstacle; only at 0.95, past jumpEnd, does it
        // clear.
        Assert.Equal(Result.noJumpObstacle, collider.getCollisionResult(chaser));
        chaser.cellProgress = 0.95f;
        Assert.Equal(Result.none, collider.getCollisionResult(chaser));
        chaser.cellProgress = 0.5f;
        chaser.currentAction = ChaserController.chaserAction.jumping;
        // At 0.5, inside the duck band, a jumping chaser gets noDuck even though the tile is a
        // jump tile.
        Assert.Equal(Result.noDuck, collider.getCollisionResult(chaser));
    }

    [Fact]
    public void GizmosMarkTheZonesAtTheirCellPositions()
    {
        CellCollider collider = Collider();
        // Placed at (10, 0, 5), the cell draws two units across, with progress running along z
        // from 4 to 6 and zones at height 0.8.
        collider.transform.position = new Vector3(10f, 0f, 5f);
        collider.jumpActive = true;
        collider.jumpStart = 0.25f;
        collider.lean1Active = true;
        collider.lean1Left = -0.5f;
        collider.lean1Right = 0.5f;
        collider.lean1Start = 0.5f;
        collider.lean1End = 1f;
        collider.lean1EdgeWidth = 0.1f;

        // SendMessage calls the component's OnDrawGizmos, and Setup.Output captures the Gizmos
        // lines it writes to the console.
        string output = Setup.Output(() => collider.gameObject.SendMessage("OnDrawGizmos"));
        // jumpStart 0.25 maps to z 4 + 0.25 × 2 = 4.5, drawn as a ray across the full width from x
        // 9, with its icon at the centre x 10.
        Assert.Contains("Gizmos.DrawRay (9.00, 0.80, 4.50) (2.00, 0.00, 0.00)", output);
        Assert.Contains("Gizmos.DrawIcon (10.00, 0.80, 4.50) ico_js.png", output);
        // Tilt limits -0.5 and 0.5 become x offsets, so the start line at progress 0.5 runs from x
        // 9.5 to 10.5 at z 5, and edge width 0.1 puts the edge line at x 9.6 from z 5 to the end
        // at z 6.
        Assert.Contains("Gizmos.DrawLine (9.50, 0.80, 5.00) (10.50, 0.80, 5.00)", output);
        Assert.Contains("Gizmos.DrawLine (9.60, 0.80, 5.00) (9.60, 0.80, 6.00)", output);
        // The duck zone was never switched on, so its icon is absent.
        Assert.DoesNotContain("ico_ds.png", output);

        // A turn from heading north to heading east runs from the south edge to the east edge.
        Vector3 turn = new RoadCell().getCellProgressPosition(0.5f, RoadCell.cellDirection.north, RoadCell.cellDirection.east);
        // Halfway through, the point sits 0.5 toward east and 0.5 toward south, relative to the
        // cell.
        Assert.Equal("(0.50, 0.00, -0.50)", turn.ToString());
    }
}
