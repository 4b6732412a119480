/*
 * Registers the data service and three view models with SimpleIoc once, in the static constructor,
 * and hands them out through instance properties that resolve each one from ServiceLocator, which
 * is pointed at SimpleIoc.Default.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Zendeza.Models;

namespace gui_items.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {            
            // Runs before any static member is used, so ServiceLocator resolves through
            // SimpleIoc.Default from then on.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // SimpleIoc passes this service into BasicRegisterLayoutViewModel's constructor, so it
            // must be registered for that view model to resolve.
            SimpleIoc.Default.Register<IDataService, SX9306Win8DataService>();
            SimpleIoc.Default.Register<StatusBarViewModel>();
            SimpleIoc.Default.Register<ButtonStatusViewModel>();
            SimpleIoc.Default.Register<BasicRegisterLayoutViewModel>();
        }

        public StatusBarViewModel StatusBar
        {
            get { return ServiceLocator.Current.GetInstance<StatusBarViewModel>(); }
        }

        public ButtonStatusViewModel ButtonStatus
        {
            get { return ServiceLocator.Current.GetInstance<ButtonStatusViewModel>(); }
        }

        public BasicRegisterLayoutViewModel BasicRegisterLayout
        {
            // GetInstance without a key returns the same instance on every read.
            get { return ServiceLocator.Current.GetInstance<BasicRegisterLayoutViewModel>(); }
        }

        public static void Cleanup()
        {
            
        }
    }
}
