/*
 * Adds nothing to its base; GenericItemsCollectionStackView recognizes its data context by this
 * type.
 */
namespace mvvm_base.ViewModels {
    public class GenericItemsCollectionStackViewModel:GenericItemsCollectionViewModel {
        public GenericItemsCollectionStackViewModel()
            : base() {
        }
    }
}
