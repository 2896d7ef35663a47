/*
 * Exposes a switch-array sensor report whose state is read as an unsigned 32-bit data field by
 * property key; its setup step does nothing.
 */
using System;

namespace Windows7.Sensors.Sensors.Mechanical
{
    public class BooleanSwitchArrayDataReport : SensorDataReport
    {
        public UInt32 SwitchArrayState
        {
            get
            {
                return (UInt32)GetDataField(SensorPropertyKeys.SENSOR_DATA_TYPE_BOOLEAN_SWITCH_ARRAY_STATE);
            }
        }

        protected override void Initialize()
        {
        }
    }
}
