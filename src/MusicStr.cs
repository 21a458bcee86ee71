/*
 * Holds audio clip names as string constants, so callers name a sound through a fixed field
 * instead of repeating literal text.
 */
using UnityEngine;
public static class MusicStr
{
	public const string Sound_Close = "Close";
	public const string Sound_CoinNeed = "CoinNeed";
	public const string Sound_Lock = "Lock";
	public const string Sound_SucceeBuy = "SucceeBuy";
	public const string Sound_ttt = "ttt";
	public const string Sound_UpLevel = "UpLevel";
	public const string Sound_Attack = "Attack";
	public const string Sound_Boom = "Boom";
	public const string Sound_Button = "Button";
	public const string Sound_OpenWnd = "";
	/// <summary>
	/// The field name and the string differ here, as with Sound_Blend and Sound_TxtEffect, so the
	/// string passed along is the value, not the name.
	/// </summary>
	public const string Sound_GetCoin = "coinDown";
	public const string Sound_BigBoom  = "BigBoom";
	public const string Sound_Collide = "";
	public const string Sound_Blend = "UnLockWorkStation";
	public const string Sound_TxtEffect = "Reset";
	public const string BK_bgm = "bgm";

}
