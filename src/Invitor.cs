/*
 * Plain public-field data classes for a user profile and an invitee list, whose two arrays hold
 * differently shaped entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class NetUserInfo
{
    public string nickname;
    public string avatarurl;
    public string hongbao;
    public string coins;
    public string daycoins;
    public string refreshday;
    public string coincashratio;
}


public class NetInviteelist
{
    /// <summary>
    /// Gotlist entries carry a hongbao field; Waitlist entries do not.
    /// </summary>
    public Gotlist[] gotlist;
    public Waitlist[] waitlist;
}
public class Gotlist
{
    public string nickname;
    public string avatarurl;
    public string hongbao;
}
public class Waitlist
{
    public string nickname;
    public string avatarurl;
}
