/// <summary>
/// The touchpad zone GVRInput_Game reads; "Dowm" is the lower zone.
/// </summary>
public enum TouchPos
{
    NONE,
    Up,
    Dowm,
    Left,
    Right,
    forward,
    back
}
