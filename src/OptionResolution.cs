/*
 * Stores the index of the chosen resolution toggle and applies it with Screen.SetResolution in the
 * current full-screen mode. Index 1 gives 1920x1080 and any other index gives 1280x720.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionResolution : OptionBaseScript<int>
{
    [SerializeField]
    private Toggle[] toggles;

    void Awake()
    {
        load();
        Debug.Log("resolutionValue:" + value.ToString());

        //保存したサイズの読み込み
        if (toggles.Length > value)
        {
            // A saved index past the end of the list checks no toggle, yet it is still applied,
            // giving 1280x720.
            toggles[value].isOn = true;
        }
        // Applies the loaded index without saving.
        change();
    }

    void Start()
    {
    }

    public void change()
    {
        changeResolution();
    }

    public void change(bool b)
	{
        // The argument is ignored and the last toggle that is on sets the index; with the third
        // on, value 2 falls to the default case, 1280x720.
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                value = i;
            }
        }
        Debug.Log("ResolutionChange:"+value.ToString());
        changeResolution();
        save();
    }

    protected void changeResolution()
    {
        switch (value)
        {
            case 0:
                Screen.SetResolution(1280, 720, Screen.fullScreenMode);
                break;
            case 1:
                Screen.SetResolution(1920, 1080, Screen.fullScreenMode);
                break;
            default:
                Screen.SetResolution(1280, 720, Screen.fullScreenMode);
                break;
        }
    }

    /// <summary>
    /// Flips full screen while keeping the current width and height.
    /// </summary>
    public void fullScreen()
    {
        if (Screen.fullScreen)
        {
            Screen.SetResolution(Screen.width, Screen.height, false);
        }
        else
        {
            Screen.SetResolution(Screen.width, Screen.height, true);
        }
    }
}
