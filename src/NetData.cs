/*
 * Holds a value and a time as plain strings, without any behavior.
 */
using UnityEngine;
using System.Timers;
using System. Net. Sockets;


public class NetData
{
    public string val;
    public string time;

    public NetData()
    {

    }

}
