/*
 * Pairs each sensor class type with its description attribute and sets both only in the
 * constructor. Forwards sensor-arrival callbacks from the ISensorManagerEvents interface to a
 * static handler.
 */
using System;

namespace Windows7.Sensors.Internal
{
    internal struct SensorTypeData
    {
        private Type _sensorType;
        private SensorDescriptionAttribute _sda;

        public SensorTypeData(Type sensorClassType, SensorDescriptionAttribute sda)
        {
            _sensorType = sensorClassType;
            _sda = sda;
        }

        public Type SensorType
        {
            get { return _sensorType; }
        }

        public SensorDescriptionAttribute Attr
        {
            get { return _sda; }
        }
    }

    internal class SensorManagerEventSink : ISensorManagerEvents
    {
        public void OnSensorEnter(ISensor pSensor, SensorState state)
        {
            // Passes the sensor and its state unchanged to the static SensorManager.OnSensorEnter,
            // so this sink holds no state of its own.
            Windows7.Sensors.SensorManager.OnSensorEnter(pSensor, state);
        }
    }
}
