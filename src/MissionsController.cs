using UnityEngine;

public class MissionsController : MonoBehaviour
{
    /// <summary>
    /// Missions in order from 0, NONE last; each is saved under its name. The names are
    /// placeholders.
    /// </summary>
    public enum MissionList
    {
        Mission1,
        Mission2,
        Mission3,
        NONE
    }
}
