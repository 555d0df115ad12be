/*
 * Keeps a mouse setting in a slider, a shared global variable and the save file, starting from
 * defaultValue when nothing was saved.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionMouse : OptionBaseScript<float>
{
    [SerializeField]
    Slider slider;

    public float defaultValue = 1f;

    void Awake()
    {
        Debug.Log("optionMouseAwake");
        value = defaultValue;

        load();
        volume(value);
    }

    public void volume(float f)
    {
        // One assignment chain updates all three holders.
        globalVariable.value = slider.value = value = f;
        save();
    }

    public void resetValue()
    {
        value = slider.value = defaultValue;
        volume(value);
    }
}
