/*
 * Abstract capacitive-touch base that holds a proximity block and forwards single-byte register
 * reads and writes to the device connection, returning UNKNOWN whenever no connection is set.
 */
using Zendeza.Models.Blocks;
using Zendeza.Models.Connections;

namespace Zendeza.Models.TouchButton_Models
{
    public abstract class sx93xx : ZendezaCapTouchBase
    {
        #region Fields
        private ProximityBlock _proximity;
        #endregion

        #region Properties
        public virtual ProximityBlock Proximity
        {
            get { return _proximity; }
            protected set { _proximity = value; }
        }
        #endregion

        #region Methods
        public ConnectionBase.DEVICE_RETURNS Write(byte reg, byte data)
        {
            if (DeviceConnection != null)
            {
                return DeviceConnection.Write(reg, data);
            }
            return ConnectionBase.DEVICE_RETURNS.UNKNOWN;
        }

        /// <summary>
        /// The connection reads through a ref object, so the byte is boxed going in and unboxed
        /// coming out; the cast throws InvalidCastException unless the connection leaves a boxed
        /// byte there.
        /// </summary>
        public ConnectionBase.DEVICE_RETURNS Read(byte reg, ref byte data)
        {
            if (DeviceConnection != null)
            {
                object dataobj = data;
                var ret = DeviceConnection.Read(reg, ref dataobj);
                data = (byte) dataobj;
                return ret;
            }
            return ConnectionBase.DEVICE_RETURNS.UNKNOWN;
        }
        #endregion
    }
}
