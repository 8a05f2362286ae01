using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalroRix;

namespace TalroRix.UI
{
	/// <summary>
	/// A HScrollBar with TalroRix capabilities. 
	/// </summary>
	/// <remarks>
	/// This is the TalroRix implementation of the .NET HScrollBar class.
	/// </remarks>
	[ToolboxBitmap(typeof(TalroRix.UI.HScrollBar)), LicenseProvider(typeof(TalroRixLicenseProvider))]
	public class HScrollBar : HScrollBarX
	{
		private EventHandler	m_DataReady;
		private int				m_InputValue = 0;
		private bool			m_OutputOnDrag = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public HScrollBar()
		{
			// Does nothing at present; it runs before pins are added.
			CheckLicense();
			m_strHelpUrl = "Controls\\GUI\\Horizontal_scrollbar_control.htm";
			// InputValue must be registered here because its setter calls
			// PropertySet("InputValue").
			AddPin("InputValue",PinType.DataIn,PinGroup.None);
			// Group 1 ties the Value pin to DataReady, which GenerateDataEvents raises for group
			// 1.
			AddPin("Value",PinType.DataOut,1);
		}
		
		/// <summary>
		/// OnScroll Override
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll (e);
			switch(e.Type)
			{
				// Drag positions are passed on only when OutputOnDrag is set; otherwise only the
				// final position reaches the diagram.
				case ScrollEventType.ThumbTrack:
					if (OutputOnDrag)
					{
						InputValue = e.NewValue;
					}
					break;
				// EndScroll is skipped because it follows a scroll that was already reported.
				case ScrollEventType.EndScroll:
					break;
				default:
					InputValue = e.NewValue;	// channel to protected variable and dispatch event to diagram
					break;
			}
		}

		/// <summary>
		/// RunBlock Override
		/// </summary>
		protected override void RunBlock()
		{
			// No code required
		}
       
		/// <summary>
		/// GenerateDataEvents Override
		/// </summary>
		protected override void GenerateDataEvents()
		{
			RaiseEvent(m_DataReady, 1);
		}

		/// <summary>
		/// Property Set Interface
		/// </summary>
		[BrowsableAttribute(true), DescriptionAttribute("Input scrollbar value"), CategoryAttribute("Inputs")]
		public int InputValue
		{
			set
			{
				// The unclamped value is kept, so InputValue can read back a value outside the
				// range; for example, with Maximum 100, setting 150 stores 150 while Value shows
				// 100.
				m_InputValue = value;
				if (m_InputValue < base.Minimum)
				{
					base.Value = base.Minimum;
				}
				else if (m_InputValue > base.Maximum)
				{
					base.Value = base.Maximum;
				}
				else
				{
					base.Value = m_InputValue;
				}
				// Called after Value is set, so a block run started from here sees the clamped
				// position.
				PropertySet("InputValue");
			}

			get
			{
				return m_InputValue;
			}
		}

		/// <summary>
		/// Continuous updates via scrollbox dragging
		/// </summary>
		[BrowsableAttribute(true), CategoryAttribute("Behavior"), DescriptionAttribute("Determines whether the scrollbar generates values as the scrollbox is dragged")]
		public bool OutputOnDrag
		{
			set
			{
				m_OutputOnDrag = value;
			}

			get
			{
				return m_OutputOnDrag;
			}
		}

		/// <summary>
		/// Event Constructor
		/// </summary>
		public event EventHandler DataReady
		{
			add 
			{
				m_DataReady += value;
			}
			remove 
			{
				m_DataReady -= value;
			}
		}

		/// <summary>
		/// Raise Event Interface
		/// </summary>
		public void  RaiseDataReady()
		{
			RaiseEvent(m_DataReady, 1);
		}
	}
}
