/*
 * Pulses a UI glow on unscaled time: the shadow alpha is (sin+0.5)*0.4, swinging from -0.2 to 0.6,
 * and colorFactor swings from -0.05 to 0.15.
 */
using Coffee.UIExtensions;
using UnityEngine;

public class LightEffectAni : MonoBehaviour
{
    public float ShadowSpeed;
    public float EffectSpeed;
    private float _Time;

    private void Update()
    {
        _Time += Time.unscaledDeltaTime;
        transform.GetComponent<UIShadow>().effectColor = new Color(1, 1, 1, (Mathf.Sin(_Time * ShadowSpeed) + 0.5f) * 0.4f);
        transform.GetComponent<UIEffect>().colorFactor = (Mathf.Sin(_Time * EffectSpeed) + 0.5f) * 0.1f;
    }
}
