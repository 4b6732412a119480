/*
 * A Field is a bit range inside a register byte: DecodeData shifts down by StartBit and then
 * masks, and EncodeData masks and then shifts up. A field can also own per-io sub-fields, keyed as
 * name_io in IOHashTable. It tracks the registers it lives in through RegisterHashtable, which
 * InRegister fills and RegisterCollection snapshots. Lookups that miss return a Field marked
 * invalid rather than null.
 */
namespace Zendeza.Models.RegisterFieldDictionaries
{
    using System;
    using System.Collections.Generic;

    public class Field : FieldBase
    {
        System.Collections.Hashtable _individualIOFieldHashTable;
        System.Collections.Hashtable _registerHashTable;
        RegisterBase _register;

        string[] _values;
        
        List<byte> _validIOList;
        System.Collections.ObjectModel.ReadOnlyCollection<RegisterBase> _registerCollection;

        #region Initializer
        /// <summary>
        /// Fields built normally are valid; Field(false) marks a not-found result.
        /// </summary>
        public Field() : this(true) { }
        public Field(bool bValid)
        {
            Valid = bValid;
        }
        #endregion

        #region implemented accessors

        /// <summary>
        /// This is the key for every field table, e.g. name "A" with io 2 gives "A_2".
        /// </summary>
        internal override string CalculatedName{ get { return this.Name.ToString() + "_" + this.Io.ToString();}}
        #region Auto accessors
        /// <summary>
        /// Never returns null: a missing array becomes one empty string, and assigning null is
        /// ignored.
        /// </summary>
        public override string[] Values { get { if (_values == null) _values = new String[] { "" }; return _values; } internal set { if (value != null)_values = value; } }
        #endregion

        internal override System.Collections.Hashtable IOHashTable { get { if (_individualIOFieldHashTable == null) { _individualIOFieldHashTable = new System.Collections.Hashtable(); } return _individualIOFieldHashTable; } }
        public override RegisterBase InRegister
        {
            // Reading before any register is assigned creates a blank Register, which is not added
            // to RegisterHashtable.
            get { if (_register == null) _register = new Register(); return _register; }
            internal set
            {
                // Assigning the current register or null changes nothing.
                if (_register != value)
                {
                    if (value != null)
                    {
                        _register = value;
                        // A name already in the table is not added again, and the cached
                        // RegisterCollection is dropped only when a new name arrives, so it is
                        // rebuilt on the next read.
                        if (!RegisterHashtable.ContainsKey(_register.Name))
                        {
                            RegisterHashtable.Add(_register.Name, _register);
                            _registerCollection = null;
                        }
                        // Also files this field in the register under its CalculatedName;
                        // Register.Add ignores duplicates.
                        _register.Add(this);
                    }
                }
            }
        }
        public override System.Collections.Hashtable RegisterHashtable { get { if (_registerHashTable == null) _registerHashTable = new System.Collections.Hashtable(); return _registerHashTable; } }
        #endregion

        #region methods
        public override byte DecodeData(byte data)
        {
            // Example: StartBit 4 and Mask 0x07 turn 0xB5 into (0xB5 >> 4) & 7 = 0x03.
            return Convert.ToByte((data >> StartBit) & Mask);
        }
        public override byte EncodeData(byte data)
        {
            // Convert.ToByte throws OverflowException when the shifted value passes 255, e.g. Mask
            // 0xFF, StartBit 1 and data 0x80 give 0x100.
            return Convert.ToByte((data & Mask) << StartBit);
        }
        public override int IOSize
        {
            get
            {
                return IOHashTable.Count;
            }
        }
        public override FieldBase IO(int io)
        {
            // Builds the same name_io key that CalculatedName gives the sub-fields stored here.
            if (IOHashTable.ContainsKey(this.Name.ToString() + "_" + io.ToString()))
            {
                return (Field)IOHashTable[this.Name.ToString() + "_" + io.ToString()];
            }
            else
                return new Field(false);
        }
        public override List<byte> ValidIOList
        {
            get
            {
                if (_validIOList == null)
                {
                    _validIOList = new List<byte>();
                }
                // The same list is cleared and refilled on each read, so a list returned earlier
                // changes too; its order follows the hashtable, not io value.
                _validIOList.Clear();
               
                // Custom IO Fields may have values outside of normal boundaries for their valid io addresses.
                foreach (System.Collections.DictionaryEntry io in IOHashTable)
                {
                    _validIOList.Add(((Field)io.Value).Io);
                }
                return _validIOList;
            }
        }
        public override bool UsesRegister(string name)
        {
            return RegisterHashtable.ContainsKey(name);
        }
        public override bool UsesRegister(byte address)
        {
            // Linear scan by address; the first match in hashtable order counts.
            foreach (System.Collections.DictionaryEntry reg in RegisterHashtable)
            {
                if (((RegisterBase)reg.Value).Address == address) return true;
            }
            return false;
        }
        public override RegisterBase FindRegister(byte address)
        {
            foreach (System.Collections.DictionaryEntry reg in RegisterHashtable)
            {
                if (((RegisterBase)reg.Value).Address == address) return (RegisterBase)reg.Value;
            }
            return null;
        }
        #endregion
        public override System.Collections.ObjectModel.ReadOnlyCollection<RegisterBase> RegisterCollection 
        { 
            get 
            {
                // Built once and cached until InRegister adds a new register name.
                if (_registerCollection == null)
                {
                    List<RegisterBase> bases = new List<RegisterBase>();
                    foreach (System.Collections.DictionaryEntry reg in RegisterHashtable)
                    {
                        bases.Add((RegisterBase)reg.Value);
                    }
                    
                    _registerCollection = new System.Collections.ObjectModel.ReadOnlyCollection<RegisterBase>(bases);
                }
                return _registerCollection;
            } 
        }
    }
}
