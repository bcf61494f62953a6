/*
 * Holds the scene's sounds: on Awake each gets its own AudioSource set from the Sound's settings.
 * Sounds are played and timed by name.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }

    Sound FindSound(string name)
    {
        return System.Array.Find(sounds, sound => sound.name == name);
    }

    public void Play(string name)
    {
        FindSound(name).source.Play();
    }

    /// <summary>
    /// The sound's playback time in seconds.
    /// </summary>
    public float GetTimer(string name)
    {
        return FindSound(name).source.time;
    }
}
