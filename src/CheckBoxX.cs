/*
 * Base class for WinForms check boxes that act as blocks in a wired diagram. Derived setters call
 * PropertySet. For a wired control, that marks the matching input pin valid and calls Pretrigger.
 * Once every input pin is valid, Pretrigger calls Trigger, which raises PreRunBlock, calls
 * RunBlock, raises PostRunBlock and then publishes outputs through UpdateBlockOutputs. The diagram
 * also reaches in through the explicit ITalroRix members: SetPropertyValid validates or
 * invalidates single inputs, and the ValidateGroup event tells listeners which output groups
 * changed state. Pin state lives in m_pinList and is shared by all these paths, along with the
 * m_bDataReceived, m_bControlInReceived and m_recursionCount flags.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using System.Reflection;
using System.Collections;
using System.Diagnostics;

namespace TalroRix.UI
{
	/// <summary>
	/// Base check box that takes part in a wired diagram.
	/// </summary>
	[System.ComponentModel.DefaultEvent("PostRunBlock")]
	public abstract class CheckBoxX: 
		System.Windows.Forms.CheckBox, 
		ITalroRix
	{
		// Core Properties
		private bool m_bAllowThrowExceptions;
		/// <summary>
		/// Resolved lazily by ShowHelp from the registry; it stays null until a lookup succeeds, so
		/// a failed lookup is retried on the next call.
		/// </summary>
		protected string m_strHelpFile;
		/// <summary>
		/// Topic path inside the help file; while it is null, ShowHelp does nothing.
		/// </summary>
		protected string m_strHelpUrl;

		private License m_license = null;

		/// <summary>
		/// True only while a ValidateGroup handler runs; setPropertyValid ignores calls made during
		/// that time.
		/// </summary>
		private bool m_bBusyValidating;
		protected string m_status; 

		/// <summary>
		/// Maps pin name to TalroRixPin; the names match the property, event or method names that
		/// PropertySet and setPropertyValid receive.
		/// </summary>
		private Hashtable m_pinList;

		/// <summary>
		/// Set only by a ControlIn arrival; when ControlIn is connected, Pretrigger needs it before
		/// running the block.
		/// </summary>
		private bool m_bControlInReceived;
		/// <summary>
		/// Set by DataIn and ControlIn arrivals but not by SettingsIn, so a settings change alone
		/// never runs the block.
		/// </summary>
		private bool m_bDataReceived;
		private object m_controlIn;

		private bool m_bCancelBlock;
	    /// <summary>
	    /// Nesting depth of Trigger; only the outermost call (depth 1) runs the block.
	    /// </summary>
	    private long m_recursionCount;

		// TalroRix Properties
		private string m_strNamespace;
		private string m_strFormName;
		private string m_strControlName;
		private bool m_diagramInitiated;
		/// <summary>
		/// Chooses between the two branches in PropertySet: the pin dispatch path or the
		/// action-only path.
		/// </summary>
		private bool m_bIsWired = false;
		/// <summary>
		/// When true, InvalidateDI no longer forwards invalidation to the outputs, and Pretrigger
		/// also waits for a ControlIn arrival.
		/// </summary>
		private bool m_bControlInConnected;
		private object m_tagData;

		private TalroRixPin m_ciPin;
		private TalroRixPin m_coPin;

		protected ExceptionNotification m_exceptionNotification;

		// Constructor
		protected CheckBoxX()
		{			
			// Initialize Flags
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
			m_status = "No Errors.";
			m_bAllowThrowExceptions = false;			

			m_exceptionNotification = new ExceptionNotification();

			// The control is passed to Wire before its pin list exists, so pins added later by
			// this constructor or derived constructors are not yet present at that point.
			Wire.AddTalroRixControl(this);

			// Initialize Pin List
			m_pinList = new Hashtable();
			// Base pins are created first; derived constructors add theirs afterwards, and a name
			// that repeats any of them makes AddPin return null.
			m_ciPin = this.AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
			m_coPin = this.AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
		}

		////////////////////////////////
		// Properties
		//

		protected void CheckLicense()
		{
		}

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
				// Setting ControlIn counts as a control-in arrival for a wired control, through
				// the same dispatch as other inputs.
				this.PropertySet(PinNames.ControlIn);
			}
		}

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

		[Browsable(false)]
		public string Status
		{
			get
			{
				return m_status;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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
 
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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
		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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

		// Raise exceptions callback.
		[Browsable(true)]
		public bool AllowThrowExceptions
		{
			get 
			{ 
				return m_bAllowThrowExceptions;
			}
			set 
			{ 
				m_bAllowThrowExceptions = value;
			}
		}
		
		////////////////////////////////
		// Virtual Methods
		//
		protected virtual void RunBlock()
		{
		}

		protected virtual void GenerateDataEvents()
		{			
		}

		protected virtual void InvokePendingActions()
		{			
		}

		protected virtual void QuickHelp()
		{
			ShowHelp();
		}

		protected virtual bool ShowPropertyPages()
		{
			return false;
		}

		protected virtual void ShowHelp()
		{
			// Every failure, registry or help viewer, is swallowed by the outer catch, so asking
			// for help never throws.
			try
			{
				if(m_strHelpUrl != null)
				{
					RegistryKey hklmRegistry, reg;
					if(m_strHelpFile == null)
					{
						// This is the first time we are calling this method.
						// We need to figure out where the help file is installed.
						hklmRegistry = Registry.LocalMachine;

						// Let's assume it is setup to work with Visual Studio first.
						try
						{
							using (reg = hklmRegistry.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix for Visual Studio.Net"))
							{
								// If the key is missing, OpenSubKey returns null and the GetValue
								// call throws, which sends control to the fallback key below. The
								// file name is appended with no separator, so the stored Path
								// value needs its trailing separator.
								m_strHelpFile = reg.GetValue("Path").ToString() + "TalroRix.chm";  
							}
						}
						catch
						{
							// That didn't work, so let's try VB6.
							using (reg = hklmRegistry.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix Component Suite"))
							{
								m_strHelpFile = reg.GetValue("Path").ToString() + "Components.chm";  
							}
						}
					}

					// A new Form that is never shown is created on each call to serve as owner of
					// the help window.
					Form helpOwner = new Form();
					Help.ShowHelp(helpOwner, m_strHelpFile, m_strHelpUrl);
				}
			}
			catch(Exception)
			{
			}
		}
		
		////////////////////////////////
		// Public Methods
		//
		public void Operate()
		{
			// Operate calls Trigger directly, skipping Pretrigger's input-validity and
			// data-received checks, so the block runs even with invalid inputs.
			Diagram.ShowTrialVersionInfoOnce();
			Trigger();
		}

		protected void InvalidateAllOutputPins()
		{	
			// Listeners hear about group All before the individual DataOut and ControlOut pins are
			// marked invalid.
			RaiseValidateGroup(PinGroup.All, false);
			foreach(TalroRixPin item in m_pinList.Values)
			{				
				if(item.Type == PinType.DataOut || 
					item.Type == PinType.ControlOut) 
				{
					item.Valid = false;
				}
			}
		}
		
		protected void ValidateAllOutputPins()
		{	
			// The reverse of InvalidateAllOutputPins: group All is announced as valid, then every
			// DataOut and ControlOut pin is marked valid. Pretrigger and Trigger use it to release
			// downstream blocks when the block does not run.
			RaiseValidateGroup(PinGroup.All, true);
			foreach(TalroRixPin item in m_pinList.Values)
			{				
				if(item.Type == PinType.DataOut || 
					item.Type == PinType.ControlOut) 
				{
					item.Valid = true;
				}
			}
		}
		
		////////////////////////////////
		// Core Pin Methods
		//
		protected TalroRixPin AddPin(string name, PinType type, int groupNumber)
		{
			TalroRixPin pin;

			// Add the new TalroRix pin to the pin list.
			pin = new TalroRixPin(name, type, true, groupNumber);

			// Save the pin
			try
			{
				// Hashtable.Add throws ArgumentException on a duplicate key; the first pin is kept
				// and the caller gets null.
				m_pinList.Add(name, pin);
				return pin;
			}
			catch(ArgumentException)
			{
				Debug.WriteLine("*** Duplicate Debug.WriteLine. Pin:" + name + ". ***");
			}
			
			return null;
		}

		private void DataReceivedOnDI(TalroRixPin diPin)
		{
			Debug.WriteLine("CMD: " + Diagram.GetFullName(this) + 
							"." + diPin.Name + 
							".DataReceived()");
			if(diPin != null)
			{
				// The pin is marked valid before Pretrigger, so AllInputPinsAreValid counts this
				// input.
				diPin.Valid = true;
				m_bDataReceived = true;
				Pretrigger();
			}
		}
		
		private void InvalidateDI(TalroRixPin diPin)
		{
			if(diPin != null)
			{
				diPin.Valid = false;

				// Downstream outputs are invalidated only outside a nested Trigger and only when
				// ControlIn is unconnected; with ControlIn wired, the control pin governs
				// invalidation.
				if(m_recursionCount <= 1 && m_bControlInConnected == false)
				{
					InvalidateAllOutputPins();
				}
			}
		}

		private void ValidateDI(TalroRixPin diPin)
		{
			if(diPin != null)
			{
				diPin.Valid = true;
				Pretrigger();
			}
		}

		private void DataReceivedOnSI(TalroRixPin siPin)
		{
			Debug.WriteLine("CMD: " + Diagram.GetFullName(this) + 
							"." + siPin.Name + 
							".DataReceived()");
			if(siPin != null)
			{
				siPin.Valid = true;
				Pretrigger();
			}
		}
		
		private void InvalidateSI(TalroRixPin siPin)
		{
			if(siPin != null)
			{
				siPin.Valid = false;
			}
		}

		private void ValidateSI(TalroRixPin siPin)
		{
			if(siPin != null)
			{
				siPin.Valid = true;
				Pretrigger();
			}
		}
		
		private void DataReceivedOnCI(TalroRixPin ciPin)
		{
			Debug.WriteLine("CMD: " + Diagram.GetFullName(this) + 
							"." + ciPin.Name + 
							".DataReceived()");
			if(ciPin != null)
			{
				ciPin.Valid = true;
				m_bDataReceived = true;
				m_bControlInReceived = true;
				Pretrigger();
			}
		}
		
		private void InvalidateCI(TalroRixPin ciPin)
		{
			if(ciPin != null)
			{
				ciPin.Valid = false;

				// Unlike DataIn, a ControlIn invalidation always reaches the outputs when not
				// nested inside a running Trigger.
				if(m_recursionCount <= 1)
				{
					InvalidateAllOutputPins();
				}
			}
		}
		
		private void ValidateCI(TalroRixPin ciPin)
		{
			if(ciPin != null)
			{
				ciPin.Valid = true;
				Pretrigger();
			}
		}

		private void DataReceivedOnAI(TalroRixPin aiPin)
		{
			Debug.WriteLine("CMD: " + Diagram.GetFullName(this) + 
							"." + aiPin.Name + 
							".DataReceived()");
			if(aiPin != null)
			{
				// Action pins do not change Valid; the pending flag is read by
				// InvokePendingActions through InvokeActionList, which Pretrigger calls and which
				// then clears the flag.
				aiPin.ActionPending = true;
				Pretrigger();
			}
		}
		
		private void InvalidateAI(TalroRixPin aiPin)
		{
		}
		
		private void ValidateAI(TalroRixPin aiPin)
		{
			if(aiPin != null)
			{
				Pretrigger();
			}
		}

		private void DataReceivedOnRI(TalroRixPin riPin)
		{						
		}
		
		private void InvalidateRI(TalroRixPin riPin)
		{			
		}
		
		private void ValidateRI(TalroRixPin riPin)
		{			
		}
		
		////////////////////////////////
		// Internal TalroRix Core Pin Methods
		//
		private bool AllInputPinsAreValid()
		{			
			// An empty pin list, or one with no input pins, counts as all valid; the loop stops at
			// the first invalid input.
			bool bAllValid = true;
			foreach(TalroRixPin pin in m_pinList.Values)
			{
				if(pin.IsInputPin())
				{
					if(pin.Valid == false)
					{
						bAllValid = false;
						break;
					}
				}				
			}

			return bAllValid;
		}		

		protected void PropertySet(string propName)
		{
			// Once Diagram.ShouldTerminate returns true, property sets are dropped without any pin
			// processing.
			if(Diagram.ShouldTerminate() == false)
			{
				Debug.WriteLine("CMD: " + Diagram.GetFullName(this) + "." + propName + " Property_Set()");
				if(m_bIsWired == true)
				{
					TalroRixPin pin;
					pin = GetPin(propName);
					if(pin != null)
					{
						switch(pin.Type)
						{
							// Output pins are sources, so setting them here triggers nothing.
							case PinType.ControlOut:
								break;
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
						}
					}
				}
				else
				{
					TalroRixPin pin;
					pin = GetPin(propName);
					// Unwired controls only react to action pins; GetPin returns null for an
					// unknown name, which is ignored.
					if(pin != null && pin.Type == PinType.ActionIn)
					{
						// The pending flag is raised around InvokeActionList so that
						// InvokePendingActions can see, through ActionPending, which action fired.
						pin.ActionPending = true;

						InvokeActionList();

						pin.ActionPending = false;
					}
				}
			}
		}

		private void setPropertyValid(string propName, bool valid)
		{
			// Re-entrant calls during a ValidateGroup notification are logged and dropped instead
			// of being applied.
			if(m_bBusyValidating == false)
			{
				Debug.WriteLine("CMD: " + Diagram.GetFullName(this) + "." + propName + " Property_SetValid(" + valid + ")");
			
				TalroRixPin pin;
				pin = GetPin(propName);
				if(pin != null)
				{
					switch(pin.Type)
					{
						// ControlOut pins are outputs and have nothing to validate, so the call is
						// ignored.
						case PinType.ControlOut:
							break;
						case PinType.ControlIn:
							if(valid == true)
							{
								ValidateCI(pin);
							}
							else
							{
								InvalidateCI(pin);
							}

							break;
						case PinType.DataIn:				
							if(valid == true)
							{
								ValidateDI(pin);
							}
							else
							{
								InvalidateDI(pin);
							}

							break;
						case PinType.SettingsIn:
							if(valid == true)
							{
								ValidateSI(pin);
							}
							else
							{
								InvalidateSI(pin);
							}

							break;		
						case PinType.ActionIn:
							if(valid == true)
							{
								ValidateAI(pin);
							}
							else
							{
								InvalidateAI(pin);
							}

							break;
						case PinType.ResponseIn:
							if(valid == true)
							{
								ValidateRI(pin);
							}
							else
							{
								InvalidateRI(pin);
							}

							break;
					}
				}
			}
			else
			{
				Debug.WriteLine("CMD: " + Diagram.GetFullName(this) + 
								"." + propName + 
								" * Property_SetValid(" + 
								valid + ") is being ignored ***");
			}
		}

		private void Pretrigger()
		{
			// Example: ControlIn is connected and a DataIn value arrives. All inputs are valid and
			// m_bDataReceived is true, but m_bControlInReceived is false, so the outputs are
			// validated and the block waits until ControlIn arrives.
			if(this.AllInputPinsAreValid())
			{
				if(m_bDataReceived == true && 
					(m_bControlInConnected == false || m_bControlInReceived == true))
				{
					Trigger();
				}
				else
				{
					ValidateAllOutputPins();
				}

			    // Pending actions run whenever inputs are all valid, whether or not the block ran.
			    InvokeActionList();
			}
		}		

		protected void InvokeActionList()
		{
			// Derived classes run their actions here, checking each name with ActionPending; every
			// ActionIn pin is cleared afterwards, whether or not it was handled.
			InvokePendingActions();

			// Clear all the action pins
			foreach(TalroRixPin pin in m_pinList.Values)
			{
				if(pin.Type == PinType.ActionIn)
				{
					pin.ActionPending = false;					
				}
			}			
		}

		private void Trigger()
		{			
			// A nested Trigger, for example from a handler that sets an input while the block
			// runs, raises the count to 2 and does nothing; the finally block restores the count
			// even on error.
			m_recursionCount++;
			
			try
			{
				if(m_recursionCount == 1)
				{
					// When running a block, we always call RunBlock and 
					// the Post- and Pre-running events, regardless of
					// whether they are hooked up to the outside world.
					// I.e. just because ControlOut isn't hooked up doesn't
					// mean we still shouldn't run the block!!

					m_bCancelBlock = false;					

					// A PreRunBlock handler can set CancelBlock to skip RunBlock; the outputs are
					// still validated so downstream blocks do not stay waiting.
					this.RaisePreRunBlock();
					
					if(m_bCancelBlock == false)
					{
						this.RunBlock();

						this.RaisePostRunBlock();
					
						// A PostRunBlock handler, or YieldBlock during RunBlock, can cancel at
						// this point. The outputs then become valid but no data events are raised.
						if(m_bCancelBlock == false)
						{
							UpdateBlockOutputs();
						}
						else
						{
							ValidateAllOutputPins();
						}
					}
					else
					{
						ValidateAllOutputPins();
					}

					// The arrival flags are cleared only after an outermost run, so the next run
					// needs new data.
					m_bDataReceived = false;
					m_bControlInReceived = false;
				}				
			}
			catch(Exception ex)
			{
				// Exceptions from RunBlock or any handler are reported here; when
				// AllowThrowExceptions is set, ReportError throws the exception again.
				ReportError(ex);
			}
			finally
			{
				m_recursionCount--;
			}
		}

		protected virtual void UpdateBlockOutputs()
		{										
			// Data events come first and mark their own groups valid. The status group follows,
			// then any DataOut pins still invalid. ControlOut comes last, so listeners on the
			// control output find the data already valid.
			this.GenerateDataEvents();

			RaiseStatusReady();
			ValidateRemainingOutputs();

			RaiseControlOut();
		}

		private bool getPropertyValid(string propName)
		{
			TalroRixPin pin;

			// An unknown name reads as invalid instead of throwing.
			pin = (TalroRixPin)(m_pinList[propName]);
			if(pin != null)
				return pin.Valid;
			
			return false;
		}
	
		protected void YieldBlock()
		{
			// Meant for long RunBlock code: it pumps the message queue and turns a diagram
			// termination into a cancelled block.
			Application.DoEvents();
			
			if(Diagram.ShouldTerminate() == true)
			{
				m_bCancelBlock = true;
			}
		}
		
		////////////////////////////////
		// Events
		//
		public event EventHandler PreRunBlock;
		protected void RaisePreRunBlock()
		{
			if(PreRunBlock != null)
			{
				EventArgs e = new EventArgs();
				PreRunBlock(this, e);
			}
		}

		public event EventHandler PostRunBlock;
		protected void RaisePostRunBlock()
		{
			if(PostRunBlock != null)
			{
				EventArgs e = new EventArgs();
				PostRunBlock(this, e);
			}
		}

		public event EventHandler ControlOut;
		protected void RaiseControlOut()
		{
			// Marks the ControlOut group valid and then raises the event.
			RaiseEvent(ControlOut, PinGroup.ControlOut);
		}

		public event EventHandler StatusReady;
		protected void RaiseStatusReady()
		{
			// Marks the Status group valid and then raises StatusReady.
			RaiseEvent(StatusReady, PinGroup.Status);
		}

		protected void RaiseEvent(EventHandler outputEvent, int groupNumber)
		{
			// Pins in the group are marked valid before the event fires, so handlers that query
			// GetPropertyValid see them as valid.
			foreach(TalroRixPin pin in m_pinList.Values)
			{
				if(pin.GroupNumber == groupNumber)
				{
					pin.Valid = true;
				}
			}

			// Launch outputReady event
			if(outputEvent != null)
			{
				EventArgs e = new EventArgs();
				outputEvent(this, e);
			}
		}

		protected void ValidateRemainingOutputs()
		{
			// Validate any outputs that have not yet been validated.
			ArrayList groupList = new ArrayList();

			// Example: invalid DataOut pins in groups 1, 1 and 3 are marked valid, and
			// ValidateGroup is raised once for group 1 and once for group 3.
			foreach(TalroRixPin item in m_pinList.Values)
			{				
				// Validate the specific pin.
				if(item.Type == PinType.DataOut && item.Valid == false) 
				{
					item.Valid = true;

					// Add the group number to the list
					if(groupList.Contains(item.GroupNumber) == false)
					{
						groupList.Add(item.GroupNumber);
					}
				}
			}

			// Fire off the validate event for those groups.
			if(groupList.Count > 0)
			{
				foreach(int nGroupNumber in groupList)
				{
					RaiseValidateGroup(nGroupNumber, true);
				}
			}
		}

		public event ValidateGroupEventHandler ValidateGroup;
		protected void RaiseValidateGroup(int nGroupNumber, bool bValid)
		{					
			if(ValidateGroup != null)
			{		
				ValidateGroupEventArgs e = new ValidateGroupEventArgs(nGroupNumber, bValid);

				if(e != null)
				{
					// While the handler runs, SetPropertyValid calls coming back into this control
					// are ignored, so a group notification cannot re-enter validation. The flag is
					// reset even if the handler throws.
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

		private TalroRixPin GetPin(string name)
		{
			TalroRixPin foundPin = (TalroRixPin)(m_pinList[name]);
			return foundPin;
		}

		protected bool ActionPending(string name)
		{
			TalroRixPin foundPin = (TalroRixPin)(m_pinList[name]);
			return foundPin.ActionPending;
		}

		// Handling the RaiseErrorOccurred event
		protected void ReportError(Exception exception)
		{
			// Raise the event.
			RaiseErrorOccurred(exception);

			// Throw the error using the static Error Manager
			ErrorManager.ThrowError(this, exception);

			// Re-throw if neccesary.
			if(m_bAllowThrowExceptions)
			{
				throw exception;
			}
		}

		// RaiseErrorOccurred
		public event ErrorOccurredEventHandler ErrorOccurred;
		protected void RaiseErrorOccurred(Exception exception)
		{
			if(ErrorOccurred != null)
			{
				ErrorOccurredEventArgs e = new ErrorOccurredEventArgs(exception);

				if(e != null)
				{
					ErrorOccurred(this, e);
				}
			}
		}

		////////////////////////////////
		// ITalroRix
		//		
		#region ITalroRix
		string ITalroRix.Namespace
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
 		
		string ITalroRix.FormName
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

		string ITalroRix.ControlName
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

		object ITalroRix.Tag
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

		/// <summary>
		/// The explicit ITalroRix members read and write the same fields as the public properties,
		/// so both views always agree.
		/// </summary>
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

		/// <summary>
		/// Part of the interface the diagram uses to query and drive pins by name, through the same
		/// private helpers as the rest of the class.
		/// </summary>
		bool ITalroRix.GetPropertyValid(string propName)
		{
			return getPropertyValid(propName);
		}

		void ITalroRix.SetPropertyValid(string propName, bool bValid)
		{
			setPropertyValid(propName,bValid);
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
			TalroRixPin item = GetPin(propName);

			if(item != null)
			{
				return item.Type;
			}
			
			// Unknown names map to PinType.None instead of throwing.
			return PinType.None;
		}
		#endregion

		////////////////////////////////
		// Debug Reporting methods
		//
		[Conditional("DEBUG")]
		protected void TestOutputPinStates()
		{
			bool bInvalidFound = false;
			ArrayList pinnames = new ArrayList();
			
			// OutputMissing
			foreach(TalroRixPin item in m_pinList.Values)
			{				
				if(item.Type == PinType.DataOut && item.Valid == false) 
				{
					bInvalidFound = true;
					
					pinnames.Add(item.Name);
				}
			}

			if(bInvalidFound == true)
			{
				foreach(string name in pinnames)
				{
					Debug.WriteLine("STS: " + Diagram.GetFullName(this) + 
						"." + name + " ** Missing Output **");
				}				
			}
		}

		/// <summary>
		/// Because of Conditional("DEBUG"), calls to this method are removed in non-DEBUG builds,
		/// and bVerify then keeps the caller's value.
		/// </summary>
		[Conditional("DEBUG")]
		protected void VerifyKeyName(string pinName, ref bool bVerify)
		{
			// ERROR HANDLING
			Type t = this.GetType();
			string strErrorMessage = string.Empty;
			
			// Are they a Property?
			PropertyInfo propInfo1 = t.GetProperty(pinName, BindingFlags.Instance | 
																BindingFlags.Public);
			PropertyInfo propInfo2 = t.GetProperty(pinName, BindingFlags.Instance | 
																BindingFlags.NonPublic);
			// Public or non-public instance properties, events and methods are checked in that
			// order, and the first match accepts the name.
			if(propInfo1 != null || propInfo2 != null)
			{
				bVerify = true;
				return;
			}

			// Are they an Event
			EventInfo eventInfo1 = t.GetEvent(pinName, 	BindingFlags.Instance |
															BindingFlags.Public);			
			EventInfo eventInfo2 = t.GetEvent(pinName, 	BindingFlags.Instance |
															BindingFlags.NonPublic);			
			if(eventInfo1 != null || eventInfo2 != null)
			{
				bVerify = true;
				return;
			}

			// Are they a Method
			MethodInfo methodInfo1 = t.GetMethod(pinName, BindingFlags.Instance |
															BindingFlags.Public);
			MethodInfo methodInfo2 = t.GetMethod(pinName, BindingFlags.Instance |
															BindingFlags.NonPublic);
			if(methodInfo1 != null || methodInfo2 != null)
			{
				bVerify = true;
				return;
			}

			// If we're here, something has gone wrong!
			bVerify = false;
			strErrorMessage = string.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, this.ToString());
			Debug.WriteLine(strErrorMessage);			
		}

		[Conditional("DEBUG")]
		protected void CheckPinRedundancy(string pinName, ref bool bVerify)
		{
			// ERROR HANDLING
			string strErrorMessage = string.Empty;

			// The method only ever sets bVerify to false, so callers must initialize it to true.
			TalroRixPin foundPin = (TalroRixPin)(m_pinList[pinName]);
			if(foundPin != null)
			{
				bVerify = false;					
				strErrorMessage = string.Format("*** {0} is already contained in the {1} pin list. ***", pinName, this.ToString());
				Debug.WriteLine(strErrorMessage);
			}
		}
		
		[Conditional("DEBUG")]
		protected void AssertPin(Object ob)
		{
			// Breaks into an attached debugger when the pin reference is null.
			if(ob == null)
			{
				Debugger.Break();
			}
		}
	}
}
