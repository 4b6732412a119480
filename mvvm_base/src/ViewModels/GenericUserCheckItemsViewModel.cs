/*
 * Holds a check state that may be true, false or a third, indeterminate state, which IsSelected
 * reports as null. Changes from the view go through the IsSelected setter, which stores the state
 * and passes 1 or 0 to the UpdateDevice hook that subclasses override. Values from the device go
 * through UpdateGUI, which maps -1 to the third state, 0 to false and any other code to true.
 */
using System.Windows;

namespace mvvm_base.ViewModels {
    public class GenericUserCheckItemsViewModel : GenericItemsViewModelBase {

        protected bool isSelected;

        public int BorderPadding {
            get { return borderPadding; }
            set {
                if(borderPadding != value) {
                    borderPadding = value;
                    this.OnPropertyChanged("BorderPadding");
                }
            }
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

        public bool? IsSelected {
            get {
                if(IsThirdState)
                    return null;
                else
                    return isSelected;
            }
            // A null value turns on the third state and true or false turns it off. The device is
            // always updated while the third state is set or left, even when the stored bool is
            // unchanged.
            set {
                bool nullableToNonNullable = value ?? false;
                if(value == null) {
                    IsThirdState = true;
                }
                if((isSelected != nullableToNonNullable) || IsThirdState) {
                    IsThirdState = value == null;
                    isSelected = nullableToNonNullable;
                    // The third state stores false, so the device gets 0 for it. For example,
                    // setting null while checked makes nullableToNonNullable false and turns
                    // IsThirdState true. The condition then holds, isSelected becomes false and
                    // UpdateDevice(0) runs.
                    UpdateDevice(isSelected==true?1:0);
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool _isThirdState;
        protected bool IsThirdState {
            get { return _isThirdState; }
            private set { _isThirdState = value; }
        }

        protected virtual void UpdateDevice(int code) {
        }

        /// <summary>
        /// Calls no UpdateDevice, and raises IsSelected even when the state is unchanged.
        /// </summary>
        protected void UpdateGUI(int code) {
            if(code == -1) {
                IsThirdState = true;
                isSelected = false;
            }
            else {
                IsThirdState = false;
                isSelected = code == 0 ? false : true;
            }
            this.OnPropertyChanged("IsSelected");
        }

        /// <summary>
        /// Item and HasItem raise no change notification, and only subclasses set them.
        /// </summary>
        private string itemToAdjust;
        public virtual string Item {
            get { return itemToAdjust; }
            protected set { itemToAdjust = value; }
        }

        private bool hasItem;
        public virtual bool HasItem {
            get { return hasItem; }
            protected set {
                hasItem = value;
            }
        }

        public override Visibility Visible {
            get { return Visibility.Visible; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Label {
            get { return ""; }
        }

        public virtual string Units {
            get { return ""; }
        }

        public GenericUserCheckItemsViewModel() : base(){ }


        /// <summary>
        /// Writing this public field directly skips the notification that the BorderPadding
        /// property raises; the same holds for borderThickness.
        /// </summary>
        public int borderPadding = 5;

        public int borderThickness = 3;
    }
}
