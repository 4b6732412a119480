/*
 * Base data service that hands results to callers through callbacks instead of return values,
 * always with a null exception. The driver is built lazily: the first read of Driver calls the
 * SetupDriverConnection hook, which does nothing here, so a subclass must override it to assign
 * _driver. GetProximity and GetRegisterCollection likewise give null until overridden.
 */
using System;
using Zendeza.Models.Blocks;
using Zendeza.Models.RegisterFieldDictionaries;

using Microsoft.WindowsAPICodePack.Sensors;



namespace Zendeza.Models
{
    public class DataService : IDataService
    {
        protected ZendezaDeviceBase _driver;
        protected virtual ZendezaDeviceBase Driver 
        {
            get 
            {
                // If a subclass's setup leaves _driver null, setup runs again on every read.
                if (_driver == null)
                {
                    SetupDriverConnection();
                }
                return _driver;
            }
        }

        #region Setup the Driver Connection

        protected virtual void SetupDriverConnection()
        {
        }

        #endregion


        public void GetData(Action<DataItem, Exception> callback)
        {
            // For test, we'll just construct some test data
            var item = new DataItem("Welcome to MVVM Light");
            callback(item, null);
        }


        public void GetDriver(Action<ZendezaDeviceBase, Exception> callback)
        {
            callback(Driver, null);
        }

        public virtual void GetProximity(Action<ProximityBlock, Exception> callback)
        {
            callback(null, null);
        }

        public virtual void GetRegisterCollection(Action<RegisterCollection, Exception> callback)
        {
            callback(null, null);
        }
    }
}
