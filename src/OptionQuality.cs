/*
 * Stores a two-way choice and applies it as a quality level: true selects level 0, false level 1.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionQuality : OptionBaseScript<bool>
{
	[SerializeField]
	private Toggle shadowToggle1;
	[SerializeField]
	private Toggle shadowToggle2;

	void Awake()
	{
		load();
		// Only the toggle matching the loaded value is turned on; change then applies and saves
		// it.
		if (value)
		{
			shadowToggle1.isOn = true;
		}
		else
		{
			shadowToggle2.isOn = true;
		}
		change(value);
	}

    public void change(bool b)
    {
        value = b;
        if (value)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else
        {
            QualitySettings.SetQualityLevel(1);
        }
        save();
    }
}
