/*
 * Plays background music and UI sounds through two AudioSource components that Init must hand over
 * before any play call. Clips load from Resources under "Audio/", and a per-path cache keeps those
 * loaded with caching on.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioSys : SingLeton<AudioSys>
{
    AudioSource bgAudio;
    AudioSource uiAudio;
    private Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();
    public void Init(AudioSource bgAudio, AudioSource uiAudio)
    {
        this.bgAudio = bgAudio;
        this.uiAudio = uiAudio;
    }
    public AudioClip LoadAudio(string path, bool cache = false)
    {
        AudioClip clip;
        // A cache miss loads from Resources and stores the clip only when cache is true, so
        // uncached paths are loaded again on every call.
        if (!clipDic.TryGetValue(path, out clip))
        {
            clip = Resources.Load<AudioClip>("Audio/" + path);
            if (cache)
            {
                clipDic.Add(path, clip);
            }
        }
        return clip;
    }
    public void PlayBGMusic(string ABname, string name, bool isloop = true)
    {
        AudioClip audio = SingLeton<AudioSys>.Instance.LoadAudio(name, true);
        // Compares by clip name, so asking for the music already assigned keeps it playing instead
        // of restarting it.
        if (bgAudio.clip == null || bgAudio.clip.name != audio.name)
        {
            bgAudio.clip = audio;
            bgAudio.loop = isloop;
            bgAudio.Play();
        }
    }

    public void PlayUIAudio(string ABname, string name)
    {
        AudioClip audio = SingLeton<AudioSys>.Instance.LoadAudio(name, true);
        uiAudio.clip = audio;
        uiAudio.Play();
    }

}
