/*
 * The data report of a 3D accelerometer.
 */
namespace Windows7.Sensors.Sensors.Motion
{
    public class Accelerometer3DReport : SensorDataReport
    {
        protected override void Initialize()
        {
        }
    }
}
