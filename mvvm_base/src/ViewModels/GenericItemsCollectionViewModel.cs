/*
 * Keeps two collections of child view models, Items and HeaderItems, which the constructor creates
 * once, plus layout numbers for a view. It always reports itself visible and enabled.
 * ForceRefreshSettings passes down to each entry of Items but not to HeaderItems.
 */
using System.Windows;

namespace mvvm_base.ViewModels {
    public class GenericItemsCollectionViewModel : GenericItemsViewModelBase {

        private int sideBySide;

        public GenericItemsCollectionViewModel() {
            Items = new GenericItemsCollection();
            HeaderItems = new GenericItemsCollection();
            SideBySide = 3;
        }

        /// <summary>
        /// Raises no change notification, so a bound view is not told of later changes.
        /// </summary>
        public int SideBySide {
            get { return sideBySide; }
            set { sideBySide = value; }
        }
        
        public GenericItemsCollection Items { get; protected set; }

        public GenericItemsCollection HeaderItems { get; protected set; }

        public int borderThickness = 3;

        
        public override bool Enabled {
            get {
                return true;
            }
        }

        public override void ForceRefreshSettings() {
            base.ForceRefreshSettings();
            // Each entry must be a GenericItemsViewModelBase; the foreach cast throws
            // InvalidCastException on any other type.
            foreach(GenericItemsViewModelBase item in Items) {
                item.ForceRefreshSettings();
            }
        }

        public override Visibility Visible {
            get { return Visibility.Visible; }
        }

        public int BorderThickness {
            get { return borderThickness; }
            set {
                if(borderThickness != value) {
                    borderThickness = value;
                    this.OnPropertyChanged("BorderThickness");
                }
            }
        }
    }
}
