using System.Windows.Controls;
using gui_items.ViewModel;

namespace gui_items.View
{
    public partial class BasicRegisterLayoutView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout; it must run before any named element is used.
        /// </summary>
        public BasicRegisterLayoutView()
        {
            InitializeComponent();
            // The register list takes its width from this view's.
            SizeChanged += (sender, e) => (DataContext as BasicRegisterLayoutViewModel)?.RegisterList.SetParentWidth(e.NewSize.Width);
        }
    }
}
