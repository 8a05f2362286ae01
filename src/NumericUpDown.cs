/*
 * Numeric spin box used as a diagram block. The InputValue data-in pin sets the displayed value,
 * clamped into Minimum..Maximum, and each run raises DataReady, which validates the Value output
 * pin in group 1.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace TalroRix.UI {
	[ToolboxBitmap(typeof(NumericUpDown))] 
	[LicenseProvider(typeof(TalroRixLicenseProvider))]
	public class NumericUpDown : NumericUpDownX {
#region NumericUpDown-specific code - methods, properties, fields, events

		decimal		m_InputValue = 0;

		public NumericUpDown() : base() {
			CheckLicense();

			m_strHelpUrl = "Controls\\GUI\\Numeric_Up_Down_control.htm";
            			
			AddPin("InputValue",			PinType.DataIn,		PinGroup.None);
			
			AddPin("Value",				PinType.DataOut,	1);
		}
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			// Any change to Value is copied back into InputValue, so the stored input matches what
			// the control shows.
			InputValue = this.Value;
		}
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			try
			{
				// Edits are reported as new InputValue data, and any error from that dispatch is
				// swallowed.
				PropertySet("InputValue");
			}
			catch
			{}
		}

		protected override void RunBlock() {
		} // Template Method
		
		protected override void GenerateDataEvents() {
			RaiseEvent(DataReady, 1);
		} 

		[Description("Input NumericUpDown value")]
		[Category("Inputs")]
		[Browsable(true)]
		public decimal InputValue {
			get {return m_InputValue;}
			set 
			{
				// The base control throws on out-of-range values, hence the clamp. With Minimum 0
				// and Maximum 100, an input of 150 sets Value to 100.
				m_InputValue = value;
				if(this.m_InputValue < this.Minimum) 
				{
					this.Value = Minimum;
				}
				else if(this.m_InputValue > this.Maximum) 
				{
					this.Value = Maximum;
				}
				else
				{
					this.Value = m_InputValue;
				}
			}
		}
		public event EventHandler DataReady;
#endregion  NumericUpDown-specific code - methods, properties, fields, events
	}
}
