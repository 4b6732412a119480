/*
 * Builds the lookup tables for a device's registers and fields: registers are stored by name,
 * fields by name_io key, and each field is linked to its register by looking up its RegisterName
 * when the field is added. Registers must therefore be added before the fields that name them; a
 * field whose register is missing stays unlinked. Lookups return blank or invalid objects instead
 * of null, and AllRegistersSorted copies the registers into a list ordered by address with a
 * quicksort that hands short ranges to selection sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Zendeza.Models.RegisterFieldDictionaries
{
    public class RegisterRepository
    {
        System.Collections.Hashtable _fieldHashTable;
        System.Collections.Hashtable _registerHashTable;
        
        #region Accessors

        /// <summary>
        /// Both tables are created on first use, so a new repository needs no setup.
        /// </summary>
        System.Collections.Hashtable RegisterHashTable { get { if (_registerHashTable == null){_registerHashTable = new System.Collections.Hashtable();}return _registerHashTable; } }
        System.Collections.Hashtable FieldHashTable { get { if (this._fieldHashTable == null){_fieldHashTable = new System.Collections.Hashtable();}return _fieldHashTable; } }
        #endregion

        #region Initializer
        public RegisterRepository(){}
        #endregion

        #region Add Registers and Fields to Repository (Have couple Helpers)
        internal void AddRegister(
            string name,
            byte address,
            byte mask,
            WriteDelegate write,
            ReadDelegate read)
        {
            AddRegister(RegisterTemplate(name, address, mask, write, read));
        }

        internal void AddRegister(
            string name,
            byte address,
            byte mask)
        {
            AddRegister(RegisterTemplate(name, address, mask));
        }

        internal void AddRegister(Register register)
        {
            // Hashtable.Add throws on a duplicate or null name, so each register name can be added
            // only once.
            RegisterHashTable.Add(register.Name, register);
        }


        internal void AddField(string fieldType, string register, byte startBit, byte mask, string[] values)
        {
            // Fields given without an io are stored under io 0.
            AddField(fieldType, 0, register, startBit, mask, values);
        }

        internal void AddField(string fieldType, string register, byte startBit, byte mask)
        {
            AddField(fieldType, register, startBit, mask, null);
        }

        internal void AddField(string fieldType, byte io, string register, byte startBit, byte mask, List<Field> subFields)
        {
            AddField(fieldType, io, register, startBit, mask, subFields, null);
        }

        internal void AddField(string fieldType, byte io, string register, byte startBit, byte mask, List<Field> subFields, string[] values)
        {
            AddField(FieldTemplate(fieldType, io, register, startBit, mask, values), subFields);
        }

        internal void AddField(string fieldType, byte io, string register, byte startBit, byte mask)
        {
            AddField(FieldTemplate(fieldType, io, register, startBit, mask));
        }
        internal void AddField(string fieldType, byte io, string register, byte startBit, byte mask, string[] values)
        {
            AddField(FieldTemplate(fieldType, io, register, startBit, mask, values));
        }


        internal void AddField(Field field, List<Field> subFields)
        {
            // Each sub-field goes into the parent's IOHashTable under its own name_io key; a
            // duplicate key throws from Hashtable.Add.
            foreach (Field fld in subFields)
            {
                field.IOHashTable.Add(fld.CalculatedName, fld);

                // We need our register hashtable to tell us the register... not register name.
                if (RegisterHashTable.ContainsKey(fld.RegisterName))
                {
                    // When the sub-field's register is known, both the sub-field and the parent
                    // are linked to it, so the parent's RegisterHashtable collects every register
                    // its sub-fields use.
                    field.InRegister = (Register)RegisterHashTable[fld.RegisterName];
                    fld.InRegister = (Register)RegisterHashTable[fld.RegisterName];
                }
            }

            // We need our register hashtable to tell us the register... not register name.
            if (RegisterHashTable.ContainsKey(field.RegisterName))
            {
                // When found, the parent's own register is linked last, so InRegister ends on it;
                // otherwise InRegister keeps the last sub-field's register.
                field.InRegister = (Register)RegisterHashTable[field.RegisterName];
            }

            // A duplicate name_io key throws here, after the links above have already been made.
            FieldHashTable.Add(field.CalculatedName, field);
        }

        internal void AddField(Field field)
        {
            // With an empty sub-field list, only the field's own register lookup runs.
            AddField(field, new List<Field>());
        }
        #endregion

        #region Find Fields in Repository
        /// <summary>
        /// Find by Field.
        /// </summary>
        /// <param name="field">Field with at least Field Name (preferably name_io) </param>
        /// <returns></returns>
        public Field FindField(Field field)
        {
            // The Hashtable indexer gives null for a missing key, which is turned into an invalid
            // Field.
            Field newField = (Field)FieldHashTable[field.CalculatedName];
            if (newField == null) newField = new Field(false);
            return newField;
        }
        /// <summary>
        /// Find by Type and Io
        /// </summary>
        /// <param name="fieldType"></param>
        /// <param name="io"></param>
        /// <returns></returns>
        public Field FindField(string fieldType, byte io)
        {
            // Only name and io matter for the lookup; the template's other values are ignored.
            return FindField(FieldTemplate(fieldType, io));
        }
        /// <summary>
        /// Find field by Type
        /// </summary>
        /// <param name="fieldType"></param>
        /// <returns></returns>
        public Field FindField(string fieldType)
        {
            // Without an io the lookup uses io 0, which matches fields added without one.
            return FindField(fieldType, 0);
        }
        #endregion
        #region Things for Viewing Model
        public System.Collections.Hashtable AllRegisters { get { return RegisterHashTable; } }

        public RegisterCollection AllRegistersSorted
        {
            get
            {
                List<RegisterBase> regs = new List<RegisterBase>();
        
                // Hashtable enumeration has no set order, so the copied list is sorted by address
                // before it is wrapped.
                foreach (System.Collections.DictionaryEntry de in AllRegisters)
                {
                    regs.Add((Register)de.Value);
                }

                Sort(regs);
                return new RegisterCollection(regs);
            }
        }

        /// <summary>
        /// Partitions array[beg..end] around the address at beg: entries at or below it end up left
        /// of the returned index, greater ones to the right, and the pivot lands at that index.
        /// Example: addresses 5,9,2,7 from 0 to 3 swap 9 and 2, then the pivot, giving 2,5,9,7 and
        /// index 1.
        /// </summary>
        private int Pivot(int beg, int end, List<RegisterBase> array)
        {
            Debug.Assert(beg >= 0 && beg < array.Count);
            Debug.Assert(end >= 0 && end < array.Count);
            Debug.Assert(array.Count > 1);

            RegisterBase temp;
            RegisterBase pivotvalue = array[beg];
            int left = beg;
            int right = end + 1;

            do { left++; } while (array[left].Address <= pivotvalue.Address && left < end);
            // The right scan stops at beg at the latest, because the pivot's own address is not
            // greater than itself, and beg is never swapped inside the loop.
            do { right--; } while (array[right].Address > pivotvalue.Address);
            while (left < right)
            {
                temp = array[left];
                array[left] = array[right];
                array[right] = temp;

                do { left++; } while (array[left].Address <= pivotvalue.Address);
                do { right--; } while (array[right].Address > pivotvalue.Address);
            }
            temp = array[right];
            array[right] = array[beg];
            array[beg] = temp;

            return right;
        }

        /// <summary>
        /// Sorts array[beg..end] in place by address, swapping the smallest remaining entry into
        /// each position in turn; with equal addresses the first one found stays the minimum,
        /// because the test is strict.
        /// </summary>
        private void SelectionSort(int beg, int end, List<RegisterBase> array)
        {
            Debug.Assert(beg >= 0 && beg < array.Count);
            Debug.Assert(end >= 0 && end < array.Count);

            int currentposition;
            int counter;
            int posofmin;
            RegisterBase temp;
            RegisterBase minvalue;

            for (currentposition = beg; currentposition < end; currentposition++)
            {
                posofmin = currentposition;
                minvalue = array[currentposition];
                for (counter = currentposition + 1; counter <= end; counter++)
                {
                    if (array[counter].Address < minvalue.Address)
                    {
                        posofmin = counter;
                        minvalue = array[counter];
                    }
                }
                temp = array[posofmin];
                array[posofmin] = array[currentposition];
                array[currentposition] = temp;
            }
        }

        public void Sort(List<RegisterBase> array)
        {
            // An empty list gives end -1 and beg 0, which QuickSort returns on as already sorted.
            QuickSort(0, array.Count - 1, array);
        }

        private void QuickSort(int beg, int end, List<RegisterBase> array)
        {
            // A single element is already sorted, and so is the empty range that a pivot at a range
            // edge gives (end one less than beg).
            if(end <= beg)
                return;

            // Ranges of up to nine entries (end - beg below 9) go to selection sort; larger ones
            // are partitioned and each side is sorted recursively, with the pivot left in place.
            if(end - beg < 9)
                SelectionSort(beg, end, array); 
            else
            {
                int pivot = Pivot(beg, end, array);
                QuickSort(beg, pivot - 1, array);
                QuickSort(pivot + 1, end, array);
            }
        }

        public Register FindRegister(byte address)
        {
            foreach (System.Collections.DictionaryEntry de in AllRegisters)
            {
                // Linear scan by address; a miss gives a new empty Register, not null.
                if (((Register)de.Value).Address == address)
                {
                    return (Register)de.Value;
                }
            }
            return new Register();
        }
        public Register FindRegister(string name)
        {
            // Looks up by name through a template; the template's address and mask play no part.
            return FindRegister(RegisterTemplate(name));
        }

        public Register FindRegister(Register register)
        {
            Register newRegister = (Register)(RegisterHashTable[register.Name]);
            if (newRegister == null) newRegister = new Register();
            return newRegister;
        }

        public bool FieldExists(Field field)
        {
            // Matches on the name_io key only.
            return FieldHashTable.ContainsKey(field.CalculatedName);
        }
        public bool FieldExists(string fieldType, byte io)
        {
            return FieldExists(FieldTemplate(fieldType, io));
        }
        #endregion
        #region Template Make Fxns.

        /// <summary>
        /// A name-only register gets address 0x00, mask 0xFF and no read or write delegates.
        /// </summary>
        public static Register RegisterTemplate(string name)
        {
            return RegisterTemplate(name, 0x00, 0xFF);
        }
        public static Register RegisterTemplate(string name, byte address, byte mask)
        {
            return RegisterTemplate(name, address, mask, null, null);
        }

        public static Register RegisterTemplate(string name, byte address, byte mask, WriteDelegate write, ReadDelegate read)
        {
            Register newReg = new Register();

            newReg.Name = name;
            newReg.Address = address;
            newReg.Mask = mask;
            // Null delegates make the register report CanWrite and CanRead as false.
            newReg.pWrite = write;
            newReg.pRead = read;
            return newReg;
        }


        public static Field FieldTemplate(string name, byte io, string register, byte startBit, byte mask)
        {
            return FieldTemplate(name, io, register, startBit, mask, null);
        }

        public static Field FieldTemplate(string name, byte io, string register, byte startBit, byte mask, string[] values)
        {
            // Built with the valid constructor, so templates are always valid fields.
            Field field = new Field();

            field.Name = name;
            field.Io = io;
            field.StartBit = startBit;
            field.Mask = mask;
            field.RegisterName = register;
            // A null values array is ignored by the setter, leaving Values as one empty string.
            field.Values = values;

            return field;
        }

        public static Field FieldTemplate(string fieldType, byte io)
        {
            // Lookup template: empty register name, start bit 0 and full mask.
            return FieldTemplate(fieldType, io, "", 0x00, 0xFF);
        }
        #endregion
    }
}
