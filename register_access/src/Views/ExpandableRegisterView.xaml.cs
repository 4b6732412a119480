using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using register_access.ViewModels;

namespace register_access.Views
{
    /// <summary>
    /// Interaction logic for ExpandableRegisterView.xaml
    /// </summary>
    public partial class ExpandableRegisterView : UserControl
    {
        /// <summary>
        /// Widest RegisterView seen so far. It only grows, and all column-count math is based on
        /// it.
        /// </summary>
        private double widthOfOneDataGrid = 0.0;
        private double prevWidth = 0.0;
        
        public ExpandableRegisterView()
        {
            InitializeComponent();
            SizeChanged += new SizeChangedEventHandler(RegisterView_SizeChanged);
            this.LayoutUpdated += new EventHandler(ExpandableRegisterView_LayoutUpdated);

            ExpandableRegisterViewModel vm = this.DataContext as ExpandableRegisterViewModel;
            if (vm != null)
                vm.ClearList();
        }

        // This is needed as when we initially load this control we do not get the SizeChanged event, we only get the control
        // Layout updated event that tells us when there are changes to the controls
        void ExpandableRegisterView_LayoutUpdated(object sender, EventArgs e)
        {
            List<RegisterView> registerviews = FindVisualChild<RegisterView>(this);
            foreach (RegisterView view in registerviews)
            {
                // find out the register item which is the most width wise, this is where we use it to determine amount of allowable items per row
                if (view.DesiredSize.Width > widthOfOneDataGrid)
                {
                    widthOfOneDataGrid = view.DesiredSize.Width;
                }
            }
            // because layout updated is called multiple times, typically once in a gui context, try to prevent reproccessing calculations
            if (widthOfOneDataGrid != 0.0)
            {
                this.LayoutUpdated -= new EventHandler(ExpandableRegisterView_LayoutUpdated);
                // Because we are counting collections, it does not matter if for some reason the view isn't loaded yet, it will just not update beyond initial startup
                UpdateGrids(new Size(0, 0), new Size(this.ActualWidth, this.ActualHeight));
            }
        }

        // Utility callled to find all registerview's inside this user control, find_visual_child is used
        // since it doesn't care if these controls are nested in others
        List<childItem> FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            List<childItem> lst = new List<childItem>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    lst.Add((childItem)child);
                }
                else
                {
                    List<childItem> childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                    {
                        lst.AddRange(childOfChild);
                    }
                }
            }
            return lst;
        }

        // This kicks off when we resize the control
        // if we use the control layout updated events then quite frequently we do not have any values, so
        // to prevent null init values we kick off the initial readjustment here
        void RegisterView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateGrids(e.PreviousSize, e.NewSize);
        }
        // yay the magic, the new size grows or shrinks, which determines if we should increase the number of registers per row
        // this is done based on new and old size to see if its decreasing or increasing
        void UpdateGrids(Size oldSize, Size newSize)
        {
            double totalwidth = 0;
            int columns = 0;

            // gotta do the hack to get the longest registerview control width as this is the best way to satisfy register requirements regarding width to fit in one row
            List<RegisterView> registerviews = FindVisualChild<RegisterView>(this);
            ExpandableRegisterViewModel vm = this.DataContext as ExpandableRegisterViewModel;

            if (registerviews != null)
            {
                foreach (RegisterView view in registerviews)
                {
                    if (view.DesiredSize.Width > widthOfOneDataGrid)
                    {
                        widthOfOneDataGrid = view.DesiredSize.Width;
                    }

                }
            }

            if (vm != null)
            {
                columns = vm.NumberOfLists;
            }
            else return;
            // determine how many sets of register views per row we can fit without horizontal scroll
            // hack just in case the viewmodel is not call to add lists, so just add one to make sure we add registers
            if (widthOfOneDataGrid == 0.0)
            {
                vm.ClearList();
                vm.AddList(1);
            }
            else
            {
                totalwidth = columns * widthOfOneDataGrid;

                // determine the inital width, We do not want an endless recursion since calling add/remove list of more coming later
                if (prevWidth == 0.0)
                    prevWidth = oldSize.Width;
                // make sure we did actually increase or decrease before performing add/remove lists
                if (prevWidth < newSize.Width)
                {                    
                    // Only adds columns when there is room beyond the current ones plus 1.5 column
                    // widths. For example, with width 100, 2 columns and a new width of 400,
                    // (400-350)/100+1 = 1.5, which truncates to 1 added column.
                    double additemamt = newSize.Width - (totalwidth+widthOfOneDataGrid*1.5);
                    if (additemamt >= 0)
                    {
                        if (widthOfOneDataGrid != 0)
                            additemamt /= widthOfOneDataGrid;
                        else
                            additemamt = 0;

                        // just always add 1 to force additional rows up no idea why but logically this is what we need to do
                        // otherwise client would need to manually shrink the screen to get number of columns to increment
                        additemamt += 1;
                        
                        vm.AddList((int)additemamt);
                    }
                }
                else if (prevWidth > newSize.Width)
                {
                    // add buffer to prevent rounding issues with linked wpf issues since they resize the items within, always assume sizes are exactly as desired
                    double removeitemamt = totalwidth - (widthOfOneDataGrid / 64) - newSize.Width;
                    if (removeitemamt >= 0)
                    {
                        if (widthOfOneDataGrid != 0)
                            removeitemamt /= widthOfOneDataGrid;
                        else
                            removeitemamt = 0;

                        // just always add 1 to force additional rows up no idea why but logically this is what we need to do
                        // otherwise client would need to manually shrink the screen to get number of columns to increment
                        removeitemamt += 1;
                        vm.RemoveList((int)removeitemamt);
                    }
                }
                // update previous size, at this point we revised number of columns if any
                prevWidth = newSize.Width;
            }
        }

    }
}
