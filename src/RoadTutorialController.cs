using UnityEngine;

public class RoadTutorialController : MonoBehaviour
{
    // -1 until a tutorial is triggered.
    public static int LatestTutorialTriggered = -1;
}
