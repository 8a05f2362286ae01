using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TalroRix.UI
{

	[System.ComponentModel.DefaultEvent("PostRunBlock")]
	public abstract class StatusBarX : System.Windows.Forms.StatusBar, TalroRix.ITalroRix
    {
		#region Declarations 
		bool     m_bAllowThrowExceptions;

		#region helpFile
		protected string     m_strHelpFile;
		protected string     m_strHelpUrl;
		#endregion helpFile

		bool     m_bBusyValidating;
		protected string	 m_status;
		Hashtable            m_pinList;            // A list of "pins" for this block.
												   // A pin is an input/output pair.
		bool                 m_bControlInReceived; // Flag for monitoring Control In signals.
		bool                 m_bDataReceived;      // Flag to indicate a data input was received.
		object               m_controlIn;          // The last Control Input (we save this so
												   // we can return it when inspected at run time.
		bool                 m_bCancelBlock;       // Used by the Block to Pause/Stop the Diagram.

													  // Recursion is a beast. We trigger/block based
													  // on inputs, but the inputs/outputs of a block
													  // may recursively trigger this block again.
		long                 m_recursionCount;     // To detect this recursive triggering

													  // these support the design-time display of name		
		string               m_strNamespace;
		string               m_strFormName;
		string               m_strControlName;

		bool                 m_diagramInitiated;
		bool                 m_bIsWired;
		bool                 m_bControlInConnected;

		// this is for general data that can be used a temporary storage of by the control
		// not referenced by the control itself, so as not to interfere with normal operation
		object               m_tagData;

		TalroRixPin          m_ciPin;
		TalroRixPin          m_coPin;
		protected ExceptionNotification m_exceptionNotification;
		#endregion Declarations

		#region Constructor
		/// <summary>
		/// Every instance registers with Wire and gets Control In and Control Out pins. Derived
		/// classes add their own pins after this.
		/// </summary>
		protected StatusBarX()
		{
			// Control In defaults to true rather than null so that inspecting it before any signal
			// yields a value.
			m_controlIn           = true;
			m_strFormName         = "";
			m_strControlName      = "";
			m_strHelpFile         = null;            // point at the compiled help file
			m_strHelpUrl          = null;            // point at the help topic within the help file
			m_bIsWired            = false;
			m_bControlInConnected = false;
			m_bCancelBlock        = false;
			m_bBusyValidating      = false;
			m_bControlInReceived  = false;
			m_bDataReceived       = false;
			m_status              = "No Errors.";
			m_bAllowThrowExceptions = false; 
			m_exceptionNotification = new ExceptionNotification();
			Wire.AddTalroRixControl(this);

			m_pinList           = new Hashtable();
			m_ciPin             = AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
			m_coPin             = AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
		}
		#endregion Constructor


        private License m_license = null;

        protected void CheckLicense()
        {
        }
		#region Properties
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
				PropertySet(PinNames.ControlIn);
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
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		#endregion Properties

		#region Publically accessed Methods
		#region Virtual Methods 
		// Implement in derived class. Main work of block done here.
		virtual protected void RunBlock() {}
		// Implement in derived class. Raise "ready" events here.
		virtual protected void GenerateDataEvents() { }
		// Implement in derived class.
		virtual protected void InvokePendingActions() 
		{
		}
		// Implement in derived class.
		virtual protected void QuickHelp()
		{
			this.ShowHelp();
		}
		// Implement in derived class.
		virtual protected bool ShowPropertyPages()
		{
			return false;
		}
		// Implement in derived class.
		virtual protected void ShowHelp()
		{  
			// All failures are swallowed, including a missing registry key or help file. Help is
			// just not shown.
			try
			{
				if (m_strHelpUrl != null)
				{
					// The help file path is looked up once and cached. The second key is tried
					// only if reading the first throws.
					if (m_strHelpFile == null)
					{
						RegistryKey key = Registry.LocalMachine;
						RegistryKey swireKey, compsKey;
						try
						{
							using (swireKey = key.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix for Visual Studio.Net"))
							{
								m_strHelpFile = swireKey.GetValue("Path").ToString() + "TalroRix.chm";
							}
						}
						catch
						{
							using (compsKey = key.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix Component Suite"))
							{
								m_strHelpFile = compsKey.GetValue("Path").ToString() + "Components.chm";
							}
						}
					}
					Form parentForm;
					parentForm = new Form();
					Help.ShowHelp(parentForm, m_strHelpFile, m_strHelpUrl);
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion Virtual Methods 
		#region Others
		public void Operate()
		{
			Diagram.ShowTrialVersionInfoOnce();
			Trigger();
		}
		protected void InvalidateAllOutputPins()
		{
			// Mark all outputs as invalid
			// The developer doesn't need to do this.
            // Raise ValidateGroup events for all pin groups
            RaiseValidateGroup(PinGroup.All, false);
            // now set them all to invalid
            foreach (TalroRixPin pin in m_pinList.Values)
            {
				if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut)
					pin.Valid = false;
			}
		}

		protected void ValidateAllOutputPins()
		{
			// Mark all outputs as valid.
			// The developer doesn't need to do
			// this. It's done by ValidateRemainingOutputs()
			// Raise ValidateGroup events for all pin groups
            RaiseValidateGroup(PinGroup.All, true);
			// now set them all to valid
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut)
					pin.Valid = true;
			}
		}
		/// <summary>
		/// A duplicate name returns null and leaves the existing pin untouched. Callers that keep
		/// the result must allow for null.
		/// </summary>
		protected TalroRixPin AddPin(string name, PinType type, int groupNumber)
		{
			TalroRixPin pin;

			// create a Pin object to attach to this TalroRix control.
			pin = new TalroRixPin(name, type, true, groupNumber);

			// and add it to the list of Pins
			try
			{
				m_pinList.Add(name, pin);
				return pin;
			}
			catch (ArgumentException)
			{
				// duplicate entry
				return null;
			}
		}
		#endregion Others
		#endregion Publically accessed Methods
		
		#region Private Methods
		#region Things done when a value is received
		// Adjust state of specific pin objects after value received or invalidated.
		// Conditionally Trigger() this Block.
		private void DataReceivedOnDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{   // Remember the Input Pin is now Valid
				diPin.Valid = true;
				m_bDataReceived = true;
				Pretrigger();
			}
		}
		private void InvalidateDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{   // Remember the Input Pin is no longer Valid
				diPin.Valid = false;
				// Invalidate outputs if not from a recursion
				if (m_recursionCount <= 1 && (!m_bControlInConnected))
					InvalidateAllOutputPins();
			}

		}
		private void ValidateDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{   // Remember the Input Pin is now Valid
				diPin.Valid = true;
				// And try invoking the Block's RunBlock
				Pretrigger();
			}
		}
		private void DataReceivedOnSI(TalroRixPin siPin)
		{
			if (siPin != null)
			{   // Remember the Input Pin is now Valid
				siPin.Valid = true;
				// And try invoking the Block's RunBlock
				Pretrigger();
			}
		} 
		private void InvalidateSI(TalroRixPin siPin)
		{
			if (siPin != null)
			{   // Remember the Input Pin is no longer Valid
				siPin.Valid = false;
				// This should *not* invalidate the block outputs
			}
		}
		private void ValidateSI(TalroRixPin siPin)
		{
			if (siPin != null)
			{   // Remember the Input Pin is now Valid
				siPin.Valid = true;
				// And try invoking the Block's RunBlock
				Pretrigger();
			}
		}
		private void DataReceivedOnCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{   // Remember the Input Pin is now Valid
				ciPin.Valid = true;
				m_bDataReceived = true;
				m_bControlInReceived = true;
				// And try invoking the Block's RunBlock
				Pretrigger();
			}
		} 
		private void InvalidateCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{   // Remember the Input Pin is no longer Valid
				ciPin.Valid = false;
				// Invalidate outputs if not from a recursion
				if (m_recursionCount <= 1)
					InvalidateAllOutputPins();
			}
		}
		private void ValidateCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{   // Remember the Input Pin is now Valid
				ciPin.Valid = true;
				// And try invoking the Block's RunBlock
				Pretrigger();
			}
		}

		private void DataReceivedOnAI(TalroRixPin aiPin)
		{
			if (aiPin != null)
			{   // Remember the action is now pending
				aiPin.ActionPending = true;
				Pretrigger();
			}
		} 
		private void InvalidateAI(TalroRixPin aiPin)
		{
			// do nothing
		}
		private void ValidateAI(TalroRixPin aiPin)
		{
			if (aiPin != null)
			{   
				Pretrigger();
			}
		}

		private void DataReceivedOnRI(TalroRixPin riPin)
		{
			// do nothing
		} 
		private void InvalidateRI(TalroRixPin riPin)
		{
			// do nothing
		}
		private void ValidateRI(TalroRixPin riPin)
		{
			// do nothing
		}


		private bool AllInputPinsAreValid()
		{
			bool bAllInputPinsDataReceived = true;

			foreach (TalroRixPin pin in m_pinList.Values)
				if (pin.IsInputPin() && !pin.Valid)
				{
					bAllInputPinsDataReceived = false;
					break;
				}
			return bAllInputPinsDataReceived;
		}
		#endregion Things done when a value is received

		protected void PropertySet(string propName)
		{
			// Once the diagram is terminating, property sets no longer propagate through pins.
			if (!Diagram.ShouldTerminate())
			{
				// if we are wired, drive the data observers
				if (m_bIsWired)
				{
					// find the pin that the data was received
					TalroRixPin pin = GetPin(propName);
					if (pin != null)
					{
						switch (pin.Type)
						{
							case PinType.DataOut:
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
				else // otherwise, if we are being operated manually, just execute the action
				{
					TalroRixPin pin = GetPin(propName);
					if (pin != null && pin.Type == PinType.ActionIn)
					{
						// mark the action pending
						pin.ActionPending = true;

						// invoke the action list now
						InvokeActionList();

						// and set the action pending false
						pin.ActionPending = false;
					}
				}
			}
		}
        private void setPropertyValid(string propName, bool valid)
		{
			// Validation requests are ignored while a ValidateGroup handler runs, so a handler
			// cannot re-enter this block's validation.
			if (!m_bBusyValidating)
			{
				TalroRixPin pin = GetPin(propName);
				if (pin != null)
				{
					switch (pin.Type)
					{
						case PinType.DataOut:
						case PinType.ControlOut: break;
						case PinType.ControlIn:  if (valid) ValidateCI(pin);  else InvalidateCI(pin);  break;
						case PinType.DataIn:     if (valid) ValidateDI(pin);  else InvalidateDI(pin);  break;
						case PinType.SettingsIn:   if (valid) ValidateSI(pin);  else InvalidateSI(pin);  break;
						case PinType.ActionIn:   if (valid) ValidateAI(pin);  else InvalidateAI(pin);  break;
						case PinType.ResponseIn:if (valid) ValidateRI(pin);  else InvalidateRI(pin);  break;
					}
				}
			}
		}
		private void Pretrigger()
		{
			if (AllInputPinsAreValid())
			{
				// Running needs all inputs valid and fresh data. If Control In is wired, a Control
				// In signal must also have arrived since the last run. Otherwise outputs are only
				// revalidated, so downstream pins do not stay invalid.
				if (m_bDataReceived && (!m_bControlInConnected || m_bControlInReceived))
					Trigger();
				else
					ValidateAllOutputPins();

				// Pending actions run on every pass where all inputs are valid, whether or not the
				// block ran.
				InvokeActionList();
			}
		}
		protected void InvokeActionList()
		{
			// Invoke the Block's pending actions
			InvokePendingActions();

			// now explicitly clear all ActionPending flags
			foreach (TalroRixPin pin in m_pinList.Values)
				if (pin.Type == PinType.ActionIn)
					pin.ActionPending = false;

		}
		private void Trigger()
		{
			m_recursionCount ++;
			try
			{
				if (m_recursionCount == 1)
				{   // Make sure we are supposed to run
					// Reset before PreRunBlock so that only a handler in this pass, or YieldBlock
					// during RunBlock, can cancel. A cancel left over from an earlier pass is
					// discarded.
					m_bCancelBlock = false;
					RaisePreRunBlock();
					// When cancelled, outputs are still marked valid, with no data events raised,
					// so downstream blocks waiting on validity do not stall.
					if (!m_bCancelBlock)
					{
						// Run the Block's RunBlock and update all of the simulation's Outputs.
						RunBlock();
						RaisePostRunBlock();
						if (!m_bCancelBlock)
							UpdateBlockOutputs();
						else
							ValidateAllOutputPins();
					}
					else
						ValidateAllOutputPins();

					// These flags are cleared only after a top-level run. Until then, a later
					// Pretrigger that finds all inputs valid runs the block again.
					m_bDataReceived = false;
					m_bControlInReceived = false;
				}

			}
			catch (Exception ex)
			{
				ReportError(ex);
			}
			finally
			{
				m_recursionCount --;
			}
		}

		/// <summary>
		/// The order matters: data, then status, then the remaining data outputs are made valid
		/// before Control Out fires. Downstream control consumers then see every output valid.
		/// </summary>
		virtual protected void UpdateBlockOutputs()
		{
			GenerateDataEvents();		// Update any Data Outputs
			RaiseStatusReady();			// Update any Status Outputs
			ValidateRemainingOutputs(); // Update any remaining outputs
			RaiseControlOut();			// Finally, Update Control Outputs
		}
		
	
		private bool getPropertyValid(string propName)
		{
			// An unknown name reads as invalid rather than throwing.
			TalroRixPin pin = (TalroRixPin) (m_pinList[propName]);
			if (pin != null)
				return pin.Valid;
			return false;
		}
		/// <summary>
		/// Pumps the message loop during a long RunBlock and turns a diagram termination into a
		/// cancel. Pumping can deliver input events that re-enter Trigger; the recursion count
		/// stops those from running the block again.
		/// </summary>
		protected void YieldBlock()
		{
			Application.DoEvents();
			if (Diagram.ShouldTerminate()) 
				m_bCancelBlock = true;        
		}

		public event System.EventHandler PreRunBlock;
		protected void RaisePreRunBlock()
		{
			// Raise the event.
			EventArgs e = new EventArgs();
			if (PreRunBlock != null)
				PreRunBlock(this, e);
		}
		public event System.EventHandler PostRunBlock;
		protected void RaisePostRunBlock()
		{
			// Raise the event.
			EventArgs e = new EventArgs();
			if (PostRunBlock != null)
				PostRunBlock(this, e);
		}

		public event System.EventHandler ControlOut;
		protected void RaiseControlOut()   
		{
			RaiseEvent(ControlOut, PinGroup.ControlOut);
		}
		public event System.EventHandler StatusReady;
		protected void RaiseStatusReady()   
		{
			RaiseEvent(StatusReady, PinGroup.Status);
		}
        /// <summary>
        /// Every pin in the group is marked valid before the event is raised, so handlers that read
        /// pin validity see the new state.
        /// </summary>
        protected void RaiseEvent(System.EventHandler outputEvent, int groupNumber)
        {
            foreach (TalroRixPin pin in m_pinList.Values)
            {
                if (pin.GroupNumber == groupNumber)
                {
                    pin.Valid = true;
                }
            }
            if (outputEvent != null)
            {   // Raise the event.
                EventArgs e = new EventArgs();
                outputEvent(this, e);
            }
        }
		public event TalroRix.ValidateGroupEventHandler ValidateGroup;
        protected void RaiseValidateGroup(int nGroupNumber, bool bValid)
        {
            if (ValidateGroup != null)
			{	// Raise the event.
				TalroRix.ValidateGroupEventArgs e = new TalroRix.ValidateGroupEventArgs(nGroupNumber, bValid);
				if (e != null)
				{
					// The flag is cleared in the finally block, so a handler that throws does not
					// leave later setPropertyValid calls ignored.
					m_bBusyValidating = true;	// a flag that lets you ignore validation when you
												// initiate it within the ValidateGroup handler.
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

		public event TalroRix.ErrorOccurredEventHandler ErrorOccurred;
		protected void RaiseErrorOccurred(Exception e)
		{
			// Raise the event.
			if (ErrorOccurred != null)
			{	
				TalroRix.ErrorOccurredEventArgs ev = new TalroRix.ErrorOccurredEventArgs(e);
				if (ev != null)
				{
					ErrorOccurred(this, ev);
				}
			}
		}
        
		/// <summary>
		/// Marks each still-invalid Output pin valid and raises ValidateGroup once per distinct
		/// group touched. For example, invalid pins in groups 2, 2 and 5 raise two events. Nothing
		/// is raised if all outputs were already valid.
		/// </summary>
		protected void ValidateRemainingOutputs()
		{
			// Update any outputs not updated by the developer.
			ArrayList validatedGroups = new ArrayList();
			
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.DataOut && !pin.Valid)
				{
					pin.Valid = true;
					if (!validatedGroups.Contains(pin.GroupNumber))
						validatedGroups.Add(pin.GroupNumber);
				}
			}

			// Raise ValidateGroup events for all pin groups that were not previously validated
			if (validatedGroups.Count > 0)
			{
				foreach (int nGroupIndex in validatedGroups)
					RaiseValidateGroup(nGroupIndex, true);
			}
		}

		
		private TalroRixPin GetPin(string name)
		{
			TalroRixPin pin = (TalroRixPin) (m_pinList[name]);
			return pin;
		}
        protected bool ActionPending(string name)
        {
            TalroRixPin pin = (TalroRixPin)(m_pinList[name]);
            // Throws if no pin has this name; there is no null check.
            return pin.ActionPending;
        }
        /// <summary>
        /// The error is raised to ErrorOccurred and passed to ErrorManager first. It is rethrown
        /// only when AllowThrowExceptions is set, which is false by default.
        /// </summary>
        protected void ReportError(Exception e)
        {
            RaiseErrorOccurred(e);
            ErrorManager.ThrowError(this, e);
            if (m_bAllowThrowExceptions)
                throw e;
        }
		#endregion Private Methods

		#region ITalroRix Implementation

		string ITalroRix.Namespace{ get{return m_strNamespace;} set{m_strNamespace = value;} }
		string ITalroRix.FormName{ get{return m_strFormName;} set{m_strFormName = value;} }
		string ITalroRix.ControlName{ get{return m_strControlName;} set{m_strControlName = value;} }
		object ITalroRix.Tag { get{ return m_tagData; } set{ m_tagData = value; } }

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
		/// <summary>
		/// Names with no pin report PinType.None.
		/// </summary>
		PinType ITalroRix.GetPinType(string propName)
		{
			TalroRixPin pin = GetPin(propName);
			if (pin != null) return pin.Type;
			return PinType.None;
		}
		#endregion ITalroRix Implementation

		#region Debugging Support
		[Conditional("DEBUG")]
		protected void TestOutputPinStates()
		{
			bool invalidFound = false;
			ArrayList validList = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.DataOut && !pin.Valid)
				{
					invalidFound = true;
					validList.Add(pin.Name);
				}
			}
			if (invalidFound)
			{
				foreach (string propName in validList)
				{
				}
			}

		}
        [Conditional("DEBUG")]
		protected void VerifyKeyName(string pinName, ref bool bVerify)
		{
			// see if this is a valid property or event name
			Type tObject = this.GetType();
			string strName = string.Empty;

			// public, non-static property
			PropertyInfo propInfo = tObject.GetProperty(pinName, BindingFlags.Instance | BindingFlags.Public);
			PropertyInfo propInfo2 = tObject.GetProperty(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if (propInfo != null || propInfo2 != null)
			{
				bVerify = true;
				return;
			}

			// public, non-static event
			EventInfo eventInfo = tObject.GetEvent(pinName, BindingFlags.Instance | BindingFlags.Public);
			EventInfo eventInfo2 = tObject.GetEvent(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if (eventInfo != null || eventInfo2 != null)
			{
				bVerify = true;
				return;
			}

			// public, non-static method
			MethodInfo methodInfo = tObject.GetMethod(pinName, BindingFlags.Instance | BindingFlags.Public);
			MethodInfo methodInfo2 = tObject.GetMethod(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if (methodInfo != null || methodInfo2 != null)
			{
				bVerify = true;
				return;
			}
			// if we reach here and haven't returned yet
			// then this is a bad key
			bVerify = false;
			strName = string.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, ToString());
		}
        [Conditional("DEBUG")]
		protected void CheckPinRedundancy(string pinName, ref bool bVerify)
		{
			string strName = string.Empty;
			TalroRixPin pin = (TalroRixPin)m_pinList[pinName];
			if (pin != null)
			{
				bVerify = false;
				strName = string.Format("*** {0} is already contained in the {1} pin list. ***", pinName, ToString());
			}
		}
        [Conditional("DEBUG")]
		protected void AssertPin(object ob)
		{
			if (ob == null)
				Debugger.Break();
		}
		#endregion Debugging Support

	}
	// Win32
	[ToolboxBitmap(typeof(TalroRix.UI.StatusBar))]
	[LicenseProvider(typeof(TalroRix.TalroRixLicenseProvider))]
	public class StatusBar : TalroRix.UI.StatusBarX
	{
		int              m_nNumberOfPanels = 1;
		string[]		 m_strPanelText;
		string[]		 m_strPanelToolTipText;

		#region Constructor
		/// <summary>
		/// A new bar starts with a single spring-sized panel, while the text and tooltip arrays
		/// always hold four slots. This is why NumberOfPanels is clamped to 4.
		/// </summary>
		public StatusBar()
		{	
			CheckLicense(); // DO NOT REMOVE THIS CALL!!!
			m_strHelpUrl       = @"Controls\GUI\Status_Bar_control.htm";
			m_strPanelText     = new string[] {"", "", "", ""};
			m_strPanelToolTipText = new string[] {"", "", "", ""};
			StatusBarPanel pnl1 = new StatusBarPanel();
			pnl1.BorderStyle = StatusBarPanelBorderStyle.Sunken;
			pnl1.Text = "";
			pnl1.ToolTipText = "";
			pnl1.AutoSize = StatusBarPanelAutoSize.Spring;
			this.Panels.Add(pnl1);
			this.ShowPanels = true;
			AddPin("Panel1Text", PinType.DataIn, PinGroup.None);
			AddPin("Panel2Text", PinType.DataIn, PinGroup.None);
			AddPin("Panel3Text", PinType.DataIn, PinGroup.None);
			AddPin("Panel4Text", PinType.DataIn, PinGroup.None);
		}
		#endregion Constructor

		protected override void RunBlock()
		{
			// Copies the buffered text into the visible panels. m_nNumberOfPanels must not exceed
			// Panels.Count, or indexing throws.
			for (int i = 0; i < m_nNumberOfPanels; i++)
			{
				Panels[i].Text = m_strPanelText[i];
			}
		}

		protected override void GenerateDataEvents()
		{
		}
		
	    // public (browsable) propeties 
		#region Properties
		[Category("Inputs"), Description("Text for StatusBar Panel 1")]
		[Browsable(false)]
		public string Panel1Text
		{
			get
			{
				return m_strPanelText[0];
			}
			set
			{
				m_strPanelText[0] = value;
				// At design time the text is shown directly. At run time it goes through the pin,
				// so the panel updates only when the block runs.
				if (DesignMode)
					SetPanelText(0, value);
				else
				    PropertySet("Panel1Text");
			}
		}
		[Category("Inputs")]
		[Browsable(false)]

		[Description("Text for StatusBar Panel 2")]
		public string Panel2Text
		{
			get
			{
				return m_strPanelText[1];
			}
			set
			{
				m_strPanelText[1] = value;
				if (DesignMode)
					SetPanelText(1, value);
				else
				    PropertySet("Panel2Text");
			}
		}
		[Category("Inputs")]
		[Browsable(false)]
		[Description("Text for StatusBar Panel 3")]
		public string Panel3Text
		{
			get
			{
				return m_strPanelText[2];
			}
			set
			{
				m_strPanelText[2] = value;
				if (DesignMode)
					SetPanelText(2, value);
				else
				    PropertySet("Panel3Text");
			}
		}
		[Category("Inputs")]
		[Browsable(false)]
		[Description("Text for StatusBar Panel 4")]
		public string Panel4Text
		{
			get
			{
				return m_strPanelText[3];
			}
			set
			{
				m_strPanelText[3] = value;
				if (DesignMode)
					SetPanelText(3, value);
				else
				    PropertySet("Panel4Text");
			}
		}

		[Category("Inputs"), Description("Initial Text for StatusBar Panel 1")]
		public string InitialPanel1Text
		{
			get
			{
				return m_strPanelText[0];
			}
			// Sets the stored text and the visible panel together without firing the pin. The same
			// slot backs PanelNText, so either property overwrites the other.
			set
			{
				m_strPanelText[0] = value;
				SetPanelText(0, value);
			}
		}
		[Category("Inputs"), Description("Initial Text for StatusBar Panel 2")]
		public string InitialPanel2Text
		{
			get
			{
				return m_strPanelText[1];
			}
			set
			{
				m_strPanelText[1] = value;
				SetPanelText(1, value);
			}
		}
		[Category("Inputs"), Description("Initial Text for StatusBar Panel 3")]
		public string InitialPanel3Text
		{
			get
			{
				return m_strPanelText[2];
			}
			set
			{
				m_strPanelText[2] = value;
				SetPanelText(2, value);
			}
		}
		[Category("Inputs"), Description("Initial Text for StatusBar Panel 4")]
		public string InitialPanel4Text
		{
			get
			{
				return m_strPanelText[3];
			}
			set
			{
				m_strPanelText[3] = value;
				SetPanelText(3, value);
			}
		}



		[Category("Inputs"), Description("Tool Tip for StatusBar Panel 1")]
		public string Panel1ToolTipText
		{
			get
			{
				return m_strPanelToolTipText[0];
			}
			set
			{
				m_strPanelToolTipText[0] = value;
				SetPanelToolTip(0, value);
			}
		}
		[Category("Inputs"), Description("Tool Tip for StatusBar Panel 2")]
		public string Panel2ToolTipText
		{
			get
			{
				return m_strPanelToolTipText[1];
			}
			set
			{
				m_strPanelToolTipText[1] = value;
				SetPanelToolTip(1, value);
			}
		}
		[Category("Inputs"), Description("Tool Tip for StatusBar Panel 3")]
		public string Panel3ToolTipText
		{
			get
			{
				return m_strPanelToolTipText[2];
			}
			set
			{
				m_strPanelToolTipText[2] = value;
				SetPanelToolTip(2, value);
			}
		}
		[Category("Inputs"), Description("Tool Tip for StatusBar Panel 4")]
		public string Panel4ToolTipText
		{
			get
			{
				return m_strPanelToolTipText[3];
			}
			set
			{
				m_strPanelToolTipText[3] = value;
				SetPanelToolTip(3, value);
			}
		}



		[Category("Inputs")]
		[Description("Number of panels in Status Bar. Must be an integer from 0 to 4.")]
		public int NumberOfPanels
		{
			get
			{
				return m_nNumberOfPanels;
			}
			set
			{
				// Clamped to 0..4. For example, -2 gives 0 and 9 gives 4.
				int newpanelcount = Math.Max(0, value);
				newpanelcount = Math.Min(4, newpanelcount);

				SetupPanels(newpanelcount);
				m_nNumberOfPanels = newpanelcount;
    		}
		}

		[Browsable(false)]
		public System.Windows.Forms.StatusBar.StatusBarPanelCollection Panels
		{
			get
			{
				return base.Panels;
			}
		}

		#endregion Properties

		// Win32 specific helper functions
		#region Win32SpecificMethods
		private void SetPanelText(int panel, string text)
		{
			// The count is resynced from the live panels before every index check. A slot beyond
			// the current panel count keeps its text in the array only, and shows it once
			// SetupPanels adds that panel.
			m_nNumberOfPanels = this.Panels.Count;
			if (panel < m_nNumberOfPanels)
			{
				this.Panels[panel].Text = text;
			}
		}
		private void SetPanelToolTip(int panel, string text)
		{
			m_nNumberOfPanels = this.Panels.Count;
			if (panel < m_nNumberOfPanels)
			{
				this.Panels[panel].ToolTipText = text;
			}
		}


		private void SetupPanels(int count)
		{
			m_nNumberOfPanels = this.Panels.Count;
			if (count > m_nNumberOfPanels)
			{	// Add more panels
				for (int i = m_nNumberOfPanels; i < count; i++)
				{
					StatusBarPanel pnl = new StatusBarPanel();
					pnl.BorderStyle = StatusBarPanelBorderStyle.Sunken;
					pnl.Text = m_strPanelText[i];
					pnl.ToolTipText = m_strPanelToolTipText[i];
					// Added panels size to their contents, and the first panel is then set to
					// spring so it takes the leftover width.
					pnl.AutoSize = StatusBarPanelAutoSize.Contents;
					this.Panels.Add(pnl);
				}
				this.ShowPanels = true;
				this.Panels[0].AutoSize = StatusBarPanelAutoSize.Spring;
			}
			else if (count < m_nNumberOfPanels)
			{	// Remove Panels
				// Panels are removed from the end, so the first panels keep their text.
				for (int i = m_nNumberOfPanels; i > count; i--)
				{
					this.Panels.RemoveAt(i - 1);
				}

				// With zero panels, panel mode is turned off so the bar shows its plain Text.
				if (count == 0)
				{
					this.ShowPanels = false;
				}
			}			
			
		}


		#endregion Win32SpecificMethods
	}
}
