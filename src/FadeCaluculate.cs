/*
 * Advances an alpha by one frame's share of a fade, clamped to 0–1.
 */
using UnityEngine;

public class FadeCaluculate : MonoBehaviour
{
    public static float caluculate(float alpha, float value, float duration)
    {

        return Mathf.Clamp01(alpha + value * Time.deltaTime / duration);
    }
}
