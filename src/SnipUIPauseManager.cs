/*
 * Each setting button flips or sets its field in the player configuration, saves, and only then
 * passes the new value to iPauseCallback, so the save is written before the listener reacts.
 * Continue reports first and then destroys the panel, while Exit only reports and leaves the panel
 * up.
 */
using UnityEngine;

/// <summary>
/// The pause panel: continue, exit, and the settings, each saved and reported to iPauseCallback.
/// </summary>
public class SnipUIPauseManager : MonoBehaviour
{
    public IPauseCallback iPauseCallback;

    public void OnContinue()
    {
        iPauseCallback.OnContinue();
        Destroy(gameObject);
    }

    public void OnExit()
    {
        iPauseCallback.OnExit();
    }

    public void OnSound()
    {
        PlayerConfiguration config = GameSetting.GetInstance().playerConfiguration;
        config.isSoundOn = !config.isSoundOn;
        GameSetting.GetInstance().save();
        iPauseCallback.OnUpdateSoundState(config.isSoundOn);
    }

    public void OnMusic()
    {
        PlayerConfiguration config = GameSetting.GetInstance().playerConfiguration;
        config.isMusicOn = !config.isMusicOn;
        GameSetting.GetInstance().save();
        iPauseCallback.OnUpdateMusicState(config.isMusicOn);
    }

    public void OnLeftHand()
    {
        PlayerConfiguration config = GameSetting.GetInstance().playerConfiguration;
        config.isLeftHandAim = !config.isLeftHandAim;
        GameSetting.GetInstance().save();
        iPauseCallback.OnUpdateLeftHandAimState(config.isLeftHandAim);
    }

    // Sent by the sensitivity slider.
    void OnSliderChange(float val)
    {
        // Saves on every slider change, so a drag writes the save many times.
        GameSetting.GetInstance().playerConfiguration.sensitivity = val;
        GameSetting.GetInstance().save();
        iPauseCallback.OnUpdateSensitivity(val);
    }
}
