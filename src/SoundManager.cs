using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tower shooter's sounds: each child AudioSource is played and stopped by its object's name
/// ("BG", "shotLong", "Diamond", "Fail" and so on).
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager _soundManager;

    private Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();

    void Awake()
    {
        _soundManager = this;
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
        {
            sounds[source.gameObject.name] = source;
        }
    }

    public void play(string name)
    {
        AudioSource source;
        if (sounds.TryGetValue(name, out source))
        {
            source.Play();
        }
    }

    public void stop(string name)
    {
        AudioSource source;
        if (sounds.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }
}
