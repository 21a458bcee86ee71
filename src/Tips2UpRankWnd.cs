/*
 * Confirm dialog for ranking up: InitModel shows the player's total fire against the fire the next
 * rank needs, and the button closes UpRankWnd, plays the diamond effect for that rank's Spend,
 * calls DataSys.UpLevel and closes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Tips2UpRankWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("Button").onClick.AddListener(OnClickEvent);
    }

    public override void InitModel()
    {
        GetControl<Text>("NowFire").text = BigIntegers.GetStr(DataSys.AllFire());
        // The index is clamped to at least 1, so a Level of -1 or below still reads entry 1.
        GetControl<Text>("NextFire").text = BigIntegers.GetStr(SingLeton<MainData>.Instance.Rank_list[Mathf.Max(1, (int)SingLeton<MainData>.Instance.GameData.Level + 1)].Fire);
    }


    List<JsonRank> _listRank;
    PlayerData _playerData;
    void OnClickEvent()
    {
        _listRank = SingLeton<MainData>.Instance.Rank_list;
        _playerData = SingLeton<MainData>.Instance.GameData;
        SingLeton<WindowSys>.Instance.GetWnd<UpRankWnd>().Close();
        MonoSingleton<UICurrencyCollect>.Instance.Paly(E_TipsAni.Dmd, SelfTransform, _listRank[(int)_playerData.Level + 1].Spend, false);//飞行动画
        DataSys.UpLevel();
        this.Close();
    }
}
