/*
 * Holds one register's name, address, data byte and group name, and moves the data to and from
 * hardware through the write and read callbacks passed to the constructor. Each command is created
 * only when its callback is non-null. Changing Data marks the item dirty. A successful write or
 * read, or a call with no callback at all, clears that flag. ExpandableRegisterViewModel calls
 * WriteRegister and ReadRegister on every item for its bulk read and write commands.
 */
using System;
using System.Diagnostics;
using mvvm_base.Commands;
using mvvm_base.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace register_access.ViewModels
{
    public class RegisterItemViewModel : GenericItemsViewModelBase, IRegisterItemViewModel
    {
        private String name;
        private Byte address;
        private Byte data;
        private Boolean canWrite;
        private Boolean canRead;
        private String groupName;
        /// <summary>
        /// Optional hardware callbacks; a null one leaves the matching command null and CanWrite or
        /// CanRead false.
        /// </summary>
        private WriteRegisterDelegate write;
        private ReadRegisterDelegate read;
        private Boolean isDirty;
        private ICommand writeCommand;
        private ICommand readCommand;

        /// <summary>
        /// Leaves every field at its default: no callbacks, no commands, not dirty, and a null name
        /// and group.
        /// </summary>
        public RegisterItemViewModel()
        {

        }

        /// <summary>
        /// Forwards to the full constructor with an empty group name.
        /// </summary>
        public RegisterItemViewModel(String name, Byte address, Byte data, WriteRegisterDelegate write, ReadRegisterDelegate read)
            : this(name, address, data, "", write, read)
        { }

        public RegisterItemViewModel(String name, Byte address, Byte data, String groupname, WriteRegisterDelegate write, ReadRegisterDelegate read)
        {
            groupName = groupname;
            this.name = name;
            this.address = address;
            this.data = data;
            this.write = write;
            this.read = read;
            // New items start dirty until a successful read or write clears the flag.
            isDirty = true;

            if (write != null)
            {
                canWrite = true;
                WriteCommand = new DelegateCommand(WriteRegister);
            }
            else
            {
                canWrite = false;
                WriteCommand = null;
            }

            if (read != null)
            {
                canRead = true;
                ReadCommand = new DelegateCommand(ReadRegister);
            }
            else
            {
                canRead = false;
                ReadCommand = null;
            }

            
        }

        public String SampleText { get { return "Item"; } }
        public Boolean IsDirty
        {
            get { return isDirty; }
            set
            {
                // Raises PropertyChanged only on a real change, so repeated clears stay silent.
                if (isDirty != value)
                {
                    isDirty = value;
                    OnPropertyChanged("IsDirty");
                }
            }
        }
        public String AccessLabel { get { return "Action"; } }
        public String WriteLabel { get { return "Write"; } }
        public String ReadLabel { get { return "Read"; } }

        public String NameLabel { get { return "Name"; } }
        public String AddressLabel { get { return "Address"; } }
        public String DataLabel { get { return "Data"; } }

        public String GroupName { get { return groupName; } set { groupName = value; } }

        public Boolean CanWrite { get { return canWrite; } set { canWrite = value; } }
        public Boolean CanRead { get { return canRead; } set { canRead = value; } }
        public String Name { get { return name; } set { name = value; } }
        public Byte Address { get { return address; } set { address = value; } }
        public Byte Data { 
            get { return data; } 
            set 
            {
                // Assigning the same byte does nothing; a different byte sets IsDirty and raises
                // the Data notification.
                if (data != value)
                {
                    data = value;
                    IsDirty = true;
                    OnPropertyChanged("Data");
                }
            } 
        }
        // WriteCommand property 
        public ICommand WriteCommand
        {
            get { return writeCommand; }
            private set { writeCommand = value; }
        }
        // ReadCommand property 
        public ICommand ReadCommand
        {
            get { return readCommand; }
            private set { readCommand = value; }
        }

        public virtual void WriteRegister()
        {
            if (write != null)
            {
                // The flag stays set when the callback returns false, so the item still counts as
                // unsynced.
                if (write(Address, Data))
                {
                    IsDirty = false;
                }
            }
            else
            {
                // With no callback there is nothing to send, so the item is treated as in sync.
                IsDirty = false;
            }
            // Logs the address and data as two hex digits, for example 0x0A, whether or not the
            // write succeeded.
            Debug.WriteLine("\t_Write Register Address: 0x" + Address.ToString("X2") + " Data: 0x" + Data.ToString("X2"));
        }

        public virtual void ReadRegister()
        {
            Byte databuffer = 0x00;
            if (read != null)
            {
                // The buffer starts as the current Data, so a callback that leaves it unchanged
                // reads back the same value.
                databuffer = Data;
                if (read(Address, ref databuffer))
                {
                    // Assigning Data may set IsDirty, and the next line clears it; a failed read
                    // keeps the old Data and dirty state.
                    Data = databuffer;
                    IsDirty = false;
                }
            }
            else
            {
                IsDirty = false;
            }
            Debug.WriteLine("\t_Read Register Address: 0x" + Address.ToString("X2") + " Data: 0x" + Data.ToString("X2"));
        }
        
    }
}
