using UnityEngine;

/// <summary>
/// Holds the scene's sound clips, found by name.
/// </summary>
public class AudioContainer : MonoBehaviour
{
    public AudioClip[] clips;

    private static AudioContainer _instance;

    private void Awake()
    {
        _instance = this;
    }

    public static AudioClip getAudioClip(string name)
    {
        foreach (AudioClip clip in _instance.clips)
        {
            if (clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }
}
