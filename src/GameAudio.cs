/*
 * Plays looped background music through one AudioSource on a lazily created GameAudio object,
 * loading the clip from Resources under Music/; asking again for the clip already playing changes
 * nothing.
 */
using GameSeed;
using UnityEngine;

/// <summary>
/// Plays the background music, looped, on its own GameObject.
/// </summary>
public class GameAudio : MonoBehaviour
{
    static GameAudio _Instance;

    public static GameAudio Instance
    {
        get
        {
            // Unity's == null is also true for a destroyed object, so one is then made anew.
            if (_Instance == null) { _Instance = new GameObject("GameAudio").AddComponent<GameAudio>(); }
            return _Instance;
        }
    }

    public void PlayMusic(string music)
    {
        AudioSource source = this.GetOrAddC<AudioSource>();
        string path = "Music/" + music;
        if (source.isPlaying && source.clip != null && source.clip.name == path) { return; }

        source.clip = Resources.Load<AudioClip>(path);
        source.loop = true;
        source.Play();
    }
}
