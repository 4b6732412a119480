/*
 * Backs the status bar's manual compensation button. The constructor sets fixed button text and
 * binds CompensationCommand to PerformCompensation. Each run of the command fetches the proximity
 * block from the data service again and asks it to compensate.
 */
using System;
using System.Windows.Input;
using mvvm_base.Commands;
using mvvm_base.ViewModels;
using Zendeza.Models;
using Zendeza.Models.Blocks;

namespace gui_items.ViewModel
{
    public class StatusBarViewModel : GenericItemsViewModelBase
    {
        private readonly IDataService _dataService;
        private string compensationText;
        private ICommand compensationCommand;

        public StatusBarViewModel(IDataService dataService)
        {
            _dataService = dataService;

            _dataService.GetProximity((ProximityBlock item, Exception error) =>
            {
                if (error != null)
                {
                    return;
                }
                if (item == null)
                {
                    return;
                }
            });

            CompensationText = "Perform Manual Compensation";
            CompensationCommand = new DelegateCommand(PerformCompensation);
        }
        
        public string CompensationText
        {
            get { return compensationText; }
            set { compensationText = value; }
        }

        public ICommand CompensationCommand
        {
            get { return compensationCommand; }
            // Only this class can replace the command, so bindings see the one set in the
            // constructor.
            private set { compensationCommand = value; }
        }

        public void PerformCompensation()
        {
            // The block is not kept between presses, so each press asks the service for it anew.
            _dataService.GetProximity((ProximityBlock item, Exception error) =>
            {
                // On an error or a missing block, the press does nothing.
                if (error != null)
                {
                    return;
                }
                if (item == null)
                {
                    return;
                }

                item.PerformCompensation();
            });
        }
    }
}
