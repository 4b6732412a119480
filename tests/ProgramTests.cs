/*
 * Drives the button status, status bar and register layout view models from ViewModelLocator and
 * checks their effect on the sensor's touch state and registers. Device() fetches the model
 * through the service locator's IDataService, and ReadFromSensor uses it to check register bytes
 * without going through the view models.
 */
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using gui_items.ViewModel;
using Microsoft.WindowsAPICodePack.Sensors;
using Xunit;
using Zendeza.Models;
using Zendeza.Models.TouchButton_Models;

namespace Tests
{
    /// <summary>
    /// The program's view models as the locator joins them, over the stand-in sensor.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own locator.
        /// </summary>
        readonly ViewModelLocator locator = new ViewModelLocator();

        static sx9306 Device()
        {
            ZendezaDeviceBase driver = null;
            ServiceLocator.Current.GetInstance<IDataService>().GetDriver((device, error) => driver = device);
            return (sx9306)driver;
        }

        static byte ReadFromSensor(byte address)
        {
            byte data = 0;
            // The Read result is ignored, so a failed read yields 0.
            Device().Read(address, ref data);
            return data;
        }

        [Fact]
        public void TouchOnTheSensorShowsInButtonStatus()
        {
            var status = locator.ButtonStatus;
            var changed = new List<string>();
            status.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            var sensor = SensorManager.GetSensorsByTypeId<CustomSensor>().Single(s => s.FriendlyName == "Proximity");

            // TouchStateChanged fires inside the setter; the test expects IsOccurring to follow it
            // and a PropertyChanged to announce it.
            sensor.TouchState = true;
            Assert.True(status.IsOccurring);
            Assert.Contains("IsOccurring", changed);

            sensor.TouchState = false;
            Assert.False(status.IsOccurring);
        }

        [Fact]
        public void CompensationCommandWritesRegIrqSrc()
        {
            // Clearing register 0x00 first means a 0x10 read afterwards can only come from the
            // command.
            Device().Write(0x00, 0x00);

            locator.StatusBar.CompensationCommand.Execute(null);

            Assert.Equal(0x10, ReadFromSensor(0x00));
        }

        [Fact]
        public void RegisterListHoldsTheSensorRegistersAndReachesThem()
        {
            var rows = locator.BasicRegisterLayout.RegisterList.Registers;
            // The expected rows are in ascending address order, and 0x02, 0x04 and 0x05 are
            // absent.
            Assert.Equal(new byte[] { 0x00, 0x01, 0x03, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E },
                rows.Select(r => r.Address));

            var row = rows.Single(r => r.Name == "RegProxCtrl2");
            row.Data = 0x3C;
            // WriteRegister sends the row's Data to RegProxCtrl2 at 0x08. The reverse path writes
            // the sensor directly, and ReadRegister pulls that byte into Data.
            row.WriteRegister();
            Assert.Equal(0x3C, ReadFromSensor(0x08));

            Device().Write(0x08, 0x55);
            row.ReadRegister();
            Assert.Equal(0x55, row.Data);

            var regStat = rows.Single(r => r.Name == "RegStat");
            // A read-only register gets a read command but no write command.
            Assert.Null(regStat.WriteCommand);
            Assert.NotNull(regStat.ReadCommand);
        }

        [Fact]
        public void ViewModelsStayEmptyWithoutADevice()
        {
            // The base data service hands over no proximity block and no register map.
            var dataService = new DataService();

            // With no device, IsOccurring stays false, the command runs without throwing and the
            // register list stays empty.
            Assert.False(new ButtonStatusViewModel(dataService).IsOccurring);
            new StatusBarViewModel(dataService).CompensationCommand.Execute(null);
            Assert.Empty(new BasicRegisterLayoutViewModel(dataService).RegisterList.Registers);
        }

        [Fact]
        public void ParentWidthReachesRegisterWidth()
        {
            var layout = locator.BasicRegisterLayout;
            var changed = new List<string>();
            layout.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // The width given to the register list must surface on the layout as RegisterWidth,
            // with its change notification.
            layout.RegisterList.SetParentWidth(640);

            Assert.Equal(640, layout.RegisterWidth);
            Assert.Contains("RegisterWidth", changed);
        }
    }
}
