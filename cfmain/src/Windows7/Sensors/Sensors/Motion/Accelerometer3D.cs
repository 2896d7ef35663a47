/*
 * Declares the 3D accelerometer as a Sensor identified by its attribute Guid, creating new
 * Accelerometer3DReport objects as reports, with no extra setup.
 */
using System;
using Windows7.Sensors;

namespace Windows7.Sensors.Sensors.Motion
{
    //<summary>
    //Accelerometer 3D - Sensor Guid: C2FB0F5F-E2D2-4C78-BCD0-352A9582819D
    //</summary>
    [SensorDescription("C2FB0F5F-E2D2-4C78-BCD0-352A9582819D")]
    public class Accelerometer3D : Sensor
    {
        protected override void Initialize()
        {
            
        }

        protected override SensorDataReport CreateReport()
        {
            return new Accelerometer3DReport();
        }
    }
}
