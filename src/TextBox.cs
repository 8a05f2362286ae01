namespace TalroRix.UI
{
	using TalroRix;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Text;

	///<summary>General purpose Windows TextBox as a <b>TalroRix</b> diagram block.</summary>
	[ToolboxBitmap(typeof(TextBox))]
	[LicenseProvider(typeof(TalroRixLicenseProvider))]
	public class TextBox : TextBoxX
	{
		string									m_strInputText = "";			///< Holder for the text content of the control when a user is allowed to enter text; typically represented by "Text" property in other controls.

		bool									m_bInputTextChange;				///< Attribute used internally to prevent generated events on data change.

		bool									m_bOutputOnLostFocus;			///< Indicates whether user input output is generated only when the control looses focus.

		bool									m_bSelectAllOnFocus;			///< Indicates whether all content is selected when control gains focus.

		bool									m_bTabOnEnter;					///< Indicates whether control should auto-tab when it receives a CR character.

		///<summary>Generated when new data is ready at this block.</summary>
		public event EventHandler				DataReady;

		///<summary>Default constructor.</summary>
		public TextBox()
		{
			// Verify a license is available (required for TalroRix blocks).
			CheckLicense();
			
			// Base URL for online Help.
			m_strHelpUrl = "Controls\\GUI\\Textbox_control.htm";

			// Generate pins for access to all TalroRix components.
			AddPin("InputText", PinType.DataIn, PinGroup.None);
			// Text is the only DO pin in group 1, the group that GenerateDataEvents raises.
			AddPin("Text", PinType.DataOut, 1);
			// Text is set to empty only after the pins exist. OnTextChanged then routes it through
			// InputText while the block is not yet wired.
			this.Text = "";
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			if (! m_bInputTextChange)
			{
				// Edits the user makes become InputText. Changes made by the InputText setter are
				// skipped through m_bInputTextChange, so the text is not converted and sent out
				// twice.
				this.InputText = this.Text;
			}
		}

		///<summary>Invoked when RunBlock eventing pipeline requires operation of this block.</summary>
		protected override void RunBlock()
		{
		}


		///<summary>Invoked when RunBlock eventing exits and event triggering begins.</summary>
		protected override void GenerateDataEvents()
		{
			RaiseEvent(DataReady, 1);
		}

		///<summary>Accessor for text to display.</summary>
		public object InputText
		{
			get
			{
				return m_strInputText;
			}
			set
			{
				// The new value is stored as a string before Text is updated. This way
				// OnTextChanged, if the guard were off, would see a value equal to Text.
				UICommon.ConvertObjectToString(value, out m_strInputText);
				if (this.Text != m_strInputText)
				{
					// The guard is cleared only on a normal return. If setting Text throws, later
					// user edits are no longer forwarded.
					m_bInputTextChange = true;
					this.Text = m_strInputText;
					m_bInputTextChange = false;
				}
				// When OutputOnLostFocus is set, the value is held here and sent on from
				// OnLostFocus.
				if (! m_bOutputOnLostFocus)
				{
					PropertySet("InputText");
				}
			}
		}

		///<summary>Determines whether the control will output its contents when focus is lost.</summary>
		[Browsable(true),Category("Behavior"),Description("Determines whether the control will output its contents when focus is lost.")] 
		public bool OutputOnLostFocus
		{
			get
			{
				return m_bOutputOnLostFocus;
			}
			set
			{
				m_bOutputOnLostFocus = value;
			}
		}

		///<summary>Determines whether the control will select its contents when focus is gained.</summary>
		[Browsable(true),Category("Behavior"),Description("Determines whether the control will select its contents when focus is gained.")] 
		public bool SelectAllOnFocus
		{
			get
			{
				return m_bSelectAllOnFocus;
			}
			set
			{
				m_bSelectAllOnFocus = value;
			}
		}

		///<summary>Determines whether the control will tab to the next control when the Enter key is pressed.</summary>
		[Browsable(true),Category("Behavior"),Description("Determines whether the control will tab to the next control when the Enter key is pressed.")] 
		public bool TabOnEnter
		{
			get
			{
				return m_bTabOnEnter;
			}
			set
			{
				m_bTabOnEnter = value;
			}
		}

				
		///<summary>Handler invoked when the control gains focus.</summary>
		protected override void OnGotFocus(EventArgs e)
		{
			if (m_bSelectAllOnFocus)
			{
				//Select all the text that is in textbox
				this.SelectAll();
			}
			else
			{
				// Move cursor to start and deselect the text.
				this.SelectionStart = 0;
				this.SelectionLength = 0;
			}

			base.OnGotFocus (e);
		}

		///<summary>Handler invoked when the control looses focus.</summary>
		protected override void OnLostFocus(EventArgs e)
		{
			if (m_bOutputOnLostFocus)
			{
				// Output on focus loss happens even when the text did not change.
				PropertySet("InputText");
			}
			base.OnLostFocus (e);
		}

		///<summary>Handler invoked when the control receives a keypress event.</summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			
			// Tab to next control if enter is pushed
			if (m_bTabOnEnter)
			{
				if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
				{
					// Parent is assumed non-null. A TextBox with no parent throws here when Enter
					// is pressed.
					this.Parent.SelectNextControl(this, true, true, true, true);
				}
			}

			base.OnKeyUp (e);
		}

	}

	public class UICommon
	{
		public UICommon()
		{
		}

		///<summary>Converts any object to a string suitable for output in a TextBoxX.Text or NumericUpDown.Text-type property.</summary>
		/// <param name="srcObject">The object to be converted to a string.</param>
		/// <param name="destString">The string to be generated.</param>
		/// <remarks>Generic function not part of the API.  User must insert this into any block where the blend of output control and null string output is desired. You will need to add the following using statement to the block source if you incorporate into another block:
		/// using TalroRix.UI;</remarks>
		public static void ConvertObjectToString(object srcObject, out string destString)
		{
			if (srcObject == null)
			{
				// Null becomes an empty string, so the text box never holds null.
				destString = string.Empty;
			}
			else if (srcObject is string)
			{
				destString = (string)srcObject;
			}
			else if (srcObject.GetType().IsArray)
			{
				// Format the contents of the array.
				Array srcArray = srcObject as Array;
				int nDimension = srcArray.Rank;
				if (nDimension == 1)
				{
					// 1D arrays placed in boxes are formatted vertically.
					StringBuilder builder = new StringBuilder();
					foreach (object ob in srcArray)
					{
						if (ob != null)
						{
							builder.Append(ob.ToString());
						}
						else
						{
							// Null elements print as a single space so that the line count still
							// matches the element count. For example, {1, null} gives "1\r\n
							// \r\n".
							builder.Append(" ");
						}
						builder.Append("\r\n");
					}

					destString = builder.ToString();
				}
				else if (nDimension == 2)
				{
					// Display 2D array as matrix.
					int firstRow = srcArray.GetLowerBound(1);
					int lastRow =  srcArray.GetUpperBound(1);
					int firstCol = srcArray.GetLowerBound(0);
					int lastCol = srcArray.GetUpperBound(0);
					StringBuilder builder = new StringBuilder();

					for (int row = firstRow; row <= lastRow; row++)
					{
						for (int col = firstCol; col <= lastCol; col++)
						{
							object ob = srcArray.GetValue(col, row);
							if (ob != null)
							{
								builder.Append(ob.ToString());
							}
							else
							{
								builder.Append(" ");
							}
							builder.Append("   ");
						}
						builder.Append("\r\n");
					}
					destString = builder.ToString();
				}
				else
				{
					// Treat as string for now.
					destString = srcObject.ToString();
				}
			}
			else if (srcObject is ICollection)
			{
				// Non-array collections use the same format as 1D arrays, one item per line.
				// Dictionaries list their entry objects' ToString.
				StringBuilder builder = new StringBuilder();
				foreach (object ob in (ICollection)srcObject)
				{
					if (ob != null)
					{
						builder.Append(ob.ToString());
					}
					else
					{
						builder.Append(" ");
					}
					builder.Append("\r\n");
				}
				destString = builder.ToString();
			}
			else
			{
				// Just treat anything else as a string for now.
				destString = srcObject.ToString();
			}
		}
	}
}
