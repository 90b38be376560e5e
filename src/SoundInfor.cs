/*
 * Serializable pair of an audio clip and its playback volume.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundInfor
{
    public AudioClip Clip;
    /// <summary>
    /// Limits the inspector volume slider to the range 0 to 1.
    /// </summary>
    [Range(0, 1)]
    public float Volume = 1.0f;
}
