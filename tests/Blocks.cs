using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalroRix.Tests
{
	///<summary>Reaches the members that each base class declares on its own (they share no base type).</summary>
	public class Blocks
	{
		public static readonly string[] Names = new string[] {"TextBox", "NumericText", "NumericUpDown", "CheckBox", "RadioButton",
			"ComboBox", "ListBox", "DateTimePicker", "HScrollBar", "VScrollBar", "StatusBar"};

		public static IEnumerable<object[]> All()
		{
			foreach (string name in Names)
			{
				yield return new object[] {name};
			}
		}

		///<summary>A new control of that name, wired or not, with its data input's name, a new value for it and its first output's name.</summary>
		public static object Create(string name, bool wired, out string input, out object value, out string output)
		{
			object control = Activator.CreateInstance(typeof(TalroRix.UI.TextBox).Assembly.GetType("TalroRix.UI." + name));
			output = "Value";
			switch (name)
			{
				case "TextBox": input = "InputText"; value = "5"; output = "Text"; break;
				case "NumericText": input = "InputText"; value = "5"; break;
				case "NumericUpDown": input = "InputValue"; value = 5m; break;
				case "CheckBox": case "RadioButton": input = "InputValue"; value = true; output = "Checked"; break;
				case "DateTimePicker": input = "InputValue"; value = new DateTime(2020, 5, 6); break;
				case "HScrollBar": case "VScrollBar": input = "InputValue"; value = 5; break;
				case "StatusBar": input = "Panel1Text"; value = "5"; output = "ControlOut"; break;
				default:
					Set(control, "InputItems", new string[] {"a", "b", "c"});
					input = "InputIndex"; value = 1; output = "SelectedItem"; break;
			}
			((ITalroRix)control).SetIsWired(wired);
			return control;
		}

		public static void Set(object control, string property, object value)
		{
			try
			{
				control.GetType().GetProperty(property).SetValue(control, value, null);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static object Get(object control, string property)
		{
			return control.GetType().GetProperty(property).GetValue(control, null);
		}

		///<summary>Adds a handler that writes the event's name to the log.</summary>
		public static void Log(object control, string eventName, List<string> log)
		{
			EventInfo info = control.GetType().GetEvent(eventName);
			if (info != null)
			{
				info.AddEventHandler(control, (EventHandler)((s, e) => log.Add(eventName)));
			}
		}

		///<summary>A log of the run events of a control: PostRunBlock, DataReady and ControlOut.</summary>
		public static List<string> LogRuns(object control)
		{
			List<string> log = new List<string>();
			Log(control, "PostRunBlock", log);
			Log(control, "DataReady", log);
			Log(control, "ControlOut", log);
			return log;
		}

		public static void On(object control, string eventName, Delegate handler)
		{
			control.GetType().GetEvent(eventName).AddEventHandler(control, handler);
		}
	}
}
