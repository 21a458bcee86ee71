/*
 * Plain data classes for cash record lists and coin-to-cash information.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadCashRecordList {
    public List<LoadCashRecord> list;
}
public class LoadCashRecord {
   public string way;
    public string rmb;
    public string time;
    public string status;
    public string log;
}


public class LoadCoinCashInfo {
    public string coincashratio;
    /// <summary>
    /// Unlike the string fields elsewhere, these values are integers.
    /// </summary>
    public int[] list;
}
