using System;

using Microsoft.WindowsAPICodePack.Sensors;

namespace Zendeza.Models.Connections
{
    public class UMDF1Driver : ConnectionBase
    {
        CustomSensor mySensor;
        private enum REGACCESS_TYPES : byte { WRITE_BYTE, READ_BYTE };

        public UMDF1Driver()
        {
        }

        public override bool Open(String friendlyName)
        {
            // Try to get the sensor
            try
            {
                SensorList<CustomSensor> mySensors = SensorManager.GetSensorsByTypeId<CustomSensor>();
                foreach (CustomSensor sensor in mySensors)
                {
                    if (sensor.FriendlyName.Equals(friendlyName))
                    {
                        // Unhooks any earlier sensor before the new one is hooked, so events are
                        // not doubled.
                        Close();
                        mySensor = sensor;
                        mySensor.BooleanArrayChanged += new EventHandler(mySensor_BooleanArrayChanged);
                        mySensor.TouchStateChanged += new EventHandler(mySensor_TouchStateChanged);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while enumerating unhooks and leaves no sensor, so no event reaches
                // a missing sensor and Read and Write return UNSUCCESSFUL.
                Close();
                mySensor = null;
            }
            // Also reached when no sensor has a matching friendly name.
            return false;
        }
        
        void mySensor_TouchStateChanged(object sender, EventArgs e)
        {
            BoolData = mySensor.TouchState;
            OnBooleanChanged(null);
        }

        void mySensor_BooleanArrayChanged(object sender, EventArgs e)
        {
            BoolData = mySensor.BooleanArray;
            OnBooleanChanged(null);
        }

        private void mySensor_DataReportChanged(Microsoft.WindowsAPICodePack.Sensors.Sensor sender, EventArgs e)
        {
        }

        public override bool Remove()
        {
            return this.Close();
        }
        public override bool Close()
        {
            // Removing a freshly built delegate works because delegate equality compares target
            // and method. mySensor is kept, so Read and Write still reach the sensor after Close.
            if (mySensor != null)
            {
                mySensor.BooleanArrayChanged -= new EventHandler(mySensor_BooleanArrayChanged);
                mySensor.TouchStateChanged -= new EventHandler(mySensor_TouchStateChanged);
            }
            return true;
        }

        public override DEVICE_RETURNS Write(Object register, Object data)
        {//Register is considered to be a four byte address and data is a single byte data... this is,
         //of course, as per the SX9306 Driver Implementation
            if ((mySensor == null) || !(register is byte) || !(data is byte))
            {
                return DEVICE_RETURNS.UNSUCCESSFUL;
            }
            uint output = 0;
            uint input = FormatRegAccess(REGACCESS_TYPES.WRITE_BYTE, (byte)register, (byte)data);
            // The result word is ignored and success is reported whatever the sensor returns.
            mySensor.WriteData(input, out output);
            
            return DEVICE_RETURNS.SUCCESSFUL;
        }

        public override DEVICE_RETURNS Read(Object register, ref Object data)
        {
            //Register is considered to be a four byte address and data is a single byte data... this is,
            //of course, as per the SX9306 Driver Implementation
            if ((mySensor == null) || !(register is byte))
            {
                return DEVICE_RETURNS.UNSUCCESSFUL;
            }
            uint output = 0;
            // A read is sent as a command word with the data byte zero; the reply comes back in
            // output.
            uint input = FormatRegAccess(REGACCESS_TYPES.READ_BYTE, (byte)register, 0);
            mySensor.WriteData(input, out output);
            byte outRegister = 0;
            byte outData = 0;
            REGACCESS_TYPES outType = REGACCESS_TYPES.READ_BYTE;
            // DecodeRegAddress always returns true, so RESULT_PENDING is not reached.
            if (DecodeRegAddress(output, ref outType, ref outRegister, ref outData))
            {
                data = outData;
                return DEVICE_RETURNS.SUCCESSFUL;
            }
            return DEVICE_RETURNS.RESULT_PENDING;
        }
        private uint FormatRegAccess(REGACCESS_TYPES accessType, byte register, byte data)
        {
            // Formatting mySensor.DataReport to uint (4 bytes on windows)
            // Byte 0: Supported Sensor Register or message type
            // Byte 1: Register/Command to access
            // Byte 2: Data to write or data to read (zeros on read commands)
            // Byte 3: Reserved for Future Use (but must be zeros)

            // ~ Format to hex in order of Byte 3-0 ~
            // Shift binds tighter than OR: type goes to bits 24-31, register to 8-15, data to 0-7.
            // Type WRITE_BYTE (0), register 0x10, data 0xAB gives 0x000010AB.
            return (uint)((byte)accessType << 3 * 8 |
                          register << 8 |
                           data);
        }

        private bool DecodeRegAddress(uint formattedData, ref REGACCESS_TYPES accessType, ref byte register, ref byte data)
        {
            // Formatting mySensor.DataReport to uint (4 bytes on windows)
            // Byte 0: Supported Sensor Register or message type
            // Byte 1: Register/Command to access
            // Byte 2: Data to write or data to read (zeros on read commands)
            // Byte 3: Reserved for Future Use (but must be zeros)

            // ~ Format to hex in order of Byte 3-0 ~
            accessType = (REGACCESS_TYPES)((formattedData >> 24) & 0xFF);
            register = (byte)((formattedData >> 8) & 0xFF);
            data = (byte)((formattedData >> 0) & 0xFF);

            return true;
        }
    }
}
