/// <summary>
/// The player's state as the HUD's buttons read it.
/// </summary>
public interface IPlayerState
{
    bool isFullHealth();
}
