/*
 * Builds the register rows for the register layout view from the data service's register
 * collection and tracks the width those rows should use. The constructor fills the list once.
 * RegisterList creates the ExpandableRegisterViewModel on first access and subscribes to its
 * ParentWidthEvent. A width passed in through SetParentWidth therefore comes back here as
 * RegisterWidth and is announced to bindings.
 */
using mvvm_base.ViewModels;
using register_access.ViewModels;
using Zendeza.Models;
using Zendeza.Models.RegisterFieldDictionaries;

namespace gui_items.ViewModel
{
    public class BasicRegisterLayoutViewModel : GenericItemsViewModelBase
    {
        private readonly IDataService _dataService;
        private ExpandableRegisterViewModel registerList;
        /// <summary>
        /// Width used until the list first reports a parent width.
        /// </summary>
        private double registerWidth = 500;


        public BasicRegisterLayoutViewModel(IDataService dataService)
        {
            _dataService = dataService;
            SetupRegisterList();
        }

        private bool SetupRegisterList()
        {
            // The callback sets this captured flag, and the flag is read right after the call
            // returns, so the result is true only if the callback has already run by then; a null
            // service leaves the list empty and returns false.
            bool setupList = false;

            // One row per register of the device, with the register's own write and read where it
            // has them; the result is true once the rows are made.
            _dataService?.GetRegisterCollection(
                (Zendeza.Models.RegisterFieldDictionaries.RegisterCollection item, System.Exception error) =>
                {
                    // A failed or empty fetch adds no rows and leaves the result false.
                    if (error != null || item == null)
                        return;
                    foreach (RegisterBase register in item)
                    {
                        // Each row starts with value 0, and going through the property creates the
                        // list on first use.
                        RegisterList.Registers.Add(new RegisterItemViewModel(register.Name, register.Address, 0,
                            register.CanWrite ? register.Write : (WriteRegisterDelegate)null,
                            register.CanRead ? register.Read : (ReadRegisterDelegate)null));
                    }
                    setupList = true;
                }
            );
            return setupList;
        }

        public ExpandableRegisterViewModel RegisterList
        {
            get
            {
                if(registerList == null)
                {
                    registerList = new ExpandableRegisterViewModel();
                    // Subscribing once, at creation, routes every later width report from the list
                    // into RegisterWidth.
                    registerList.ParentWidthEvent += new ExpandableRegisterViewModel.ParentWidthHandler(registerList_ParentWidthEvent);
                }
                return registerList;
            }
        }

        private void registerList_ParentWidthEvent(object sender, double width)
        {
            RegisterWidth = width;
        }

        public double RegisterWidth
        {
            get { return registerWidth; }
            set
            {
                // Only a real change raises the notification, so repeated equal widths during
                // resizing cause no rebinding.
                if (registerWidth != value)
                {
                    registerWidth = value;
                    OnPropertyChanged("RegisterWidth");
                }
            }
        }
    }
}
