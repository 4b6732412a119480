/*
 * Specializes the data service for an sx9306 device reached over a UMDF1Driver connection. The
 * first access to Driver builds the device and attaches the connection, and the proximity and
 * register queries forward to that device.
 */
using System;
using Zendeza.Models.Connections;

using Zendeza.Models.TouchButton_Models;

using Zendeza.Models.RegisterFieldDictionaries;
using Zendeza.Models.Blocks;
using Microsoft.WindowsAPICodePack.Sensors;


namespace Zendeza.Models
{
    /// <summary>
    /// This DataService uses Win8 and the SX9306SP Driver
    /// </summary>
    public class SX9306Win8DataService : DataService
    {
        protected override void SetupDriverConnection()
        {
            _driver = new TouchButton_Models.sx9306();

            UMDF1Driver connection = new UMDF1Driver();
            _driver.SetConnection(connection);
        }

        public override void GetProximity(Action<ProximityBlock, Exception> callback)
        {
            // Reading Driver runs SetupDriverConnection on first use, so no separate setup call is
            // needed first.
            callback((this.Driver as sx9306).Proximity, null);
        }
        public override void GetRegisterCollection(Action<RegisterCollection, Exception> callback)
        {
            callback((this.Driver as sx9306).RegisterCollection, null);
        }
    }
}
