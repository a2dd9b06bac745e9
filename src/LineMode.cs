/// <summary>
/// How GVRHandCtrl works out the length of the pointer line.
/// </summary>
public enum LineMode
{
    Balls,
    FixedDistance,
    DistanceToPlane
}
