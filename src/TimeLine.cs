/*
 * Serializable step data for a timeline, plus a parameterless callback delegate type.
 */
using System;
using UnityEngine;
using DG.Tweening;



[System.Serializable]
public class TimeLine{
    public int i;
    public string path;
    public bool isTODO;
    public int Eventnumber;
    public Vector3 finger;
}


public class TimeLineEvent
{
    public delegate void CallBack();
}
