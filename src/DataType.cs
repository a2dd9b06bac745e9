/// <summary>
/// The telemetry records that ServerManager sends; the name of each is the DataName text the server
/// receives.
/// </summary>
public enum DataType
{
    HandleCorrection_In,
    HandleCorrection_Out,
    ShowRoom,
    ShowRoom_Slide,
    ShowRoom_MTV,
    ShowRoom_MAV,
    ShowRoom_MTV_ZoomIn,
    ShowRoom_MAV_ZoomIn,
    Experience_PreEntry,
    Quality_High,
    Quality_Low
}
