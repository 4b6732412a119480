/*
 * Code-behind that loads the status bar view's markup.
 */
using System.Windows.Controls;

namespace gui_items.View
{
    public partial class StatusBarView : UserControl
    {
        public StatusBarView()
        {
            InitializeComponent();
        }
    }
}
