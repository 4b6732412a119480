/*
 * Holds a register's address, mask and name and leaves field storage and raw reads and writes to
 * subclasses. The overloads that take an address act as a filter: they return false unless the
 * address matches this register, and otherwise pass on to the single-argument forms.
 */
namespace Zendeza.Models.RegisterFieldDictionaries
{
    public abstract class RegisterBase
    {
        #region accessors
        byte _address = default(byte);
        /// <summary>
        /// Assigned within the assembly, e.g. by the repository's templates.
        /// </summary>
        public byte Address { get { return _address; } internal set { _address = value; } }

        byte _mask = default(byte);
        /// <summary>
        /// Unlike Address and Name, Mask can be set publicly.
        /// </summary>
        public byte Mask { get { return _mask; } set { _mask = value; } }

        string _name = default(string);
        public string Name { get { return _name; } internal set { _name = value; } }
        #endregion

        #region methods

        public virtual bool Write(byte address, byte data)
        {
            if (address != this.Address) return false;

            return Write(data);
        }
        public virtual bool Read(byte address, ref byte data)
        {
            if (address != this.Address) return false;

            return Read(ref data);
        }
        #endregion

        internal abstract void Add(FieldBase field);
        internal abstract void Remove(FieldBase field);

        internal abstract System.Collections.Hashtable FieldHashTable { get; }

        public abstract bool CanWrite { get; }
        public abstract bool CanRead { get; }

        public abstract bool Write(byte data);
        public abstract bool Read(ref byte data);
    }
}
