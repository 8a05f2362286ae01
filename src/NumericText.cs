using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace TalroRix.UI
{
    /// <summary>
    /// NumericText is a block that takes a string input, determines whether it is numeric or not
    /// and either outputs the actual numeric value or the original string
    /// 
    /// Inputs:
    /// InputText      (Input, string) Text displayed in the control can be set or read from a block property
    /// 
    /// Output Events:
    /// DataReady      (Event) fired when a new InputText value is numeric
    /// Value          (Output, object) the numeric value of the InputText
    /// 
    /// </summary>
    [LicenseProvider(typeof(TalroRix.TalroRixLicenseProvider))]
    [ToolboxBitmap(typeof(NumericText))]
    public class NumericText : NumericTextX
    {
        /// <summary>
        /// The back colour in use before input went bad, restored when the input becomes valid
        /// again. If the control starts with its back colour equal to BadInputBackColor, this field
        /// is never set and keeps its default value.
        /// </summary>
        private Color m_SavedBackColor;
        private bool m_bIsValid;
        /// <summary>
        /// The text starts as "0", but m_bIsValid stays false until the first parse succeeds.
        /// </summary>
        private string m_InputText = "0";
        private bool m_bInputTextChange = false;
        private bool bTextChangedEvent = false;
        private bool m_AllowHex = false;
        private bool m_AllowFormattedNumeric = false;
        private bool m_AllowDateTime = false;
        private Color m_BadInputBackColor = Color.Yellow;
        private object m_Value = 0;
        private object m_CurrentValue = 0;
        private bool m_bOutputOnLostFocus = false;
        private bool m_bSelectAllOnFocus = false;
        private bool m_bTabOnEnter = false;

        #region Properties

        /// <summary>
        /// constructor
        /// 
        /// Constructor initializes several class member variables
        /// and adds output pins to the pin list     
        /// </summary>
        public NumericText()
        {
            // The input pin is added before the output pin. The "Value" output is in group 1, the
            // same group that DataReady is raised with.
            CheckLicense();

            // Initialise any necessary variables
            m_strHelpUrl = @"Controls\GUI\NUmeric_text_control.htm";

            // Create input pins required. 
            AddPin("InputText", PinType.DataIn, PinGroup.None);

            // Create output pins required. Outputs normally belong 
            // in output groups. Events raised are always tied to a
            // group. There is only one group required for this block.
            AddPin("Value", PinType.DataOut, 1);

            // Setting Text here calls OnTextChanged, which parses "0" and sets m_bIsValid. That
            // makes the assignment after this line override the result.
            Text = "0";
            m_bIsValid = false;
        }
        /// <summary>
        /// when the underlying TextBox.Text property changes, update the InputText property
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            // While this flag is set, the InputText setter does not parse a second time. If Text
            // changed through the InputText setter, m_bInputTextChange stops it from being pushed
            // back into InputText.
            bTextChangedEvent = true;
            m_InputText = Text;
            UpdateCurrentValue();
            base.OnTextChanged(e);
            if (m_bInputTextChange == false)
            {
                this.InputText = Text;
            }
            bTextChangedEvent = false;
        }

        ///<summary>
        /// determine whether the current input value is
        /// numeric or not. 
        /// If so, change the m_CurrentValue to the value computed
        /// and set m_bIsValid to True
        /// Else set m_bIsValid to False
        /// Change BackColor to m_BadInputBackColor if not valid input
        /// </summary>
        private void UpdateCurrentValue()
        {
            // The current colour is saved only while it is not the warning colour, so that the
            // warning colour is never saved as the one to restore.
            if (BackColor != BadInputBackColor)
            {
                m_SavedBackColor = this.BackColor;
            }

            object oValue;
            // On failure, m_CurrentValue keeps the last good value, and RunBlock outputs that
            // value.
            if (ParseInputString(m_InputText, out oValue))
            {
                this.BackColor = m_SavedBackColor;
                m_CurrentValue = oValue;
                m_bIsValid = true;
            }
            else
            {
                m_bIsValid = false;
                this.BackColor = BadInputBackColor;
            }
        }

        ///<summary>
        /// Run the core functionality of the block, but don't generate
        /// any output event or process any input event
        /// </summary>
        protected override void RunBlock()
        {
            this.Value = m_CurrentValue;
        }

        /// <summary>
        /// Fires event if edit box data is valid
        /// </summary>
        protected override void GenerateDataEvents()
        {
            if (m_bIsValid == true)
            {
                RaiseEvent(DataReady, 1);
            }
        }

        ///<summary>
        /// common method to determine whether a given string
        /// is numeric or not and what the numeric result is
        /// </summary>
        /// <param name="s">input string</param>
        /// <param name="result">parsed numeric output</param>
        /// <returns>True/False</returns>
        private bool ParseInputString(string s, out object result)
        {
            // The order sets the type of the result. "true" becomes a bool, "12" becomes an int,
            // and "1.5" or a number outside the Int32 range becomes a double. The optional formats
            // are tried only after those fail, so "10" is read as decimal 10, not hex 16.
            result = null;
            if (IsBoolean(s, out result)) return true;
            if (IsInteger(s, out result)) return true;
            if (IsNumeric(s, out result)) return true;
            if (this.AllowFormattedNumeric && IsFormattedNumeric(s, out result)) return true;
            if (this.AllowHex && IsHex(s, out result)) return true;
            if (this.AllowDateTime && IsDateTime(s, out result)) return true;
            return false; // no match found for input string
        }

        /// <summary>
        /// Attempt to parse a string that's true or false
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool IsBoolean(string s, out object result)
        {
            bool bValue = false;
            bool bIsBool = false;
            try
            {
                // Parse, culture and number-style rules are those of the framework parse methods.
                // A null string throws, which the catch turns into false.
                bValue = Boolean.Parse(s);
                result = bValue;
                bIsBool = true;
            }
            catch
            {
                result = null;
                bIsBool = false;
            }
            return bIsBool;
        }
        /// <summary>
        /// Attempt to parse string to integer
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool IsInteger(string s, out object result)
        {
            int iValue = 0;
            bool bIsInt = false;
            try
            {
                iValue = Int32.Parse(s);
                result = iValue;
                bIsInt = true;
            }
            catch
            {
                result = null;
                bIsInt = false;
            }
            return bIsInt;
        }

        /// <summary>
        /// Attempt to parse string to double
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool IsNumeric(string s, out object result)
        {
            double dblValue = 0;
            bool bIsDouble = false;
            try
            {
                dblValue = Double.Parse(s);
                result = dblValue;
                bIsDouble = true;
            }
            catch
            {
                result = null;
                bIsDouble = false;
            }
            return bIsDouble;
        }

        private bool IsFormattedNumeric(string s, out object result)
        {
            double dblValue = 0;
            bool bIsDouble = false;
            try
            {
                // NumberStyles.Any accepts currency symbols, thousands separators, parentheses and
                // exponents in the current culture.
                dblValue = Double.Parse(s, System.Globalization.NumberStyles.Any);
                result = dblValue;
                bIsDouble = true;
            }
            catch
            {
                result = null;
                bIsDouble = false;
            }
            return bIsDouble;
        }

        /// <summary>
        /// Attempts to parse a Hexadecimal number string.
        /// </summary>
        /// <param name="s">String representation of Hex number</param>
        /// <param name="result">Hex number as an object</param>
        /// <returns>Returns true if parsing is successful</returns>
        private bool IsHex(string s, out object result)
        {
            bool isHex = false;
            int value;
            try
            {
                // HexNumber does not accept a "0x" prefix. Values from 80000000 to FFFFFFFF come
                // out as negative Int32 values.
                value = Int32.Parse(s, System.Globalization.NumberStyles.HexNumber);
                isHex = true;
                result = value;
            }
            catch
            {
                isHex = false;
                result = null;
            }
            return isHex;
        }

        /// <summary>
        /// Attempt to parse string to datetime
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool IsDateTime(string s, out object result)
        {
            DateTime time;
            bool bIsTime = false;

            try
            {
                time = DateTime.Parse(s);
                result = time;
                bIsTime = true;
            }
            catch
            {
                result = null;
                bIsTime = false;
            }

            return bIsTime;
        }
        #endregion
        #region Public Methods and Properties

        [Category("Inputs")]
        [Description("The input text")]
        [Browsable(false)]
        public object InputText
        {
            get { return this.m_InputText; }
            set
            {
                UICommon.ConvertObjectToString(value, out m_InputText);
                // Parsing is skipped in the designer, and also when OnTextChanged has already
                // parsed the text.
                if (base.DesignMode == false && bTextChangedEvent == false)
                {
                    UpdateCurrentValue();
                }
                if (Text != m_InputText)
                {
                    // The guard stops OnTextChanged from calling this setter again when the text
                    // is written back to the box.
                    m_bInputTextChange = true;
                    Text = m_InputText;
                    m_bInputTextChange = false;
                }
                // When OutputOnLostFocus is set, the wire notification is delayed until the
                // control loses focus.
                if (m_bOutputOnLostFocus == false)
                {
                    PropertySet("InputText");
                }
            }
        }

        // Output methods and properties
        [Category("Outputs")]
        [Description("The output numeric value")]
        [Browsable(false)]
        public object Value
        {
            get { return this.m_Value; }
            set { this.m_Value = value; }
        }

        // Additional Runtime Parameters exposed as Properties
        [Browsable(true)]
        [Description("The background color that displays when the input is non-numeric")]
        [Category("Appearance")]
        public Color BadInputBackColor
        {
            get { return m_BadInputBackColor; }
            set
            {
                // A warning colour on show is replaced too, so it is never saved as the colour
                // to restore.
                if (m_bIsValid == false && BackColor == m_BadInputBackColor)
                {
                    BackColor = value;
                }
                m_BadInputBackColor = value;
            }
        }

        [Browsable(true)]
        [Description("Determines whether the control will accept hexadecimal number input.")]
        [Category("Behavior")]
        public bool AllowHex
        {
            get { return m_AllowHex; }
            set { m_AllowHex = value; }
        }

        [Browsable(true)]
        [Description("Determines whether the control will accept formatted number input.")]
        [Category("Behavior")]
        public bool AllowFormattedNumeric
        {
            get { return m_AllowFormattedNumeric; }
            set { m_AllowFormattedNumeric = value; }
        }

        [Browsable(true)]
        [Description("Determines whether the control will accept time/date formatted input.")]
        [Category("Behavior")]
        public bool AllowDateTime
        {
            get { return m_AllowDateTime; }
            set { m_AllowDateTime = value; }
        }

        [Browsable(true)]
        [Description("Determines whether the control will output its contents when focus is lost.")]
        [Category("Behavior")]
        public bool OutputOnLostFocus
        {
            get { return m_bOutputOnLostFocus; }
            set { m_bOutputOnLostFocus = value; }
        }

        [Browsable(true)]
        [Description("Determines whether the control will select its contents when focus is gained.")]
        [Category("Behavior")]
        public bool SelectAllOnFocus
        {
            get { return m_bSelectAllOnFocus; }
            set { m_bSelectAllOnFocus = value; }
        }

        [Browsable(true)]
        [Description("Determines whether the control will tab to the next control when the Enter key is pressed.")]
        [Category("Behavior")]
        public bool TabOnEnter
        {
            get { return m_bTabOnEnter; }
            set { m_bTabOnEnter = value; }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            if (m_bSelectAllOnFocus == true)
            {
                SelectAll();
            }
            else
            {
                // Without select-all, the caret moves to the start of the text and nothing is
                // selected.
                SelectionStart = 0;
                SelectionLength = 0;
            }
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (m_bOutputOnLostFocus == true)
            {
                PropertySet("InputText");
            }
            base.OnLostFocus(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (m_bTabOnEnter == true)
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                {
                    // Moves focus forward to the next tab stop, including nested controls and
                    // wrapping around. Parent must not be null.
                    Parent.SelectNextControl(this, true, true, true, true);
                }
            }
            base.OnKeyUp(e);
        }

        public event System.EventHandler DataReady;

        public void RaiseDataReady()
        {
            RaiseEvent(DataReady, 1);
        }
        #endregion
    }
}
