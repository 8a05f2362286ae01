/*
 * Runs the block engine's rules once for every control name in Blocks. Each control is created
 * through Blocks.Create, which also supplies its data input, a value for that input and its first
 * output. The tests cover control-input gating, cancelled runs, validity spreading from an input
 * to every output group, unwired blocks that run only on Operate, and a terminated diagram.
 * Diagram's flags are static and shared, which is why the termination test restores Init in a
 * finally block and why tests in this assembly run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TalroRix;
using Xunit;

namespace TalroRix.Tests
{
	///<summary>The block engine's rules, run over the copy of the engine in each base class.</summary>
	public class EngineTests
	{
		[Theory]
		[MemberData(nameof(Blocks.All), MemberType = typeof(Blocks))]
		public void ControlInGatesTheRun(string name)
		{
			string input;
			object value;
			// With the control input connected, setting data alone runs nothing; the run starts
			// only when ControlIn is set, opening with PostRunBlock and ending with ControlOut.
			object control = Blocks.Create(name, true, out input, out value, out _);
			((ITalroRix)control).SetControlInConnected(true);
			List<string> log = Blocks.LogRuns(control);

			Blocks.Set(control, input, value);
			Assert.Empty(log);

			Blocks.Set(control, "ControlIn", true);
			Assert.Equal("PostRunBlock", log[0]);
			Assert.Equal("ControlOut", log[log.Count - 1]);
			// The status bar's run is not expected to include DataReady.
			if (name != "StatusBar")
			{
				Assert.Contains("DataReady", log);
			}
		}

		[Theory]
		[MemberData(nameof(Blocks.All), MemberType = typeof(Blocks))]
		public void CancelledRunValidatesOutputsOnly(string name)
		{
			string input;
			object value;
			object control = Blocks.Create(name, true, out input, out value, out _);
			ITalroRix block = (ITalroRix)control;
			// Invalidating the input invalidates ControlOut; a PreRunBlock handler then cancels
			// the run, which raises no run events yet makes ControlOut valid again.
			block.SetPropertyValid(input, false);
			Assert.False(block.GetPropertyValid("ControlOut"));
			Blocks.On(control, "PreRunBlock", (EventHandler)((s, e) => Blocks.Set(control, "CancelBlock", true)));
			List<string> log = Blocks.LogRuns(control);

			Blocks.Set(control, input, value);

			Assert.Empty(log);
			Assert.True(block.GetPropertyValid("ControlOut"));
		}

		[Theory]
		[MemberData(nameof(Blocks.All), MemberType = typeof(Blocks))]
		public void InvalidInputInvalidatesAllOutputs(string name)
		{
			string input, output;
			object value;
			object control = Blocks.Create(name, true, out input, out value, out output);
			ITalroRix block = (ITalroRix)control;
			List<string> groups = new List<string>();
			Blocks.On(control, "ValidateGroup", (ValidateGroupEventHandler)((s, e) => groups.Add(e.GroupNumber + ":" + e.Valid)));

			// A single ValidateGroup event for PinGroup.All, logged as "-1:False", covers every
			// output group.
			block.SetPropertyValid(input, false);

			Assert.False(block.GetPropertyValid("ControlOut"));
			Assert.Equal(new string[] {PinGroup.All + ":False"}, groups);
			Assert.Equal(PinType.DataIn, block.GetPinType(input));
			Assert.Equal(name == "StatusBar" ? PinType.ControlOut : PinType.DataOut, block.GetPinType(output));
			Assert.Equal(PinType.None, block.GetPinType("NoSuchPin"));

			bool bThrow = true;
			// The second handler throws once: the exception leaves SetPropertyValid, and the next
			// call, which does not throw, still leaves the input valid.
			Blocks.On(control, "ValidateGroup", (ValidateGroupEventHandler)((s, e) => { if (bThrow) { bThrow = false; throw new InvalidOperationException(); } }));
			Assert.Throws<InvalidOperationException>(() => block.SetPropertyValid(input, false));
			block.SetPropertyValid(input, true);
			Assert.True(block.GetPropertyValid(input));
		}

		[Theory]
		[MemberData(nameof(Blocks.All), MemberType = typeof(Blocks))]
		public void UnwiredBlockRunsOnlyOnOperate(string name)
		{
			string input;
			object value;
			object control = Blocks.Create(name, false, out input, out value, out _);
			List<string> log = Blocks.LogRuns(control);

			// When the block is not wired, setting the input raises nothing; only Operate runs the
			// block.
			Blocks.Set(control, input, value);
			Assert.Empty(log);

			control.GetType().GetMethod("Operate").Invoke(control, null);
			Assert.Contains("PostRunBlock", log);
			Assert.Contains("ControlOut", log);

			int nRuns = log.Count;
			// PropertySet with a name that no pin has is ignored and starts no run.
			control.GetType().GetMethod("PropertySet", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] {"NoSuchPin"});
			Assert.Equal(nRuns, log.Count);
		}

		[Theory]
		[MemberData(nameof(Blocks.All), MemberType = typeof(Blocks))]
		public void TerminatedDiagramRunsNoBlock(string name)
		{
			string input;
			object value;
			object stopped = Blocks.Create(name, true, out input, out value, out _);
			object restarted = Blocks.Create(name, true, out input, out value, out _);
			List<string> log = Blocks.LogRuns(stopped);
			try
			{
				// Terminate also clears the initiated flag of the second control, which shows that
				// each created control is in Wire's array.
				Diagram.Init();
				Diagram.Terminate();
				Assert.False(((ITalroRix)restarted).GetDiagramInitiated());
				Blocks.Set(stopped, input, value);
				Assert.Empty(log);
			}
			finally
			{
				// Init in the finally block restores the shared flags even if an assertion fails,
				// so later tests are not left terminated.
				Diagram.Init();
			}

			Assert.True(((ITalroRix)restarted).GetDiagramInitiated());
			log = Blocks.LogRuns(restarted);
			Blocks.Set(restarted, input, value);
			Assert.Contains("ControlOut", log);
		}
	}
}
