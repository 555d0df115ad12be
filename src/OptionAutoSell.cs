/*
 * Loads the saved auto-sell flag (the serialized value stays if none is saved) and sets toggle1
 * for off, toggle2 for on. It mirrors the flag in static autoSell and saves through change.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionAutoSell : OptionBaseScript<bool>
{
    public static bool autoSell;

    [SerializeField]
    Toggle toggle1;
    [SerializeField]
    Toggle toggle2;

    void Awake()
    {
        load();
        toggle1.isOn = !value;
        toggle2.isOn = value;
        autoSell = value;
        change(value);
    }

    public void change(bool b)
    {
        autoSell = value = b;
        save();
    }
}
