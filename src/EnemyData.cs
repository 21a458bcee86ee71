/*
 * Holds a BigInteger range as two public fields, Min and Max.
 */
using System.Numerics;
using UnityEngine; 
using UnityEngine.UI;
using DG.Tweening;

public class EnemyData
{
    public BigInteger Min;
    public BigInteger Max;
}
