/*
 * Plain record pairing a level and BigInteger spend with three integers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Numerics;

public class Privilege
{
	public int level;
	public BigInteger Spend;
	public int fireUp;
	public int fireSpeed;
	public int robotSpend;
}
