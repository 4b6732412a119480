using mvvm_base.Misc;

namespace mvvm_base.ViewModels {
    /// <summary>
    /// The child items of a collection item.
    /// </summary>
    public class GenericItemsCollection : SmartCollection<GenericItemsViewModelBase> {

    }
}
