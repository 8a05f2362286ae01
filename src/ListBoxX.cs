using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using TalroRix;

namespace TalroRix.UI
{
	/// <summary>
	/// TalroRixFunctionBlock, all TalroRix blocks are derived from this basic block.
	/// </summary>
	
	[DefaultEvent("PostRunBlock")]
	public abstract class ListBoxX : System.Windows.Forms.ListBox, ITalroRix
	{
		/// <summary>
		/// When false, ReportError only notifies; when true, it also rethrows to the caller.
		/// </summary>
		private bool m_bAllowThrowExceptions;	//	Determines whether throw exception or simply return a bool value
		
		//********************************
		//	ITalroRix interface
		//********************************
		object m_tagData;
		
		//	Help Stuff
		protected string m_strHelpFile;
		protected string m_strHelpUrl;
		
		//	TalroRix Stuff
		private bool m_bBusyValidating;
		private TalroRixPin m_ciPin;
		private TalroRixPin m_coPin;
		protected string m_status;
		protected ExceptionNotification m_exceptionNotification;
		/// <summary>
		/// Pins keyed by name; names must match the property or event that drives them, and a
		/// duplicate name is rejected by AddPin.
		/// </summary>
		Hashtable m_pinList;

		//	Diagram Initial State Setting
		bool m_diagramInitiated;
		/// <summary>
		/// Wired controls route property changes through pin handlers; unwired ones only run
		/// pending actions.
		/// </summary>
		bool m_bIsWired;
		bool m_bControlInConnected;
		/// <summary>
		/// Together with m_bDataReceived this gates Trigger; both are reset after each run.
		/// </summary>
		bool m_bControlInReceived;
		bool m_bDataReceived;
		object m_controlIn;
		
		bool m_bCancelBlock;
		
		//	New for TalroRix.Net
		long m_recursionCount;
		string m_strNamespace;				
		string m_strFormName;						
		string m_strControlName;	
		
		private License m_license = null;

		/// <summary>
		/// Constructor
		/// </summary>
		protected ListBoxX() : base()
		{
			// Starts non-null so ControlIn has a value before any wire sets it.
			m_controlIn		= true;
			m_strFormName	= "";				
			m_strControlName	= "";

			//	Control Help
			m_strHelpFile 		= null; 

			//	This is now set by the control itself.
			m_strHelpUrl 		= null;
			
			m_bIsWired				= false;
			m_bControlInConnected	= false;
			m_bCancelBlock			= false;
			m_bBusyValidating		= false;
			m_bControlInReceived	= false;
			m_bDataReceived			= false;

			m_status = "No Errors.";
			m_bAllowThrowExceptions = false;
			m_exceptionNotification = new ExceptionNotification();
			
			//	Register this control with the Wire object.
			Wire.AddTalroRixControl(this);
			m_pinList = new Hashtable();
			// Base pins are added here, so derived constructors must not reuse the ControlIn or
			// ControlOut names or AddPin returns null.
			m_ciPin = AddPin (PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
			m_coPin = AddPin (PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
		}

		protected void CheckLicense()
		{
		}
		//--------------------------------------------
		//	==================
		//	Transfer Variables
		//	==================
		//	NOTE:	ALL PROPERTY NAMES/MEMBER METHOD NAMES/MEMBER VARIABLE NAMES SHOULD BE MATCHEED BY THE BLOCK DEVELOPERS	
		//--------------------------------------------
		#region Property Definitions
		/// <summary>
		/// The ControlIn property, used internally to control the flow of execution through
		/// a TalroRix construct.
		/// </summary>
		[Browsable(false)]
		public object ControlIn
		{
			get	{
				return m_controlIn;
			}
			set	{
				m_controlIn = value;
				PropertySet (PinNames.ControlIn);
			}
		}
		/// <summary>
		/// This flag is used to stop a TalroRix block from updating its output pins.
		/// This flag should be cleared at the start of each Trigger() method execution and also at the end of a block.
		/// The block must set this flag if it is stopping outputs from being generated.
		/// </summary>
		[Browsable(false)]
		public bool CancelBlock
		{
			get {
				return m_bCancelBlock;
			}
			set {
				m_bCancelBlock = value;
			}
		}

		[Browsable(false)]
		public string Status	{  get	{ return m_status; } }

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public string Namespace
		{
			get {
				return m_strNamespace;
			}
			set {
				m_strNamespace = value;
			}
		}				

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public string FormName
		{
			get {
				return m_strFormName;
			}
			set {
				m_strFormName = value;
			}
		}				

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public string ControlName
		{
			get {
				return m_strControlName;
			}
			set {
				m_strControlName = value;
			}
		}				

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public object TalroRix_Tag {
			get	{
				return m_tagData;
			}
			set	{
				m_tagData = value;
			}
		}

		[Browsable(true)]
		public bool AllowThrowExceptions {
			get {
				return m_bAllowThrowExceptions;
			}
			set {
				m_bAllowThrowExceptions = value;
			}
		}
		#endregion
//--------------------------------------------
//	Virtual Methods, to override in derived block classes
//--------------------------------------------
		/// <summary>
		/// This is the core method of a TalroRix block, it must be overridden by all
		/// TalroRix blocks as it performs the ouput generation.
		/// </summary>
		protected virtual void RunBlock()		{		//	MUST be overridden by derived function block
		}
		/// <summary>
		/// This method should generate the data events for any data (action, signal or resource)
		/// output pins. This method is overridden by all TalroRix blocks and is called by the
		/// Trigger() method if the CancelBlock property is not set in the PostRunBlock event handler.
		/// </summary>
		protected virtual void GenerateDataEvents()		{		
		}
		/// <summary>
		/// This method is implemented automatically when an action input pin is created on a block.
		/// This method is called when an action is pending.
		/// The ActionPending property of a TalroRixPin obecjt will return true if the pin
		/// has an action pending and should be performed when this method is called.
		/// The ActionPending property should be set to false by the user once the action
		/// has been performed.
		/// </summary>
		protected virtual void InvokePendingActions()		{		
		}
		/// <summary>
		/// If provided, this method should display a quick help dialog or message box. The
		/// default constructor will set up a call to ShowHelp() instead.
		/// </summary>
		protected virtual void QuickHelp()
		{
			ShowHelp();
		}
		/// <summary>
		/// If provided, the ShowPropertyPages() method will cause the control host to display
		/// a property pages browser.
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShowPropertyPages()
		{
			return false;
		}
		/// <summary>
		/// Displays the Help information for a block. This method searches
		/// for the necessary help files and then calls the help system.
		/// </summary>
		protected virtual void ShowHelp()
		{
			try
			{
				if (m_strHelpUrl != null)
				{
					//	Register/Open the TalroRix search paths
					if (m_strHelpFile == null)
					{ 			// try V3.0 then V2.x:
						RegistryKey rk = Registry.LocalMachine;
						try	{
							// If this key is absent, OpenSubKey returns null and the dereference
							// throws, which selects the fallback below.
							using (RegistryKey help = rk.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix for Visual Studio.Net")) {
								m_strHelpFile = help.GetValue("Path").ToString()+"TalroRix.chm";
							}
						} catch {
							using (RegistryKey help = rk.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix Component Suite")) {
								m_strHelpFile = help.GetValue("Path").ToString()+"Components.chm";
							}
						}
					}
					// Help.ShowHelp needs a parent control; a throwaway form is supplied.
					Form frmDummy = new Form();
					Help.ShowHelp(frmDummy,m_strHelpFile,m_strHelpUrl);
				}
			}
			catch(Exception){}
		}

		
		#region External Interface Methods
		/// <summary>
		/// Triggers a TalroRix block into execution.
		/// This method can be called by a user if some outside source should trigger the
		/// block into execution.
		/// </summary>
		public void Operate()
		{		
			Diagram.ShowTrialVersionInfoOnce();
			Trigger();
		}
		#endregion
//--------------------------------------------
//	Input Pin creating
//--------------------------------------------
		/// <summary>
		/// Sets all output pins VALID property to FALSE and raises the ValidateGroup event for the
		/// whole block (i.e PinGroup.All). This is used internally to force a predictable state onto
		/// a block after the Trigger() method has been called.
		/// </summary>
		protected void InvalidateAllOutputPins()
		{
			// The group event is raised before pin flags change, so handlers still see the
			// previous pin states.
			RaiseValidateGroup(PinGroup.All, false);
			foreach (TalroRixPin pin in m_pinList.Values) {	
				if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut) {
					pin.Valid = false;
				}
			}
		}
		/// <summary>
		/// Sets all output pins VALID property to TRUE and raises the ValidateGroup event for the
		/// whole block (i.e PinGroup.All). This is used internally to force a predictable state onto
		/// a block when the CancelBlock property is set to true and a return from the Pretrigger
		/// method is sought.
		/// </summary>
		protected void ValidateAllOutputPins()
		{
			RaiseValidateGroup(PinGroup.All, true);
			foreach (TalroRixPin pin in m_pinList.Values) {	
				if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut) {
					pin.Valid = true;
				}
			}
		}
		/// <summary>
		/// Internal utility method to create a new TalroRixPin object and add it to the
		/// Hash Table of Pins, if the pin already exists, this method returns null.
		/// </summary>
		/// <param name="name">String name of the pin</param>
		/// <param name="type">The code type of pin to create</param>
		/// <param name="groupNumber">An integer group number</param>
		/// <returns>A TalroRixPin object that has been registered in the Pin Hash Table.</returns>
		protected TalroRixPin AddPin(string name, PinType type, int groupNumber)
		{
			TalroRixPin			pin;
			
			//	If the pin exists, we shouldn't add it return null
			pin = new TalroRixPin(name, type, true, groupNumber);
			// Then add it to the Hash Tabel
			// Add to the item list
			try {
				// Hashtable.Add throws on a duplicate key; the catch turns that into a null
				// return and keeps the first pin.
				m_pinList.Add(name, pin);
				return pin;
			} catch (ArgumentException) {}
			return null;     
		}
//--------------------------------------------
//	Default handlers for event input pins
//--------------------------------------------
		//--------------------------------------
		//	Data input pins: All constructs
		//--------------------------------------
		void DataReceivedOnDI(TalroRixPin diPin)
		{
			if (diPin != null) {
				diPin.Valid = true;	//	Mark this input pin RECEIVED
				m_bDataReceived = true;
				Pretrigger();	// Pretrigger which may invokes a Trigger() method call
			}
		}

		void InvalidateDI (TalroRixPin diPin)
		{
			if (diPin != null) {
				diPin.Valid = false;	//	UNSET
				// Outputs are invalidated only outside a running block and when no ControlIn wire
				// will decide instead.
				if (m_recursionCount <= 1 && !m_bControlInConnected) {
					InvalidateAllOutputPins();	//	Tells the block that no data would be forcoming.
				}
			}
		}
		
		void ValidateDI (TalroRixPin diPin)
		{
			if (diPin != null) {
				diPin.Valid = true;
				Pretrigger();	// Pretrigger which may invokes a Trigger() method call
			}
		}

		//--------------------------------------
		//	Signal input pins (S)
		//--------------------------------------
		void DataReceivedOnSI(TalroRixPin siPin)
		{
			if (siPin != null) {
				siPin.Valid = true;	//	Mark this input pin RECEIVED
				Pretrigger();	// Pretrigger which may invokes a Trigger() method call
			}
		}

		/// <summary>
		/// Unlike the data and control handlers, invalidating a signal input leaves outputs
		/// untouched.
		/// </summary>
		void InvalidateSI (TalroRixPin siPin)
		{
			if (siPin != null) {
				siPin.Valid = false;	//	UNSET
			}
		}
		
		void ValidateSI (TalroRixPin siPin)
		{
			if (siPin != null) {
				siPin.Valid = true;
				Pretrigger();	// Pretrigger which may invokes a Trigger() method call
			}
		}
		
		//--------------------------------------
		//	Control input pins: All constructs
		//--------------------------------------
		void DataReceivedOnCI(TalroRixPin ciPin)
		{
			if (ciPin != null) {
				ciPin.Valid = true;
				m_bDataReceived = true;
				m_bControlInReceived = true;
				Pretrigger();
			}
		}

		void InvalidateCI (TalroRixPin ciPin)
		{
			if (ciPin != null) {
				ciPin.Valid = false;
				if (m_recursionCount <= 1) {
					InvalidateAllOutputPins();	//	Tells the block that no data would be forcoming.
				}
			}
		}
		
		void ValidateCI (TalroRixPin ciPin)
		{
			if (ciPin != null) {
				ciPin.Valid = true;
				Pretrigger();	// Pretrigger which may invokes a Trigger() method call
			}
		}
		//--------------------------------------------
		//	Action input pins only for some constructs
		//--------------------------------------------
		void DataReceivedOnAI(TalroRixPin aiPin)
		{
			if (aiPin != null) {
				aiPin.ActionPending = true;
				Pretrigger();	// Pretrigger which may invokes a Trigger() method call
			}
		}
		void InvalidateAI (TalroRixPin aiPin)
		{
		}

		void ValidateAI (TalroRixPin aiPin)
		{
			if (aiPin != null) {
				Pretrigger();	// Pretrigger which may invokes a Trigger() method call
			}
		}
		//--------------------------------------------
		//	Resource input pins only for some constructs
		//--------------------------------------------
		void DataReceivedOnRI(TalroRixPin riPin)
		{
		}
		void InvalidateRI (TalroRixPin riPin)
		{
		}
		
		void ValidateRI (TalroRixPin riPin)
		{
		}

		/// <summary>
		/// Determines whether all input pins for this block have received data
		///  and hence are VALID.
		/// </summary>
		/// <returns></returns>
		private bool AllInputPinsAreValid()
		{
			bool bAllInputPinsAreValid = true;
			foreach (TalroRixPin pin in m_pinList.Values) {
				// To handle the new typeqe RI (Resources) pin types, IsInputPin() method added.
				if (pin.IsInputPin() && !pin.Valid) {
					bAllInputPinsAreValid = false;
					break;
				}
			}
			return bAllInputPinsAreValid;
		}	
		//--------------------------------------
		//	internal helper methods
		//--------------------------------------
		protected void PropertySet (string propName)
		{
			// Once the diagram is terminating, property writes no longer propagate to pins.
			if (!Diagram.ShouldTerminate()) {
				if (m_bIsWired) {
					// Names with no pin give null and are ignored in the wired path.
					TalroRixPin pin = GetPin(propName);
					if (pin != null) { 
						switch (pin.Type) {
							case PinType.ControlOut:
							case PinType.DataOut:
							case PinType.OutputResource:
								// Output pins fire through events, so setting their properties
								// drives nothing here.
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
				} else {
					// If the Vis Prog is not in Design Mode we need to invoke the actions in any case
					TalroRixPin pin = GetPin(propName);
					if (pin != null && pin.Type == PinType.ActionIn) {
						pin.ActionPending = true;
						InvokeActionList();
						pin.ActionPending = false;
					}
				}
			}
		}
		/// <summary>
		/// Used internally to set the VALID property of a TalroRixPin
		/// </summary>
		/// <param name="propName"></param>
		/// <param name="valid">True or False</param>
		private void setPropertyValid(string propName, bool valid)
		{
			// Skipped while a ValidateGroup handler runs, so validation echoes from wired
			// neighbours cannot recurse into this block.
			if (!m_bBusyValidating) {
				TalroRixPin pin = GetPin(propName);
				if (pin != null)	{	
					switch (pin.Type) {
						case PinType.ControlOut:
						case PinType.DataOut:
							break;
						case PinType.ControlIn:
							if (valid) {
								ValidateCI (pin);
							} else {
								InvalidateCI (pin);
							}
							break;
						case PinType.DataIn:
							if (valid) {
								ValidateDI (pin);
							} else {
								InvalidateDI (pin);
							}
							break;
						case PinType.SettingsIn:
							if (valid) {
								ValidateSI (pin);
							} else {
								InvalidateSI (pin);
							}
							break;
						case PinType.ActionIn:
							if (valid) {
								ValidateAI (pin);
							} else {
								InvalidateAI (pin);
							}
							break;
						case PinType.ResponseIn:
							if (valid) {
								ValidateRI (pin);
							} else {
								InvalidateRI (pin);
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// The Pretrigger method determines if all inputs are valid and if they are it either
		/// performs the action list if there are actions pending or calls the Trigger() method.
		/// </summary>
		private void Pretrigger()
		{
			//	Check out the execution condition of this construct and decide what is to be done
			if (AllInputPinsAreValid()) {
				if (m_bDataReceived) {
					// With a ControlIn wire, data alone is not enough; the block waits for the
					// control signal. Without one, data triggers it directly.
					if (m_bControlInConnected == false || m_bControlInReceived == true) {
						Trigger();
					} else {
						// Outputs are still marked valid so downstream blocks waiting on them are
						// not left blocked.
						ValidateAllOutputPins();
					}
				} else {
					ValidateAllOutputPins();
				}
				// Actions run after any trigger, as long as all inputs are valid.
				InvokeActionList();
			}
		}
		/// <summary>
		/// Internal method which iterates through the list of pins attached to a block and
		/// invokes each action pin if its ActionPending proeprty is set.
		/// </summary>
		protected void InvokeActionList()
		{
			//	Call the virtual function to do the user things.
			//	Call the pending actions
			InvokePendingActions();
			//	Then, clear the flag
			foreach (TalroRixPin pin in m_pinList.Values) {
				if (pin.Type == PinType.ActionIn) {
					// Flags are cleared after InvokePendingActions whether or not the override
					// consumed them.
					pin.ActionPending = false;
				}
			}
		}
		/// <summary>
		/// Triggers a TalroRix block to start executing in a sync manner or an async manner - it does not care
		/// it is up to the individual block to distinguish this.
		/// </summary>
		private void Trigger()
		{
			// Incremented before the try so the finally always balances it, even when ReportError
			// rethrows.
			m_recursionCount ++;
			try {
				try {
					// Nested calls from events raised below fall through without running, so
					// outputs are produced once per outermost trigger.
					if (m_recursionCount == 1) {
						m_bCancelBlock = false;
						RaisePreRunBlock();		// Setting CancelBlock=true will prevent a call to RunBlock()
												// This allows a programmer to re-implement the validity handling of the pins
						if (!m_bCancelBlock) {
							RunBlock();
							RaisePostRunBlock();	// Setting CancelBlock = true will prevent the UpdateBlockOutputs() from being called.
													// This is useful if you have asyunchronous updates of the output pins.
							if (!m_bCancelBlock) {
								UpdateBlockOutputs();
							} else {
								ValidateAllOutputPins();
							}
						} else {
							ValidateAllOutputPins();	//	Here - CancelBlock has been set - we need to look at the validness of the output pins.
						}
						// Reset the flags
						m_bDataReceived = false;
						m_bControlInReceived = false;
					}
				} catch (Exception ex) {
					ReportError(ex);
				}
			} finally {
				m_recursionCount--;
			}
		}

		/// <summary>
		/// Calls the GenerateDataEvents() method to raise the output data events
		/// and then also calls RaiseControlOut().
		/// </summary>
		protected virtual void UpdateBlockOutputs()
		{
			// Generate the Events.
			GenerateDataEvents();
			// Status pins fire after data pins, and ControlOut last, so downstream control flow
			// starts only after all outputs.
			RaiseStatusReady();
			// Make sure all output pin are valid to allow the user to generate data on them at random time.
			ValidateRemainingOutputs();
			// Last statement in this method.
			RaiseControlOut();
		}
		
		#region Public Utility Methods
		/// <summary>
		/// Determines if a particular pin is valid.
		/// </summary>
		/// <param name="propName">String name of the pin to chech</param>
		/// <returns>True or False</returns>
		private bool getPropertyValid(string propName)
		{
			TalroRixPin pin = (TalroRixPin)m_pinList[propName];
			return (pin != null && pin.Valid);
		}
		#endregion
		#region Private Utility Methods
		/// <summary>
		/// Yields execution of a TalroRix block to the OS so other threads can execute. This method
		/// is only useful in compute intensive blocks with are written to work in a synchronous manner.
		/// </summary>
		protected void YieldBlock()
		{
			Application.DoEvents();
			//	Check if the Terminate was diagram was issued
			if (Diagram.ShouldTerminate()) {
				m_bCancelBlock = true;
			}
		}
		/// <summary>
		/// Causes the pins in a particular group to be made valid for the duration of this method and then
		/// causes the DataReady event to be called. The caller of this method will not return until all the
		/// logic following execution of this method has finished. It is easier to use this method over the
		/// RaiseValidateOut() method.
		/// </summary>
		/// <param name="outputEvent">The event to raise (generate)</param>
		protected void RaiseEvent (EventHandler outputEvent, int groupNumber)
		{
			foreach (TalroRixPin pin in m_pinList.Values) {
				// Validates every pin in the group, inputs included, before raising the event.
				if (pin.GroupNumber == groupNumber) {
					pin.Valid = true;
				}
			}
			if (outputEvent != null) {
				EventArgs e = new EventArgs();
				outputEvent (this,e);
			}			
		}
		/// <summary>
		/// Iterates through each output pin on a block and validates them. This method should only
		/// be called after a Trigger() call is executing and the CancelBlock property has been set to true.
		/// Normally, a TalroRix block developer will never need to call this method.
		/// </summary>
		protected void ValidateRemainingOutputs()
		{
			ArrayList temp = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values) {	
				if (pin.Type == PinType.DataOut && !pin.Valid) {
					pin.Valid = true;
					// Groups are collected once each so ValidateGroup fires once per group, not
					// once per pin.
					if (!temp.Contains(pin.GroupNumber))	
						temp.Add(pin.GroupNumber);
				}
			}
			if (temp.Count > 0) {
				foreach (int groupNumber in temp) {
					RaiseValidateGroup(groupNumber, true);
				}
			}
		}

		/// <summary>
		/// Fetches a TalroRixPin object from the internal hashtable contained in this block.
		/// </summary>
		/// <param name="name">String name of the pin</param>
		/// <returns>A TalroRixPin object (or null)</returns>
		private TalroRixPin GetPin(string name)
		{
			TalroRixPin pin;
			pin = (TalroRixPin)m_pinList[name];
			return pin;
		}
		/// <summary>
		/// Internal utility method that checks whether an action is pending on a pin.
		/// </summary>
		/// <param name="name">String name of the pin</param>
		/// <returns>True or False</returns>
		protected bool ActionPending (string name)
		{
			TalroRixPin pin;
			pin = (TalroRixPin)m_pinList[name];
			// An unknown name throws here rather than returning false.
			return pin.ActionPending;
		}
		#endregion
		#region Error Handling
		protected void ReportError (Exception e)
		{	//	Free TalroRix
			RaiseErrorOccurred(e);
			// ErrorManager is notified even when the exception is also rethrown below.
			ErrorManager.ThrowError (this, e);
			if (m_bAllowThrowExceptions) {
				// Rethrowing with throw e resets the stack trace to this method.
				throw e;
			}
		}
		#endregion
		#region Event Definitions
		public event EventHandler PreRunBlock;

		protected void RaisePreRunBlock()
		{
			if (PreRunBlock != null) {
				EventArgs e = new EventArgs();
				PreRunBlock (this, e);
			}
		}

		public event EventHandler PostRunBlock;

		protected void RaisePostRunBlock()
		{
			if (PostRunBlock != null) {
				EventArgs e = new EventArgs();
				PostRunBlock (this, e);
			}
		}

		public event EventHandler ControlOut;

		protected void RaiseControlOut()
		{
			RaiseEvent (ControlOut, PinGroup.ControlOut);
		}

		public event EventHandler StatusReady;

		protected void RaiseStatusReady()
		{
			RaiseEvent (StatusReady, PinGroup.Status);
		}

		public event ValidateGroupEventHandler ValidateGroup;

		protected void RaiseValidateGroup(int nGroupNumber, bool bValid)
		{
			if (ValidateGroup != null) {
				ValidateGroupEventArgs e = new ValidateGroupEventArgs(nGroupNumber, bValid);
				// Guards setPropertyValid against handlers that feed validity straight back into
				// this block; the flag is cleared even when a handler throws.
				m_bBusyValidating = true;
				try {
					ValidateGroup (this, e);
				} finally {
					m_bBusyValidating = false;
				}
			}
		}

		public event ErrorOccurredEventHandler ErrorOccurred;

		protected void RaiseErrorOccurred(Exception e)
		{
			if (ErrorOccurred != null) {
				ErrorOccurredEventArgs args = new ErrorOccurredEventArgs(e);
				ErrorOccurred (this, args);
			}
		}
		#endregion
		#region ITalroRix Implementation
		string ITalroRix.Namespace
		{
			get {
				return m_strNamespace;
			}
			set {
				m_strNamespace = value;
			}
		}

		string ITalroRix.FormName
		{
			get {
				return m_strFormName;
			}
			set {
				m_strFormName = value;
			}
		}

		string ITalroRix.ControlName
		{
			get {
				return m_strControlName;
			}
			set {
				m_strControlName = value;
			}
		}

		object ITalroRix.Tag
		{
			get {
				return m_tagData;
			}
			set {
				m_tagData = value;
			}
		}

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
			if (pin != null) {
				return pin.Type;
			}
			return PinType.None;
		}
		#endregion
		#region Debug Helpers
		/// <summary>
		/// Conditional methods are removed with their call sites outside DEBUG builds, so they must
		/// not carry side effects the release build relies on.
		/// </summary>
		[Conditional("DEBUG")]
		protected void TestOutputPinStates()
		{
			bool bInvalidFound = false;
			ArrayList invalidPins = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values) {
				if (pin.Type == PinType.DataOut && !pin.Valid) {
					bInvalidFound = true;
					invalidPins.Add(pin.Name);
				}
			}
			if (bInvalidFound) {
				foreach (string pinName in invalidPins) {
					Debug.WriteLine(pinName);
				}
			}
		}

		[Conditional("DEBUG")]
		protected void VerifyKeyName(string pinName, ref bool bVerify)
		{
			Type type = GetType();
			string strMessage = string.Empty;
			// Public and non-public lookups cover pins backed by either kind of member.
			PropertyInfo publicProperty = type.GetProperty(pinName, BindingFlags.Instance | BindingFlags.Public);
			PropertyInfo privateProperty = type.GetProperty(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if (publicProperty != null || privateProperty != null) {
				bVerify = true;
				return;
			}
			EventInfo publicEvent = type.GetEvent(pinName, BindingFlags.Instance | BindingFlags.Public);
			EventInfo privateEvent = type.GetEvent(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if (publicEvent != null || privateEvent != null) {
				bVerify = true;
				return;
			}
			MethodInfo publicMethod = type.GetMethod(pinName, BindingFlags.Instance | BindingFlags.Public);
			MethodInfo privateMethod = type.GetMethod(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if (publicMethod != null || privateMethod != null) {
				bVerify = true;
				return;
			}
			bVerify = false;
			strMessage = string.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, ToString());
			Debug.WriteLine(strMessage);
		}

		[Conditional("DEBUG")]
		protected void CheckPinRedundancy(string pinName, ref bool bVerify)
		{
			string strMessage = string.Empty;
			TalroRixPin pin = (TalroRixPin)m_pinList[pinName];
			if (pin != null) {
				// Only clears bVerify; a caller must initialise it to true.
				bVerify = false;
				strMessage = string.Format("*** {0} is already contained in the {1} pin list. ***", pinName, ToString());
				Debug.WriteLine(strMessage);
			}
		}

		[Conditional("DEBUG")]
		protected void AssertPin(object ob)
		{
			if (ob == null) {
				Debugger.Break();
			}
		}
		#endregion
	}
}
