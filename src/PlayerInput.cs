/// <summary>
/// Who steers the player: the on-foot third-person controls, or the car while driving.
/// Held by StonerController.input.
/// </summary>
[System.Serializable]
public class PlayerInput
{
    public enum ControlMode
    {
        PlayerControlledThirdPerson,
        Driving
    }

    public ControlMode mode = ControlMode.PlayerControlledThirdPerson;
}
