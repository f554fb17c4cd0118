// Stand-in for ClockStone Audio Toolkit (AudioController, AudioObject; global namespace): no sound device; it keeps the music playing and each category's volume.
using System.Collections.Generic;
using UnityEngine;

// The scene's audio controller (one is made when the scene has none). Music plays until it is
// stopped or replaced; a sound has no length, so only music is ever still playing.
public class AudioController : MonoBehaviour
{
    private static AudioController _Instance;

    private readonly Dictionary<string, float> _volumes = new Dictionary<string, float>();
    private string _music;

    private static AudioController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("AudioController").AddComponent<AudioController>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        _Instance = this;
    }

    public static AudioObject Play(string audioID)
    {
        return null;
    }

    // An unknown (null) id stops the music and plays nothing, as the toolkit does.
    public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        Instance._music = audioID;
        return null;
    }

    public static AudioObject PlayMusicPlaylist(string playlistName)
    {
        return PlayMusic(playlistName);
    }

    public static bool StopMusic()
    {
        bool playing = Instance._music != null;
        Instance._music = null;
        return playing;
    }

    public static bool Stop(string audioID)
    {
        return IsPlaying(audioID) && StopMusic();
    }

    public static bool IsPlaying(string audioID)
    {
        return audioID != null && Instance._music == audioID;
    }

    // Categories start at full volume.
    public static float GetCategoryVolume(string category)
    {
        float volume;
        return Instance._volumes.TryGetValue(category, out volume) ? volume : 1f;
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        Instance._volumes[category] = volume;
    }
}

// A playing sound; the stand-in plays none, so Play answers null.
public class AudioObject : MonoBehaviour
{
}
