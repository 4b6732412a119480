// Stand-in for the proximity sensor device as the sensor platform hands it over. It keeps a register
// file of 256 bytes behind WriteData, which takes the command word as UMDF1Driver builds it (access
// type in bits 24-31, register in bits 8-15, data in bits 0-7), and raises its touch events when
// TouchState or BooleanArray is set.
using System;

namespace Microsoft.WindowsAPICodePack.Sensors
{
    public class CustomSensor : Sensor
    {
        const byte WRITE_BYTE = 0;
        readonly byte[] registers = new byte[256];
        bool touchState;
        bool booleanArray;

        public event EventHandler TouchStateChanged;
        public event EventHandler BooleanArrayChanged;

        internal CustomSensor(string friendlyName)
        {
            FriendlyName = friendlyName;
        }

        public bool TouchState
        {
            get { return touchState; }
            set
            {
                touchState = value;
                if (TouchStateChanged != null)
                    TouchStateChanged(this, EventArgs.Empty);
            }
        }

        public bool BooleanArray
        {
            get { return booleanArray; }
            set
            {
                booleanArray = value;
                if (BooleanArrayChanged != null)
                    BooleanArrayChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A write stores the data byte in the register; the answer, to a write or a read, carries
        /// the same type and register with the register's byte in bits 0-7.
        /// </summary>
        public void WriteData(uint input, out uint output)
        {
            byte register = (byte)(input >> 8);
            if ((byte)(input >> 24) == WRITE_BYTE)
                registers[register] = (byte)input;
            output = (input & 0xFFFFFF00) | registers[register];
        }
    }
}
