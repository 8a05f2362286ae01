namespace TalroRix.UI
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Windows.Forms;	
	using System.Diagnostics;
	using Microsoft.Win32;
	
	/// <summary>
	/// Abstract base clase for TalroRix.UI.TextBox.
	/// </summary>
	[DefaultEvent("PostRunBlock")]
	public abstract class TextBoxX : System.Windows.Forms.TextBox, ITalroRix
	{
		private bool									m_bAllowThrowExceptions;				///< Indicates whether exception should be allowed to propaget up the call stack.

		protected string								m_strHelpFile;							///< Path and file name from which to retrieve topic specified via HelpUrl member.

		protected string								m_strHelpUrl;							///< Online help topic for quick help.

		private bool									m_bBusyValidating;						///< Tracks when produce of this block is busy generating output signaling their validity.

		protected string								m_status;								///< Last non-exception status message.

		private Hashtable								m_pinList;								///< Storage for all pins on this block.

		private bool									m_bControlInReceived;					///< Indicates whether control data has been received at this block (on the CI pin).

		private bool									m_bDataReceived;						///< Indicates whether any data has been received at this block (on any DI, RI, SI, or CI pins).

		private object									m_controlIn;							///< Property that mirrors content of control In pin.
	
		private bool									m_bCancelBlock;							///< Property to allow user to abort execution of this block.

		private long									m_recursionCount;						///< Tracks recursion depth to allow flowgraphs with loops and control branching.

		private string									m_strNamespace;							///< The namespace in which the block exists.

		private string									m_strFormName;							///< The name of the formr in which the block has been nested.

		private string									m_strControlName;						///< The instance name of the block.

		private bool									m_diagramInitiated;						///< Indicates whether or not this block has been called by its owner diagram.

		private bool									m_bIsWired;								///< Indicates whether or not this block is connected to other blocks.

		private bool									m_bControlInConnected;					///< Indicates whether or not the control input (CI) pin is connected to anything.

		private object									m_tagData;								///< Innert data storage for blocks.

		private TalroRixPin								m_ciPin;								///< TalroRixPin representing Control In pin.

		private TalroRixPin								m_coPin;								///< TalroRixPin representing Control Out pin.

		protected ExceptionNotification					m_exceptionNotification;				///< Convenience item for analyzing exceptions.

		private License									m_license = null;

		///<summary>
		///Called before block RunBlock method.  Seen by Diagram object only.
		///</summary>
		public event EventHandler						PreRunBlock;

		///<summary>
		///Called after block RunBlock method.  Seen by Diagram object only.
		///</summary>
		public event EventHandler						PostRunBlock;

		///<summary>
		///Indicates control flow exit point.
		///</summary>
		public event EventHandler						ControlOut;

		///<summary>
		///Indicates posting of block status.
		///</summary>
		public event EventHandler						StatusReady;

		///<summary>
		///Fired when any/all output pins in a particular group are being invalidated or revalidated.
		///</summary>
		public event ValidateGroupEventHandler			ValidateGroup;

		///<summary>
		///Fired when an internal exception has been generated.
		///</summary>
		public event ErrorOccurredEventHandler			ErrorOccurred;

		///<summary>
		///Constructor.
		///</summary>
		protected TextBoxX()
		{
			// ControlIn starts as true, so a block whose CI pin is never wired still reads a
			// non-null control value.
			m_controlIn = true;
			m_strFormName = "";
			m_strControlName = "";
			m_strHelpFile = null;
			m_strHelpUrl = null;
			m_bIsWired = false;
			m_bControlInConnected = false;
			m_bCancelBlock = false;
			m_bBusyValidating = false;
			m_bControlInReceived = false;
			m_bDataReceived = false;
			m_status = "No Errors." ;
			m_bAllowThrowExceptions = false;
			m_exceptionNotification = new ExceptionNotification();
			
			// Registration happens before the pin table exists, so nothing reached through Wire
			// during this call can look up a pin on this block.
			Wire.AddTalroRixControl(this);
			m_pinList = new Hashtable();
			
			// Required for all flowgraph controls.
			m_ciPin = AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
			// Every block gets a CI and a CO pin here. Subclass constructors run after this and
			// add their own pins, so the same names must not be reused.
			m_coPin = AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);	
		}


		///<summary>Called by subclass constructors.</summary>
		protected void CheckLicense()
		{
		}

		///<summary>Mirrors the content of the control input (CI) pin.</summary>
		[Browsable(false)]
		public object ControlIn					
		{ 
			get 
			{ 
				return m_controlIn; 
			}
			set 
			{ 
				m_controlIn = value; 
				// Setting ControlIn counts as data received on the CI pin, which can run the whole
				// block from inside this setter.
				PropertySet(PinNames.ControlIn);
			}
		}

		///<summary>Setting this to true prevents execution of the block and passes control around it.  Reset to False at the start of each execution.</summary>
		[Browsable(false)]
		public bool CancelBlock
		{
			get
			{
				return m_bCancelBlock;
			}
			set
			{
				m_bCancelBlock = value;
			}
		}

		///<summary>Contains last status message to be returned from block, excluding exceptions..</summary>
		[Browsable(false)]
		public string Status
		{ 
			get 
			{ 
				return m_status;
			} 
		}

		///<summary>For source control support only.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Namespace
		{
			get
			{
				return m_strNamespace;
			}
			set
			{
				m_strNamespace = value;
			}
		}

		///<summary>For source control support only.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FormName
		{
			get
			{
				return m_strFormName;
			}
			set
			{
				m_strFormName = value;
			}
		}

		///<summary>For source control support only.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ControlName
		{
			get
			{
				return m_strControlName;
			}
			set
			{
				m_strControlName = value;
			}
		}

		///<summary>For source control support only.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object TalroRix_Tag
		{
			get
			{
				return m_tagData;
			}
			set
			{
				m_tagData = value;
			}
		}

	

		///<summary>Determines whether an exception should be allowed to propagate to the main thread.</summary>
		[Browsable(true)]
		public bool AllowThrowExceptions
		{
			get { return m_bAllowThrowExceptions; }
			set { m_bAllowThrowExceptions = value; }
		}
		
		///<summary>Overridden by subclasses to handle general block response to incoming pin data.</summary>
		protected virtual void RunBlock()
		{
		}

		///<summary>Overridden by subclasses to generate data pin events in response to RunBlock results.</summary>
		protected virtual void GenerateDataEvents()
		{
			// Virtual function overridden in subclasses to raise DOP events.
		}

		///<summary>Overridden by subclasses to handle generationg of Action Output (AO) events.</summary>
		protected virtual void InvokePendingActions()
		{
			// Virtual function overridden in subclasses to raise AO events.
		}

		///<summary>Overridden by subclasses to show TalroRix-specific help page should this function ever be called.</summary>
		protected virtual void QuickHelp()
		{
			ShowHelp();
		}

		///<summary>Overridden by subclasses to show TalroRix-specific property pages for this block should this function ever be called.</summary>
		protected virtual bool ShowPropertyPages()
		{
			return false;
		}

		///<summary>Default implementation shows general TalroRix-SE help contents page.</summary>
		protected virtual void ShowHelp()
		{
			try
			{
				if (m_strHelpUrl != null)
				{
					if (m_strHelpFile == null)
					{
						RegistryKey localMachine = Registry.LocalMachine;
						try
						{
							using (RegistryKey talrorixKey  = localMachine.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix for Visual Studio.Net"))
							{
								m_strHelpFile = talrorixKey.GetValue("Path").ToString() + "TalroRix.chm";
							}
						}
						catch
						{
							using (RegistryKey talrorixKey  = localMachine.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix Component Suite"))
							{
								m_strHelpFile = talrorixKey.GetValue("Path").ToString() + "Components.chm";
							}
						}
					}

					Form helpForm = new Form();
					Help.ShowHelp(helpForm, m_strHelpFile, m_strHelpUrl);
				}
			}
			catch (Exception)
			{
				// Do nothing with help-related errors.
			}
		}

		///<summary>Called when a DataReady (DOP) event is raised by the control.</summary>
		public void Operate()
		{
			// Operate skips the input-validity checks in Pretrigger and calls Trigger directly. It
			// still honours CancelBlock and the recursion guard.
			Diagram.ShowTrialVersionInfoOnce();
			Trigger();
		}

		///<summary>Called before user block outputs are changed to an invalid state, causing all associated output TalroRix pins to also be set to an invalid state.</summary>
		protected void InvalidateAllOutputPins()
		{
			// Listeners hear that the whole group is invalid before any pin flag changes, so
			// during the event they still see the old pin states.
			RaiseValidateGroup(PinGroup.All, false);
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if ((pin.Type == PinType.DataOut) || (pin.Type == PinType.ControlOut))
				{
					pin.Valid = false;
				}
			}
		}

		///<summary>Called before user block outputs are changed to an valid state, causing all associated output TalroRix pins to also be set to an valid state.</summary>
		protected void ValidateAllOutputPins()
		{
			// As with invalidation, the ValidateGroup event fires first and the pin flags are
			// updated after it.
			RaiseValidateGroup(PinGroup.All, true);
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if ((pin.Type == PinType.DataOut) || (pin.Type == PinType.ControlOut))
				{
					pin.Valid = true;
				}
			}
		}	
		
		///<summary>Generates a TalroRixPin object and causes its addition to the block's pin list for connection and exception handling.</summary>
		/// <param name="name">Pin name.</param>
		/// <param name="type">TalroRix pin type (CI, CO, DI, DO, etc).</param>
		/// <param name="groupNumber">Pin group (all data inputs are in group 0, etc).</param>
		/// <returns>TalroRixPin representing new pin generated.</returns>
		protected TalroRixPin AddPin(string name, PinType type, int groupNumber)
		{
			// Each new pin starts out valid, so a block with no incoming data already passes
			// AllInputPinsAreValid.
			TalroRixPin newPin = new TalroRixPin(name, type, true, groupNumber);
			try
			{
				// Hashtable.Add throws ArgumentException on a duplicate key. The first pin
				// under a name is kept and the caller gets null for the second.
				m_pinList.Add(name, newPin);
				return newPin;
			}
			catch (ArgumentException)
			{
				// Do nothing.  This block seems to add duplicate pins in certain situations and is best if ignored.
			}
			
			return null;
		}
	
		///<summary>Called when data is received at a data input (<b>DI</b>) pin.</summary>
		/// <param name="diPin">The TalroRixPin for which data has been received.</param>
		private void DataReceivedOnDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{
				diPin.Valid = true;
				m_bDataReceived = true;
				
				Pretrigger();
			}
		}

		///<summary>Called when data at a data input (<b>DI</b>) pin is invalidated.</summary>
		/// <param name="diPin">The TalroRixPin for which data has been invalidated.</param>
		private void InvalidateDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{
				diPin.Valid = false;
				// An invalid DI only spreads to the outputs at the outermost call (depth 0 or 1)
				// and only when CI is unwired. A wired CI takes over that role in InvalidateCI.
				if ((m_recursionCount <= 1) && (! m_bControlInConnected))
				{
					InvalidateAllOutputPins();
				}
			}
		}

		///<summary>Called when data at a data input (<b>DI</b>) pin is validated.</summary>
		/// <param name="diPin">The TalroRixPin for which data has been validated.</param>
		private void ValidateDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{
				diPin.Valid = true;
				Pretrigger();
			}
		}

		///<summary>Called when synchronous input (<b>SI</b>) data is generated via call to OperateSync.</summary>
		/// <param name="siPin">The TalroRixPin for which data has been received.</param>
		private void DataReceivedOnSI(TalroRixPin siPin)
		{
			if (siPin != null)
			{
				siPin.Valid = true;
				Pretrigger();
			}
		}

		///<summary>Called when synchronous input (<b>SI</b>) data is invalidated via call to OperateSync.</summary>
		/// <param name="siPin">The TalroRixPin for which data has been invalidated.</param>
		private void InvalidateSI(TalroRixPin siPin)
		{
			if (siPin != null)
			{
				siPin.Valid = false;
			}
		}

		///<summary>Called when synchronous input (<b>SI</b>) data is validated via call to OperateSync.</summary>
		/// <param name="siPin">The TalroRixPin for which data has been validated.</param>
		private void ValidateSI(TalroRixPin siPin)
		{
			if (siPin != null)
			{
				siPin.Valid = true;
				Pretrigger();
			}
		}

		///<summary>Called when data is received at a control input (<b>CI</b>) pin.</summary>
		/// <param name="ciPin">The TalroRixPin for which data has been received.</param>
		private void DataReceivedOnCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{
				ciPin.Valid = true;
				m_bDataReceived = true;
				m_bControlInReceived = true;
				Pretrigger();
			}
		}

		///<summary>Called when data is invalidated at a control input (<b>CI</b>) pin.</summary>
		/// <param name="ciPin">The TalroRixPin for which data has been invalidated.</param>
		private void InvalidateCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{
				ciPin.Valid = false;
				// An invalid CI spreads to all outputs unless the block is re-entered through a
				// loop, where the running outer call owns the output state.
				if (m_recursionCount <= 1)
				{
					InvalidateAllOutputPins();
				}
			}
		}

		///<summary>Called when data is validated at a control input (<b>CI</b>) pin.</summary>
		/// <param name="ciPin">The TalroRixPin for which data has been validated.</param>
		private void ValidateCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{
				ciPin.Valid = true;
				Pretrigger();
			}
		}

		///<summary>Called when action input (<b>AI</b>) pin data is recieved.</summary>
		/// <param name="aiPin">The TalroRixPin for which data has been received.</param>
		/// <remarks>This pin is used with user methods and clicked from the context menu.</remarks>
		private void DataReceivedOnAI(TalroRixPin aiPin)
		{
			if (aiPin != null)
			{
				aiPin.ActionPending = true;
				Pretrigger();
			}
		}

		///<summary>Up to owner to define what this means.  Block has no internal AI pins at attribute.</summary>
		/// <param name="aiPin">The TalroRixPin for which data has been invalidated.</param>
		/// <remarks>This pin is used with user methods and clicked from the context menu.</remarks>
		private void InvalidateAI(TalroRixPin aiPin)
		{
			// Do not change the state of action input pins because we don't own what has to happen in response to data availability.
		}

		///<summary>Up to owner to define what this means.</summary>
		/// <param name="aiPin">The TalroRixPin for which data has been validated.</param>
		/// <remarks>This pin is used with user methods and clicked from the context menu.</remarks>
		private void ValidateAI(TalroRixPin aiPin)
		{
			if (aiPin != null)
			{
				Pretrigger();
			}
		}

		///<summary>Called when reset input (<b>RI</b>) pin data is recieved.  Seen only by blocks that operate in a TalroRix diagram.</summary>
		/// <param name="riPin">The TalroRixPin for which data has been received.</param>
		private void DataReceivedOnRI(TalroRixPin riPin)
		{
		}

		///<summary>Up to owner to define what this means.  Block has no internal RI pins at attribute.</summary>
		/// <param name="riPin">The TalroRixPin for which data has been invalidated.</param>
		private void InvalidateRI(TalroRixPin riPin)
		{
		}

		///<summary>Up to owner to define what this means.</summary>
		/// <param name="riPin">The TalroRixPin for which data has been validated.</param>
		private void ValidateRI(TalroRixPin riPin)
		{
		}







		///<summary>Evaluates whether all inputs to a block are valid.</summary>
		/// <returns>True if all input pins (CI and DI pins are valid.)</returns>
		private bool AllInputPinsAreValid()
		{
			// If there are no input pins, this returns true.
			bool bResult = true;
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.IsInputPin())
				{
					if (! pin.Valid)
					{
						bResult = false;
						break;
					}
				}
			}
			return bResult;
		}

		///<summary>Called when a property mapped to a pin has been set; passes the received data to that pin.</summary>
		protected void PropertySet(string propName)
		{
			// Once the diagram is terminating, incoming values are dropped without marking any pin
			// or running the block.
			if (! Diagram.ShouldTerminate())
			{
				if (m_bIsWired)
				{
					// Only a wired block dispatches by pin type. A name that is not a pin is
					// ignored.
					TalroRixPin pin = GetPin(propName);
					if (pin != null)
					{
						switch(pin.Type)
						{
							case PinType.ControlIn:
								DataReceivedOnCI(pin);
								break;

							case PinType.DataIn:
								DataReceivedOnDI(pin);
								break;
				
							case PinType.SettingsIn:
								DataReceivedOnSI(pin);
								break;

							case PinType.ActionIn:
								DataReceivedOnAI(pin);
								break;
		
							case PinType.ResponseIn:
								DataReceivedOnRI(pin);
								break;

							default:
								break;
						}
					}
				}
				else
				{
					// Only do this if we are not wired...when not wired, there is no "invokeafterall" that will ever process the action list.
					TalroRixPin pin = GetPin(propName);
					// GetPin returns null for an unknown name, and such a name is ignored, as in
					// the wired path.
					if (pin != null && pin.Type == PinType.ActionIn)
					{
						// The flag stays up only for the length of InvokeActionList, so
						// InvokePendingActions sees this single pin as pending.
						pin.ActionPending = true;
						
						InvokeActionList();
						
						pin.ActionPending = false;
					}
				}
			}
		}

		///<summary>Set the validity state of an input pin to the value specified.</summary>
		/// <param name="propName">The name of the input pin to invalidate.</param>
		/// <param name="valid">Indicates whether to set to valid or invalid state.</param>
		private void setPropertyValid(string propName, bool valid)
		{
			// ValidateGroup handlers may call back into SetPropertyValid. While this block is
			// raising that event, such calls are ignored so they cannot recurse into it.
			if (! m_bBusyValidating)
			{
				TalroRixPin pin = GetPin(propName);
				if (pin != null)
				{
					switch(pin.Type)
					{
						case PinType.ControlIn:
							if (valid)
								ValidateCI(pin);
							else
								InvalidateCI(pin);
							break;
						case PinType.DataIn:
							if (valid)
								ValidateDI(pin);
							else
								InvalidateDI(pin);
							break;
						case PinType.SettingsIn:
							if (valid)
								ValidateSI(pin);
							else
								InvalidateSI(pin);
							break;
						case PinType.ActionIn:
							if (valid)
								ValidateAI(pin);
							else
								InvalidateAI(pin);
							break;
						case PinType.ResponseIn:
							if (valid)
								ValidateRI(pin);
							else
								InvalidateRI(pin);
							break;
						default:
							break;
					}
				}
			}
		}

		///<summary>Called to determine if the block block can be triggered.  Triggers block, if possible.</summary>
		private void Pretrigger()
		{
			if (AllInputPinsAreValid())
			{
				// The block runs only if something arrived since the last run, and, when CI is
				// wired, a control value arrived too. Otherwise the outputs are marked valid so
				// downstream blocks are not left waiting.
				if (m_bDataReceived && ((! m_bControlInConnected) || m_bControlInReceived))
				{
					Trigger();
				}
				else
				{
					// Block cannot run.  Validate outputs so that control can flow on.
					ValidateAllOutputPins();
					
				}

				// Pending actions run every time all inputs are valid, whether or not the block
				// itself ran.
				InvokeActionList();
			}
		}

		///<summary>Calls block to generate action output in response to dierectly activated methods (such as the User Methods block).</summary>
		protected void InvokeActionList()
		{
			InvokePendingActions();
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.ActionIn)
				{
					// Pending flags are cleared after the subclass has acted on them, so each
					// action fires once.
					pin.ActionPending = false;
				}
			}

		}

		///<summary>Trigger a block, provided user has not asked to bypass it.</summary>
		private void Trigger()
		{
			// The count goes up before the check and comes down in finally. A nested call, such as
			// a loop leading back into this block, sees a count of 2 or more and does nothing. For
			// example, outer call: 1, runs; re-entry: 2, skipped; back to 0 afterwards.
			m_recursionCount++;
			try
			{
				if (m_recursionCount == 1)
				{
					// A loop is not being formed by another execution...control is entering at this point.
					m_bCancelBlock = false;
					// CancelBlock is reset first, so only a PreRunBlock handler, or RunBlock
					// through YieldBlock, can cancel this run.
					RaisePreRunBlock();
					if (! m_bCancelBlock)
					{
						RunBlock();
						RaisePostRunBlock();
						
						// A PostRunBlock handler may set CancelBlock after RunBlock. In that case
						// the data events and ControlOut are skipped, but outputs are still marked
						// valid.
						if (! m_bCancelBlock)
						{
							UpdateBlockOutputs();
        
						}
						else
						{
							// Postrun block handler set cancel to true...outputs are
							// validated so that control propagates along the branches.
							ValidateAllOutputPins();
						}
					}
					else
					{
						ValidateAllOutputPins();
					}
					
					// The received flags are cleared only at the outermost level, so the next run
					// needs fresh input. If an exception is thrown, they stay set.
					m_bDataReceived = false;
					m_bControlInReceived = false;
				}
			}
			catch (Exception e)
			{
				// ReportError may rethrow when AllowThrowExceptions is set. The finally block
				// still lowers the recursion count.
				ReportError(e);
			}
			finally
			{
				m_recursionCount--;
			}
		}

		///<summary>Invokes control generation pin event (<b>CO</b>) on a control.</summary>
		protected virtual void UpdateBlockOutputs()
		{
			// Order matters. Data outputs fire first, then the status. Any DO pin still invalid is
			// then forced valid, and ControlOut comes last so downstream control sees settled
			// data.
			GenerateDataEvents();
			RaiseStatusReady();
            ValidateRemainingOutputs();
			RaiseControlOut();
		}

		///<summary>Gets the validity state of the pin having the propName attribute.</summary>
		/// <param name="propName">The pin for which validity is requested.</param>
		/// <returns>True if pin is currently valid.</returns>
		private bool getPropertyValid(string propName)
		{
			TalroRixPin pin = (TalroRixPin)m_pinList[propName];
			return ((pin != null) && (pin.Valid));
		}

		///<summary>Allows block to give up control to the Windows message queue momentarily for user interface purposes.</summary>
		protected void YieldBlock()
		{
			// DoEvents can run other UI handlers, including ones that reach this block again,
			// before YieldBlock returns.
			Application.DoEvents();
			if (Diagram.ShouldTerminate())
			{
				// Cancelling here only affects checks that come later in Trigger.
				m_bCancelBlock = true;
			}
		}

		///<summary>Generic function used to raise a TalroRix event from an output pin generator.</summary>
		/// <param name="outputEvent">The EventHandler for the output event on a particular pin output being generated.</param>
		/// <param name="groupNumber">The group number (DOP, ControlOut, etc) of this output pin.</param>
		protected void RaiseEvent(EventHandler outputEvent, int groupNumber)
		{
			// Every pin in the group is marked valid before the handler runs, so subscribers
			// reading pins see them as ready.
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.GroupNumber == groupNumber)
				{
					pin.Valid = true;
				}
			}
					
			if (outputEvent != null)
			{
				EventArgs e = new EventArgs();
				outputEvent(this, e);
			}
		}
		
		///<summary>Validates all outgoing pin connections for a given block when event generation fails to reinstitute a state.</summary>
		protected void ValidateRemainingOutputs()
		{
			// Each group is collected once, so one DO group gets a single ValidateGroup event
			// however many of its pins were invalid.
			ArrayList groups = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values)
			{
                if (pin.Type == PinType.DataOut)
                {
                    if (! pin.Valid)
                    {
                        pin.Valid = true;
                        if (groups.Contains(pin.GroupNumber) == false)
                        {
                            groups.Add(pin.GroupNumber);
                        }
                    }
                }
			}

			if (groups.Count > 0)
			{
				foreach (int group in groups)
				{
					RaiseValidateGroup(group, true);
				}
			}
		}

		///<summary>Gets pin corresponding to name, regardless of type.</summary>
		/// <param name="name">The pin name for which validity is requested.</param>
		/// <returns>TalroRixPin of requested name if it exists; otherwise null is returned.</returns>
		private TalroRixPin GetPin(string name)
		{
			TalroRixPin pin = (TalroRixPin)m_pinList[name];
			return pin; // If not found, this becomes null.
		}

		///<summary>Gets the state of a particular pin's ActionPending state for the pin having the name attribute.</summary>
		/// <param name="name">The pin for which current state is requested.  This is typically an action input (<b>AI</b>) pin, but other pin types may not cause exception.</param>
		protected bool ActionPending(string name)
		{
			TalroRixPin pin = (TalroRixPin)m_pinList[name];
			// An unknown name gives a null pin and throws NullReferenceException here.
			return pin.ActionPending;
		}

		///<summary>Called when an exception has been raised within a control.</summary>
		/// <param name="e">The exception generated.</param>
		protected void ReportError(Exception e)
		{
			// Notify subscribers to ErrorOccurred that an exception has been encountered in this control. 
			RaiseErrorOccurred(e);
			
			// Allow diagram's exception handler to throw the exception if desired.  If not, it will be thrown in the diagram exception handler.
			ErrorManager.ThrowError(this, e);
			
			// Throw exception if particular control has taken on the exception responsibility and the source forms as well.
			// Here, the exception will propagate up the call stack in the control thread and delegation will cause the main thread to regain control.
			if (m_bAllowThrowExceptions)
			{
				// Writing "throw e" resets the stack trace to this line.
				throw e;
			}
		}

		///<summary>Called before block RunBlock method.  Seen by Diagram object only.</summary>
		protected void RaisePreRunBlock()
		{
			if (PreRunBlock != null)
			{
				EventArgs e = new EventArgs();
				PreRunBlock(this, e);
			}
		}
		
		///<summary>Called after block RunBlock method.  Seen by Diagram object only.</summary>
		protected void RaisePostRunBlock()
		{
			if (PostRunBlock != null)
			{
				EventArgs e = new EventArgs();
				PostRunBlock(this, e);
			}
		}

		///<summary>Called after block RunBlock method.  Seen by Diagram object only.</summary>
		protected void RaiseControlOut()
		{
			RaiseEvent(ControlOut, PinGroup.ControlOut);
		}

		///<summary>Called after block RunBlock method and ControlOut event method.  Seen by Diagram object only.</summary>
		protected void RaiseStatusReady()
		{
			RaiseEvent(StatusReady, PinGroup.Status);
		}

		///<summary>Called when group pin validity has been changed.</summary>
		/// <param name="nGroupNumber">The pin group number (run from 0 to n)</param>
		/// <param name="bValid">The current validity state of the pins.</param>
		protected void RaiseValidateGroup(int nGroupNumber, bool bValid)
		{
			if (ValidateGroup != null)
			{
				ValidateGroupEventArgs e = new ValidateGroupEventArgs(nGroupNumber, bValid);
				if (e != null)
				{
					// m_bBusyValidating is cleared in the finally block, so a ValidateGroup handler
					// that throws does not leave SetPropertyValid ignoring every later call.
					m_bBusyValidating = true;
					try
					{
						ValidateGroup(this, e);
					}
					finally
					{
						m_bBusyValidating = false;
					}
				}
			}
		}

		///<summary>Called when an internal exception has been generated.</summary>
		/// <param name="e">The exception to be presented to receivers of eventing.</param>
		protected void RaiseErrorOccurred(Exception e)
		{
			if (ErrorOccurred != null)
			{
				ErrorOccurredEventArgs ev = new ErrorOccurredEventArgs(e);
				if (ev != null)
				{
					ErrorOccurred(this, ev);
				}
			}
		}

		string ITalroRix.Namespace
		{
			get { return m_strNamespace; }
			set { m_strNamespace = value; }
		}

		string ITalroRix.FormName
		{
			get { return m_strFormName; }
			set { m_strFormName = value; }
		}

		string ITalroRix.ControlName
		{
			get { return m_strControlName; }
			set { m_strControlName = value; }
		}

		object ITalroRix.Tag
		{ 
			get { return m_tagData; } 
			set { m_tagData = value; } }
	
		bool ITalroRix.GetDiagramInitiated()
		{
			return m_diagramInitiated;

		}
		
		void ITalroRix.SetDiagramInitiated(bool value)
		{
			m_diagramInitiated = value;
		}

		bool ITalroRix.GetIsWired()
		{
			return m_bIsWired;
		}
		
		void ITalroRix.SetIsWired(bool value)
		{
			m_bIsWired = value;
		}

		bool ITalroRix.GetControlInConnected()
		{
			return m_bControlInConnected;
		}
		
		void ITalroRix.SetControlInConnected(bool value)
		{
			m_bControlInConnected = value;
		}
		
		bool ITalroRix.GetPropertyValid(string propName)
		{
			return getPropertyValid(propName);
		}

		void ITalroRix.SetPropertyValid(string propName, bool bValid)
		{
			setPropertyValid(propName, bValid);
		}

		void ITalroRix.ShowHelp()
		{
			ShowHelp();
		}

		void ITalroRix.QuickHelp()
		{
			QuickHelp();
		}

		bool ITalroRix.ShowPropertyPages()
		{
			return ShowPropertyPages();
		}

		PinType ITalroRix.GetPinType(string propName)
		{
			TalroRixPin pin = GetPin(propName);
			if (pin != null)
				return pin.Type;
			// Unknown names report PinType.None rather than throwing.
			return PinType.None;
		}
		#region debug methods

		///<summary>Called when content of a block is potentially unstable, indicating a panic condition.  Useful only in debug mode to determine algorithmic faults.</summary>
		[Conditional("DEBUG")] 
		protected void TestOutputPinStates()
		{
			bool bInvalid = false;
			ArrayList arrayInvalid = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if ((pin.Type == PinType.DataOut) && (! pin.Valid))
				{
					bInvalid = true;
					arrayInvalid.Add(pin.Name);
				}
			}

			if (bInvalid)
			{
				foreach (string pinName in arrayInvalid)
				{
					// Add a breakpoint on the assignment to place you
					// at the point where an attempt is being made to
					// fire an event on an invalid pin.
					string pinName2 = pinName;
				}
			}
		}

		/// <summary>Called when user element methods are assigned to pins.  Determines whether a method, property, or event does not apply to a particular type.  Verifies that the demanded smember is properly qualified if in debug mode.</summary>
		/// <param name="pinName">The string denoting the pin name if aliased by FriendlyName.</param>
		/// <param name="bVerify">Indicates whether member is properly qualified.</param>
		[Conditional("DEBUG")] 
		protected void VerifyKeyName(string pinName, ref bool bVerify)
		{
			// Use reflection to determine whether key name is contained in member list.
			Type t = this.GetType();

			string strError = string.Empty;
			// Make sure we can find a keyed property, method, or event on our control specified on the form.
			System.Reflection.PropertyInfo introspectorProperty1 = t.GetProperty(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			System.Reflection.PropertyInfo introspectorProperty2 = t.GetProperty(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if ((introspectorProperty1 != null) || (introspectorProperty2 != null))
			{
				bVerify = true;
				return;
			}	

			System.Reflection.EventInfo introspectorEvent1 = t.GetEvent(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			System.Reflection.EventInfo introspectorEvent2 = t.GetEvent(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if ((introspectorEvent1 != null) || (introspectorEvent2 != null))
			{
				bVerify = true;
				return;
			}	

			System.Reflection.MethodInfo introspectorMethod1 = t.GetMethod(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			System.Reflection.MethodInfo introspectorMethod2 = t.GetMethod(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if ((introspectorMethod1 != null) || (introspectorMethod2 != null))
			{
				bVerify = true;
				return;
			}	
			
			// If we've gotten here, nothing could be found under that name in our block..
			bVerify = false;
			strError = string.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, this.ToString());
		}

		/// <summary>Called when user element methods are assigned to pins.  Determines whether a method, property, or event does not apply to a particular type.  Verifies that the demanded smember is properly qualified if in debug mode.</summary>
		/// <param name="pinName">The string denoting the pin name if aliased by FriendlyName.</param>
		/// <param name="bVerify">Indicates whether pin or member is already qualified.</param>
		[Conditional("DEBUG")]
		protected void CheckPinRedundancy(string pinName, ref bool bVerify)
		{
			string strError = string.Empty;
			
			// Look up pinname in pinlist to see if it is unqualified (meaning we are trying to add it again.)
			TalroRixPin pin = (TalroRixPin)m_pinList[pinName];
			if (pin != null)
			{
				bVerify = false;
				strError = string.Format("*** {0} is already contained in the {1} pin list. ***", pinName, this.ToString());
			}
		}

		/// <param name="ob">The object to make sure it is non-null afte being assigned.</param>
		[Conditional("DEBUG")]
		protected void AssertPin(object ob)
		{
			if (ob == null)
			{
				Debugger.Break();
			}
		}

		#endregion
	}

}
