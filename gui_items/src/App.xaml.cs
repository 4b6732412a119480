using System.Windows;
using mvvm_base.ViewModels;

namespace gui_items
{
    public partial class App : Application
    {
        /// <summary>
        /// Hands the UI dispatcher to the view models before the main window is made; the register
        /// collections raise their notifications through it.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            GenericItemsViewModelBase.MainDispatcher = Dispatcher;
            base.OnStartup(e);
        }
    }
}
