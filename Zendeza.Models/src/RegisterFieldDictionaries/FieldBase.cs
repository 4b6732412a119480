/*
 * Abstract description of a bit field inside a byte-wide register: properties hold its start bit,
 * mask, IO index, name, owning register name and validity, while subclasses supply values,
 * encoding, IO sub-fields and register links. The repository fills the internal setters when
 * building templates, then links fields to registers.
 */
using System;
using System.Collections.Generic;

namespace Zendeza.Models.RegisterFieldDictionaries
{
    public abstract class FieldBase
    {
        #region accessors
        /// <summary>
        /// Setters are internal, so only this assembly, such as the repository's template builders,
        /// can fill these properties.
        /// </summary>
        byte _startBit = default(byte);
        public byte StartBit { get { return _startBit; } internal set { _startBit = value; } }

        byte _mask = default(byte);
        public byte Mask { get { return _mask; } internal set { _mask = value; } }

        byte _io = default(byte);
        public byte Io { get { return _io; } internal set { _io = value; } }

        string _name = default(string);
        public string Name { get { return _name; } internal set { _name = value; } }

        string _registerName = default(string);
        public string RegisterName { get { return _registerName; } internal set { _registerName = value; } }

        /// <summary>
        /// Starts at 0x00, so a new field reads as invalid until a subclass sets Valid.
        /// </summary>
        byte _validBit = 0x00;
        /// <summary>
        /// Stored as 0xFF or 0x00; any other stored byte reads as false.
        /// </summary>
        public bool Valid { get { return (_validBit == 0xFF)?true:false; } protected set { _validBit = (value == true) ? (byte)0xFF : (byte)0x00; } }
        #endregion

        public abstract string[] Values { get; internal set; }

        /// <summary>
        /// Key used in register and repository tables; two fields with equal CalculatedName
        /// collide.
        /// </summary>
        internal abstract String CalculatedName { get; }
        /// <summary>
        /// The repository adds sub-fields here keyed by CalculatedName; a duplicate key throws.
        /// </summary>
        internal abstract System.Collections.Hashtable IOHashTable { get; }

        public abstract byte DecodeData(byte data);
        public abstract byte EncodeData(byte data);

        public abstract int IOSize { get; }
        public abstract FieldBase IO(int io);
        public abstract List<byte> ValidIOList { get; }
        public abstract bool UsesRegister(string name);
        public abstract bool UsesRegister(byte address);

        /// <summary>
        /// The repository assigns this for each sub-field register and again for the field's own
        /// register.
        /// </summary>
        public abstract RegisterBase InRegister { get; internal set; }

        public abstract System.Collections.Hashtable RegisterHashtable { get; }
        public abstract RegisterBase FindRegister(byte address);
        public abstract System.Collections.ObjectModel.ReadOnlyCollection<RegisterBase> RegisterCollection { get; }
    }
}
