/*
 * Drives an exposed AudioMixer parameter, named by audioMixierName (Master by default), from a
 * slider, passing the value unchanged.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionVolume : OptionBaseScript<float>
{
    [SerializeField]
    Slider slider;

    public AudioMixer audioMixer;

    public float defaultValue;

    void Awake()
    {
        // The default stays when load finds no saved key.
        value = defaultValue;
        load();
        volume(value);
    }

    public void volume(float f)
    {
        audioMixer.SetFloat(audioMixierName, f);
        slider.value = value = f;
        save();
    }

    [SerializeField]
    private string audioMixierName = "Master";

    //---

    public void resetValue()
    {
        value = slider.value = defaultValue;
        volume(value);
    }
}
