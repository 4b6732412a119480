/*
 * Checks the sx9306 model that SX9306Win8DataService hands over against the Proximity sensor that
 * SensorManager lists. Register bytes travel through the driver to that sensor's register array,
 * its BooleanArray reaches the model's proximity block, and the register map comes out sorted. The
 * sensor list is static, so every test shares one sensor and its 256 registers, and bytes written
 * by one test stay visible to the next.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.WindowsAPICodePack.Sensors;
using Xunit;
using Zendeza.Models;
using Zendeza.Models.Connections;
using Zendeza.Models.RegisterFieldDictionaries;
using Zendeza.Models.TouchButton_Models;

// The stand-in sensor is one device shared by every test, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class DeviceModelTests
    {
        static sx9306 Device()
        {
            ZendezaDeviceBase driver = null;
            // GetDriver answers through a callback, so driver stays null unless the callback ran
            // before GetDriver returned.
            new SX9306Win8DataService().GetDriver((device, error) => driver = device);
            return (sx9306)driver;
        }

        [Fact]
        public void RegisterWrittenThroughTheDriverReadsBack()
        {
            var device = Device();

            // The sensor answers both writes and reads with the byte stored for the register, so
            // 0x5A comes back from register 0x07.
            Assert.Equal(ConnectionBase.DEVICE_RETURNS.SUCCESSFUL, device.Write(0x07, 0x5A));
            byte data = 0;
            Assert.Equal(ConnectionBase.DEVICE_RETURNS.SUCCESSFUL, device.Read(0x07, ref data));
            Assert.Equal(0x5A, data);
        }

        [Fact]
        public void BooleanArrayOnTheSensorSetsTouchStatus()
        {
            var proximity = Device().Proximity;
            bool raised = false;
            proximity.TouchStatusChanged += (sender, e) => raised = true;

            // The sensor raises BooleanArrayChanged inside the setter, so both asserts can check
            // right after the assignment.
            SensorManager.GetSensorsByTypeId<CustomSensor>().Single(s => s.FriendlyName == "Proximity").BooleanArray = true;

            Assert.True(raised);
            Assert.True(proximity.TouchStatus);
        }

        /// <summary>
        /// A failed Debug.Assert or Trace.Assert reaches listeners through Fail. Write and
        /// WriteLine are left empty so that other trace output is ignored.
        /// </summary>
        class FailCounter : TraceListener
        {
            public int Failures;
            public override void Fail(string message, string detailMessage) { Failures++; }
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
        }

        [Fact]
        public void RegisterMapAndEmptyListSortWithoutFailedAsserts()
        {
            var counter = new FailCounter();
            // Trace.Listeners is process-wide, so the finally block removes the counter before
            // later tests run.
            Trace.Listeners.Add(counter);
            try
            {
                var addresses = Device().RegisterCollection.Select(r => r.Address).ToList();
                new RegisterRepository().Sort(new List<RegisterBase>());

                Assert.Equal(0, counter.Failures);
                Assert.Equal(addresses.OrderBy(a => a), addresses);
            }
            finally { Trace.Listeners.Remove(counter); }
        }

        [Fact]
        public void DriverRefusesWhatItCannotSend()
        {
            var unopened = new UMDF1Driver();
            Assert.False(unopened.Open("NoSuchSensor"));
            Assert.Equal(ConnectionBase.DEVICE_RETURNS.UNSUCCESSFUL, unopened.Write((byte)0x07, (byte)0x01));

            var opened = new UMDF1Driver();
            Assert.True(opened.Open("Proximity"));
            // Open succeeds here, yet the test expects both this Write and a Read into a null
            // object to report UNSUCCESSFUL.
            Assert.Equal(ConnectionBase.DEVICE_RETURNS.UNSUCCESSFUL, opened.Write(0x07, (byte)0x01));
            object data = null;
            Assert.Equal(ConnectionBase.DEVICE_RETURNS.UNSUCCESSFUL, opened.Read(7, ref data));
        }

        [Fact]
        public void RegisterWritesNeedItsAddressADelegateAndAConnection()
        {
            var registers = Device().RegisterCollection;
            var regStat = registers.Single(r => r.Name == "RegStat");
            var regIrqMsk = registers.Single(r => r.Name == "RegIrqMsk");

            // RegStat cannot be written at all. RegIrqMsk's Write fails when the address given is
            // not its own (0x04) and succeeds with 0x03.
            Assert.False(regStat.CanWrite);
            Assert.False(regStat.Write(0x01, 0x05));
            Assert.False(regIrqMsk.Write(0x04, 0x05));
            Assert.True(regIrqMsk.Write(0x03, 0x05));

            // A model built directly has no connection: its Write reports UNKNOWN, and the
            // register Write fails even with the right address.
            var unconnected = new sx9306();
            Assert.Equal(ConnectionBase.DEVICE_RETURNS.UNKNOWN, unconnected.Write(0x03, 0x05));
            Assert.False(unconnected.RegisterCollection.Single(r => r.Name == "RegIrqMsk").Write(0x03, 0x05));
        }
    }
}
