/*
 * Base for item view models built on MVVM Light's ViewModelBase, giving default display
 * properties: visible, enabled, and an empty label and tip. It also gives a command created on
 * first use and an Active flag. Executing ActivateCommand calls OnActivateEvent, which marks the
 * item active and raises ActivateEvent only when something has subscribed. Becoming active
 * triggers ForceRefreshSettings, which subclasses override. A static MainDispatcher is shared by
 * all instances and announces each assignment through a static event.
 */
using GalaSoft.MvvmLight;
using mvvm_base.Commands;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace mvvm_base.ViewModels {
    public abstract class GenericItemsViewModelBase : ViewModelBase {
        public event EventHandler ActivateEvent;
      
        public virtual Visibility Visible {
            get { return Visibility.Visible; }
        }

        public virtual bool Enabled {
            get { return true; }
        }

        public virtual string Label {
            get { return ""; }
        }

        public virtual string Tip {
            get { return ""; }
        }

        protected static object model;

        public static event EventHandler MainDispatcherChanged;
        private static Dispatcher mainDispatcher;
        public static Dispatcher MainDispatcher {
            get {
                return mainDispatcher;
            }
            set {
                mainDispatcher = value;
                // Raised on every set, even with the same dispatcher, with a null sender since the
                // event is static.
                if(MainDispatcherChanged!=null)
                    MainDispatcherChanged(null, new EventArgs());
            }
        }

        public object view = null;

        private GenericItemsCollectionViewModel extraInformation;
        /// <summary>
        /// Only subclasses can assign it; GenericUserCheckItemsView acts on its popup only while
        /// this is non-null.
        /// </summary>
        public virtual GenericItemsCollectionViewModel ExtraInformation {
            get { return extraInformation; }
            protected set { extraInformation = value; }
        }
        private int borderMargin = 5;
        public virtual int BorderMargin {
            get {
                return borderMargin;
            }
            set {
                if(borderMargin != value) {
                    borderMargin = value;
                    this.RaisePropertyChanged("BorderMargin");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName) {
            this.RaisePropertyChanged(propertyName);
        }
        protected virtual void OnActivateEvent() {
            System.Diagnostics.Debug.WriteLine("sender: " + this.ToString());
            // With no subscriber, executing ActivateCommand leaves Active unchanged and nothing is
            // raised.
            if (ActivateEvent != null) {
                Active = true;
                ActivateEvent(this, null);
            }
        }

        private bool _active=false;
        public virtual bool Active {
            get {
                return _active;
            }

            set {
                // ForceRefreshSettings runs only on a false-to-true change; setting true again
                // does not refresh.
                if(value!=_active) {
                    _active = value;
                    if (value)
                        ForceRefreshSettings();
                }
                else
                    _active = value;
            }
        }

        protected DelegateCommand activateDelegateCommand;

        public virtual void ForceRefreshSettings() { 

        }

        public virtual void RefreshValues() { 
            
        }

        public virtual ICommand ActivateCommand {
            get {
                if (activateDelegateCommand == null) {

                    // Created on the first read and reused afterwards, so every binding gets the
                    // same command.
                    activateDelegateCommand = new DelegateCommand(OnActivateEvent);
                }

                return activateDelegateCommand;
            }
        }

    }
}
