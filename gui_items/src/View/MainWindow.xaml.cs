/*
 * Main window code-behind; its constructor only loads the XAML-declared layout.
 */
using System.Windows;

namespace gui_items.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
