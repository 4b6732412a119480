/*
 * Abstract device model: each subclass decides through SetConnection which connections it accepts,
 * and exposes the chosen connection and its register collection.
 */
using Zendeza.Models.Connections;
using Zendeza.Models.RegisterFieldDictionaries;

namespace Zendeza.Models
{
    public abstract class ZendezaDeviceBase
    {
        #region Fields
        private ConnectionBase _connection;
        #endregion

        #region Properties
        public abstract bool SetConnection(ConnectionBase newConnection);

        public ConnectionBase DeviceConnection { get; protected set; }
        public virtual RegisterCollection RegisterCollection { get; protected set; }
        #endregion
    }
}
