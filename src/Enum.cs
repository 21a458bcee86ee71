/*
 * Declares the shared value sets for buffs, equipment, game events, tips, red dots, achievements,
 * shops, tasks and currencies, plus two callback delegate types; none of them carries behaviour of
 * its own.
 */
using UnityEngine;

public enum BuffKind
{
    /// <summary>
    /// Numbering starts at 1, so CellBuff is 2, AidBuff 3 and ADBuff 4, and a zeroed BuffKind
    /// matches no member.
    /// </summary>
    SpeedBuff =1,
    CellBuff,
    AidBuff,
    ADBuff
   
}
public enum Equipment
{ 
    PowerUp,
    SpeedUp,
    LowCost
   
}
public enum EGameEvet
{
       Event_Down,
    Event_LookAt,
    Event_LuckyRoller,
    View_Updata,
    Event_BoomAllEnemy,
    By_Coin,
    ChallengeShowAni,
    Login,
    refreshPlayData,
    redinfo,
    QR1,
    QR2,
    StopMap,
    OutChallengeGame,
    Warning,
    Warning2,
    ChallengeBoom,
    challengeBoomEnd
}
public enum E_TipsAni
{
    Dmd,
    Money,
    Coin


}

public enum EBy_Glod
{
    E_ByMache,
    E_ByItem

}
public enum E_Down
{
    chanllenge,
    nochanllenge
}


public enum TipsType
{
    ChallengeSuccee,
    ChallengeFailure,
    NotAgreement,
    MoneyDeficit,
    InvitationRedNoB,
    RedSHZ
    
}
public enum BoxType
{
    SingLenth,
    Four
}


public enum E_ContorlType
{
    button,
    image,
    text,
    dropdown
}

public enum RedDotType
{
    /// <summary>
    /// As member 0, None is also the value of any unassigned RedDotType.
    /// </summary>
    None,//不显示红点
    Email_UnReadSystem,
    Email_UnReadPlayer,
    Red_Task,
    Red_Sign,
    Red_Chanllenge,
    Red_UpRank,
    Red_Shop,
    Red_Invite
}

public enum AchievementType
{
    E_friend,
    E_Mecha,
    E_Composite,
    E_Daily,
    E_MechaLevel,
    E_Withdraw,
    E_MechaCompt,
    E_Money

}

public enum ScrollViewType
{
    E_MechaShoop,
    E_PrivilegeShoop,
    RedEnvelope
}

public enum E_Type
{
    E_Coin,
    E_Dmd
}

public enum TastType
{
    E_DailyTast,//每日任務
    E_LuckyDrawTast,//抽奖任务
    E_ShareTast,//分享任务
    E_BuyMechaTast,//购买机甲任务
    E_CompositeTast,
    E_DoubleSpeedTast,//双倍速度任务
}

public enum E_WordEffectType
{
    /// <summary>
    /// The explicit 1 shifts the rest, so inx2 is 2 and auto is 3.
    /// </summary>
    speedx2 = 1,
    inx2 ,
    auto
}

/// <summary>
/// Two callback shapes: one taking no arguments, and a generic one handed a single value of type T.
/// </summary>
public delegate void CallBackNetDel();
public delegate void CallBackNetDel<T>(T tags);
