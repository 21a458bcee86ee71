/*
 * Plain record of a rank's level, name, integers and double.
 */
using UnityEngine; 
using System.Numerics;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Rank
{
    public int Level;
    public string Name;
    public int Frist;
    public int Two;
    public int Type;
    public double AMP;
    /// <summary>
    /// Stored as int here, unlike Privilege's BigInteger Spend.
    /// </summary>
    public int Spend;   //Amount of spend

}
