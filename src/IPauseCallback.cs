/// <summary>
/// What the pause panel reports back to the HUD.
/// </summary>
public interface IPauseCallback
{
    void OnContinue();
    void OnExit();
    void OnUpdateSensitivity(float val);
    void OnUpdateMusicState(bool isOn);
    void OnUpdateSoundState(bool isOn);
    void OnUpdateLeftHandAimState(bool isOn);
}
