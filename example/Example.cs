/*
 * Builds a demo window whose eleven controls are chained through their DataReady events. The
 * up-down value flows to the horizontal bar, then the vertical bar, then the numeric text and then
 * the text box, whose text lands in status panel 1. The list selection drives the combo box, whose
 * item lands in panel 2, the check box drives the radio button, and the picked date lands in panel
 * 3. Main builds the form before calling Diagram.Init, and closing the form calls
 * Diagram.Terminate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalroRix;

namespace TalroRix.Example
{
	///<summary>One form whose eleven controls are wired together as one diagram.</summary>
	public class ExampleForm : Form
	{
		private TalroRix.UI.NumericUpDown				m_numericUpDown = new TalroRix.UI.NumericUpDown();
		private TalroRix.UI.HScrollBar					m_hScrollBar = new TalroRix.UI.HScrollBar();
		private TalroRix.UI.VScrollBar					m_vScrollBar = new TalroRix.UI.VScrollBar();
		private TalroRix.UI.NumericText					m_numericText = new TalroRix.UI.NumericText();
		private TalroRix.UI.TextBox						m_textBox = new TalroRix.UI.TextBox();
		private TalroRix.UI.ListBox						m_listBox = new TalroRix.UI.ListBox();
		private TalroRix.UI.ComboBox					m_comboBox = new TalroRix.UI.ComboBox();
		private TalroRix.UI.CheckBox					m_checkBox = new TalroRix.UI.CheckBox();
		private TalroRix.UI.RadioButton					m_radioButton = new TalroRix.UI.RadioButton();
		private TalroRix.UI.DateTimePicker				m_dateTimePicker = new TalroRix.UI.DateTimePicker();
		private TalroRix.UI.StatusBar					m_statusBar = new TalroRix.UI.StatusBar();

		public ExampleForm()
		{
			Text = "TalroRix controls";
			ClientSize = new Size(420, 260);
			Place(m_numericUpDown, 10, 10, 120, 20);
			Place(m_hScrollBar, 140, 10, 230, 20);
			Place(m_vScrollBar, 380, 10, 20, 160);
			Place(m_numericText, 10, 40, 120, 20);
			Place(m_textBox, 140, 40, 230, 20);
			Place(m_listBox, 10, 70, 120, 60);
			Place(m_comboBox, 140, 70, 230, 20);
			Place(m_checkBox, 140, 100, 110, 20);
			Place(m_radioButton, 260, 100, 110, 20);
			Place(m_dateTimePicker, 140, 140, 230, 20);
			m_checkBox.Text = "Check box";
			m_radioButton.Text = "Radio button";
			// Panel2Text and Panel3Text are written by handlers below, so three panels are set up
			// here; the tests show that a count above four is capped at four.
			m_statusBar.NumberOfPanels = 3;
			Controls.Add(m_statusBar);
			((ITalroRix)m_statusBar).SetIsWired(true);

			m_numericUpDown.DataReady += new EventHandler(NumericUpDown_DataReady);
			m_hScrollBar.DataReady += new EventHandler(HScrollBar_DataReady);
			m_vScrollBar.DataReady += new EventHandler(VScrollBar_DataReady);
			m_numericText.DataReady += new EventHandler(NumericText_DataReady);
			m_textBox.DataReady += new EventHandler(TextBox_DataReady);
			m_listBox.DataReady += new EventHandler(ListBox_DataReady);
			m_comboBox.DataReady += new EventHandler(ComboBox_DataReady);
			m_checkBox.DataReady += new EventHandler(CheckBox_DataReady);
			m_dateTimePicker.DataReady += new EventHandler(DateTimePicker_DataReady);

			// Both controls get the same array, so an index chosen in the list box names the same
			// item when it is passed to the combo box's InputIndex; an index the combo box lacks
			// leaves it unselected and reports an error instead.
			string[] items = new string[] {"First", "Second", "Third"};
			m_listBox.InputItems = items;
			m_comboBox.InputItems = items;
		}

		/// <summary>
		/// Each placed control is also marked wired, which the tests show makes a block run as soon
		/// as its data input is set instead of waiting for Operate.
		/// </summary>
		private void Place(Control control, int x, int y, int width, int height)
		{
			control.Location = new Point(x, y);
			control.Size = new Size(width, height);
			Controls.Add(control);
			((ITalroRix)control).SetIsWired(true);
		}

		private void NumericUpDown_DataReady(object sender, EventArgs e)
		{
			// The cast drops the fraction of the decimal value, so 5.7 becomes 5; a value past the
			// bar's Maximum is clamped by the bar while its InputValue keeps what was given.
			m_hScrollBar.InputValue = (int)m_numericUpDown.Value;
		}

		private void HScrollBar_DataReady(object sender, EventArgs e)
		{
			m_vScrollBar.InputValue = m_hScrollBar.Value;
		}

		private void VScrollBar_DataReady(object sender, EventArgs e)
		{
			m_numericText.InputText = m_vScrollBar.Value;
		}

		private void NumericText_DataReady(object sender, EventArgs e)
		{
			m_textBox.InputText = m_numericText.Value;
		}

		private void TextBox_DataReady(object sender, EventArgs e)
		{
			m_statusBar.Panel1Text = m_textBox.Text;
		}

		private void ListBox_DataReady(object sender, EventArgs e)
		{
			m_comboBox.InputIndex = m_listBox.SelectedIndex;
		}

		private void ComboBox_DataReady(object sender, EventArgs e)
		{
			// Convert.ToString turns a null SelectedItem into an empty string, so with nothing
			// selected panel 2 is cleared rather than failing.
			m_statusBar.Panel2Text = Convert.ToString(m_comboBox.SelectedItem);
		}

		private void CheckBox_DataReady(object sender, EventArgs e)
		{
			m_radioButton.InputValue = m_checkBox.Checked;
		}

		private void DateTimePicker_DataReady(object sender, EventArgs e)
		{
			// ToShortDateString formats the date in the current culture.
			m_statusBar.Panel3Text = m_dateTimePicker.Value.ToShortDateString();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Terminate comes first, so every control in Wire's array is marked not initiated and
			// blocks stop running before the form's own close handling runs.
			Diagram.Terminate();
			base.OnClosed(e);
		}

		[STAThread]
		public static void Main()
		{
			ExampleForm form = new ExampleForm();
			// Init runs after the form is built, so the controls created with it are among those
			// it marks initiated.
			Diagram.Init();
			Application.Run(form);
		}
	}
}
