/*
 * Callback-style data access where each method hands a result and an Exception to its callback
 * instead of returning a value.
 */
using System;
using Zendeza.Models.Blocks;
using Zendeza.Models.RegisterFieldDictionaries;

namespace Zendeza.Models
{
    public interface IDataService
    {
        void GetData(Action<DataItem, Exception> callback);
        void GetDriver(Action<ZendezaDeviceBase, Exception> callback);
        void GetProximity(Action<ProximityBlock, Exception> callback);
        void GetRegisterCollection(Action<RegisterCollection, Exception> callback);
    }
}
