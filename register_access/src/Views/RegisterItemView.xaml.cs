/*
 * Code-behind for the register item view; it only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace register_access.Views
{
    /// <summary>
    /// Interaction logic for RegisterItemView.xaml
    /// </summary>
    public partial class RegisterItemView : UserControl
    {
        public RegisterItemView()
        {
            InitializeComponent();
        }
    }
}
