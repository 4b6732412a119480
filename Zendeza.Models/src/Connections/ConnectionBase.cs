/*
 * Devices sit behind this abstract connection: subclasses open one by friendly name, read and
 * write registers through untyped register and data objects, report a DEVICE_RETURNS status, and
 * publish a boolean through BooleanChanged.
 */
using System;

namespace Zendeza.Models.Connections
{
    public abstract class ConnectionBase
    {
        public event System.EventHandler BooleanChanged;
        bool _boolData = false;
        /// <summary>
        /// Only subclasses can set it, and setting it does not raise BooleanChanged by itself.
        /// </summary>
        public bool BoolData { get { return _boolData; } protected set { _boolData = value; } }

        public virtual void OnBooleanChanged(System.EventArgs e)
        {
            if (BooleanChanged != null)
                BooleanChanged(this, e);
        }

        public enum DEVICE_RETURNS { SUCCESSFUL, UNSUCCESSFUL, RESULT_PENDING, UNKNOWN };
        public abstract bool Open(String friendlyName);
        public abstract bool Close();
        public abstract bool Remove();

        public abstract DEVICE_RETURNS Write(Object register, Object data);
        public abstract DEVICE_RETURNS Read(Object register, ref Object data);
    }
}
