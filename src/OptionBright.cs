/*
 * Applies brightness as the w component of the Lift Gamma Gain gamma in a Volume profile, keeping
 * the slider and saved value in step.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionBright : OptionBaseScript<float>
{
    [SerializeField]
    Slider slider;

    [SerializeField]
    Volume volume;
    LiftGammaGain liftGammaGain;

    public float defaultValue = 1f;

    void Awake()
    {
        // The default is set before load, so it stays when nothing was saved.
        value = defaultValue;
        Debug.Log("optionVolume(value):" + value.ToString());
        load();
        gamma(value);
    }

    public void gamma(float f)
    {
        LiftGammaGain lg;
        // Without a Lift Gamma Gain override in the profile, the slider and value stay unchanged
        // but value is still saved.
        if (volume.profile.TryGet(out lg))
        {
            Debug.Log("optionVolume:" + lg.gamma.value.ToString() +" "+lg.IsActive().ToString());
            
            lg.gamma.Override(new Vector4(1, 1, 1, f));
            slider.value = value = f;
        }
        save();
    }

    private void Update()
    {
        
    }

    public void resetValue()
    {
        value = slider.value = defaultValue;
        gamma(value);
    }
}
