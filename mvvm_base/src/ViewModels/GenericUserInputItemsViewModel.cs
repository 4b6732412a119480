/*
 * Maps between a device code, an integer whose range is MinCode to MaxCode, and a shown double
 * value clamped between MinValue and MaxValue, and keeps a slider, a check box and a text box in
 * step. User input enters through the SliderData, CheckData and TextValue setters. Each path
 * reaches UpdateFinalTextValue, which clamps, rounds to a code, converts that code back, stores
 * the result and hands the code to the UpdateDevice hook. Codes read from the device come back
 * through UpdateGUI, which refreshes the display without calling UpdateDevice. Subclasses change
 * the mapping by overriding CalculateCode, CalculateValueEx and the code limits.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace mvvm_base.ViewModels {
    public class GenericUserInputItemsViewModel : GenericItemsViewModelBase {

        public int borderThickness = 3;

        protected double maxValue = 999999.0;
        protected double minValue = -999999.0;
        /// <summary>
        /// sliderData holds the code, currentValue the committed value that TextValue shows, and
        /// currentTempValue the last typed number until it is committed.
        /// </summary>
        protected double sliderData;
        protected double currentValue;
        protected double currentTempValue;

        private bool _offIsZero;

        /// <summary>
        /// Static fields are initialized before any instance, so the text starts black (CleanData).
        /// </summary>
        protected Brush textColor = CleanData;

        protected static readonly SolidColorBrush CleanData = Brushes.Black;
        protected static readonly SolidColorBrush DirtyData = Brushes.Red;
        protected static readonly SolidColorBrush ReadOnlyData = Brushes.DarkGray;

        private string itemText = "Enable";


        public GenericUserInputItemsViewModel() : base() {
            // These setters raise no notification; HasSlider here overrides its false field
            // default.
            SliderTickFrequency = 1;
            HasSlider = true;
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
        #region Convert to and from
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest even number at .5. Every value within the default
        /// bounds fits an int, so values beyond the short range give a code too.
        /// </summary>
        public virtual int CalculateCode(double value) {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Clamps to the value bounds; with the defaults, 1500000 becomes 999999.
        /// </summary>
        public virtual double AdjustBounds(double original) {
            double retVal = original;
            if(retVal > MaxValue)
                retVal = MaxValue;
            else if(retVal < MinValue)
                retVal = MinValue;
            return retVal;
        }

        /// <summary>
        /// Calculates the value from code fixing up the bounds
        /// </summary>
        /// <param name="code">code to convert</param>
        public virtual double CalculateValue(int code) {
            double retVal = CalculateValueEx(code);

            // The converted value is clamped to the value bounds; for example, a subclass
            // conversion giving 1200000 returns 999999 with the default bounds.
            if(retVal > MaxValue) {
                code = MaxCode;
                if(retVal > MaxValue)
                    retVal = MaxValue;
            }
            else if(retVal < MinValue) {
                code = MinCode;
                if(retVal < MinValue)
                    retVal = MinValue;
            }

            return retVal;
        }

        public virtual double CalculateValueEx(short code) {
            return Convert.ToDouble(code);
        }

        public virtual double CalculateValueEx(int code) {
            try {
                // Convert.ToInt16 throws OverflowException outside -32768 to 32767. Such codes,
                // for example 40000, skip the short overload and any override of it and convert
                // straight to 40000.0.
                return CalculateValueEx(Convert.ToInt16(code));
            }
            catch(Exception) {
                return Convert.ToDouble(code);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// The slider range is in codes, not values.
        /// </summary>
        public int MaxSlider {
            get { return MaxCode; }
        }

        public int MinSlider {
            get { return MinCode; }
        }

        public double MaxValue {
            get { return maxValue; }
        }

        public double MinValue {
            get { return minValue; }
        }

        /// <summary>
        /// The checked subtraction throws on overflow. With the default codes (0 - 4095) the result
        /// is 4095, so this is true.
        /// </summary>
        public virtual bool HasMultipleData {
            get {
                //if false only one selection
                return checked(MaxCode - MinCode) > 1;
            }
        }

        public virtual int MaxCode {
            get {
                return 4095;
            }
        }

        public virtual int MinCode {
            get {
                return 0;
            }
        }

        /// <summary>
        /// False with the default codes, since HasMultipleData is true there.
        /// </summary>
        public virtual bool HasSingleSelect {
            get {
                return !HasMultipleData;
            }
        }

        public double SliderData {
            get {
                return sliderData;
            }
            set {
                if(sliderData != value) {
                    // The checked cast truncates toward zero and throws OverflowException beyond
                    // the int range. For example, 2.7 gives code 2, value 2.0 and code 2 again;
                    // that differs from 2.7, so 2 is stored.
                    double twoCheck = CalculateValue(checked((int)value));
                    int codeInternal = CalculateCode(twoCheck);

                    if(codeInternal != value) {
                        value = codeInternal;
                    }

                    sliderData = value;

                    System.Diagnostics.Debug.WriteLine(this.Label.ToString() + ": " + twoCheck.ToString() + " Code: " + codeInternal.ToString());
                    // This call reaches SliderData again with the same code, which the equality
                    // check stops.
                    this.UpdateFinalTextValue(twoCheck);
                    this.OnPropertyChanged("SliderData");
                    this.OnPropertyChanged("CheckData");
                }
            }
        }

        /// <summary>
        /// Any nonzero code counts as checked; setting true stores code 1, which passes through the
        /// same conversion as the slider.
        /// </summary>
        public virtual bool CheckData {
            get {
                return this.SliderData == 0 ? false : true;
            }
            set {
                if(this.CheckData != value) {
                    if(value == false)
                        this.SliderData = 0;
                    else
                        this.SliderData = 1;
                }
            }
        }

        public Brush TextColor {
            get {
                return textColor;
            }
            set {
                if(textColor != value) {
                    textColor = value;
                    this.OnPropertyChanged("TextColor");
                }
            }
        }


        public virtual double RoundReturnTextValue(double toMod) {
            // Rounds to two decimals by formatting and parsing with the current culture; for
            // example, 3.14159 becomes 3.14.
            return Convert.ToDouble(string.Format("{0:0.00}", toMod));
        }


        public bool OffIsZero {
            get { return _offIsZero; }
            protected set { _offIsZero = value; }
        }

        public virtual string TextValue {
            get {
                double conv = RoundReturnTextValue(this.currentValue);
                // A value that rounds to zero, such as 0.004, shows as Off.
                if(OffIsZero) {
                    if(conv != 0)
                        return conv.ToString();
                    else
                        return "Off";
                }
                else {
                    return conv.ToString();
                }
            }

            set {
                double conv = 0;
                // Text that does not parse becomes 0.
                try {

                    conv = Convert.ToDouble(value);
                }
                catch(Exception) {
                    if(value == null)
                        return;
                    conv = 0;
                }
                // Committing takes two sets. A new number is only held in currentTempValue and
                // marked red with DirtyData. Setting the same number again commits it through
                // UpdateFinalTextValue and turns the text black. For example, typing 2.6 holds
                // 2.6, and repeating 2.6 commits code 3, shown as 3.
                if(this.currentTempValue != conv) {
                    this.currentTempValue = conv;
                    this.TextColor = DirtyData;
                }
                else {
                    if(this.currentValue != this.currentTempValue)
                        this.UpdateFinalTextValue(this.currentTempValue);
                    this.TextColor = CleanData;
                }
            }
        }

        /// <summary>
        /// Clamps the value, turns it into a code, then turns the code back into a value, so the
        /// shown value is always one the code can represent. For example, with the default ToInt32
        /// conversion 2.6 becomes code 3 and is shown as 3.
        /// </summary>
        private void UpdateFinalTextValue(double changeTo) {

            double twoCheck = AdjustBounds(changeTo);

            int codeInternal = CalculateCode(twoCheck);
            twoCheck = CalculateValue(codeInternal);

            this.currentValue = twoCheck;
            this.currentTempValue = twoCheck;

            System.Diagnostics.Debug.WriteLine("TextValue-> " + this.Label.ToString() + ": " + twoCheck.ToString() + " Code: " + codeInternal.ToString());
            // When sliderData differs, the SliderData setter runs this method again, so
            // UpdateDevice and the notifications below run once more for the same code.
            this.SliderData = codeInternal;
            UpdateDevice(codeInternal);
            this.OnPropertyChanged("TextValue");
            this.TextColor = CleanData;
        }
        #endregion

        protected virtual void UpdateDevice(int code) {
        }

        protected void RefreshGUIAFterLimitChange() {

            // Writes the field directly, so no conversion or UpdateDevice runs, then notifies
            // every property that depends on the limits so bindings reread them.
            this.sliderData = this.currentValue;
            this.OnPropertyChanged("MaxValue");
            this.OnPropertyChanged("MinValue");
            this.OnPropertyChanged("TextValue");
            this.OnPropertyChanged("SliderData");
            this.OnPropertyChanged("CheckData");
            this.OnPropertyChanged("HasMultipleData");
            this.OnPropertyChanged("HasSingleSelect");
            this.OnPropertyChanged("MaxSlider");
            this.OnPropertyChanged("MinSlider");
            this.OnPropertyChanged("HasSlider");
        }

        public virtual void UpdateGUI(int code) {
            // On this device-to-GUI path the fields are set directly, so UpdateDevice is not
            // called back; only the value is clamped, through CalculateValue.
            this.sliderData = code;
            this.currentValue = this.CalculateValue(code);
            this.OnPropertyChanged("TextValue");
            this.OnPropertyChanged("SliderData");
            this.OnPropertyChanged("CheckData");
        }


        //overrides
        public override Visibility Visible {
            get { return Visibility.Visible; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Label {
            get { return ""; }
        }

        public override string Tip {
            get { return ""; }
        }

        public virtual string Units {
            get { return ""; }
        }

        /// <summary>
        /// Options through HasSlider are plain storage that raise no change notification; of these,
        /// only HasSlider is announced again, by RefreshGUIAFterLimitChange.
        /// </summary>
        private string[] options;
        public virtual string[] Options {
            get { return options; }
            set {
                options = value;
            }
        }

        private bool hasSelected;
        public virtual bool HasSelected {
            get { return hasSelected; }
            set {
                hasSelected = value;
            }
        }

        private int sliderTickFrequency;
        public virtual int SliderTickFrequency {
            get { return sliderTickFrequency; }
            set { sliderTickFrequency = value; }
        }

        private int selected;
        public virtual int Selected {
            get { return selected; }
            set {
                selected = value;
            }
        }

        private bool hasSelection = false;
        public virtual bool HasSelection {
            get { return hasSelection; }
            set {
                hasSelection = value;
            }
        }

        private bool hasSlider = false;
        public virtual bool HasSlider {
            get { return hasSlider; }
            set {
                hasSlider = value;
            }
        }
    }
}
