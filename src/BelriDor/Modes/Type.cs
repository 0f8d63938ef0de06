/*
 * Lists the mode kinds, numbered in order from Universal (0) to None (10).
 */
namespace BelriDor.Modes
{
    public enum Type
    {
        /// <summary>
        /// Being zero, Universal, not None, is the default for any unset Type.
        /// </summary>
        Universal,
        ThirdPerson,
        Car,
        RTS,
        RPG,
        LookAt,
        Orbit,
        Dead,
        FPS,
        Debug,
        None
    }
}
