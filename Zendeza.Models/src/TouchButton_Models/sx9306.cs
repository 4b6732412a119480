/*
 * Models one touch chip by adding named byte registers, each with an address and read/write
 * delegates, to a lazily created repository, then publishing them sorted as RegisterCollection.
 * The register delegates go through the base Read and Write, so they report failure until
 * SetConnection accepts a UMDF1Driver. That connection's boolean changes are passed to the
 * proximity block as touch status. The nested proximity block performs compensation through the
 * repository's ManualCompensation field.
 */
using System;
using Zendeza.Models.Blocks;
using Zendeza.Models.Connections;
using Zendeza.Models.RegisterFieldDictionaries;

namespace Zendeza.Models.TouchButton_Models
{
    public class sx9306 : sx93xx
    {
        #region Fields

        private RegisterRepository _repository;
        #endregion

        #region Properties

        /// <summary>
        /// Created on first access; the constructor is the first caller, so every register below is
        /// added to this one instance.
        /// </summary>
        private RegisterRepository Repository
        {
            get
            {
                if (_repository == null)
                {
                    _repository = new RegisterRepository();
                }
                return _repository;
            }
        }

        public override ProximityBlock Proximity
        {
            get { return base.Proximity; }
            protected set { base.Proximity = value; }
        }
        #endregion

        #region Methods
        #region Constructor(s)
        public sx9306()
        {
            Proximity = new SX9306ProximityBlock(this);

            Repository.AddRegister("RegIrqSrc", 0x00, 0xFF, WriteByteToDevice, ReadByteFromDevice);
            // ManualCompensation is one bit (mask 1) starting at bit 4 of RegIrqSrc, so it is 0x10.
            Repository.AddField("ManualCompensation", "RegIrqSrc", 0x04, 1);

            // Given no write delegate, unlike every other register here.
            Repository.AddRegister("RegStat", 0x01, 0xFF, null, ReadByteFromDevice);

            Repository.AddRegister("RegIrqMsk", 0x03, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl0", 0x06, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl1", 0x07, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl2", 0x08, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl3", 0x09, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl4", 0x0A, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl5", 0x0B, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl6", 0x0C, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl7", 0x0D, 0xFF, WriteByteToDevice, ReadByteFromDevice);

            Repository.AddRegister("RegProxCtrl8", 0x0E, 0xFF, WriteByteToDevice, ReadByteFromDevice);
            
            // Assigned after the last AddRegister so the published collection is built from the
            // full set of registers.
            RegisterCollection = Repository.AllRegistersSorted;
        }
        #endregion // Constructor(s)

        #region Events
        private void DeviceConnection_BooleanChanged(object sender, EventArgs e)
        {
            // Status is stored before the change notification is raised so handlers that read
            // TouchStatus see the new value.
            Proximity.TouchStatus = DeviceConnection.BoolData;
            Proximity.OnTouchStatusChanged(null);
        }
        #endregion // Events

        #region Functions

        private bool WriteByteToDevice(byte address, byte data)
        {
            // Any result other than UNKNOWN or UNSUCCESSFUL counts as success; with no connection
            // set, the base Write returns UNKNOWN and this returns false.
            var result = Write(address, data);
            if (result != ConnectionBase.DEVICE_RETURNS.UNKNOWN &&
                result != ConnectionBase.DEVICE_RETURNS.UNSUCCESSFUL)
            {
                return true;
            }
            return false;
        }

        private bool ReadByteFromDevice(byte address, ref byte data)
        {
            // Same mapping as the write path; data keeps its incoming value when the base Read
            // finds no connection.
            var result = Read(address, ref data);
            if (result != ConnectionBase.DEVICE_RETURNS.UNKNOWN &&
                result != ConnectionBase.DEVICE_RETURNS.UNSUCCESSFUL)
            {
                return true;
            }
            return false;
        }

        public override bool SetConnection(ConnectionBase newConnection)
        {
            // Other connection types are refused with false, and the current connection stays in
            // place.
            if (newConnection is UMDF1Driver)
            {
                // The old connection is removed before it is replaced; the new one is opened with
                // the name "Proximity" and then subscribed for boolean changes.
                if (this.DeviceConnection != null)
                    this.DeviceConnection.Remove();
                this.DeviceConnection = newConnection;
                DeviceConnection.Open("Proximity");
                DeviceConnection.BooleanChanged += new EventHandler(DeviceConnection_BooleanChanged);
                return true;
            }
            return false;
        }
        #endregion // Functions
        #endregion // Methods
        #region Internal Classes
        internal class SX9306ProximityBlock : ProximityBlock
        {
            /// <summary>
            /// Kept so the block can reach the parent's private Repository, which a nested class is
            /// allowed to access.
            /// </summary>
            private sx9306 _parent;

            internal SX9306ProximityBlock(sx9306 parent)
            {
                _parent = parent;
            }

            public override bool PerformCompensation()
            {
                // Writes the ManualCompensation bit, 0x10, through the register that holds it.
                return _parent.Repository.FindField("ManualCompensation").InRegister.Write(0x10);
            }
        }
        #endregion
    }
}
