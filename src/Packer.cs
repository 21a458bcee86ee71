/*
 * Packs two to four values, each clamped to 0..1, into one float by quantizing them and shifting
 * them into a 24-bit integer, which a float holds exactly.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Packer
{
    public static float ToFloat(float x, float y, float z, float w)
    {
        x = x < 0 ? 0 : (1 < x ? 1 : x);
        y = y < 0 ? 0 : (1 < y ? 1 : y);
        z = z < 0 ? 0 : (1 < z ? 1 : z);
        w = w < 0 ? 0 : (1 < w ? 1 : w);
        // Six bits per channel (0..63), with x in the lowest bits; all ones gives 63 + 63·64 +
        // 63·4096 + 63·262144 = 16777215.
        return (Mathf.FloorToInt(w * 63f) << (6 * 3)) + (Mathf.FloorToInt(z * 63f) << (6 * 2)) + (Mathf.FloorToInt(y * 63f) << (6 * 1)) + (Mathf.FloorToInt(x * 63f) << (6 * 0));
    }

    /* x, y, z, w > 0 */
    public static float ToFloat(Vector4 factor)
    {
        return ToFloat(Mathf.Clamp01(factor.x), Mathf.Clamp01(factor.y), Mathf.Clamp01(factor.z), Mathf.Clamp01(factor.w));
    }

    /* x, y, z > 0 */
    public static float ToFloat(float x, float y, float z)
    {
        x = x < 0 ? 0 : (1 < x ? 1 : x);
        y = y < 0 ? 0 : (1 < y ? 1 : y);
        z = z < 0 ? 0 : (1 < z ? 1 : z);
        // Eight bits per channel, with x in the lowest byte.
        return (Mathf.FloorToInt(z * 255f) << (8 * 2)) + (Mathf.FloorToInt(y * 255f) << (8 * 1)) + (Mathf.FloorToInt(x * 255f) << (8 * 0));
    }

    /* x,y > 0 */
    public static float ToFloat(float x, float y)
    {
        x = x < 0 ? 0 : (1 < x ? 1 : x);
        y = y < 0 ? 0 : (1 < y ? 1 : y);
        // Twelve bits each: ToFloat(1, 0.5) gives (2047 << 12) + 4095 = 8388607.
        return (Mathf.FloorToInt(y * 4095f) << (12)) + (Mathf.FloorToInt(x * 4095f) << (0));
    }
}
