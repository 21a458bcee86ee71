/*
 * Plain data holder with four public fields, each starting at zero.
 */
using System.Numerics;
public class Robot
{
    public uint level = 0;
    /// <summary>
    /// BigInteger lets fire and Spend grow without overflow.
    /// </summary>
    public BigInteger fire = 0;
    public float fireSpeed = 0;
    public BigInteger Spend = 0;
}
