/*
 * Shows whether the proximity block reports a touch. The constructor asks the data service for the
 * block, copies its TouchStatus and subscribes to TouchStatusChanged. Each later change copies the
 * new status and raises IsOccurring to bindings.
 */
using Zendeza.Models;
using mvvm_base.ViewModels;
using Zendeza.Models.Blocks;
using System;

namespace gui_items.ViewModel
{
    
    public class ButtonStatusViewModel : GenericItemsViewModelBase
    {
        private readonly IDataService _dataService;
        private bool isOccurring;
        
        public ButtonStatusViewModel(IDataService dataService)
        {
            _dataService = dataService;
            _dataService.GetProximity((ProximityBlock item, Exception error) =>
            {
                // On an error or a missing block, the status stays false and no handler is
                // attached.
                if (error != null)
                {
                    return;
                }
                if (item == null)
                {
                    return;
                }

                IsOccurring = item.TouchStatus;
                item.TouchStatusChanged += new ZendezaEventHandler(item_TouchStatusChanged);
            });
        }

        void item_TouchStatusChanged(object sender, ZendezaEventArgs e)
        {
            var block = sender as ProximityBlock;
            // Events from a sender that is not a ProximityBlock are ignored.
            if (block != null)
            {
                IsOccurring = block.TouchStatus;
                RaisePropertyChanged("IsOccurring");
            }
        }

        public bool IsOccurring
        {
            get { return isOccurring; }
            set { isOccurring = value; }
        }
    }
}
