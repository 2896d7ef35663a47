/*
 * Gives the sensor platform a report type for data from sensors without a specific report class.
 */
using Windows7.Sensors;


namespace Windows7.Sensors.Sensors
{
    //<summary>
    //A sensors report type that is returned from the Windows Sensor Platform in Windows 7
    //that has not been explicitly defined in the SDK.
    //</summary>
    public class UnknownSensorDataReport : SensorDataReport
    {
        protected override void Initialize()
        {
            
        }
    }
}
