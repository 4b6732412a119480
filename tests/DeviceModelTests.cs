using Xunit;
using Zendeza.Models;
using Zendeza.Models.TouchButton_Models;

// The stand-in sensor is one device shared by every test, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class DeviceModelTests
    {
        [Fact]
        public void RegisterWrittenThroughTheDriverReadsBack()
        {
            ZendezaDeviceBase driver = null;
            new SX9306Win8DataService().GetDriver((device, error) => driver = device);
            var sensor = (sx9306)driver;

            Assert.Equal(Zendeza.Models.Connections.ConnectionBase.DEVICE_RETURNS.SUCCESSFUL, sensor.Write(0x07, 0x5A));
            byte data = 0;
            sensor.Read(0x07, ref data);
            Assert.Equal(0x5A, data);
        }
    }
}
