/*
 * Typed SmartCollection of RegisterViewModel columns; it adds no members.
 */
using mvvm_base.Misc;

namespace register_access.ViewModels
{
    public class RegisterCollection : SmartCollection<RegisterViewModel>
    {
        
    }
}
