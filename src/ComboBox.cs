using System;



using System.ComponentModel;



using System.Drawing;



using System.Collections;







namespace TalroRix.UI

{

	/// <summary>

	/// Wired combo box that shows the input items and selects the input index.

	/// </summary>

	[ToolboxBitmap(typeof(ComboBox))]

	[LicenseProviderAttribute(typeof(TalroRixLicenseProvider))]



	public class ComboBox : ComboBoxX

	{

		bool bSelectedIndexChangedEvent = false;

		bool bInOnCreate = false;

		#region private data members



		private Object m_InputItems;



		private Int32 m_InputIndex;



		#endregion private data members



		public ComboBox()		

		{

			CheckLicense();

			// note that the help URL path my need to be changed to fit the location

			// and function and type of the control you are wrapping.

			m_strHelpUrl = "Controls\\GUI\\ComboBox_control.htm";



			AddPin("InputItems", PinType.SettingsIn, PinGroup.None);



			AddPin("InputIndex", PinType.DataIn, PinGroup.None);



			AddPin("SelectedItem", PinType.DataOut, 1);

			AddPin("SelectedIndex", PinType.DataOut, 1);

		}





		private void SetItems()

		{

			Items.Clear();



			try

			{



				// A string is not an ICollection, so it is added as one item; a null input adds
				// null, which throws and leaves the list empty.
				if (m_InputItems is ICollection)

				{

					// iterate through collection

					foreach(System.Object ob in (ICollection)m_InputItems)

					{

						Items.Add(ob);

					}

				}

				else

				{

					Items.Add(m_InputItems);

				}

			}

			catch

			{ /* keep the user from having to deal with this */}

		}





		protected override void OnSelectedIndexChanged(EventArgs e)

		{



			// Skipped while OnCreateControl sets the index, or a failed index clears the selection,
			// so neither triggers the block nor overwrites the stored index.
			if (!bInOnCreate)

			{

				base.OnSelectedIndexChanged (e);

				bSelectedIndexChangedEvent = true;

				// Feeds a user selection back through InputIndex so it reaches the diagram as new
				// data.
				InputIndex = SelectedIndex;

				bSelectedIndexChangedEvent = false;

			}



		}





		protected override void OnCreateControl()

		{

			bInOnCreate = true;



			m_exceptionNotification.Clear();



			try

			{

				// An out-of-range index throws; the block then selects nothing and keeps the error
				// for RunBlock to report.
				SelectedIndex = m_InputIndex;

				m_status = "No Errors";

			}

			catch

			{

				// default case is to select nothing

				SelectedIndex = -1;

				m_status = "Input Index out of range.";

				m_exceptionNotification.Exception = new ArgumentOutOfRangeException("InputIndex", m_status);

			}

			

			bInOnCreate = false;

		}





		#region TalroRix Subclass Implementation



		protected override void RunBlock()

		{



			// Out-of-range errors are saved on input and reported here, when the block runs.
			if (m_exceptionNotification.Flag)

			{

				// throw a bound range exception

				ReportError(m_exceptionNotification.Exception);

			}

		}



		protected override void GenerateDataEvents()

		{



			// No DataReady on an error; ValidateRemainingOutputs still validates the outputs of
			// group 1.
			if (!m_exceptionNotification.Flag)

			{

				RaiseEvent(DataReady , 1);

			}

		}



		#endregion



		#region Accessors

		[BrowsableAttribute(true), CategoryAttribute("Inputs"), DescriptionAttribute("The input items")]

		public Object InputItems

		{

			get

			{

				return m_InputItems;

			}

			set

			{

				m_InputItems = value;



				SetItems();



				m_exceptionNotification.Clear();



				// Reapplied after the items change, since the stored index may be valid only for
				// the new list.
				try

				{

					SelectedIndex = m_InputIndex;

					m_status = "No Errors";

				}

				catch

				{

					// default case is to select nothing

					bInOnCreate = true;

					SelectedIndex = -1;

					bInOnCreate = false;

					m_status = "Input Index out of range.";

					m_exceptionNotification.Exception = new ArgumentOutOfRangeException("InputIndex", m_status);

				}



				PropertySet("InputItems");



			}

		}





		[BrowsableAttribute(true), CategoryAttribute("Inputs"), DescriptionAttribute("The input index")]

		public Int32 InputIndex

		{

			get

			{

				return m_InputIndex;

			}

			set

			{

				m_InputIndex = value;

				m_exceptionNotification.Clear();

				

				try

				{

					SelectedIndex = m_InputIndex;

					m_status = "No Errors";

				}

				catch

				{

					// default case is to select nothing

					bInOnCreate = true;

					SelectedIndex = -1;

					bInOnCreate = false;

					m_status = "Input Index out of range.";

					m_exceptionNotification.Exception = new ArgumentOutOfRangeException("InputIndex", m_status);

				}



				PropertySet("InputIndex");

			}

		}





		#region DataReady



		public event EventHandler DataReady;



		public void RaiseDataReady()

		{

			RaiseEvent(DataReady , 1);

		}



		#endregion DataReady





		#endregion





	}

}
