/*
 * Keeps three on/off switches for background music, sound effects and vibration, loads them from
 * PlayerPrefs with a default of on, and writes each change back at once. Both AudioSources live on
 * one object created the first time audio is needed and are handed to AudioSys, which does the
 * playback. Only the music switch acts on a source directly, by muting it; the sound switch is
 * checked before each effect and the vibrate switch before each vibration.
 */
using UnityEngine;

/// <summary>
/// 音乐管理：背景音乐、音效和震动，开关存在 PlayerPrefs 里
/// 声音通过 AudioSys 播放，AudioSource 挂在 DontDestroyOnLoad 的物体上
/// </summary>
public class MusicMgr : SingLeton<MusicMgr>
{
    const string BkKey = "Bk_Music_IsOpen";
    const string SoundKey = "SOUND_Music_IsOpen";
    const string VibrateKey = "Vibrate";

    AudioSource bgAudio;
    AudioSource uiAudio;
    bool bkOpen;
    bool soundOpen;
    bool vibrate;

    /// <summary>
    /// Loading in the constructor means the getters return saved values even before Init is called.
    /// </summary>
    public MusicMgr()
    {
        Load();
    }

    public bool Bk_Music_IsOpen
    {
        get { return bkOpen; }
        set
        {
            bkOpen = value;
            PlayerPrefs.SetInt(BkKey, value ? 1 : 0);
            CheckAudio();
            // Muting instead of stopping lets the current track keep playing silently and be heard
            // again when the switch is turned back on.
            bgAudio.mute = !value;
        }
    }

    public bool SOUND_Music_IsOpen
    {
        get { return soundOpen; }
        set
        {
            soundOpen = value;
            PlayerPrefs.SetInt(SoundKey, value ? 1 : 0);
        }
    }

    public bool Vibrate
    {
        get { return vibrate; }
        set
        {
            vibrate = value;
            PlayerPrefs.SetInt(VibrateKey, value ? 1 : 0);
        }
    }

    /// <summary>
    /// 读取保存的开关，场景重载后也会再调
    /// </summary>
    public void Init()
    {
        Load();
        CheckAudio();
        bgAudio.mute = !bkOpen;
    }

    /// <summary>
    /// 没有本地存档时恢复默认（全部打开）
    /// </summary>
    public void NewGameMusicInit()
    {
        Bk_Music_IsOpen = true;
        SOUND_Music_IsOpen = true;
        Vibrate = true;
    }

    public void PlayBkMusic(string name)
    {
        CheckAudio();
        bgAudio.mute = !bkOpen;
        SingLeton<AudioSys>.Instance.PlayBGMusic("", name);
    }

    /// <summary>
    /// 空名字不播放；音效关闭时不播放
    /// </summary>
    public void PlaySound(string name, bool isLoop, float volume = 1f)
    {
        if (string.IsNullOrEmpty(name) || !soundOpen)
        {
            return;
        }
        CheckAudio();
        uiAudio.loop = isLoop;
        uiAudio.volume = volume;
        SingLeton<AudioSys>.Instance.PlayUIAudio("", name);
    }

    public void PlayVibrate()
    {
        if (vibrate)
        {
            Handheld.Vibrate();
        }
    }

    void Load()
    {
        // A missing key reads as 1, so a fresh install starts with everything on.
        bkOpen = PlayerPrefs.GetInt(BkKey, 1) == 1;
        soundOpen = PlayerPrefs.GetInt(SoundKey, 1) == 1;
        vibrate = PlayerPrefs.GetInt(VibrateKey, 1) == 1;
    }

    // PlayBkMusic 在 Init 之前调用，所以用到时再创建
    void CheckAudio()
    {
        if (bgAudio == null)
        {
            GameObject obj = new GameObject("MusicMgr");
            Object.DontDestroyOnLoad(obj);
            bgAudio = obj.AddComponent<AudioSource>();
            uiAudio = obj.AddComponent<AudioSource>();
            SingLeton<AudioSys>.Instance.Init(bgAudio, uiAudio);
        }
    }
}
