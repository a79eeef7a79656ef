namespace Jalrevan.BrainStem2CLI
{
    /// <summary>
    /// Speed a downstream port reports for the device plugged into it.
    /// </summary>
    public enum PORT_SPEED
    {
        UNKNOWN = 0,
        LOW_SPEED = 1,
        FULL_SPEED = 2,
        HIGH_SPEED = 3,
        SUPER_SPEED = 4,
        SUPER_SPEED_PLUS = 5
    }
}
