/// <summary>
/// Lists two control schemes, Accelerometer and Simple.
/// </summary>
public enum ControlsType
{
    Accelerometer,
    Simple
}
