using UnityEngine;

/// <summary>
/// The runner's state on the road, as the obstacle checks and the coin sets read it.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public enum playerCollisionResult
    {
        none,
        noJumpGap,
        noJumpGapAlmost,
        NoJumpGapOnlyJust,
        noJumpObstacle,
        noDuck,
        noLean,
        noLeanStumble
    }

    public enum playerAction
    {
        running,
        jumping,
        sliding
    }

    public RoadCell currentCell;
    public float cellProgress;
    public float cellProgressLastFrame;
    public bool cellProgressAdvancedThisFrame;
    public playerAction currentAction;
    public float tilt;
    public float distanceTravelled;
}
