using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
namespace TalroRix.UI
{
	[DefaultEvent("PostRunBlock")]
	public abstract class RadioButtonX : System.Windows.Forms.RadioButton, ITalroRix 
	{
		//====================================================================
		// Fields
		//====================================================================
		private bool m_bAllowThrowExceptions = false;
		protected string m_strHelpFile = null;
		protected string m_strHelpUrl = null;
		// prohibit re-entrancy when raising validate events.
		private bool m_bBusyValidating = false;
		protected string m_status = "No Errors.";
		// use a hashtable for efficient random access
		// the key is the pin name. The value is the pin object which
		// contains valid state and action required data.
		private Hashtable m_pinList;
		private bool m_bControlInReceived = false;
		private bool m_bDataReceived = false;
		private System.Object m_controlIn;
		private bool m_bCancelBlock = false;
		private Int64 m_recursionCount = 0;

		private System.ComponentModel.License m_license=null ;

		// members for ITalroRixcontrol
		private string m_strNamespace = null;
		private string m_strFormName = "";
		private string m_strControlName = "";
		private bool m_diagramInitiated=false;
		private bool m_bIsWired = false;
		private bool m_bControlInConnected = false;
		private object m_tagData=null;

		private TalroRixPin m_ciPin;
		private TalroRixPin m_coPin;

		protected ExceptionNotification m_exceptionNotification;
	
		/// <summary>
		/// ControlIn starts as a non-null value, and every pin is created valid, so an unwired
		/// block sees all inputs valid from the start.
		/// </summary>
		protected RadioButtonX()
		{
			m_controlIn		= true;
			m_strFormName	= "";
			m_strControlName	= "";
			m_strHelpFile	= null;
			m_strHelpUrl	= null;
			m_bIsWired		= false;
			m_bControlInConnected = false;
			m_bCancelBlock	= false;
			m_bBusyValidating = false;
			m_bControlInReceived = false;
			m_bDataReceived	= false;
			m_status		= "No Errors.";
			m_bAllowThrowExceptions = false;
			m_exceptionNotification = new ExceptionNotification();
			
			// The control is registered with Wire before its pin table exists.
			Wire.AddTalroRixControl(this);
			m_pinList		= new Hashtable();
			m_ciPin			= AddPin(PinNames.ControlIn,PinType.ControlIn,PinGroup.None);
			m_coPin			= AddPin(PinNames.ControlOut,PinType.ControlOut,PinGroup.ControlOut);
			
		}

		//=========================================================
		// Declare the Events and Raise and Set methods
		//=========================================================
		#region Events

		public event EventHandler PreRunBlock;
		protected void RaisePreRunBlock()
		{
			if (PreRunBlock != null)
			{
				EventArgs e = new EventArgs();
				PreRunBlock(this,e);
			}
		}

		public event EventHandler PostRunBlock;
		protected void RaisePostRunBlock()
		{
			if (PostRunBlock != null)
			{
				EventArgs e = new EventArgs();
				PostRunBlock(this,e);
			}
		}

		public event EventHandler ControlOut;
		protected void RaiseControlOut()
		{
			RaiseEvent(ControlOut,PinGroup.ControlOut);
		}

		public event EventHandler StatusReady;
		protected void RaiseStatusReady()
		{
			RaiseEvent(StatusReady,PinGroup.Status);
		}

		public event ValidateGroupEventHandler ValidateGroup;
		protected void RaiseValidateGroup(int nGroupNumber, bool bValid)
		{
			if (ValidateGroup != null)
			{
				// create a new argument object.
				ValidateGroupEventArgs validGroupArgs = new ValidateGroupEventArgs(nGroupNumber,bValid);
				// raise the validate event to all pins of the specified group
				if (validGroupArgs != null)
				{
					// While a group validate is being raised, setPropertyValid returns early, so
					// validate callbacks from wired pins cannot recurse back into this block.
					m_bBusyValidating = true;
					try
					{
						ValidateGroup(this,validGroupArgs);
					}
					finally
					{
						m_bBusyValidating = false;
					}
				}
				
			}

		}

		public event ErrorOccurredEventHandler ErrorOccurred;
		protected void RaiseErrorOccurred(Exception e)
		{
			if (ErrorOccurred != null)
			{
				ErrorOccurredEventArgs	eArgs = new ErrorOccurredEventArgs(e);
				
				if (eArgs != null)
				{
					ErrorOccurred(this,eArgs);
				}
			}

		}
		#endregion

		protected void CheckLicense()
		{
		}

		//====================================================================
		// Properties
		//====================================================================
		[Browsable(false)]
		public System.Object ControlIn {
			get { return m_controlIn; }
			set { m_controlIn = value; PropertySet(PinNames.ControlIn); }
		}
	
		[Browsable(false)]
		public bool CancelBlock {
			get { return m_bCancelBlock; }
			set { m_bCancelBlock = value; }
		}


		[Browsable(false)]
		public string Status {
			get { return m_status; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public string Namespace{
			get { return m_strNamespace; } 
			set { m_strNamespace = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public string FormName {
			get { return m_strFormName; }
			set { m_strFormName = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public string ControlName {
			get { return m_strControlName; }
			set { m_strControlName = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public System.Object TalroRix_Tag {
			get { return m_tagData; }
			set { m_tagData = value; }
		}

		[Browsable(true)]
		public bool AllowThrowExceptions
		{
			get { return m_bAllowThrowExceptions; }
			set { m_bAllowThrowExceptions = value; }
		}
		//====================================================================
		// Methods
		//====================================================================
		
		// Derived class may override this if required.
		protected virtual void RunBlock()
		{}

		// Derived class may override this if required.
		protected virtual void GenerateDataEvents()
		{}

		// This method must be overridden by the derived class
		// to call any actions. It is crucial for the property
		// browser option to work.
		protected virtual void InvokePendingActions()
		{}

		protected virtual void QuickHelp()
		{
			ShowHelp();
		}

		// Derived class may override this method
		// to show its property pages.
		protected virtual bool ShowPropertyPages()
		{
			return false;
		}

		protected virtual void ShowHelp()
		{
			// locate the installed help file if none was given
			try
			{
				// Help is shown only when a topic is set. A missing registry key causes a null
				// dereference that the outer catch absorbs, so help failures are silent.
				if (m_strHelpUrl != null)
				{
					if (m_strHelpFile == null)
					{
						Microsoft.Win32.RegistryKey	hklm = Microsoft.Win32.Registry.LocalMachine;
						Microsoft.Win32.RegistryKey softwPath;

						try
						{
							// first try .Net location
							using (softwPath = hklm.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix for Visual Studio.Net"))
							{
								m_strHelpFile  = softwPath.GetValue("Path").ToString() +"TalroRix.chm";
							}
						}
						catch
						{
							Microsoft.Win32.RegistryKey compsKey;
							// if .Net location fails, try Advanced componenets
							using (compsKey = hklm.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix Component Suite"))
							{
								m_strHelpFile  = compsKey.GetValue("Path").ToString() + "Components.chm";
							}
						}
					}

					// Help.ShowHelp needs a parent control, and this form is never shown.
					Form dummy = new Form();
					Help.ShowHelp(dummy,m_strHelpFile,m_strHelpUrl);

				}
			}
			catch (Exception)
			{
			}
		}

		public void Operate()
		{
			Diagram.ShowTrialVersionInfoOnce();
			Trigger();
		}

		// This sets output pins to invalid. This is
		// used to reset all output pins to invalid
		// before any actions are executed.
		protected void InvalidateAllOutputPins()
		{
			RaiseValidateGroup(PinGroup.All,false);
			// The raise validate call above will set all sub-pins to invalid
			// But some output pins may not be grouped, so explicitly make all
			// output pins invalid in this blocks pin table

			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.ControlOut || pin.Type == PinType.DataOut)
					pin.Valid = false;
			}

		}

		// This sets output pins to valid
		// This is used to reset all output pins to valid
		// after all actions are executed.
		// If a block returns with outputs in an invalid state,
		// this method can be called to force the outputs to valid
		// before exiting the RunBlock() function.
		protected void ValidateAllOutputPins()
		{
			RaiseValidateGroup(PinGroup.All,true);
			// The raise validate call above will set all sub-pins to valid
			// But some output pins may not be grouped, so explicitly make all
			// output pins valid in this blocks pin table
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.ControlOut || pin.Type == PinType.DataOut)
					pin.Valid = true;
			}
		}

		// Adds a pin to the pin table. Returns null if a pin
		// with the same name already exists.
		protected TalroRixPin AddPin(string name, PinType type, int groupNumber)
		{
			TalroRixPin newPin = new TalroRixPin(name, type, true, groupNumber);
			try
			{
				m_pinList.Add(name, newPin);
				return newPin;
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
        
		private void DataReceivedOnDI(TalroRixPin diPin)
		{
			// mark this pin as valid and flag possible
			// trigger condition
			if (diPin != null)
			{
				diPin.Valid = true;
				// m_bDataReceived is reset at the end of trigger
				m_bDataReceived = true;
				Pretrigger();
			}

		}
		private void InvalidateDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{
				diPin.Valid = false;
				// if this function is called from within Trigger,
				// dont propogate invalidate signal to other pins
				// since they may have been set to valid by the trigger function
				if (m_recursionCount <= 1 && !m_bControlInConnected)
				{
					InvalidateAllOutputPins();
				}
			}
		}
		private void ValidateDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{
				diPin.Valid = true;
				Pretrigger();
			}
		}

		private void DataReceivedOnSI(TalroRixPin siPin)
		{
			// the pin property was set.
			if (siPin != null)
			{
				siPin.Valid = true;
				Pretrigger();
			}
			
		}
		private void InvalidateSI(TalroRixPin siPin)
		{	
			if (siPin != null)
			{
				siPin.Valid = false;
			}
		}
		private void ValidateSI(TalroRixPin siPin)
		{
			if (siPin != null)
			{
				siPin.Valid = true;
				Pretrigger();
			}
			
		}

		private void DataReceivedOnCI(TalroRixPin ciPin)
		{
			// mark this pin as valid and flag possible
			// trigger condition
			if (ciPin != null)
			{
				ciPin.Valid = true;
				// m_bDataReceived is reset at the end of trigger
				m_bDataReceived = true;
				m_bControlInReceived = true;
				Pretrigger();
			}
			
		}
		private void InvalidateCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{
				ciPin.Valid = false;
				// if this function is called from within Trigger,
				// dont propogate invalidate signal to other pins
				// since they may have been set to valid by the trigger function

				if (m_recursionCount <= 1)
				{
					InvalidateAllOutputPins();
				}
			}
		}
		private void ValidateCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{
				ciPin.Valid = true;
				
				Pretrigger();
			}
		}

		private void DataReceivedOnAI(TalroRixPin aiPin)
		{
			// mark the action pending flag and try to
			// invoke the first action

			if (aiPin != null)
			{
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
		}

		private void InvalidateRI(TalroRixPin riPin)
		{
		}

		private void ValidateRI(TalroRixPin riPin)
		{
		}

		private bool AllInputPinsAreValid()
		{
			bool bValid = true;

			// go throgh all input pins and see if they are valid
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.IsInputPin() && !pin.Valid)
				{
					bValid = false;
					break;
				}
			}
			return bValid;
		}

		/// <summary>
		/// The pin named propName is the one that receives the value. Unknown names are ignored.
		/// Nothing is done at all once the diagram is terminating.
		/// </summary>
		protected void PropertySet(string propName)
		{
			if (Diagram.ShouldTerminate())
				return;
			// this hits the pin object and sets the pin state to valid
			if (m_bIsWired)
			{
				TalroRixPin pin = GetPin(propName);
				if (pin == null)
					return;
				switch (pin.Type)
				{
					case PinType.DataIn:
						DataReceivedOnDI(pin);
						break;
					case PinType.SettingsIn:
						DataReceivedOnSI(pin);
						break;
					case PinType.ActionIn:
						DataReceivedOnAI(pin);
						break;
					case PinType.ControlIn:
						DataReceivedOnCI(pin);
						break;
					case PinType.ResponseIn:
						DataReceivedOnRI(pin);
						break;
					case PinType.ControlOut:
					case PinType.DataOut:
					default:
						break;
				}
			}
			else
			{
				// not inside a block
				// call the property change handler directly
				// for groups of pins like ActionList, MenuWrite
				// the property change handler will call
				// all pins of that group

				
				TalroRixPin pin = GetPin(propName);
				// Lets execute the action as soon as its set
				if (pin != null && pin.Type == PinType.ActionIn)
				{
					// With no diagram to wait on, an action runs at once. Its pending flag is
					// raised only for the duration of this call.
					pin.ActionPending = true;
					InvokeActionList();
					pin.ActionPending = false;
				}
			}
			
		}

		private void setPropertyValid(string propName, bool valid)
		{
			// This is the re-entrancy guard paired with RaiseValidateGroup. Any validity change
			// that arrives during a group validate is dropped rather than queued.
			if (m_bBusyValidating)
			{
				return;
			}

			TalroRixPin pin = GetPin(propName);

			if (pin != null)
			{
				switch (pin.Type)
				{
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

					case PinType.ControlIn:
						if (valid)
							ValidateCI(pin);
						else
							InvalidateCI(pin);
						break;

					case PinType.ResponseIn:
						if (valid)
							ValidateRI(pin);
						else
							InvalidateRI(pin);
						break;

					// get/set valid for output pins not implemented yet
					case PinType.ControlOut:
					case PinType.DataOut:
					default:
						break;
				}
			}

		}

		private void Pretrigger()
		{
			// see if all inputs are valid
			if (AllInputPinsAreValid())
			{
				// if controlin not connected or 
				// if its connected and the block
				// was triggered thru this pin.
				// this check is required or else if controlin
				// is not connected, any data received on ANY other
				// pin will trigger the block

				if (m_bDataReceived && (m_bControlInConnected == false || m_bControlInReceived))
				{
					Trigger();
				}
				else
				{
					ValidateAllOutputPins();
				}
				// invoke pending actions if any
				InvokeActionList();
			}
		}

		/// <summary>
		/// This clears every ActionIn flag after the derived handler runs, so an action that is not
		/// handled is dropped, not retried on the next trigger.
		/// </summary>
		protected void InvokeActionList()
		{
			InvokePendingActions();

			// make any remaining pending action flag to false
			// this is not really required since the invokependingactions
			// would have made all pending actions false by invoking them
			// and setting the pending flag to false. But not all action
			// handlers are invoked when an action is requested

			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.ActionIn)
				{
					pin.ActionPending = false;
				}
			}
		}
		private void Trigger()
		{
			// The recursion count keeps the block from running again
			// while it is already running.

			m_recursionCount++;
			try
			{
				// call the block's run function after validating
				if (m_recursionCount == 1)
				{
					m_bCancelBlock = false;
					RaisePreRunBlock();
					if (!m_bCancelBlock)
					{
						RunBlock();
						RaisePostRunBlock();
						// skip updating outputs if the block is cancelled.
						if (!m_bCancelBlock)
						{
							// its is imp that this function be calle dINSIDE the if (m_recursionCount== 1)
							// check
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
					// These flags are cleared only after a full outermost run, so data that
					// arrives during the run still counts toward the next trigger only if it
					// arrives after this point.
					m_bDataReceived = false;
					m_bControlInReceived = false;
				}
			}
			catch (Exception e)
			{
				ReportError(e);
			}
			finally
			{
				m_recursionCount--;
			}

		}
		
		/// <summary>
		/// The order matters. Data events validate their groups first, then status, then any
		/// DataOut pins still invalid, and ControlOut fires last, so downstream blocks see complete
		/// data before the control signal.
		/// </summary>
		protected virtual void UpdateBlockOutputs()
		{
			GenerateDataEvents();
			RaiseStatusReady();
			ValidateRemainingOutputs();
			RaiseControlOut();
		}

		private bool getPropertyValid(string propName)
		{
			TalroRixPin pin = (TalroRixPin)m_pinList[propName];
			
			return (pin != null && pin.Valid);
		}

		//------------------------------------------------
		// YieldBlock
		// This method "pauses" the current event thread to allow
		// other events to run .

		protected void YieldBlock()
		{
			// this will process outstanding windows messages
			Application.DoEvents();
			if (Diagram.ShouldTerminate())
			{
				m_bCancelBlock = true;
			}
		}

		/// <summary>
		/// This marks every pin of the group valid before raising the event, so handlers that read
		/// pin state already see the group as valid.
		/// </summary>
		protected void RaiseEvent(EventHandler outputEvent,int groupNumber)
		{
			// Group validate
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
				outputEvent(this,e);
			}

		}

		// This function validates all output pins that were not made valid
		// by any of the triggered RaiseEvent() calls. Typically this would be
		// pins without groups like StatusOut and ErrorOut and sub DataOut pins
		// that require the main DataOut to actually be triggered.

		protected void ValidateRemainingOutputs()
		{
			// we collect a list of groups which have been validated here and then call
			// validegroup once per group

			// Keeping it flexible, this means that several independent group of
			// outputs can be produced by a block. In most cases there is probably
			// only one group.

			ArrayList groupsValidated = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.DataOut && !pin.Valid)
				{
					pin.Valid = true;

					// add this group to the list to validegroup, if its not already added
					if (groupsValidated.Contains(pin.GroupNumber) == false)
						groupsValidated.Add(pin.GroupNumber);
				}
			}
			// make the pins valid
			if (groupsValidated.Count > 0)
			{
				foreach (int group in groupsValidated)
				{
					RaiseValidateGroup(group, true);
				}
			}
		}

		private TalroRixPin GetPin(string name)
		{
			// use hashing to find the pin
			return (TalroRixPin)m_pinList[name];
		}

		/// <summary>
		/// This throws a NullReferenceException for a name that is not in the pin table.
		/// </summary>
		protected bool ActionPending(string name)
		{
			// get the pin
			TalroRixPin foundPin = (TalroRixPin)m_pinList[name];

			return foundPin.ActionPending;
		}

		/// <summary>
		/// The error event and the error manager are always notified first. The exception is
		/// rethrown only when AllowThrowExceptions is true; otherwise, Trigger swallows it after
		/// reporting.
		/// </summary>
		protected void ReportError(Exception e)
		{
			// raise the error event clients
			RaiseErrorOccurred (e);
			// add this error to the error manager
			ErrorManager.ThrowError(this,e);
			// rethrow the exception if allowed
			if (m_bAllowThrowExceptions)
			{
				throw e;
			}
		}

		string ITalroRix.Namespace
		{
			get {return m_strNamespace;}
			set {m_strNamespace = value;}
		}
		string ITalroRix.FormName 
		{
			get {return m_strFormName;}
			set {m_strFormName = value;}
		}
		string ITalroRix.ControlName
		{
			get {return m_strControlName;}
			set {m_strControlName = value;}
		}
		object ITalroRix.Tag
		{
			get {return m_tagData;}
			set {m_tagData = value;}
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
			TalroRixPin	ioPin = GetPin(propName);
			if (ioPin != null)
			{
				return ioPin.Type;
			}
			else
			{
				return PinType.None;
			}
		}
		//====================================================================
		// Utility Functions
		//====================================================================

		//====================================
		// Assertions
		//====================================

		[Conditional("DEBUG")]
		protected void TestOutputPinStates()
		{
			bool	problemFound = false;
			// create A collection to hold the names of any invalid pins
			ArrayList	invalidPinNames = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				// add the  bad pin to the collection of invalid pins
				if (pin.Type == PinType.DataOut && !pin.Valid)
				{
					problemFound = true;
					invalidPinNames.Add(pin.Name);
				}
			}
			if (problemFound)
			{
				foreach (string pinName in invalidPinNames)
				{
					Debug.WriteLine(pinName);
				}
			}
		}

		/// <summary>
		/// Sanity check that the pin name is a property, event or method of this control.
		/// </summary>
		[Conditional("DEBUG")]
		protected void VerifyKeyName(string pinName, ref bool bVerify)
		{
			Type thisType = this.GetType();
			string errorMessage = String.Empty;
			PropertyInfo publicProperty = thisType.GetProperty(pinName,BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo nonPublicProperty = thisType.GetProperty(pinName,BindingFlags.NonPublic | BindingFlags.Instance);
			if (publicProperty != null || nonPublicProperty != null)
			{
				bVerify = true;
				return;
			}
			EventInfo publicEvent = thisType.GetEvent(pinName,BindingFlags.Public | BindingFlags.Instance);
			EventInfo nonPublicEvent = thisType.GetEvent(pinName,BindingFlags.NonPublic | BindingFlags.Instance);
			if (publicEvent != null || nonPublicEvent != null)
			{
				bVerify = true;
				return;
			}
			MethodInfo publicMethod = thisType.GetMethod(pinName,BindingFlags.Public | BindingFlags.Instance);
			MethodInfo nonPublicMethod = thisType.GetMethod(pinName,BindingFlags.NonPublic | BindingFlags.Instance);
			if (publicMethod != null || nonPublicMethod != null)
			{
				bVerify = true;
				return;
			}
			bVerify = false;
			errorMessage = String.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, this.ToString());
		}

		/// <summary>
		/// Verify if the PinName is not already in the PinList
		/// </summary>
		[Conditional("DEBUG")]
		protected void CheckPinRedundancy(string pinName, ref bool bVerify)
		{
			string errorMessage = String.Empty;
			// Find what pin the Property represents
			TalroRixPin aNewPin = (TalroRixPin)m_pinList[pinName];
			// if found then duplicate assertation;
			// otherwise, its ok
			if (aNewPin != null)
			{
				bVerify = false;
				errorMessage = String.Format("*** {0} is already contained in the {1} pin list. ***", pinName, this.ToString());
			}
		}


		[Conditional("DEBUG")]
		protected void AssertPin(System.Object ob)
		{
			if (ob == null)
				Debugger.Break();
		}

	}

	//--------------------------------------------------------

	[LicenseProviderAttribute(typeof(TalroRixLicenseProvider))]
	[ToolboxBitmap(typeof(RadioButton))]
	public class RadioButton : RadioButtonX
	{
		private System.EventHandler m_dataReady = null;

		//	 private members for the control
		private bool m_InputValue = false;
		private bool m_InChangeEvent = false;

	public RadioButton()
	{
		CheckLicense();
		m_strHelpUrl			= @"Controls\GUI\Option_button_control.htm";
	
		// Add PIN Information here
		AddPin("InputValue",PinType.DataIn,PinGroup.None);
		// Group 1 ties the Checked output to DataReady. GenerateDataEvents raises group 1, which
		// validates this pin.
		AddPin("Checked",PinType.DataOut,1);
	}

	/// <summary>
	/// The flag spans the base call and the InputValue write, marking that this change came from
	/// the user rather than the pin. Setting InputValue sends the new state through PropertySet,
	/// which may trigger the block.
	/// </summary>
	protected override void OnCheckedChanged(EventArgs e)
	{
		// Push the new checked state to the InputValue pin.
		m_InChangeEvent = true;
		base.OnCheckedChanged(e);
		Capture = false;
		InputValue = Checked;
		m_InChangeEvent = false;
	}


	protected override void RunBlock()
	{
	}
	
	protected override void GenerateDataEvents()
	{
		RaiseEvent(m_dataReady,1);
	}

	// This subroutine should be written for each pin if possible
	[Browsable(true)]
	[Description("Input value")]
	[Category("Inputs")]
	public bool InputValue {
		get { return m_InputValue; }
		set 
		{
			// set the property to the new value
			m_InputValue = value;
			// set key properties not to allow outside updated
			if (this.Checked != value)
			{
				// OnCheckedChanged writes the new state back through this setter, and that
				// write sends it on, so the block runs once.
				this.Checked = value;
			}
			else
			{
				PropertySet("InputValue");
			}
		}
	}

	// Declare events for output pins

	public event EventHandler DataReady
	{
		// Synchronized locks on the instance while handlers are added or removed. The raise paths
		// read the delegate without that lock.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
		add
		{
			m_dataReady += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
		remove
		{
			m_dataReady -= value;
		}
	}

	public void RaiseDataReady()
	{
		RaiseEvent(m_dataReady, 1);
	}
	}
}
