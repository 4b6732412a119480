using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace gui_items.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {            
            // Runs before any static member is used, so ServiceLocator resolves through
            // SimpleIoc.Default from then on.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
        }

        public static void Cleanup()
        {
            
        }
    }
}
