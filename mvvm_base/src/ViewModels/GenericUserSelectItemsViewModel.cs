/*
 * Holds the index of the chosen entry in an Options list that subclasses supply. A choice from the
 * view goes through the Selected setter, which stores it and passes it to the UpdateDevice hook.
 * An index from the device comes in through UpdateGUI, which checks it against the option count
 * and updates the display without calling UpdateDevice.
 */
using System.Windows;

namespace mvvm_base.ViewModels {
    public class GenericUserSelectItemsViewModel : GenericItemsViewModelBase {

        public int borderThickness = 3;

        public GenericUserSelectItemsViewModel() : base() {
            // The HasItem setter is virtual, so a subclass override runs here, before the subclass
            // constructor body.
            HasItem = true;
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

        public virtual string[] Options {
            get { return null; }
        }

        protected int selectedMode;
        public virtual int Selected {
            get { return selectedMode; }
            set {
                if(selectedMode != value) {
                    // -1 is neither stored nor sent, yet Selected is still raised, so a bound view
                    // rereads it and gets the previous index.
                    if(value != -1) {
                        selectedMode = value;
                        UpdateDevice(selectedMode);
                    }
                    this.OnPropertyChanged("Selected");
                }
            }
        }

        protected virtual void UpdateDevice(int code) {
        }

        public void UpdateGUI(int code) {
            // With the default null Options, device updates are ignored.
            if(this.Options == null)
                return;
            // Accepts codes below the option count; for example, with three options, code 3 is
            // only logged.
            if(this.Options.Length > code) {
                this.selectedMode = code;
                this.OnPropertyChanged("Selected");
            }
            else {
                System.Diagnostics.Debug.WriteLine("Error updating UpdateGUI! " +
                    "Max: " + this.Options.Length.ToString() + " " +
                    "Code: " + code.ToString());
            }
        }

        //overrides
        public override Visibility Visible {
            get { return Visibility.Visible; }
        }

        public override bool Enabled {
            get { return true; }
        }

        /// <summary>
        /// Tip repeats Label, which is empty unless a subclass overrides it.
        /// </summary>
        public override string Tip {
            get { return this.Label; }
        }

        /// <summary>
        /// These properties store values without raising change notification.
        /// </summary>
        private int individualSelected;
        public virtual int IndividualSelected {
            get { return individualSelected; }
            set { individualSelected = value;}
        }

        private string[] individualSelectionOptions;
        public virtual string[] IndividualSelectionOptions {
            get { return individualSelectionOptions; }
            set { individualSelectionOptions = value;}
        }

        private bool hasIndividualSelection=false;
        public virtual bool HasIndividualSelection {
            get { return hasIndividualSelection; }
            set { 
                hasIndividualSelection = value;
            }
        }

        private bool hasItem;
        public virtual bool HasItem {
            get { return hasItem; }
            set {
                hasItem = value;
            }
        }
    }
}
