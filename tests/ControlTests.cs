/*
 * Tests each control's single job, one wired control at a time. The Wired helper marks the control
 * wired and logs every DataReady it raises, so the log count shows how many outputs a change
 * produced. Buttons, list controls and scroll bars share no base type, so their checks run through
 * the reflection helpers in Blocks and are shared by both types of each pair.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TalroRix;
using TalroRix.UI;
using Xunit;

namespace TalroRix.Tests
{
	///<summary>One job a control, each block wired as a diagram wires it.</summary>
	public class ControlTests
	{
		static T Wired<T>(T control, List<string> log) where T : class
		{
			((ITalroRix)control).SetIsWired(true);
			Blocks.Log(control, "DataReady", log);
			return control;
		}

		[Fact]
		public void TextBoxShowsInputAndRaisesDataReady()
		{
			List<string> log = new List<string>();
			TextBox box = Wired(new TextBox(), log);

			box.InputText = "abc";
			Assert.Equal("abc", box.Text);
			// An array input is shown one element per line, each element followed by a carriage
			// return and line feed, so {1, 2} gives two lines.
			box.InputText = new int[] {1, 2};
			Assert.Equal("1\r\n2\r\n", box.Text);
			Assert.Equal(2, log.Count);

			// With OutputOnLostFocus set, new input raises no DataReady, so the count stays at
			// two.
			box.OutputOnLostFocus = true;
			box.InputText = "held";
			Assert.Equal(2, log.Count);
		}

		[Fact]
		public void NumericTextParsesNumbers()
		{
			List<string> log = new List<string>();
			NumericText box = Wired(new NumericText(), log);

			box.InputText = "42";
			Assert.Equal(42, box.Value);
			Assert.Single(log);

			// Text that does not parse colours the box with BadInputBackColor, keeps the last good
			// Value of 42 and raises no DataReady.
			box.InputText = "abc";
			Assert.Equal(box.BadInputBackColor, box.BackColor);
			Assert.Equal(42, box.Value);
			Assert.Single(log);

			// Setting Text directly, not only InputText, also parses the number and raises
			// DataReady.
			box.Text = "8";
			Assert.Equal(8, box.Value);
			Assert.Equal(2, log.Count);

			// With AllowHex set, FF is read as hexadecimal, giving 255.
			box.AllowHex = true;
			box.InputText = "FF";
			Assert.Equal(255, box.Value);
		}

		[Fact]
		public void NumericTextTakesNullInput()
		{
			List<string> log = new List<string>();
			NumericText box = Wired(new NumericText(), log);

			// A null input shows empty text marked as bad and raises nothing; a later good input
			// still goes through.
			box.InputText = null;
			Assert.Equal("", box.Text);
			Assert.Equal(box.BadInputBackColor, box.BackColor);
			Assert.Empty(log);

			box.InputText = "7";
			Assert.Equal(7, box.Value);
			Assert.Single(log);
		}

		[Fact]
		public void NumericUpDownClampsInput()
		{
			List<string> log = new List<string>();
			NumericUpDown box = Wired(new NumericUpDown(), log);

			box.InputValue = 5;
			Assert.Equal(5m, box.Value);
			Assert.NotEmpty(log);

			// UpButton steps the value from 5 to 6, and InputValue reads back the value shown.
			box.UpButton();
			Assert.Equal(6m, box.InputValue);

			// 150 is past Maximum, so the value is clamped to Maximum.
			box.InputValue = 150;
			Assert.Equal(box.Maximum, box.Value);
		}

		static void FollowsInputAndClicks(object button)
		{
			List<string> log = new List<string>();
			Wired(button, log);

			Blocks.Set(button, "InputValue", true);
			Assert.True((bool)Blocks.Get(button, "Checked"));
			Assert.Single(log);

			// A change made on the button itself is read back through InputValue and raises a
			// second DataReady.
			Blocks.Set(button, "Checked", false);
			Assert.False((bool)Blocks.Get(button, "InputValue"));
			Assert.Equal(2, log.Count);
		}

		[Fact]
		public void CheckBoxFollowsInputAndClicks()
		{
			FollowsInputAndClicks(new CheckBox());
		}

		[Fact]
		public void RadioButtonFollowsInputAndClicks()
		{
			FollowsInputAndClicks(new RadioButton());
		}

		static void SelectsInputIndex(object list)
		{
			List<string> log = new List<string>();
			Wired(list, log);
			ErrorOccurredEventArgs error = null;
			// ErrorOccurred is caught here instead of an exception while AllowThrowExceptions is
			// off; the log is cleared after the items load so that only the selection's own
			// DataReady is counted.
			Blocks.On(list, "ErrorOccurred", (ErrorOccurredEventHandler)((s, e) => error = e));
			Blocks.Set(list, "InputItems", new string[] {"a", "b", "c"});
			log.Clear();

			Blocks.Set(list, "InputIndex", 2);
			Assert.Equal("c", Blocks.Get(list, "SelectedItem"));
			Assert.Contains("DataReady", log);
			Assert.Null(error);

			log.Clear();
			Blocks.Set(list, "SelectedIndex", 1);
			Assert.Equal(1, Blocks.Get(list, "InputIndex"));
			Assert.Contains("DataReady", log);

			log.Clear();
			// Index 4 of three items: nothing is selected, InputIndex keeps 4, no DataReady is
			// raised, Status names the error and ErrorOccurred carries an
			// ArgumentOutOfRangeException.
			Blocks.Set(list, "InputIndex", 4);
			Assert.Equal(-1, Blocks.Get(list, "SelectedIndex"));
			Assert.Equal(4, Blocks.Get(list, "InputIndex"));
			Assert.Empty(log);
			Assert.Equal("Input Index out of range.", Blocks.Get(list, "Status"));
			Assert.IsType<ArgumentOutOfRangeException>(error.Exception);

			// Five items make the held index 4 valid, so the control selects "e" and Status
			// returns to No Errors.
			Blocks.Set(list, "InputItems", new string[] {"a", "b", "c", "d", "e"});
			Assert.Equal("e", Blocks.Get(list, "SelectedItem"));
			Assert.Equal("No Errors", Blocks.Get(list, "Status"));

			// With AllowThrowExceptions on, the bad index throws out of the setter; Blocks.Set
			// unwraps the reflection wrapper so the original exception type is seen.
			Blocks.Set(list, "AllowThrowExceptions", true);
			Assert.Throws<ArgumentOutOfRangeException>(() => Blocks.Set(list, "InputIndex", 9));
		}

		[Fact]
		public void ComboBoxSelectsInputIndex()
		{
			SelectsInputIndex(new ComboBox());
		}

		[Fact]
		public void ListBoxSelectsInputIndex()
		{
			SelectsInputIndex(new ListBox());
		}

		[Fact]
		public void DateTimePickerShowsInputDate()
		{
			List<string> log = new List<string>();
			DateTimePicker picker = Wired(new DateTimePicker(), log);

			picker.InputValue = new DateTime(2020, 5, 6);
			Assert.Equal(new DateTime(2020, 5, 6), picker.Value.Date);
			Assert.NotEmpty(log);

			picker.MaxDate = new DateTime(2030, 1, 1);
			// A date past MaxDate is clamped to MaxDate.
			picker.InputValue = new DateTime(2040, 1, 1);
			Assert.Equal(picker.MaxDate, picker.Value);

			log.Clear();
			// Setting Value directly also raises DataReady.
			picker.Value = new DateTime(2021, 1, 1);
			Assert.NotEmpty(log);
		}

		static void ClampsInputValue(object bar)
		{
			List<string> log = new List<string>();
			Wired(bar, log);

			Blocks.Set(bar, "InputValue", 5);
			Assert.Equal(5, Blocks.Get(bar, "Value"));
			Assert.Single(log);

			Blocks.Set(bar, "InputValue", 150);
			Assert.Equal(Blocks.Get(bar, "Maximum"), Blocks.Get(bar, "Value"));
			// The bar shows Maximum, but InputValue keeps the 150 that was given.
			Assert.Equal(150, Blocks.Get(bar, "InputValue"));

			log.Clear();
			// OnScroll is protected, so it is reached by reflection; a small increment to 6 raises
			// one DataReady, while ThumbTrack raises none until OutputOnDrag is set.
			MethodInfo onScroll = bar.GetType().GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance);
			onScroll.Invoke(bar, new object[] {new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.SmallIncrement, 6)});
			Assert.Equal(6, Blocks.Get(bar, "Value"));
			Assert.Single(log);
			onScroll.Invoke(bar, new object[] {new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.ThumbTrack, 7)});
			Assert.Single(log);
			Blocks.Set(bar, "OutputOnDrag", true);
			onScroll.Invoke(bar, new object[] {new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.ThumbTrack, 7)});
			Assert.Equal(7, Blocks.Get(bar, "Value"));
			Assert.Equal(2, log.Count);
		}

		[Fact]
		public void HScrollBarClampsInputValue()
		{
			ClampsInputValue(new HScrollBar());
		}

		[Fact]
		public void VScrollBarClampsInputValue()
		{
			ClampsInputValue(new VScrollBar());
		}

		[Fact]
		public void StatusBarShowsPanelTexts()
		{
			StatusBar bar = Wired(new StatusBar(), new List<string>());
			List<string> runs = Blocks.LogRuns(bar);
			// InitialPanel1Text fills panel 1 without raising any run event, whereas setting
			// Panel2Text does raise one.
			bar.InitialPanel1Text = "ready";
			Assert.Equal("ready", bar.Panels[0].Text);
			Assert.Empty(runs);

			bar.NumberOfPanels = 3;
			bar.Panel2Text = "two";
			Assert.Equal("two", bar.Panels[1].Text);
			Assert.NotEmpty(runs);

			// The panel count is bounded: 9 gives four panels and -2 gives none.
			bar.NumberOfPanels = 9;
			Assert.Equal(4, bar.Panels.Count);
			bar.NumberOfPanels = -2;
			Assert.Empty(bar.Panels);
		}
	}
}
