// Stand-in for the sensor platform of the Windows API Code Pack (Microsoft.WindowsAPICodePack.Sensors),
// which is Windows-only and not served here. It holds only the members the program calls: the
// sensors attached to this machine, found by type, and their friendly names.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.WindowsAPICodePack.Sensors
{
    public class Sensor
    {
        public string FriendlyName { get; protected set; }
    }

    public class SensorList<T> : List<T> where T : Sensor
    {
        internal SensorList(IEnumerable<T> sensors) : base(sensors) { }
    }

    public static class SensorManager
    {
        // The one device attached to this machine: the proximity sensor.
        static readonly List<Sensor> attached = new List<Sensor> { new CustomSensor("Proximity") };

        public static SensorList<T> GetSensorsByTypeId<T>() where T : Sensor
        {
            return new SensorList<T>(attached.OfType<T>());
        }
    }
}
