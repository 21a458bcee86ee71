/*
 * Shows the progress of the invite red envelope. Initial subscribes UserDatas to the redinfo
 * event, and InitModel hides the banner and requests the invite data from NetSys. Each response
 * flows through UserDatas into SetRefresh, which either draws the avatar slots with the first
 * waiting invite marked or, at five finished invites, closes this window and opens
 * RedEnvelopeWnd2. Close shows the banner again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompareUserDataByInactive : IComparer<UserData>
{
	/// <summary>
	/// Orders on x alone: an inactive x sorts before y, and any other x sorts after it.
	/// </summary>
	public int Compare(UserData x, UserData y)
	{
		if (x.inactive)
		{
			return -1;
		}
		if (!x.inactive)
		{
			return 1;
		}
		return 0;
	}
}

public class RedEnvelopeWnd : BaseWnd
{
	private float _money;

	private float _num;

	public List<UserData> list_userdata;

	private int GrayPoint;

	private int n;

	public override void Initial()
	{
		GetControl<UnityEngine.UI.Button>("CloseBtn").onClick.AddListener(Close);
		GetControl<UnityEngine.UI.Button>("ShareBtn").onClick.AddListener(OnClickShare);
		for (int i = 1; i <= 5; i++)
		{
			GetControl<UnityEngine.UI.Button>("AddPoint" + i).onClick.AddListener(OnClickShare);
		}
		// Removing first keeps a single subscription when Initial runs again.
		EventCenter.RemoveListener(EGameEvet.redinfo, new EventCenter.CallBack<NetInviteelist>(UserDatas));
		EventCenter.AddListener(EGameEvet.redinfo, new EventCenter.CallBack<NetInviteelist>(UserDatas));
	}

	public override void InitModel()
	{
		MonoSingleton<NetSys>.Instance.RedInfo();
		DKAdUtils.BannerHide();
	}

	private void View()
	{
        // hongbao must contain a '.', otherwise moneyParts[1] throws.
        string[] moneyParts = MonoSingleton<NetSys>.Instance.userInfo.hongbao.Split('.');
		GetControl<Text>("MoneyTxt").text = moneyParts[0];
		GetControl<Text>("MoneyTxtFloat").text = moneyParts[1];
		GetControl<Text>("TxtBtn").text = "邀请好友领取红包（" + _num.ToString() + "/5）";
		// i starts at -1 so slot AddPoint0 holds the player's own avatar; list entries 0 to 4 fill
		// AddPoint1 to AddPoint5, and the break stops any further entries.
		for (int i = -1; i < list_userdata.Count; i++)
		{
			if (i >= 5)
			{
				break;
			}
			if (i == -1)
			{
				GameObject userFG = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/UserFG"));
				userFG.transform.SetParent(GetControl<Image>("AddPoint" + (i + 1)).transform, worldPositionStays: false);
				SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(MonoSingleton<NetSys>.Instance.userInfo.avatarurl, userFG.transform.Find("Mask/HandImg").GetComponent<Image>()));
			}
			else
			{
				GameObject userFG = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/UserFG"));
				userFG.transform.SetParent(GetControl<Image>("AddPoint" + (i + 1)).transform, worldPositionStays: false);
				// Finished invites get effect factor 0 and waiting ones get 1, so the two kinds
				// render differently.
				userFG.transform.Find("Mask/HandImg").GetComponent<Coffee.UIExtensions.UIEffect>().effectFactor = (list_userdata[i].inactive ? 0 : 1);
				SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(list_userdata[i].Usersprite, userFG.transform.Find("Mask/HandImg").GetComponent<Image>()));
			}
		}
		GetControl<Image>("BubbleFaiger").gameObject.SetActive(GrayPoint != 0);
		GetControl<Text>("TxtInactive").gameObject.SetActive(GrayPoint != 0);
		if (GrayPoint != 0)
		{
			// The bubble sits over the first waiting slot, with slots 149.5 apart: GrayPoint 1
			// gives x -225 and GrayPoint 3 gives x 74. From slot 3 on, the bubble image flips to
			// the left side.
			GetControl<Image>("BubbleFaiger").GetComponent<RectTransform>().anchoredPosition = new Vector2(-374.5f + GrayPoint * 149.5f, -310f);
			GetControl<Image>("BubbleImg").GetComponent<RectTransform>().anchoredPosition = new Vector2((GrayPoint > 2) ? (-130f) : 130f, -45f);
			GetControl<Text>("TxtInactive").GetComponent<RectTransform>().anchoredPosition = new Vector2(-374.5f + GrayPoint * 149.5f, -170f);
		}
	}

	private void ViewStatus2()
	{
        // With no invite data or user info, fixed text is shown, and the bubble, its image and the
        // inactive label are moved far outside the view.
        GetControl<Text>("MoneyTxt").text = "100";
        GetControl<Text>("TxtBtn").text = "邀请好友领取红包!";
		GetControl<Image>("BubbleFaiger").GetComponent<RectTransform>().anchoredPosition = new Vector2(9999f, 9999f);
		GetControl<Image>("BubbleImg").GetComponent<RectTransform>().anchoredPosition = new Vector2(9999f, 9999f);
        GetControl<Text>("TxtInactive").GetComponent<RectTransform>().anchoredPosition = new Vector2(9999f, 9999f);
	}

	public void SetRefresh(List<UserData> _list_hand)
	{
		_money = 0f;
		GrayPoint = 0;
		// Only the first five entries count. _money sums their finished amounts, and GrayPoint
		// becomes the 1-based slot of the first waiting entry, or stays 0 when none is waiting;
		// for example, finished, finished, waiting gives GrayPoint 3.
		for (int i = 0; i < Mathf.Min(_list_hand.Count, 5); i++)
		{
			if (_list_hand[i].inactive)
			{
				_money += _list_hand[i].money;
			}
			if (!_list_hand[i].inactive && GrayPoint == 0)
			{
				GrayPoint = i + 1;
			}
		}
		// Five or more finished invites hands over to RedEnvelopeWnd2, and the closed window is not
		// drawn. UserDatas has already set list_userdata to this list.
		if (_num >= 5f)
		{
			base.Close();
			SingLeton<WindowSys>.Instance.OpenWnd<RedEnvelopeWnd2>();
			SingLeton<WindowSys>.Instance.GetWnd<RedEnvelopeWnd2>().SetRefresh(list_userdata);
			return;
		}

		list_userdata = _list_hand;
		View();
    }

    /// <summary>
    /// Entries from gotlist are flagged inactive with their hongbao amount; waitlist entries get 0
    /// and active. hongbao is read with a '.' decimal point, whatever the device's locale.
    /// </summary>
    public void UserDatas(NetInviteelist invitedata)
	{
		// _num is reset first so the no-data path leaves the count at 0.
		_num = 0f;
		if (invitedata == null || MonoSingleton<NetSys>.Instance.userInfo == null)
		{
			ViewStatus2();
			return;
		}
		list_userdata = new List<UserData>();
		// Only finished invites count toward the five; they are added first so they fill the
		// leftmost slots.
		_num = invitedata.gotlist.Length;
		for (int i = 0; i < invitedata.gotlist.Length; i++)
		{
			list_userdata.Add(new UserData(invitedata.gotlist[i].nickname, float.Parse(invitedata.gotlist[i].hongbao, System.Globalization.CultureInfo.InvariantCulture), invitedata.gotlist[i].avatarurl, true));
		}
		for (int j = 0; j < invitedata.waitlist.Length; j++)
		{
			list_userdata.Add(new UserData(invitedata.waitlist[j].nickname, 0f, invitedata.waitlist[j].avatarurl, inactive: false));
		}
		n++;
		SetRefresh(list_userdata);
    }

    public override void Close()
	{
		base.Close();
		DKAdUtils.BannerShow();
	}

	public void OnClickShare()
	{
		// The share card is built by RedShare.GetShare, run through GameControl.StateOpenWnd.
		MonoSingleton<GameControl>.Instance.StateOpenWnd(delegate
		{
			MonoSingleton<RedShare>.Instance.GetShare();
		}, 1);
	}
}
