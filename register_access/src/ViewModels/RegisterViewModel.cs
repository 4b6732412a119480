/*
 * One column of register items: it owns a RegisterItemCollection that a parent view model clears
 * and refills during reflow, and it passes its MainDispatcher to that collection at construction
 * and again whenever MainDispatcherChanged fires. It also exposes fixed sample text and a sample
 * register item.
 */
using System;
using mvvm_base.ViewModels;

namespace register_access.ViewModels
{
    // Each item is basically a column of RegisterItemViewModels
    public class RegisterViewModel : GenericItemsViewModelBase
    {
        private RegisterItemCollection registers;
        
        public RegisterViewModel()
        {
            registers = new RegisterItemCollection();
            registers.SetDispatcher(MainDispatcher);
            // Without this subscription the collection would keep the dispatcher it had at
            // construction.
            MainDispatcherChanged += MyMainDispatcherChanged;
        }

        private void MyMainDispatcherChanged(object sender, EventArgs e)
        {
            registers.SetDispatcher(MainDispatcher);
        }
        
        public String SampleText { get { return "Testing"; } }

        public RegisterItemCollection Registers { get { return registers; } }

        private RegisterItemViewModel item;
        public GenericItemsViewModelBase Item
        {
            
            get
            {
                if (item == null)
                {
                    // Built on first access with a read handler that always returns true, so
                    // reading leaves its value at 0x04.
                    item = new RegisterItemViewModel("RegCtrl1", 0x00, 0x04,null, SampleRead);
                }
                return item;
            }
        }

        /// <summary>
        /// Accepts any write and reports success without storing the data.
        /// </summary>
        public Boolean SampleWrite(Byte address, Byte data)
        {
            return true;
        }
        public Boolean SampleRead(Byte address, ref Byte data)
        {
            return true;
        }
    }
}
