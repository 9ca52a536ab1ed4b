/*
 * Plays sound effects through assigned AudioSources and respects an on/off switch that is saved
 * between sessions. Awake publishes the instance and reads the effect and background flags from
 * PlayerPrefs, with both enabled by default. SetEnableEffect updates the flag and saves it as 1 or
 * 0.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{
    public AudioSource button;
    public AudioSource shoot;    
    public AudioSource merge;
    public AudioSource coin;
    public AudioSource rewardCoin;
    #region enableEffect
    const string Key_EnableEffect = "Key_EnableEffect";
    public bool enableEffect
    {
        get;
        private set;
    }
    #endregion

    #region enableBg
    const string Key_EnableBg = "Key_EnableBg";
    public bool enableBg
    {
        get;
        private set;
    }
    #endregion

    #region Instance
    public static AudioCtrl Instance
    {
        get;
        private set;
    }    
    #endregion


    void Awake()
    {
        Instance = this;

        // A missing key returns 1, so a fresh install starts with sound on.
        enableEffect = PlayerPrefs.GetInt(Key_EnableEffect, 1) == 1;
        enableBg = PlayerPrefs.GetInt(Key_EnableBg, 1) == 1;
    }
    public void PlayEffect(AudioSource source, float delayTime = -1)
    {
        if (enableEffect)
        {
            // The default of -1 and a value of 0 both play at once. Only a positive delay uses
            // PlayDelayed.
            if (delayTime > 0.0f)
            {
                source.PlayDelayed(delayTime);
            }
            else
            {
                source.Play();
            }
        }
    }

    /// <summary>
    /// Ignores enableEffect, so the sound plays even when effects are turned off.
    /// </summary>
    public void ForcePlayEffect(AudioSource source)
    {
        source.Play();
    }
    
    public void SetEnableEffect(bool value)
    {
        enableEffect = value;
        var keyValue = value == true ? 1 : 0;
        PlayerPrefs.SetInt(Key_EnableEffect, keyValue);
    }
    public bool IsEnableEffect()
    {
        return PlayerPrefs.GetInt(Key_EnableEffect, 1) == 1;
    }
}
