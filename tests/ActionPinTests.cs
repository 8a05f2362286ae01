/*
 * Checks that an action input on a block that is not wired runs at once: setting Reset calls
 * InvokePendingActions exactly once while the pin is still pending, and the pending flag is
 * cleared afterwards. A second test expects licence validation of a block type to throw, since the
 * provider grants none.
 */
using System;
using System.ComponentModel;
using TalroRix;
using Xunit;

namespace TalroRix.Tests
{
	public class ActionPinTests
	{
		///<summary>A block with an action input, written as block authors write one.</summary>
		class ResetTextBox : TalroRix.UI.TextBox
		{
			public int m_nCalls;
			public bool m_bPendingDuringCall;

			public ResetTextBox()
			{
				AddPin("Reset", PinType.ActionIn, PinGroup.None);
			}

			public object Reset
			{
				set
				{
					PropertySet("Reset");
				}
			}

			public bool ResetPending
			{
				get
				{
					return ActionPending("Reset");
				}
			}

			protected override void InvokePendingActions()
			{
				m_nCalls++;
				m_bPendingDuringCall = ActionPending("Reset");
			}
		}

		[Fact]
		public void UnwiredActionPinRunsAtOnce()
		{
			ResetTextBox block = new ResetTextBox();

			block.Reset = true;

			Assert.Equal(1, block.m_nCalls);
			Assert.True(block.m_bPendingDuringCall);
			Assert.False(block.ResetPending);
		}

		[Fact]
		public void LicenceIsNotGranted()
		{
			Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(TalroRix.UI.TextBox)));
		}
	}
}
