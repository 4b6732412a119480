/*
 * Opens a popup, extraInfoPopup, when the pointer rests on the control; the mouse handlers act
 * only while the current GenericUserCheckItemsViewModel has non-null ExtraInformation. Two
 * DispatcherTimers that stop themselves on their first tick drive it. Entering the control starts
 * the open timer, while leaving the control or the popup starts the close timer, which entering
 * either one stops again. A mouse press outside the popup closes it at once. The handlers read the
 * view model through castedDataContext, so they follow a data context change without being
 * attached again.
 */
using mvvm_base.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace mvvm_base.Views {
    public partial class GenericUserCheckItemsView : UserControl {
        private DispatcherTimer timer;
        private DispatcherTimer timerClose;
        /// <summary>
        /// Each handler and timer tick does its work inside this lock.
        /// </summary>
        private volatile object lockObject;
        /// <summary>
        /// The view model that the handlers read; a new data context replaces it.
        /// </summary>
        private GenericUserCheckItemsViewModel castedDataContext;
        public GenericUserCheckItemsView() {
            lockObject = new object();
            InitializeComponent();
            // Every DataContext change calls SetupPopup again, which only replaces the view model
            // that the timers and handlers read.
            this.DataContextChanged += (sender, e) => SetupPopup();
            SetupPopup();
        }

        public void SetupPopup() {
            // The popup is wired only when the DataContext is a GenericUserCheckItemsViewModel;
            // for any other type nothing is attached.
            var newDataContext = this.DataContext as GenericUserCheckItemsViewModel;
            if(newDataContext == null)
                return;
            castedDataContext = newDataContext;
            // Timers and handlers are set up once, so none pile up and a running timer still
            // stops itself.
            if(timer != null)
                return;
           
            timer = new DispatcherTimer();
            // The pointer must rest 200 ms before the popup opens.
            timer.Interval = TimeSpan.FromMilliseconds(200);
            timer.Tick += (sender, e) =>
            {
                lock(lockObject) {
                    try {
                        extraInfoPopup.IsOpen = true;
                        // Stopping inside Tick makes each Start open the popup once.
                        timer.Stop();
                    }
                    catch(Exception ex) {
                        // Errors are shown in a message box and not rethrown from the handler.
                        MessageBox.Show(ex.ToString());
                    }
                }

            };

            timerClose = new DispatcherTimer();
            // The 500 ms close delay lets the pointer cross from the control into the popup, whose
            // MouseEnter stops this timer.
            timerClose.Interval = TimeSpan.FromMilliseconds(500);
            timerClose.Tick += (sender, e) =>
            {
                lock(lockObject) {
                    try {
                        extraInfoPopup.IsOpen = false;
                        timerClose.Stop();
                    }
                    catch(Exception ex) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            };

            this.MouseEnter += (sender, e) => {
                lock(lockObject) {
                    try {
                        // castedDataContext is set before any handler is attached, and a context
                        // of another type does not replace it, so these handlers keep reading the
                        // last matching view model.
                        if(castedDataContext.ExtraInformation == null)
                            return;

                        // Returning within 500 ms cancels a pending close.
                        timerClose.Stop();
                        if(!extraInfoPopup.IsOpen)
                            timer.Start();
                    }
                    catch(Exception ex) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            };

            this.PreviewMouseDown += (sender, e) => {
                lock(lockObject) {
                    try {
                        if(castedDataContext.ExtraInformation == null)
                            return;

                        // A press inside the popup keeps it open; a press anywhere else closes it
                        // and cancels a pending open.
                        if(!extraInfoPopup.IsMouseOver) {
                            extraInfoPopup.IsOpen = false;
                            timer.Stop();
                        }
                    }
                    catch(Exception ex) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            };

            this.MouseLeave += (sender, e) => {
                lock(lockObject) {
                    try {
                        if(castedDataContext.ExtraInformation == null)
                            return;

                        // Leaving before the popup opened cancels the open; leaving while it is
                        // open schedules its close.
                        if(!extraInfoPopup.IsOpen)
                            timer.Stop();
                        else
                            timerClose.Start();
                    }
                    catch(Exception ex) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            };
            extraInfoPopup.MouseEnter += (sender, e) => {
                lock(lockObject) {
                    try {
                        if(castedDataContext.ExtraInformation == null)
                            return;

                        timerClose.Stop();
                    }
                    catch(Exception ex) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            };

            extraInfoPopup.MouseLeave += (sender, e) => {
                lock(lockObject) {
                    try {
                        if(castedDataContext.ExtraInformation == null)
                            return;

                        // Leaving the popup schedules a close, which entering the popup or the
                        // control again cancels.
                        if(extraInfoPopup.IsOpen)
                            timerClose.Start();
                    }
                    catch(Exception ex) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            };
        }
    }
}
