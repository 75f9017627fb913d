/*
 * Keeps the sound and music switches in PlayerPrefs as bool strings and loads both lazily on the
 * first read of either property. Every set writes through to PlayerPrefs immediately and notifies
 * OnSoundChange or OnMusicChange.
 */
using UnityEngine;

public static class Options
{
    private static bool initialized = false;
    private static bool sound;
    private static bool music;

    public delegate void BoolDelegate(bool _active);
    public static BoolDelegate OnSoundChange;
    public static BoolDelegate OnMusicChange;

    #region getter setter
    public static bool Sound
    {
        get {
            if (!initialized)
            {
                Init();
            }
            return sound; 
        }
        set 
        {
            sound = value;
            PlayerPrefs.SetString("Sound", sound.ToString());
            if (OnSoundChange != null)
            {
                OnSoundChange(sound);
            }
        }
    }
    public static bool Music
    {
        get {
            if (!initialized)
            {
                Init();
            }
            return music;
        }
        set 
        {
            music = value;
            PlayerPrefs.SetString("Music", music.ToString());
            if (OnMusicChange != null)
            {
                OnMusicChange(music);
            }
        }
    }
    #endregion

    private static void Init()
    {
        // Set first, so that a listener that reads Sound or Music while Init runs does not call
        // Init again.
        initialized = true;
        // Loads through the setters, so the first read rewrites both prefs and notifies listeners.
        // Missing keys default to on, and a stored string other than a bool literal makes
        // bool.Parse throw.
        Sound = bool.Parse(PlayerPrefs.GetString("Sound", "True"));
        Music = bool.Parse(PlayerPrefs.GetString("Music", "True"));
    }
}
