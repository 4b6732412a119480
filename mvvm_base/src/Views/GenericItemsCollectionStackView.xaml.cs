/*
 * Passes the control's Dispatcher to the Items collection of a
 * GenericItemsCollectionStackViewModel data context. This happens for a context present at
 * construction and after every change; other context types are ignored.
 */
using mvvm_base.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace mvvm_base.Views {
    public partial class GenericItemsCollectionStackView : UserControl {
        public GenericItemsCollectionStackView() {
            InitializeComponent();
            this.DataContextChanged += GenericItemsCollectionView_DataContextChanged;
            // The handler ignores its event arguments, so a default value is enough for this first
            // call.
            GenericItemsCollectionView_DataContextChanged(this, default(DependencyPropertyChangedEventArgs));
        }

        private void GenericItemsCollectionView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if(this.DataContext != null) {
                GenericItemsCollectionStackViewModel castedData = this.DataContext as GenericItemsCollectionStackViewModel;
                if(castedData != null) {
                    castedData.Items.SetDispatcher(this.Dispatcher);
                }
            }
        }
    }
}
