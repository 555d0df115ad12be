/*
 * Loads the saved auto-run flag, shows it on two toggles (toggle1 off, toggle2 on) and mirrors it
 * in static autoRun; change saves on every call.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionAutoRun : OptionBaseScript<bool>
{
	public static bool autoRun;

	[SerializeField]
	Toggle toggle1;
	[SerializeField]
	Toggle toggle2;

	void Awake()
    {
		load();
		toggle1.isOn = !value;
		toggle2.isOn = value;
		change(value);
	}

	public void change(bool b)
    {
		autoRun = value = b;
		Debug.Log("autorun:"+value.ToString());
		save();
    }
}
