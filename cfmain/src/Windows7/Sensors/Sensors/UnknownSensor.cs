/*
 * Sensor subclass with no setup work, whose data reports are always new UnknownSensorDataReport
 * instances.
 */
namespace Windows7.Sensors.Sensors
{
	/// <summary>
	/// Class to represent an unknown sensor.
	/// </summary>
	public class UnknownSensor : Sensor
	{
		/// <summary>
		/// Initialize your sensor here.
		/// </summary>
		protected override void Initialize()
		{
		}
		protected override SensorDataReport CreateReport()
		{
			return new UnknownSensorDataReport();
		}
	}
}
