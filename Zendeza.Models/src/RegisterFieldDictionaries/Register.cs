/*
 * A concrete register whose reads and writes go through optional delegates given when it is built.
 * With no delegate the operation returns false, and CanRead or CanWrite reports that. Fields
 * attached to the register sit in a hashtable keyed by CalculatedName; adding a known key or
 * removing an unknown one does nothing.
 */
using System.Collections.Generic;

namespace Zendeza.Models.RegisterFieldDictionaries
{
    public class Register : RegisterBase
    {
        System.Collections.Hashtable _fields;

        #region accessers
        WriteDelegate _pWrite;
        public WriteDelegate pWrite { get { return _pWrite; } internal set { _pWrite = value; } }
        ReadDelegate _pRead;
        public ReadDelegate pRead { get { return _pRead; } internal set { _pRead = value; } }
        #endregion

        public Register(){}
        internal override void Add(FieldBase field)
        {
            // A second field with the same name_io key is kept out.
            if (!FieldHashTable.ContainsKey(field.CalculatedName))
            {
                FieldHashTable.Add(field.CalculatedName, field);
            }
        }
        internal override void Remove(FieldBase field)
        {
            if (FieldHashTable.ContainsKey(field.CalculatedName))
            {
                FieldHashTable.Remove(field.CalculatedName);
            }
        }
        internal override System.Collections.Hashtable FieldHashTable { get { if (_fields == null)_fields = new System.Collections.Hashtable(); return _fields; } }

        public override bool Write(byte data)
        {
            // The delegate receives this register's Address along with the data.
            if (pWrite != null)
                return pWrite(Address, data);
            return false;
        }
        public override bool Read(ref byte data)
        {
            if (pRead != null)
                return pRead(Address, ref data);
            return false;
        }

        public override bool CanWrite
        {
            get
            {
                return (pWrite == null) ? false : true;
            }
        }

        public override bool CanRead
        {
            get
            {
                return (pRead == null) ? false : true;
            }
        }
    }
}
