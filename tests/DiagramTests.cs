using System;
using System.Windows.Forms;
using TalroRix;
using Xunit;

namespace TalroRix.Tests
{
	///<summary>Whole jobs: blocks wired to each other the way a diagram joins them.</summary>
	public class DiagramTests
	{
		[Fact]
		public void WiredTextBoxFeedsStatusBarPanel()
		{
			TalroRix.UI.TextBox textBox = new TalroRix.UI.TextBox();
			TalroRix.UI.StatusBar statusBar = new TalroRix.UI.StatusBar();
			((ITalroRix)textBox).SetIsWired(true);
			((ITalroRix)statusBar).SetIsWired(true);
			textBox.DataReady += delegate(object sender, EventArgs e)
			{
				statusBar.Panel1Text = textBox.Text;
			};

			textBox.InputText = "hello";

			Assert.Equal("hello", statusBar.Panels[0].Text);
		}
	}
}
