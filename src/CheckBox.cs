using System;
using System.Windows.Forms;
using System.Drawing;

namespace TalroRix.UI
{
	/// <summary>
	/// Summary description for CheckBox.
	/// </summary>
	[ToolboxBitmap(typeof(CheckBox)), 
    System.ComponentModel.LicenseProvider(typeof(TalroRix.TalroRixLicenseProvider))]
	public class CheckBox : CheckBoxX
	{
		#region properties

		// Input Properties
		private bool m_InputValue = false;
		private bool m_InChangeEvent = false;

		#endregion
		#region Constructor
	
		public CheckBox()
		{
			CheckLicense();

			m_strHelpUrl = @"Controls\GUI\Check_box_control.htm";

			AddPin("InputValue", PinType.DataIn, PinGroup.None);
			// Checked output is in group 1, which GenerateDataEvents validates through DataReady.
			AddPin("Checked", PinType.DataOut, 1);
		}

		#endregion
		#region OnEvents

		protected override void OnCheckedChanged( EventArgs e )
		{
			// Marks that the change comes from the UI so code can tell user clicks from InputValue
			// sets.
			m_InChangeEvent = true;

			base.OnCheckedChanged( e );
			base.Refresh();
			base.Capture = false;

			// Feeds the user's click into the diagram as if InputValue had been set; the setter
			// skips Checked since it already matches, avoiding a loop.
			InputValue = base.Checked;

			m_InChangeEvent = false;
		}

		#endregion
		#region Virtual Methods

		protected override void RunBlock()
		{							
		}
		
		#endregion
		#region Events

		public event EventHandler DataReady;
		protected override void GenerateDataEvents()
		{
			RaiseEvent(DataReady, 1);
		}

		#endregion
		#region Property Get/Set

	
        [System.ComponentModel.Description("Input value.")]
        [System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("Inputs")]
		public bool InputValue
		{
			get
			{
				return m_InputValue;
			}
			set
			{
				m_InputValue = value;
				// Assigning Checked only when it differs stops OnCheckedChanged from re-entering
				// this setter endlessly; that re-entry sends the new state on, so the block runs
				// once.
				if(base.Checked != value)
					base.Checked = value;
				else
					PropertySet("InputValue");
			}
		}
         		
		#endregion
	}
}
