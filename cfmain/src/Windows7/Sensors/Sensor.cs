/*
 * The managed face of the Windows Sensor API: a Sensor wraps one native sensor, and the class
 * SensorManager picks for it is the one whose SensorDescription names the sensor's type. A
 * SensorDataReport wraps one native data report.
 */
using System;
using System.Runtime.InteropServices;
using Windows7.Sensors.Internal;

namespace Windows7.Sensors
{
	public enum SensorState
	{
		Ready = 0,
		NotAvailable = 1,
		NoData = 2,
		Initializing = 3,
		AccessDenied = 4,
		Error = 5,
	}

	/// <summary>
	/// PROPERTYKEY: a data field's format id and property id.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PropertyKey
	{
		public Guid fmtid;
		public uint pid;

		public PropertyKey(Guid fmtid, uint pid)
		{
			this.fmtid = fmtid;
			this.pid = pid;
		}
	}

	public static class SensorTypes
	{
		public static readonly Guid LocationGps = new Guid("ED4CA589-327A-4FF9-A560-91DA4B48275E");
	}

	public static class SensorPropertyKeys
	{
		// SENSOR_DATA_TYPE_BOOLEAN_SWITCH_ARRAY_STATES
		public static readonly PropertyKey SENSOR_DATA_TYPE_BOOLEAN_SWITCH_ARRAY_STATE = new PropertyKey(new Guid("38564A7C-F2F2-49BB-9B2B-BA60F66A58DF"), 10);
	}

	/// <summary>
	/// Names the sensor type (SENSOR_TYPE_* GUID) that a Sensor class stands for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class SensorDescriptionAttribute : Attribute
	{
		private readonly Guid _sensorType;

		public SensorDescriptionAttribute(string sensorType)
		{
			_sensorType = new Guid(sensorType);
		}

		public Guid SensorType
		{
			get { return _sensorType; }
		}
	}

	public abstract class Sensor
	{
		private ISensor _nativeSensor;

		public Guid SensorID
		{
			get { return _nativeSensor.GetID(); }
		}

		public Guid TypeID
		{
			get { return _nativeSensor.GetType(); }
		}

		/// <summary>
		/// Called once SensorManager has joined the object to its native sensor.
		/// </summary>
		protected abstract void Initialize();

		protected abstract SensorDataReport CreateReport();

		internal void Attach(ISensor nativeSensor)
		{
			_nativeSensor = nativeSensor;
			Initialize();
		}
	}

	public abstract class SensorDataReport
	{
		[DllImport("ole32.dll")]
		private static extern int PropVariantClear(IntPtr pvar);

		// PROPVARIANT is 16 bytes on 32-bit Windows and 24 on 64-bit.
		private const int PropVariantSize = 24;

		internal ISensorDataReport nativeReport;

		protected abstract void Initialize();

		/// <summary>
		/// Reads one data field of the report, for the value types a VARIANT can carry.
		/// </summary>
		protected object GetDataField(PropertyKey key)
		{
			IntPtr value = Marshal.AllocCoTaskMem(PropVariantSize);
			try
			{
				Marshal.Copy(new byte[PropVariantSize], 0, value, PropVariantSize);
				nativeReport.GetSensorValue(ref key, value);
				return Marshal.GetObjectForNativeVariant(value);
			}
			finally
			{
				PropVariantClear(value);
				Marshal.FreeCoTaskMem(value);
			}
		}
	}
}
