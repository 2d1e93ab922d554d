using UnityEngine;

/// <summary>
/// The chaser's state on the road, as the obstacle checks read it.
/// </summary>
public class ChaserController : MonoBehaviour
{
    public enum chaserAction
    {
        running,
        jumping,
        sliding
    }

    public RoadCell currentCell;
    public float cellProgress;
    public chaserAction currentAction;
}
