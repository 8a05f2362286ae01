using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TalroRix;

namespace TalroRix.UI
{
	/// <summary>
	/// Summary description for ListBox.
	/// </summary>
	[ToolboxBitmap(typeof(ListBox))]
	[LicenseProvider(typeof(TalroRixLicenseProvider))]
	public class ListBox : ListBoxX
	{
		/// <summary>
		/// Raw value last wired in; SetItems turns it into list entries, so a single non-collection
		/// value becomes one entry.
		/// </summary>
		private object m_InputItems;
		/// <summary>
		/// Requested index, kept even when out of range so it can be re-applied once items arrive
		/// or the handle is created.
		/// </summary>
		private int m_InputIndex;

		/// <summary>
		/// Set while a user selection is echoed back through InputIndex.
		/// </summary>
		private bool bSelectedIndexChangedEvent = false;
		/// <summary>
		/// Set during OnCreateControl, and while a failed index clears the selection, so the
		/// index applied there is not fed back through InputIndex.
		/// </summary>
		private bool bInOnCreate = false;

		public ListBox() : base()
		{
			CheckLicense();
			m_strHelpUrl = @"Controls\GUI\List_box_control.htm";
			AddPin("InputItems",	PinType.SettingsIn,	PinGroup.None);
			AddPin("InputIndex",	PinType.DataIn,	PinGroup.None);
			AddPin("SelectedItem", PinType.DataOut, 1);
			AddPin("SelectedIndex", PinType.DataOut, 1);
		}

		//--------------------------------------------
		//	Private Helper Methods
		//--------------------------------------------

		private void SetItems()
		{
			// Clearing first means each assignment replaces the list rather than appending to it.
			Items.Clear();
			try {
				// Strings are not ICollection, so a string lands as one item rather than being
				// split into characters.
				if (m_InputItems is ICollection) {
					ICollection items = (ICollection)m_InputItems;
					foreach (object item in items) {
						this.Items.Add(item);
					}
				} else {
					// A null input still reaches Items.Add; whatever it throws is swallowed by the
					// catch below, leaving the list empty.
					Items.Add(m_InputItems);
				}
			}
			catch { }
		}

		//--------------------------------------------
		//	Message Handler Overrides
		//--------------------------------------------
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// If condition necessary so that the index isn't reset when the InputIndex property is being validated.
			if (!bInOnCreate) { 
				base.OnSelectedIndexChanged (e);
				bSelectedIndexChangedEvent = true;
				// Routing the user's choice through InputIndex re-validates it and fires the
				// InputIndex pin, so a click drives the diagram like a wired input.
				InputIndex = SelectedIndex;
				bSelectedIndexChangedEvent = false;
			}  
		}
		protected override void OnCreateControl()
		{
			// Assigning SelectedIndex below raises OnSelectedIndexChanged, which would otherwise
			// write back into InputIndex and re-trigger the block during creation.
			bInOnCreate = true;
			m_exceptionNotification.Clear();
			//	Validate the InputIndex property
			try {
				// An index set before the handle existed is applied here; for example 3 with only
				// two items throws and drops to the catch.
				SelectedIndex = m_InputIndex;
				m_status = "No Errors";
			} catch { // Error in setting index
				// -1 clears the selection so the control never shows a stale item after a failed
				// index.
				SelectedIndex = -1;
				m_status = "Input Index out of range.";
				m_exceptionNotification.Exception = new ArgumentOutOfRangeException("InputIndex", m_status);
			}
			bInOnCreate = false;
		}
		
		//	ListBoxX's Overrides
		protected override void RunBlock()
		{
			// The error recorded by index validation is reported only when the block actually
			// runs, not when the property is set.
			if (m_exceptionNotification.Flag) {
				ReportError (m_exceptionNotification.Exception);
			}
		}
		protected override void GenerateDataEvents()
		{
			// DataReady is withheld while the index is out of range, so downstream blocks never
			// see a bad selection.
			if (!m_exceptionNotification.Flag) {
				RaiseEvent (DataReady, 1);
			}
		}

		#region Property Definitions
		[CategoryAttribute("Inputs"),
		Browsable(true),
		DescriptionAttribute("The input items")]
		public object InputItems
		{
			get	{
				return m_InputItems;
			}
			set	{
				m_InputItems = value;

				// Items must be rebuilt before the stored index is re-applied, otherwise the index
				// is checked against the old list.
				SetItems();
				m_exceptionNotification.Clear();
				//	Validate the InputIndex property
				try {
					// An index of 5 that was out of range against two items becomes valid once six
					// items arrive, which clears the earlier error.
					SelectedIndex = m_InputIndex;
					m_status = "No Errors";
				} catch { // Error in setting index
					bInOnCreate = true;
					SelectedIndex = -1;
					bInOnCreate = false;
					m_status = "Input Index out of range.";
					m_exceptionNotification.Exception = new ArgumentOutOfRangeException("InputIndex", m_status);
				}
				// Must come last so the pin fires only after items and error state are settled.
				PropertySet("InputItems");


			}
		}

		[CategoryAttribute("Inputs"),
		Browsable(true),
		DescriptionAttribute("The input index")]
		public int InputIndex
		{
			get	{
				return m_InputIndex;
			}
			set	{
				// Stored before validation so an out-of-range value survives for a later
				// InputItems assignment.
				m_InputIndex = value;
				m_exceptionNotification.Clear();
				//	Validate the InputIndex property
				try {
					SelectedIndex = m_InputIndex;
					m_status = "No Errors";
				} catch { // Error in setting index
					bInOnCreate = true;
					SelectedIndex = -1;
					bInOnCreate = false;
					m_status = "Input Index out of range.";
					m_exceptionNotification.Exception = new ArgumentOutOfRangeException("InputIndex", m_status);
				}
				// Fires even after a failed validation; RunBlock then reports the stored
				// exception.
				PropertySet("InputIndex");
			}
		}
		#endregion
		#region Event Definitions
		public event EventHandler DataReady;

		public void RaiseDataReady()
		{
			RaiseEvent (DataReady, 1);
		}
		#endregion
	}
}
