/*
 * The Windows Sensor API (sensorsapi) that SensorManager and the sensor classes go through, in
 * the Windows SDK's vtable order up to each interface's last called method.
 */
using System;
using System.Runtime.InteropServices;

namespace Windows7.Sensors.Internal
{
	/// <summary>
	/// Creating this class starts the native sensor manager, and SensorManager casts the instance
	/// to ISensorManager.
	/// </summary>
	[ComImport, Guid("77A1C827-FCD2-4689-8915-9D613CC5FA3E")]
	internal class SensorManagerClass
	{
	}

	[ComImport, Guid("BD77DB67-45A8-42DC-8D00-6DCF15F8377A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISensorManager
	{
		/// <summary>
		/// The Guid goes by reference, as a pointer to the native GUID. A failing HRESULT is thrown
		/// as a COMException, and SensorManager turns not-found into an empty list.
		/// </summary>
		ISensorCollection GetSensorsByCategory([In] ref Guid sensorCategory);
		ISensorCollection GetSensorsByType([In] ref Guid sensorType);
		ISensor GetSensorByID([In] ref Guid sensorID);
		/// <summary>
		/// The sink object is handed to native code, which calls OnSensorEnter on it.
		/// </summary>
		void SetEventSink(ISensorManagerEvents pEvents);
	}

	[ComImport, Guid("23571E11-E545-4DD8-A337-B89BF44B10DF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISensorCollection
	{
		/// <summary>
		/// Valid indexes run from 0 to GetCount() - 1.
		/// </summary>
		ISensor GetAt(uint ulIndex);
		uint GetCount();
	}

	[ComImport, Guid("5FA08F80-2657-458E-AF75-46F73FA6AC5C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISensor
	{
		Guid GetID();
		Guid GetCategory();
		/// <summary>
		/// Through an ISensor reference, this returns the sensor type GUID rather than
		/// object.GetType.
		/// </summary>
		Guid GetType();
	}

	[ComImport, Guid("0AB9DF9B-C4B5-4796-8898-0470706A2E1D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISensorDataReport
	{
		void GetTimestamp(IntPtr pTimeStamp);
		/// <summary>
		/// pValue must point to caller-allocated PROPVARIANT memory, which the call fills.
		/// </summary>
		void GetSensorValue([In] ref PropertyKey pKey, IntPtr pValue);
	}

	[ComImport, Guid("9B3B0B86-266A-4AAD-B21F-FDE5501001B7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISensorManagerEvents
	{
		void OnSensorEnter(ISensor pSensor, SensorState state);
	}
}
