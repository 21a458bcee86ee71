/*
 * Settings window with two toggles, vibration and sound. Each toggle flips flags on MusicMgr and
 * then calls View(). View() picks variant 1 of an icon when its flag is on and variant 2 when it
 * is off.
 */
using UnityEngine;

public class MusicSetWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<UnityEngine.UI.Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<UnityEngine.UI.Button>("ImgVibration").onClick.AddListener(OnClickVibration);
        GetControl<UnityEngine.UI.Button>("ImgSound").onClick.AddListener(OnClickSound);
    }
    public override void InitModel()
    {
        View();
    }

    void View()
    {
        if (SingLeton<MusicMgr>.Instance.Vibrate)
        {
            GetControl<UnityEngine.UI.Image>("ImgVibration").sprite = Resources.Load<Sprite>("png/window-setting-vibration1");

        }
        else
        {
            GetControl<UnityEngine.UI.Image>("ImgVibration").sprite = Resources.Load<Sprite>("png/window-setting-vibration2");
        }
        // The sound icon follows SOUND_Music_IsOpen only, although a click also toggles the
        // background music.
        if (SingLeton<MusicMgr>.Instance.SOUND_Music_IsOpen)
        {
            GetControl<UnityEngine.UI.Image>("ImgSound").sprite = Resources.Load<Sprite>("png/window-setting-sound1");
        }
        else
        {
            GetControl<UnityEngine.UI.Image>("ImgSound").sprite = Resources.Load<Sprite>("png/window-setting-sound2");

        }
    }
    void OnClickVibration()
    {
        SingLeton<MusicMgr>.Instance.Vibrate = !SingLeton<MusicMgr>.Instance.Vibrate;
        View();
    }
    void OnClickSound()
    {
        // Both flags are inverted separately rather than set to one value, so if they ever differ,
        // they stay different.
        SingLeton<MusicMgr>.Instance.Bk_Music_IsOpen = !SingLeton<MusicMgr>.Instance.Bk_Music_IsOpen;
        SingLeton<MusicMgr>.Instance.SOUND_Music_IsOpen = !SingLeton<MusicMgr>.Instance.SOUND_Music_IsOpen;
        View();
    }
}
