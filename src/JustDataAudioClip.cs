using UnityEngine;

/// <summary>
/// Audio 클립 정보만.
/// </summary>
public class JustDataAudioClip : MonoBehaviour
{
    /// <summary>
    /// Holds clips only, for other code to read.
    /// </summary>
    public AudioClip clip;
    public AudioClip[] clips;
}
