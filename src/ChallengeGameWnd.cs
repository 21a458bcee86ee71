/*
 * Runs one challenge round. ShowMap fills an 8×8 grid under GameMap with target boxes and empty
 * boxes. A per-frame check registered in InitModel ends the round as a win once only empty boxes
 * remain, while a ChallengeBoom event ends it as a loss. Both endings close the window, which
 * unregisters the frame check and the ChallengeBoom listener, and then open ChallengeOpenWnd2;
 * only a win raises ChallengeProgress. The calls are expected in this order: Initial, InitModel,
 * then ShowMap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeGameWnd : BaseWnd
{
    private Transform parent;

    private Vector3 position;

    private int targetCount;
    public override void Initial()
    {
        // The grid root is found by absolute scene path, so this window must exist as a clone
        // named ChallengeGameWnd(Clone) under Canvas/View. Its starting position is kept so
        // InitModel can restore it each round.
        parent = GameObject.Find("Canvas/View/ChallengeGameWnd(Clone)/MainPanel/GameMap").transform;
        position = parent.position;

        // Removing before adding keeps a single PlayWarning subscription if Initial runs more than
        // once; Close leaves this listener in place.
        EventCenter.RemoveListener(EGameEvet.Warning2, PlayWarning);
        EventCenter.AddListener(EGameEvet.Warning2, PlayWarning);

    }

    public override void InitModel()
    {
        // Boom deactivates the grid, so it is turned back on for each new round.
        parent.gameObject.SetActive(true);
        parent.position = position;
        SingLeton<GlobalMonoMgr>.Instance.AddUpdateListener(Updata);
        DKAdUtils.BannerHide();

        // Close removes this listener, so it is registered again on every open.
        EventCenter.RemoveListener(EGameEvet.ChallengeBoom, Boom);
        EventCenter.AddListener(EGameEvet.ChallengeBoom, Boom);
    }


    /// <summary>
    /// index is the number of targets wanted, but each cell only has a 50% chance to take one, so
    /// fewer than index may be placed; targetCount holds the real count.
    /// </summary>
    public void ShowMap(int index)
    {
        targetCount = 0;
        GetControl<Image>("Mecha").gameObject.GetComponent<ChallengeAttack>().Level = (uint)index;
      
        // The previous round's boxes are cleared before the new grid is built.
        TransWay.DelateAllChild(parent);
        for (int i = 63; i >= 0; i--)
        {
            bool isTarget;
            // Random.Range(0, 2) with ints returns 0 or 1, and the count check stops placing
            // targets once index targets exist.
            if (UnityEngine.Random.Range(0, 2) == 1 && targetCount < index)
            {
                isTarget = true;
                targetCount++;
            }
            else
            {
                isTarget = false;
            }
            GameObject obj = isTarget ? (UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enmey/chanllageBox"))) : (UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enmey/nullBox")));

            if (isTarget)
            {
                // Targets start with 100 Hp and the challenge creator; empty boxes get no Enemy
                // setup.
                obj.GetComponent<Enemy>().Hp = 100;
                obj.GetComponent<Enemy>().Creator = new ConcreteCreatorChallange();
            }
            obj.transform.SetParent(parent);
            obj.transform.rotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            // Cell i goes to column i % 8 and row i / 8 with 130-unit spacing, shifted by -520: i
            // = 63 lands at (390, 390) and i = 0 at (-520, -520).
            obj.transform.localPosition = new Vector3(((i % 8) * 130) - 130 * 4, ((i / 8) * 130) - 130 * 4, 0);
        }
        
    }

    private void Updata()
    {
        // Once every target is gone, only the 64 - targetCount empty boxes remain, and this counts as a win.
        if (parent.childCount == 64 - targetCount)
        {
            Close();
            SingLeton<MainData>.Instance.List_CenterDown.Remove(parent);
            SingLeton<GlobalMonoMgr>.Instance.RemoveUpdateListener(Updata);
            SingLeton<WindowSys>.Instance.OpenTips(TipsType.ChallengeSuccee);
            // ChallengeProgress is raised before ChallengeOpenWnd2 opens, because that window
            // draws its slider and current level from this value.
            SingLeton<MainData>.Instance.GameData.ChallengeProgress++;
            SingLeton<WindowSys>.Instance.OpenWnd<ChallengeOpenWnd2>();
            return;
        }
    }

    private void Boom()
    {
        // A loss hides the grid and leaves ChallengeProgress unchanged.
        parent.gameObject.SetActive(false);
        SingLeton<GlobalMonoMgr>.Instance.RemoveUpdateListener(Updata);
        Close();
        SingLeton<WindowSys>.Instance.OpenWnd<ChallengeOpenWnd2>();
        SingLeton<WindowSys>.Instance.OpenTips(TipsType.ChallengeFailure);
    }

    public override void Close()
    {
        base.Close();
        SingLeton<GlobalMonoMgr>.Instance.RemoveUpdateListener(Updata);
        DKAdUtils.BannerShow();
        // OutChallengeGame is broadcast on every close, whether the round was won, lost or left.
        EventCenter.Broadcast(EGameEvet.OutChallengeGame);
        EventCenter.RemoveListener(EGameEvet.ChallengeBoom, Boom);
    }

    private void PlayWarning()
    {
        GetControl<Image>("Warning").transform.GetComponent<Animation>().Play();
    }

    #region
    protected override void SetWindow()
    {
        base.SelfTransform.SetParent(SingLeton<WindowSys>.Instance.Window);
        // Time.timeScale is reset to 1 whatever it was before, so the window runs at normal speed.
        Time.timeScale = 1;
    }

    public override void SetView()
    {
        base.SelfTransform.SetParent(SingLeton<WindowSys>.Instance.View);
        Time.timeScale = 1;

        // The map is switched to StopMap. The broadcast fires only when the mode actually changed;
        // otherwise TestMap.OpenLock is called instead.
        EGameEvet oldEvent = SingLeton<WindowSys>.Instance.MapContorl;
        SingLeton<WindowSys>.Instance.MapContorl = EGameEvet.StopMap;
        if (oldEvent != SingLeton<WindowSys>.Instance.MapContorl)
        {
            EventCenter.Broadcast(SingLeton<WindowSys>.Instance.MapContorl);
        }
        else
        {
            MonoSingleton<TestMap>.Instance.OpenLock();
        }
    }
    #endregion
}
