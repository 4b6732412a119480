/*
 * Typed SmartCollection of RegisterItemViewModel entries; it adds no members.
 */
using mvvm_base.Misc;

namespace register_access.ViewModels
{
    public class RegisterItemCollection : SmartCollection<RegisterItemViewModel>
    {
        
    }
}
