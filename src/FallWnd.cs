/*
 * Offers a video ad; when it completes, TestMap.BoomAndBorn(null) runs and the window closes.
 * PlayAvdeo is overridden so a completion handler is attached to VideoAdsCompletedEvent and
 * detached whatever the outcome.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FallWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("Button").onClick.AddListener(PlayAD);
    }

    public override void InitModel()
    {
    }

    private void PlayAD()
    {
        PlayAvdeo(() =>
        {
            MonoSingleton<TestMap>.Instance.BoomAndBorn(null);

            Close();
        });
    }

    public override void PlayAvdeo(Action trueAct, Action falseAct = null)
    {
        adAction = trueAct;
        DKListener.VideoAdsCompletedHandler OnVideoAdsCompletedHandler = null;

        // This binds to the PlayAD(int) overload, the one whose signature matches the delegate.
        OnVideoAdsCompletedHandler = new DKListener.VideoAdsCompletedHandler(PlayAD);

        DKListener.VideoAdsCompletedEvent += OnVideoAdsCompletedHandler;

        adCompletedHandler = OnVideoAdsCompletedHandler;
        if (DKVideoAds.IsReady())
        {
            DKVideoAds.Show();
            OnVideoAdsCompletedHandler = null;
        }
        else
        {
            // When no ad is ready, the reward is granted immediately and a new ad is requested.
            NoADAction();
        }
    }

    private void NoADAction()
    {
        DKVideoAds.Load();
        adAction.Invoke();
        DKListener.VideoAdsCompletedEvent -= adCompletedHandler;
        adCompletedHandler = null;
    }

    private void PlayAD(int i)
    {
        // Only result 0 grants the reward; any other result just detaches the handler.
        if (i == 0)
        {
            DKListener.VideoAdsCompletedEvent -= adCompletedHandler;
            adAction.Invoke();
        }
        else
        {
            DKListener.VideoAdsCompletedEvent -= adCompletedHandler;
        }
    }
}
