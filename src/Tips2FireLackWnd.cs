/*
 * Confirm dialog opened from UpRankWnd: confirming plays the diamond effect for the next rank's
 * Spend, calls DataSys.UpLevel, and closes both UpRankWnd and itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Tips2FireLackWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("Btn2True").onClick.AddListener(TestDmdTips);
        GetControl<Button>("BtnFalse").onClick.AddListener(Close);
    }

    public override void InitModel()
    {

    }
    void TestDmdTips() { OnClickEvent(); }
    List<JsonRank> _listRank;
    PlayerData _playerData;
    void OnClickEvent()
    {
        _listRank = SingLeton<MainData>.Instance.Rank_list;
        _playerData = SingLeton<MainData>.Instance.GameData;
        // The cost is read at index Level + 1 before UpLevel runs, so it uses the level as it
        // stood when the button was clicked.
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, _listRank[(int)_playerData.Level + 1].Spend, false);//飞行动画
        DataSys.UpLevel();
        SingLeton<WindowSys>.Instance.GetWnd<UpRankWnd>().Close();
        this.Close();
    }
}
