/*
 * Shows extraInfoPopup after the pointer has rested on the control for 200 ms, and hides it 500 ms
 * after the pointer leaves while it is open, when the view model's ExtraInformation is non-null.
 * SetupPopup runs at construction if a data context exists, and on every DataContextChanged. It
 * keeps the latest GenericUserSelectItemsViewModel, and the first time one arrives it builds two
 * DispatcherTimers and attaches the mouse handlers. The timer ticks read castedDataContext when
 * they fire rather than when they were started. Each handler takes the shared lock and reports
 * exceptions in a message box.
 */
using mvvm_base.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace mvvm_base.Views
{
    /// <summary>
    /// Interaction logic for GenericUserSelectItemsView.xaml
    /// </summary>
    public partial class GenericUserSelectItemsView : UserControl
    {
        /// <summary>
        /// Open delay: the control's MouseEnter starts it, and its tick stops it, so it fires once
        /// per start.
        /// </summary>
        volatile DispatcherTimer timer;
        /// <summary>
        /// Close delay: started on leaving the control or the popup while the popup is open, and
        /// stopped by entering either one again.
        /// </summary>
        volatile DispatcherTimer timerClose;
        private volatile object lockObject;
        /// <summary>
        /// The view model that the handlers read; a new data context replaces it.
        /// </summary>
        GenericUserSelectItemsViewModel castedDataContext;

        public GenericUserSelectItemsView()
        {
            lockObject = new object();

            // Must come before SetupPopup, since the handlers use extraInfoPopup from the XAML.
            InitializeComponent();

            this.DataContextChanged += (_, __) => { SetupPopup(); };

            // Handles a data context present at construction; later ones arrive through
            // DataContextChanged.
            if (this.DataContext != null)
                SetupPopup();
        }

        /// <summary>
        /// A null or non-matching data context returns early, so the earlier view model stays in
        /// effect.
        /// </summary>
        public void SetupPopup()
        {
            var newDataContext = this.DataContext as GenericUserSelectItemsViewModel;

            if (newDataContext == null)
                return;
            castedDataContext = newDataContext;
            // Timers and handlers are set up once; a later data context only replaces the view
            // model they read, so none pile up and a running timer still stops itself.
            if (timer != null)
                return;

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(200);
            // ExtraInformation is checked again at tick time. If the data context changed to one
            // without it during the 200 ms, the popup stays shut, but the timer still stops.
            timer.Tick += (_, __) =>
            {
                lock (lockObject)
                {
                    try
                    {
                        if (castedDataContext.ExtraInformation != null)
                            extraInfoPopup.IsOpen = true;
                        timer.Stop();
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(ee.ToString());
                    }
                }
            };

            timerClose = new DispatcherTimer();
            timerClose.Interval = TimeSpan.FromMilliseconds(500);
            // Closes only if the current view model has ExtraInformation; either way the timer
            // stops, so a skipped close is not retried.
            timerClose.Tick += (_, __) =>
            {
                lock (lockObject)
                {
                    try
                    {
                        if (castedDataContext.ExtraInformation != null)
                            extraInfoPopup.IsOpen = false;
                        timerClose.Stop();
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(ee.ToString());
                    }
                }
            };

            // Re-entering the control within 500 ms of leaving it cancels the close. The open
            // delay starts only while the popup is shut.
            this.MouseEnter += (sender, e) =>
            {
                lock (lockObject)
                {
                    try
                    {
                        if (castedDataContext.ExtraInformation == null)
                            return;

                        timerClose.Stop();
                        if (!extraInfoPopup.IsOpen)
                            timer.Start();
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(ee.ToString());
                    }
                }
            };

            // A press on the control outside the popup content closes the popup immediately and
            // cancels a pending open, but only while ExtraInformation is set.
            this.PreviewMouseDown += (sender, e) =>
            {
                lock (lockObject)
                {
                    try
                    {
                        if (castedDataContext.ExtraInformation == null)
                            return;

                        if (!extraInfoPopup.IsMouseOver)
                        {
                            extraInfoPopup.IsOpen = false;
                            timer.Stop();
                        }
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(ee.ToString());
                    }
                }
            };

            // Leaving during the 200 ms delay cancels the open. Leaving with the popup open
            // schedules the close in 500 ms.
            this.MouseLeave += (sender, e) =>
            {
                lock (lockObject)
                {
                    try
                    {
                        if (castedDataContext.ExtraInformation == null)
                            return;

                        if (!extraInfoPopup.IsOpen)
                            timer.Stop();
                        else
                            timerClose.Start();
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(ee.ToString());
                    }
                }
            };

            // Crossing from the control onto the popup cancels the close the control's MouseLeave
            // started, so the popup stays open.
            extraInfoPopup.MouseEnter += (sender, e) =>
            {
                lock (lockObject)
                {
                    try
                    {
                        if (castedDataContext.ExtraInformation == null)
                            return;

                        timerClose.Stop();
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(ee.ToString());
                    }
                }
            };

            // Leaving the popup starts the same 500 ms close as leaving the control.
            extraInfoPopup.MouseLeave += (sender, e) =>
            {
                lock (lockObject)
                {
                    try
                    {
                        if (castedDataContext.ExtraInformation == null)
                            return;

                        if (extraInfoPopup.IsOpen)
                            timerClose.Start();
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show(ee.ToString());
                    }
                }
            };
        }
    }
}
