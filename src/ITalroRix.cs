using System;

namespace TalroRix
{
	///<summary>Contract between a <b>TalroRix</b> block and the diagram that wires the blocks together.</summary>
	public interface ITalroRix
	{
		///<summary>The namespace in which the block exists.</summary>
		string Namespace
		{
			get;
			set;
		}

		///<summary>The name of the form in which the block has been nested.</summary>
		string FormName
		{
			get;
			set;
		}

		///<summary>The instance name of the block.</summary>
		string ControlName
		{
			get;
			set;
		}

		///<summary>Inert data storage for blocks.</summary>
		object Tag
		{
			get;
			set;
		}

		///<summary>Indicates whether or not the block has been called by its owner diagram.</summary>
		bool GetDiagramInitiated();

		///<summary>Sets whether or not the block has been called by its owner diagram.</summary>
		void SetDiagramInitiated(bool value);

		///<summary>Indicates whether or not the block is connected to other blocks.</summary>
		bool GetIsWired();

		///<summary>Sets whether or not the block is connected to other blocks.</summary>
		void SetIsWired(bool value);

		///<summary>Indicates whether or not the control input (CI) pin is connected to anything.</summary>
		bool GetControlInConnected();

		///<summary>Sets whether or not the control input (CI) pin is connected to anything.</summary>
		void SetControlInConnected(bool value);

		///<summary>Gets the validity state of the pin having the propName attribute.</summary>
		bool GetPropertyValid(string propName);

		///<summary>Sets the validity state of an input pin to the value specified.</summary>
		void SetPropertyValid(string propName, bool bValid);

		///<summary>Shows the help page of the block.</summary>
		void ShowHelp();

		///<summary>Shows the quick help page of the block.</summary>
		void QuickHelp();

		///<summary>Shows the property pages of the block; returns false where it has none.</summary>
		bool ShowPropertyPages();

		///<summary>Gets the type of the pin having the propName attribute.</summary>
		PinType GetPinType(string propName);
	}
}
