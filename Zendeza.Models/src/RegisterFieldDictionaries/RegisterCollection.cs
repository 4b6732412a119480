/*
 * A named read-only list of registers, used to hand sorted registers to callers.
 */
namespace Zendeza.Models.RegisterFieldDictionaries
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;


    public class RegisterCollection : ReadOnlyCollection<RegisterBase>
    {
        public RegisterCollection(List<RegisterBase> items) : base(items){}
    }
}
