/*
 * A vertical scroll bar block that turns user scrolling into a clamped Value and a DataReady
 * output. Scroll events write InputValue, whose setter clamps the number to Minimum..Maximum,
 * stores it in Value and calls PropertySet, which in the base class may run the block;
 * GenerateDataEvents then raises DataReady for pin group 1.
 */
using TalroRix;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace TalroRix.UI
{
	[LicenseProvider(typeof(TalroRixLicenseProvider))]
    [ToolboxBitmap(typeof(VScrollBar))]
    public class VScrollBar : VScrollBarX
	{
		// Fields

		//Pins
		private int m_InputValue = 0;
		private bool m_OutputOnDrag = false;

		public VScrollBar()
		{
			CheckLicense();


			// Help
			m_strHelpUrl = "Controls\\GUI\\Scrollbar_controls.htm";
			// Pin setup
			AddPin("InputValue", PinType.DataIn, PinGroup.None);

			AddPin("Value",      PinType.DataOut, 1);
		}

		// Overrider for drag option

		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll (e);

			switch(e.Type)
			{

				case ScrollEventType.ThumbTrack:
				{
					// ThumbTrack fires repeatedly during a drag, so it is forwarded only when
					// OutputOnDrag is set; otherwise the value arrives with ThumbPosition on
					// release.
					if (OutputOnDrag == true)
					{
						InputValue = e.NewValue;
					}
					break;
				}
			
				case ScrollEventType.First:
				case ScrollEventType.LargeDecrement:
				case ScrollEventType.LargeIncrement:
				case ScrollEventType.Last:
				case ScrollEventType.SmallDecrement:
				case ScrollEventType.SmallIncrement:
				case ScrollEventType.ThumbPosition:
				{
					InputValue = e.NewValue;
					break;
				}

				
				
			}

		}


		protected override void RunBlock() { }
		// End RunBlock

		protected override void GenerateDataEvents() 
		{
			// Group 1 matches the Value pin's group, so that pin is marked valid before DataReady
			// fires.
			RaiseEvent(DataReady, 1);
		}


		// Pin properties
		/// <summary>
		///  Input value of the Scrollbar
		/// </summary>
		[Category("Inputs")]
		[Browsable(true)]
		[Description("Input scrollbar value")]
		public int InputValue
		{
			get {return m_InputValue;}
			set 
			{
				m_InputValue = value;
				// m_InputValue keeps the unclamped input: with range 0..100, setting 150 stores
				// 150 but Value becomes 100.
				if (m_InputValue < Minimum) {
					Value = Minimum;
				}
				else if (m_InputValue > Maximum) {
					Value = Maximum;
				}
				else {
					Value = m_InputValue;
				}
				PropertySet("InputValue");
			}
		}

		// End of InputValue


		[Browsable(true)]
		[Description("Determines whether the scrollbar generates values as the scrollbox is dragged")]
		[Category("Behavior")]
		public bool OutputOnDrag
		{
			get {return m_OutputOnDrag;}
			set 
			{
				m_OutputOnDrag = value;
			}
		}

		public event System.EventHandler DataReady;
		public void RaiseDataReady() {RaiseEvent(DataReady, 1);}


	}
	
}
