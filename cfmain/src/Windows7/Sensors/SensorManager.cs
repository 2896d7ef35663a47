/*
 * Lists the computer's sensors through the Windows Sensor API, wrapping each in the Sensor class
 * whose SensorDescription names its type (UnknownSensor when none does). A sensor keeps its
 * wrapper for as long as the program runs; sensors that arrive later are wrapped as the API
 * reports them to SensorManagerEventSink.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Windows7.Sensors.Internal;
using Windows7.Sensors.Sensors;

namespace Windows7.Sensors
{
	public static class SensorManager
	{
		private static readonly Guid SENSOR_CATEGORY_ALL = new Guid("C317C286-C468-4288-9975-D4C4587C442C");
		// HRESULT_FROM_WIN32(ERROR_NOT_FOUND): no sensor in the category.
		private const int HRESULT_ERROR_NOT_FOUND = unchecked((int)0x80070490);

		private static readonly Dictionary<Guid, SensorTypeData> sensorTypes = new Dictionary<Guid, SensorTypeData>();
		private static readonly Dictionary<Guid, Sensor> sensors = new Dictionary<Guid, Sensor>();
		private static readonly ISensorManager nativeManager;

		static SensorManager()
		{
			foreach (Type type in typeof(Sensor).Assembly.GetTypes())
			{
				if (!type.IsSubclassOf(typeof(Sensor)) || type.IsAbstract)
					continue;
				object[] attributes = type.GetCustomAttributes(typeof(SensorDescriptionAttribute), false);
				if (attributes.Length > 0)
				{
					SensorDescriptionAttribute sda = (SensorDescriptionAttribute)attributes[0];
					sensorTypes[sda.SensorType] = new SensorTypeData(type, sda);
				}
			}
			nativeManager = (ISensorManager)new SensorManagerClass();
			nativeManager.SetEventSink(new SensorManagerEventSink());
		}

		public static Sensor[] GetAllSensors()
		{
			Guid category = SENSOR_CATEGORY_ALL;
			ISensorCollection collection;
			try
			{
				collection = nativeManager.GetSensorsByCategory(ref category);
			}
			catch (COMException e)
			{
				if (e.ErrorCode == HRESULT_ERROR_NOT_FOUND)
					return new Sensor[0];
				throw;
			}

			Sensor[] found = new Sensor[collection.GetCount()];
			for (uint i = 0; i < found.Length; i++)
				found[i] = Wrap(collection.GetAt(i));
			return found;
		}

		internal static void OnSensorEnter(ISensor pSensor, SensorState state)
		{
			Wrap(pSensor);
		}

		private static Sensor Wrap(ISensor nativeSensor)
		{
			Guid id = nativeSensor.GetID();
			lock (sensors)
			{
				Sensor sensor;
				if (!sensors.TryGetValue(id, out sensor))
				{
					SensorTypeData typeData;
					if (sensorTypes.TryGetValue(nativeSensor.GetType(), out typeData))
						sensor = (Sensor)Activator.CreateInstance(typeData.SensorType);
					else
						sensor = new UnknownSensor();
					sensor.Attach(nativeSensor);
					sensors[id] = sensor;
				}
				return sensor;
			}
		}
	}
}
