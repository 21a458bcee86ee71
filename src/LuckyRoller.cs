/*
 * Spins a six-sector prize wheel when the lucky-roller event fires. Each spin needs an available
 * roll or an ad. OnButtonClick spends a roll, picks a sector by weight, and tweens this transform
 * to that sector after ten full turns. When the tween completes, the reward for the sector is
 * applied. _isPause blocks a new spin until the current one finishes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LuckyRoller : MonoBehaviour
{
    //转盘Dial
    public Transform _dial;
    bool _isPause = true;
    int _cyclesNum = 10;
    float _duration = 3f;
    /// <summary>
    /// One weight per 60-degree sector. They sum to 100, matching the total passed in
    /// OnButtonClick, so both must change together.
    /// </summary>
    int[] weight = new int[] { 10, 15, 25, 20, 10, 20 };
    void Awake()
    {
        // Overwrites any inspector value: the wheel is always this object's own transform.
        _dial = GetComponent<Transform>();

        // Removes any existing registration before adding, so the handler is not attached twice.
        EventCenter.RemoveListener<bool>(EGameEvet.Event_LuckyRoller, OnButtonClick);
        EventCenter.AddListener<bool>(EGameEvet.Event_LuckyRoller, OnButtonClick);
    }
    /// <summary>
    /// 获取随机个性类型
    /// </summary>
    /// <param name="array">权值设置</param>
    /// <param name="_total">总值</param>
    /// <returns></returns>
    int GetRandPersonalityType(int[] array, int _total)
    {
        // Draws 1 to _total and returns the first index whose running sum exceeds the draw. With
        // the weights above, a draw of 9 gives 0 and 10 gives 1. A draw of 100 matches no bucket
        // and falls through to 0.
        int ran = UnityEngine.Random.Range(1, _total + 1);
        int offset = 0;
        for (int i = 0; i < array.Length; i++)
        {
            offset += array[i];
            if (ran < offset)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 点击按钮处理
    /// </summary>
    public void OnButtonClick(bool isAD)
    {
        // A spin starts only when no spin is running and a roll remains or the call comes from an
        // ad.
        if (_isPause && (SingLeton<MainData>.Instance.GameData.LuckyRoll > 0 | isAD))
        {
            MonoSingleton<UseTask>.Instance.BtnOnClick(TastType.E_LuckyDrawTast);
            // An ad spin with zero rolls left does not decrement, so the count never goes below
            // zero.
            if (SingLeton<MainData>.Instance.GameData.LuckyRoll != 0)
                SingLeton<MainData>.Instance.GameData.LuckyRoll--;

            SingLeton<WindowSys>.Instance.GetWnd<DialWnd>().View();
            // Resetting to identity makes the target angle absolute, so the end rotation always
            // lands on the chosen sector.
            _dial.transform.rotation = Quaternion.identity;
            _isPause = false;

            int angle = 0;
            int rotNum = GetRandPersonalityType(weight, 100);
            // For example, sector 3 gives 3600 + 180 = 3780 degrees. FastBeyond360 makes the tween
            // perform all ten turns instead of the shortest path.
            angle = _cyclesNum * 360 + rotNum * 60;
            _dial.DORotate(new Vector3(0, 0, angle), _duration, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete
                (
                () =>
                {
                    // Clears the spin lock before granting the reward, so the next spin becomes
                    // possible as soon as this one lands.
                    _isPause = true;
                    switch (rotNum)
                    {
                        case 1:
                            // Extends time slot 3 by 1.5 minutes.
                            TimeSys.ChangeTime(3, TimeSys.GetTime(3).AddMinutes(0.5f * 3).ToString());
                            MonoSingleton<WordEffect>.Instance.PlayEffect(E_WordEffectType.inx2);
                            break;
                        case 2:
                            SingLeton<WindowSys>.Instance.GetWnd<DialWnd>().sinBox += 1;
                            break;
                        case 3:
                            // Adds 2.5 minutes to time slot 1 but caps it at 50 minutes from now.
                            // A timer at now+49 would reach 51.5, so it is set to now+50.
                            if ((TimeSys.GetTime(1).AddMinutes(2.5) - DateTime.Now).TotalMinutes >= 50)
                                TimeSys.ChangeTime(1, DateTime.Now.AddMinutes(50).ToString());
                            else
                                TimeSys.ChangeTime(1, TimeSys.GetTime(1).AddMinutes(2.5).ToString());
                            MonoSingleton<WordEffect>.Instance.PlayEffect(E_WordEffectType.speedx2);
                            break;
                        case 4:
                            MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Coin, SingLeton<WindowSys>.Instance.GetWnd<DialWnd>().SelfTransform, DataSys.OffLineIncome(240), true);
                            //金币
                            break;
                        case 5:
                            SingLeton<WindowSys>.Instance.GetWnd<DialWnd>().fourBox += 1;
                            break;
                        case 0:
                            MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SingLeton<WindowSys>.Instance.GetWnd<DialWnd>().SelfTransform, 200, true);
                            break;
                        default:
                            break;

                    }
                    SingLeton<WindowSys>.Instance.GetWnd<DialWnd>().PalyLight();
                }
                ).SetUpdate(true);

        }

    }

}
