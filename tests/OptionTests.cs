using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>Options: each restored in Awake from the option file under its guid and saved on change.</summary>
public class OptionTests : Play
{
    /// <summary>
    /// The range is passed through the anonymous object. Volume uses -80 to 0, so both the -10
    /// default and the -30 test value fall inside it.
    /// </summary>
    static Slider Slider(float min, float max) => Host.Add<Slider>(new GameObject("Slider"), new { minValue = min, maxValue = max });
    static Toggle Toggle() => Host.Add<Toggle>(new GameObject("Toggle"));

    /// <summary>
    /// The -10 default is what the mixer's Master parameter must read right after Awake with
    /// nothing stored, and what resetValue goes back to.
    /// </summary>
    OptionVolume Volume(AudioMixer mixer) => Host.Add<OptionVolume>(new GameObject("Volume"), new { slider = Slider(-80, 0), audioMixer = mixer, defaultValue = -10f, guid = "volume" });

    [Fact]
    public void VolumeSetsTheMixerAndSliderAndComesBackFromTheOptionFile()
    {
        // ProductName names the option file, so it must agree with the "Cottage_option.es3" file
        // name checked below.
        Host.ProductName = "Cottage";
        var mixer = new AudioMixer();
        OptionVolume volume = Volume(mixer);
        Assert.True(mixer.GetFloat("Master", out float db) && db == -10);
        // Changing the volume is expected to store -30 under the guid "volume".
        volume.volume(-30);
        // The same mixer object is passed to the rebuilt option. The key check below confirms that
        // the value was written to the option file.
        Host.Reset();
        Volume(mixer);
        Assert.True(mixer.GetFloat("Master", out db) && db == -30);
        Assert.True(ES3.KeyExists("volume", "Cottage_option.es3"));
        // After Reset the rebuilt option is the only one in the scene, so the scene search finds
        // it. resetValue must bring Master back to the -10 default.
        Object.FindFirstObjectByType<OptionVolume>(FindObjectsInactive.Exclude).resetValue();
        Assert.True(mixer.GetFloat("Master", out db) && db == -10);
    }

    [Fact]
    public void BrightnessSetsTheGammaAndMouseSetsItsVariable()
    {
        var profile = ScriptableObject.CreateInstance<VolumeProfile>();
        // The brightness lives in the w component of LiftGammaGain's Vector4 gamma, on a profile
        // held by a post-processing Volume.
        LiftGammaGain liftGammaGain = profile.Add<LiftGammaGain>();
        var post = Host.Add<Volume>(new GameObject("Post"), new { profile });
        Slider brightSlider = Slider(0, 2);
        var bright = Host.Add<OptionBright>(new GameObject("Bright"), new { slider = brightSlider, volume = post, guid = "bright" });
        bright.gamma(1.4f);
        Assert.Equal(1.4f, liftGammaGain.gamma.value.w);
        Assert.True(liftGammaGain.IsActive());
        // The slider is zeroed before the second OptionBright is added, so reading 1.4 afterwards
        // shows that Awake loaded the stored value into it.
        brightSlider.value = 0;
        Host.Add<OptionBright>(new GameObject("Bright2"), new { slider = brightSlider, volume = post, guid = "bright" });
        Assert.Equal(1.4f, brightSlider.value);

        var speed = Host.Asset<GlobalVariableFloatScriptableObject>("MouseSpeed");
        var mouse = Host.Add<OptionMouse>(new GameObject("Mouse"), new { slider = Slider(0, 5), globalVariable = speed, guid = "mouse" });
        // With nothing stored under "mouse", the speed variable reads 1, the expected default.
        Assert.Equal(1f, speed.value);
        mouse.volume(2.5f);
        speed.value = 0;
        GameObject mouseObject = new GameObject("Mouse2");
        // The object is kept inactive so the listener can be attached before Awake runs on
        // SetActive(true). The loaded 2.5 then reaches the zeroed variable through that listener.
        mouseObject.SetActive(false);
        Slider mouseSlider = Slider(0, 5);
        var mouse2 = Host.Add<OptionMouse>(mouseObject, new { slider = mouseSlider, globalVariable = speed, guid = "mouse" });
        mouseSlider.onValueChanged.AddListener(mouse2.volume);
        mouseObject.SetActive(true);
        Assert.Equal(2.5f, speed.value);
        mouse.resetValue();
        Assert.Equal(1f, speed.value);
    }

    [Fact]
    public void QualityShadowAutoRunAndAutoSellKeepTheirChoice()
    {
        Toggle high = Toggle(), low = Toggle();
        var quality = Host.Add<OptionQuality>(new GameObject("Quality"), new { shadowToggle1 = high, shadowToggle2 = low, guid = "quality" });
        // With no stored choice, the second (low) toggle is on and the quality level is 1.
        // change(true) on the quality option selects level 0.
        Assert.True(low.isOn);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        quality.change(true);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // The shadow option writes the same QualitySettings level under its own guid, so its
        // change(true) moves the level back to 1.
        Host.Add<OptionShadow>(new GameObject("Shadow"), new { shadowToggle1 = Toggle(), shadowToggle2 = Toggle(), guid = "shadow" }).change(true);
        Assert.Equal(1, QualitySettings.GetQualityLevel());

        Toggle high2 = Toggle();
        // A fresh quality option with the "quality" guid turns on its first toggle and restores
        // level 0, even though the shadow option changed the level since.
        Host.Add<OptionQuality>(new GameObject("Quality2"), new { shadowToggle1 = high2, shadowToggle2 = Toggle(), guid = "quality" });
        Assert.True(high2.isOn);
        Assert.Equal(0, QualitySettings.GetQualityLevel());

        Host.Add<OptionAutoRun>(new GameObject("AutoRun"), new { toggle1 = Toggle(), toggle2 = Toggle(), guid = "run" }).change(true);
        Host.Reset();
        Toggle runOn = Toggle();
        // AutoRun's choice survives Reset through its guid and sets the static autoRun flag on
        // load. AutoSell was never changed, so it stays false.
        Host.Add<OptionAutoRun>(new GameObject("AutoRun"), new { toggle1 = Toggle(), toggle2 = runOn, guid = "run" });
        Host.Add<OptionAutoSell>(new GameObject("AutoSell"), new { toggle1 = Toggle(), toggle2 = Toggle(), guid = "sell" });
        Assert.True(runOn.isOn);
        Assert.True(OptionAutoRun.autoRun);
        Assert.False(OptionAutoSell.autoSell);
    }

    [Fact]
    public void ResolutionFollowsTheToggledSizeAndFlipsFullScreen()
    {
        Toggle[] toggles = { Toggle(), Toggle() };
        var resolution = Host.Add<OptionResolution>(new GameObject("Resolution"), new { toggles, guid = "resolution" });
        // Toggle index 0 maps to 1280x720 and is on by default. Index 1 maps to 1920x1080 once it
        // is on and change is called.
        Assert.True(toggles[0].isOn);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        toggles[1].isOn = true;
        resolution.change(true);
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        bool full = Screen.fullScreen;
        // fullScreen flips the current mode rather than setting it, so it is compared with the
        // value read just before.
        resolution.fullScreen();
        Assert.Equal(!full, Screen.fullScreen);
        Toggle[] again = { Toggle(), Toggle() };
        Host.Add<OptionResolution>(new GameObject("Resolution2"), new { toggles = again, guid = "resolution" });
        Assert.True(again[1].isOn);
        // Leaves the screen at a fixed size and mode after fullScreen has flipped it.
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
    }
}
