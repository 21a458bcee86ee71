/*
 * Shows the player's current and next rank, with the next rank's skill icon, bonus percent, cost
 * and name read from Rank_list at index Level + 1. Both the ad-gated button and the plain button
 * lead to OnClickUpTipsWnd, which opens one of two confirm dialogs depending on the player's fire.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpRankWnd : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("Btn2GetDouble").onClick.AddListener(() => { PlayAvdeo(OnClickUpTipsWnd); });
        GetControl<Button>("lgTxt113").onClick.AddListener(OnClickUpTipsWnd);
    }

    public override void InitModel()
    {
        View();
    }
    void View()
    {
        DataSys.GetRankSprite(GetControl<Image>("RankIcon"), GetControl<Text>("RankLevel"), false);
        DataSys.GetRankSprite(GetControl<Image>("RankNextIcon"), GetControl<Text>("RankNextLevel"), true);
        _listRank = SingLeton<MainData>.Instance.Rank_list;
        _playerData = SingLeton<MainData>.Instance.GameData;
        GetControl<Image>("Icon").sprite = Resources.Load<Sprite>("png/common-skill-" + _listRank[(int)_playerData.Level + 1].Type);
        GetControl<Text>("TxtNum").text = _listRank[(int)_playerData.Level + 1].AMP + "%";
        GetControl<Text>("TxtCoin").text = _listRank[(int)_playerData.Level + 1].Spend.ToString();
        GetControl<Text>("NextLevelTxt").text = _listRank[(int)_playerData.Level + 1].Name;

    }
    List<JsonRank> _listRank;
    PlayerData _playerData;
    void OnClickUpTipsWnd()
    {
        // Fire below the next rank's requirement opens Tips2FireLackWnd, otherwise Tips2UpRankWnd;
        // the index is clamped to at least 1 as in Tips2UpRankWnd.
        if (DataSys.AllFire() < SingLeton<MainData>.Instance.Rank_list[Mathf.Max(1, (int)SingLeton<MainData>.Instance.GameData.Level + 1)].Fire)
        {
            SingLeton<WindowSys>.Instance.OpenWnd<Tips2FireLackWnd>();
        }
        else

            SingLeton<WindowSys>.Instance.OpenWnd<Tips2UpRankWnd>();
    }
}
