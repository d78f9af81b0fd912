/*
 * Stores key and audio clip pairs as an asset that can be created from the editor's asset menu.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu()]
public class AudioList : ScriptableObject
{
    public List<AudioData> audioData;
}

[System.Serializable]
public class AudioData
{
    public string key;
    public AudioClip clip;
}
