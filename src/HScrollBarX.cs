using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TalroRix.UI
{
	/// <summary>
	/// A HScrollBar with TalroRix capabilities. 
	/// </summary>
	/// <remarks>
	/// This class is the base of the TalroRix HScrollBar control.
	/// </remarks>
	/// 
	[DefaultEvent("PostRunBlock")]
	abstract public class HScrollBarX : System.Windows.Forms.HScrollBar, ITalroRix
	{		
		private System.ComponentModel.License m_license = null;
		private bool m_bAllowThrowExceptions = false;
		
		// TalroRix implementation
		protected string m_strHelpFile = null;
		protected string m_strHelpUrl = null;		
		private bool	m_bBusyValidating = false;

		protected string				m_status = "No Errors.";		
		private Hashtable				m_pinList = null;
		private bool					m_bControlInReceived = false;		
		private bool					m_bDataReceived = false;
		private object					m_controlIn = true;
		private bool					m_bCancelBlock = false;
		private long					m_recursionCount = 0;
		private string					m_strNamespace = null;
		private string					m_strFormName = "";
		private string					m_strControlName = "";
		private bool					m_diagramInitiated = false;
		private bool					m_bIsWired = false;
		private bool					m_bControlInConnected = false;
		private object					m_tagData = null;

		private TalroRixPin				m_ciPin = null;
		private TalroRixPin				m_coPin = null;
		protected ExceptionNotification	m_exceptionNotification = null;

		/// <summary>
		/// Constructor
		/// </summary>
		protected HScrollBarX()
		{
			// Created before any pin or wiring call so that error reporting from later steps has
			// an instance to use.
			m_exceptionNotification = new ExceptionNotification();	// statics are initialized at debugging-start or application-start

			// does nothing in the Run-time environment
			Wire.AddTalroRixControl(this);

			// add the pins to the list
			m_pinList = new Hashtable();
			// Pin names are the Hashtable keys, so a later AddPin with the same name returns null
			// and keeps this pin.
			m_ciPin = AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
			m_coPin = AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
		}

		/// <summary>
		/// Checks the license of the control.
		/// </summary>
		protected void CheckLicense()
		{			
		}

		// -----------------------------
		// Property Interface
		// -----------------------------
		
		/// <summary>
		/// Property that reports the input state. 
		/// </summary>
		/// <remarks>
		/// If ControlIn-Out is wired, whenever ControlIn
		/// changes from false to true, your RunBlock code executes. You initiate the execution of the code by setting
		/// this property to true. To call your code once without wiring, call the
		/// <see cref="Operate"/> method.
		/// When wired, this property's default value is True. 
		/// </remarks>
		[BrowsableAttribute(false)]
		public object ControlIn
		{
			set
			{
				// The value is stored before PropertySet so any block run it starts reads the new
				// value.
				m_controlIn = value;
				PropertySet(PinNames.ControlIn);
			}

			get
			{
				return m_controlIn;
			}
		}

		/// <summary>
		/// Allows the control's execution to be aborted from within the OnPreRunBlock and OnPostRunBlock handlers.
		/// The default value is FALSE. Setting CancelBlock to TRUE forces a return to the calling code,
		/// and no further code in the control is executed. Your code must reset CancelBlock because it does not
		/// automatically reset to FALSE following an attempted execution. It is reset to FALSE prior to the OnPreRunBlock
		/// event. CancelBlock does not abort code execution in the OnControlOut and OnStatusReady event 
		/// handlers because these handlers are only called when code execution is complete.
		/// </summary>
		[BrowsableAttribute(false)]		
		public bool CancelBlock
		{
			set
			{
				m_bCancelBlock = value;
			}
			get
			{
				return m_bCancelBlock;
			}
		}

		/// <summary>
		/// Reports the execution status of the control.
		/// </summary>
		/// <remarks>Read-only. Can't be connected to anything.</remarks>
		[BrowsableAttribute(false)]
		public string Status
		{
			get 
			{
				return m_status;
			}
		}

		/// <summary>
		/// Specifies the namespace of the component that the TalroRix user control resides in.
		/// </summary>
		/// <remarks>This information is software-generated. It is not intended to be edited by hand.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never), BrowsableAttribute(false)]
		public string Namespace
		{
			set {m_strNamespace = value;}
			get {return m_strNamespace;}
		}
		
		/// <summary>
		/// Specifies the Form name that the TalroRix user control resides in.
		/// </summary>
		/// <remarks>This information is software-generated. It is not intended to be edited by hand.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never), BrowsableAttribute(false)]
		public string FormName
		{
			set {m_strFormName = value;}
			get {return m_strFormName;}
		}

		/// <summary>
		/// Specifies the Control name that the TalroRix user control resides in.
		/// </summary>
		/// <remarks>This information is software-generated. It is not intended to be edited by hand.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never), BrowsableAttribute(false)]
		public string ControlName
		{
			set {m_strControlName = value;}
			get {return m_strControlName;}
		}

		/// <summary>
		/// Provides diagram-level data container management
		/// </summary>
		/// <remarks>
		/// This property is available if the control supports the ITalroRix interface. If the control 
		/// implements ITalroRix. the diagram will call SetTag at the initiation of diagram execution 
		/// and GetTag at the termination of diagram execution.
		/// Works in conjunction with the GetTag and SetTag method.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never), BrowsableAttribute(false)]
		public object TalroRix_Tag
		{
			set 
			{
				m_tagData = value;		
			}
			get 
			{
				return m_tagData;		
			}
		}			
		/// <summary>
		/// Turn Exception Throwing On/Off
		/// </summary>
		/// <remarks>
		/// Specifies whether a catch block receives an exception or not.		
		/// Use the AllowThrowExceptions property to turn exception throwing on and off. 
		/// The on-demand, low-overhead alternative to throwing exceptions is to receive Error events.
		/// </remarks>
		[BrowsableAttribute(true)]
		public bool AllowThrowExceptions
		{
			set
			{
				m_bAllowThrowExceptions = value;
			}

			get
			{
				return m_bAllowThrowExceptions;
			}
		}

		// ----------------------------
		// Code Interface
		// ----------------------------

		/// <summary>
		/// Block's execution code resides here.
		/// </summary>
		virtual protected void RunBlock()
		{
		}

		/// <summary>
		/// Block's event generation code resides here.
		/// </summary>
		virtual protected void GenerateDataEvents()
		{			
		}
		
		/// <summary>
		/// Invokes all pending routines.
		/// </summary>
		virtual protected void InvokePendingActions()
		{
		}

		/// <summary>
		/// Invoked in response to the invoking of the Quick Help context menu item.
		/// </summary>
		virtual protected void QuickHelp()
		{
			ShowHelp();
		}

		/// <summary>
		/// Invoked in response to the invoking of the Properties context menu item.
		/// </summary>
		/// <returns>
		/// True if the properties are successfully viewed, in which case the component is resynchronized; otherwise, false.
		/// </returns>
		virtual protected bool ShowPropertyPages()
		{
		    return false; 
		}

		/// <summary>
		/// Invokes help in response to F1.
		/// </summary>
		virtual protected void ShowHelp()
		{
			try
			{
				// checking the URL will prevent access to the protected m_strHelpFile when the UI control is derived 
				if (m_strHelpUrl != null)
				{
					// The help file path is resolved once and cached, and only when a help URL has
					// been set.
					if (m_strHelpFile == null)
					{	
						RegistryKey key = Registry.LocalMachine;

						try 
						{
							// If the first key or its Path value is missing, the null dereference
							// throws and the second key is tried; if that one fails as well, the
							// outer catch swallows the error and no help is shown.
							using (RegistryKey subkey = key.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix for Visual Studio.Net"))
							{
								// Path is concatenated directly, so the registry value must already
								// end with a separator.
								m_strHelpFile = subkey.GetValue("Path").ToString() + "TalroRix.chm";
							}
						}
						catch 
						{
							using (RegistryKey subkey = key.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix Component Suite"))
							{
								m_strHelpFile = subkey.GetValue("Path").ToString() + "Components.chm";
							}
						}
					}

					Form form = new Form();
					Help.ShowHelp(form, m_strHelpFile, m_strHelpUrl);
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Calling this method starts control execution. 
		/// </summary>
		/// <remarks>
		/// If ControlIn-Out is wired, whenever ControlIn changes from False to True, RunBlock is invoked.
		/// Therefore, you should only wire the ControlIn-Out pins of an
		/// encapsulated control if ControlIn gets generated every time that you want the control to execute. You initiate
		/// the execution of the code by setting ControlIn to True. You can also call the Operate method to execute
		/// code conditionally without the need for wiring. When the ControlIn pin is not wired, calling Operate is
		/// the only mechanism available for initiating code execution.
		/// </remarks>
		public void Operate()
		{
			// Operate ignores wiring and input validity and runs the block directly through
			// Trigger.
			Diagram.ShowTrialVersionInfoOnce();
			Trigger();
		}

		/// <summary>
		/// Invalidates all output pins prior to execution.
		/// </summary>
		/// <remarks>
		/// This causes any objects dependent on the validity of this block's 
		/// outputs to disable their inputs until the validity of those 
		/// outputs is re-established.
		/// </remarks>
		protected void InvalidateAllOutputPins()
		{
			// Engage GroupEvents
			RaiseValidateGroup(PinGroup.All,false);
			// Invalidate Events
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				// Only output-side pins (Events and ControlOut) are cleared here; input pins keep
				// their validity.
				if ((pin.Type == PinType.DataOut) || (pin.Type == PinType.ControlOut))
				{
					// Downstream blocks see these pins as invalid until ValidateAllOutputPins,
					// ValidateRemainingOutputs or RaiseEvent marks them valid again.
					pin.Valid = false;
				}
			}
		}

		/// <summary>
		/// Validates all output pins subsequent to execution.
		/// </summary>
		/// <remarks>
		/// This causes any objects that were dependent on the validity of 
		/// this block's outputs to enable their inputs.
		/// </remarks>
		protected void ValidateAllOutputPins()
		{
			// Engage GroupEvents
			RaiseValidateGroup(PinGroup.All,true);
			// Validate Events
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if ((pin.Type == PinType.DataOut) || (pin.Type == PinType.ControlOut))
				{
					pin.Valid = true;
				}
			}
		}
		
		/// <summary>
		/// Adds a pin to the block's pin list.
		/// </summary>
		/// <param name="name">Pin name string</param>
		/// <param name="type">Pin type indicator</param>
		/// <param name="groupNumber">Pin group association flag</param>
		/// <returns>
		/// The returned pin is the complete TalroRix implementation of the IO connection
		/// point, and the block uses this pin's value and behavioral characteristics to manage I/O communications.
		/// </returns>
		protected TalroRixPin AddPin(string name, PinType type, int groupNumber)
		{
			// A new pin always starts valid, so AllInputPinsAreValid passes until something
			// invalidates it.
			TalroRixPin pin = new TalroRixPin(name, type, true, groupNumber);					
			try
			{
				// Hashtable.Add throws ArgumentException on a duplicate key; that is caught so a
				// repeated name yields null rather than an exception.
				m_pinList.Add(name, pin);
				return pin;
			}
			catch (ArgumentException)
			{
			}
			return null;
		}
		
		private void DataReceivedOnDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{
				diPin.Valid = true;
				// Marks that fresh data arrived, which Pretrigger requires before it runs the
				// block.
				m_bDataReceived = true;
				Pretrigger();
			}
		}
		
		private void InvalidateDI(TalroRixPin diPin)
		{
			if (diPin != null)
			{
				diPin.Valid = false;

				// Outputs are invalidated only outside a nested run and only when ControlIn is not
				// connected; when ControlIn is connected, invalidation is left to the ControlIn
				// pin.
				if ((m_recursionCount <= 1) && (!m_bControlInConnected))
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
			if (ciPin != null)
			{
				ciPin.Valid = true;
				m_bDataReceived = true;
				// Both flags are set, so when ControlIn is connected this is what satisfies the
				// second condition in Pretrigger.
				m_bControlInReceived = true;
				Pretrigger();
			}
		}
		
		private void InvalidateCI(TalroRixPin ciPin)
		{
			if (ciPin != null)
			{
				ciPin.Valid = false;

				// A depth of 0 or 1 means no nested Trigger is running, so invalidating outputs
				// cannot disturb an inner run.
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
			if (aiPin != null)
			{
				// Cleared again by InvokeActionList once the pending actions have run.
				aiPin.ActionPending = true;
				Pretrigger();
			}
		}
		
		private void InvalidateAI(TalroRixPin aiPin)
		{
			// Actions don't have a read/write value!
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

		/// <summary>
		/// A single invalid input pin blocks the run; with no input pins this returns true.
		/// </summary>
		private bool AllInputPinsAreValid()
		{
			bool bValid = true;
			foreach (TalroRixPin pinInfo in m_pinList.Values)
			{
				// Skip outputs
				if (pinInfo.IsInputPin())
				{
					if (!pinInfo.Valid)
					{
						bValid = false;
						break;
					}
				}
			}
			return bValid;
		}
		
		/// <summary>
		/// For TalroRix use only.
		/// </summary>
		/// <remarks>
		/// Called in response to a data-changing event.
		/// </remarks>
		/// <param name="propName">Caller pin-name.</param>
		protected void PropertySet(string propName)
		{
			// Once the diagram is terminating, incoming data is ignored and nothing runs.
			if (!Diagram.ShouldTerminate())
			{
				if (m_bIsWired)
				{
					TalroRixPin pin = GetPin(propName);
					if (pin != null)
					{				
						switch (pin.Type)
						{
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
					// Nominal Case
					// Received data on an un-wired action/command pin (IsDataPin)
					// (This does not apply to data/read-only pins!)
					TalroRixPin pin = GetPin(propName);
					// GetPin returns null for an unknown name, and such a name is ignored.
					if (pin != null && pin.Type == PinType.ActionIn)
					{
						// Generate the action
						pin.ActionPending = true;
						InvokeActionList();
						pin.ActionPending = false;						
					}
				}
			}
		}				
		
		private void setPropertyValid(string propName, bool valid)
		{
			// RaiseValidateGroup sets this flag while ValidateGroup handlers run, so validity
			// changes they cause do not come back in and start runs.
			if (!m_bBusyValidating)			// ignore changes resulting from validation
			{
				TalroRixPin pin = GetPin(propName);
				if (pin != null)
				{
					switch (pin.Type)
					{
						case PinType.ControlOut:
							break;
						case PinType.ControlIn:
							if (valid)
							{
								ValidateCI(pin);
							}
							else
							{
								InvalidateCI(pin);
							}
							break;
						case PinType.DataIn:
							if (valid)
							{
								ValidateDI(pin);	// never used
							}
							else
							{
								InvalidateDI(pin);	// set via property, or one of the layered control's properties
							}
							break;
						case PinType.SettingsIn:
							if (valid)
							{
								ValidateSI(pin);
							}
							else
							{
								InvalidateSI(pin);
							}
							break;
						case PinType.ActionIn:
							if (valid)
							{
								ValidateAI(pin);
							}
							else
							{
								InvalidateAI(pin);
							}
							break;
						case PinType.ResponseIn:
							if (valid)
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
		}

		/// <summary>
		/// Pre-run-block input preparation and trigger request determination. 
		/// </summary>
		private void Pretrigger()
		{
			if (AllInputPinsAreValid())		// if all input pins are valid
			{
				// and if one of them was driven,
				// and if ControlInOut wasn't connected or ControlInOut was driven
				if (m_bDataReceived && (!m_bControlInConnected || m_bControlInReceived))
				{
					Trigger();
				}
				else
				{
					// Any invalidated output pins need to be revalidated since this code
					// is the only code that does it.  If this code isn't ready to re-validate
					// but some output was invalidated, then that's an error.
					ValidateAllOutputPins();
				}
				// Actions run after the block, on every pass in which all inputs are valid.
				InvokeActionList();
			}
		}

		/// <summary>
		/// Invokes outstanding action items.
		/// </summary>
		protected void InvokeActionList()
		{
            InvokePendingActions();

			// Clean-up action pins
			// All of the outstanding actions must complete before any new actions can be done
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if (pin.Type == PinType.ActionIn)
				{
					pin.ActionPending = false;
				}
			}
		}

		/// <summary>
		/// Runs the block: raises PreRunBlock, executes RunBlock, raises PostRunBlock and
		/// updates the outputs, unless CancelBlock is set. Recursive calls are ignored.
		/// </summary>
		private void Trigger()
		{
			// The count rises on every entry and falls in finally, so it is 1 only in the
			// outermost call, even when an exception occurs.
			m_recursionCount++;

			try
			{
				// Nested calls, such as a property set made from RunBlock, only adjust the count
				// and return.
				if (m_recursionCount == 1)
				{											
					// Constant recursion guard:
					// Trigger() and RunBlock() can be called recursively (because 
					// RunBlock() can generate property events).
					//
					// This prevents re-running the called RunBlock() by checking recursionCount 
					// because recursionCount is only non-zero in recursed calls to Trigger().
					m_bCancelBlock = false;
					RaisePreRunBlock();

					if (!m_bCancelBlock)
					{
						RunBlock();
						RaisePostRunBlock();

						if (!m_bCancelBlock)
						{
							UpdateBlockOutputs();
						}
						else
						{
							// A cancel in PostRunBlock skips the output events but still
							// revalidates outputs so downstream blocks are not left disabled.
							ValidateAllOutputPins();
						}
					}
					else
					{
						ValidateAllOutputPins();
					}
			
					// The receive flags are cleared only after a top-level run, so Pretrigger then
					// needs new data before it runs again.
					m_bDataReceived = false;
					m_bControlInReceived = false;
				}
			}
			catch (System.Exception e)
			{
				// ReportError rethrows when AllowThrowExceptions is set; finally still lowers the
				// count in that case.
				ReportError(e);
			}
			finally
			{
				m_recursionCount--;
			}
		}

		/// <summary>
		/// Handles output events.
		/// </summary>
		/// <remarks>
		/// Override if you need to control the firing of output events.
		/// </remarks>
		virtual protected void UpdateBlockOutputs()
		{
			// Order matters: data events first, then StatusReady, then any outputs still invalid,
			// and ControlOut last so the next block starts only when outputs are complete.
			GenerateDataEvents();
			RaiseStatusReady();
			ValidateRemainingOutputs();
			RaiseControlOut();
		}

		private bool getPropertyValid(string propName)
		{
			TalroRixPin pin = (TalroRixPin)m_pinList[propName];
			if (pin != null)
			{
				return pin.Valid;
			}

			return false;
		}
		
		/// <summary>
		/// Yields to operating system if running interactively.
		/// </summary>
		protected void YieldBlock()
		{        
			// DoEvents can run other UI handlers re-entrantly, including ones that set properties
			// on this control.
			System.Windows.Forms.Application.DoEvents();
			if (Diagram.ShouldTerminate())
			{
				// Only raises the flag; RunBlock has to check CancelBlock itself to stop, and
				// Trigger then skips output updates.
				m_bCancelBlock = true;
			}
		}

		/// <summary>
		/// Invokes the firing of events, driving pins valid.
		/// </summary>
		/// <param name="outputEvent">Event method</param>
		/// <param name="groupNumber">The group association</param>
		protected void RaiseEvent(EventHandler outputEvent, int groupNumber)
		{
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				// Pins in the group become valid before the handler runs, so handlers already see
				// valid outputs.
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

		/// <summary>
		/// Validates pins that were not already validated during the scope of the RunBlock method.
		/// </summary>
		protected void ValidateRemainingOutputs()
		{
			ArrayList groupList = new ArrayList();

			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if ((pin.Type == PinType.DataOut) && (!pin.Valid))
				{
					pin.Valid = true;

					// Heavy-duty search... obviously will need degree-of-difficulty
					// when the generating code validates some outputs but not others
					if (!groupList.Contains(pin.GroupNumber))
					{
						groupList.Add(pin.GroupNumber);
					}
				}
			}

			if (groupList.Count > 0)
			{
				foreach (int groupNumber in groupList)
				{
					RaiseValidateGroup(groupNumber,true);
				}
			}				
		}
		
		private TalroRixPin GetPin(string name)
		{
			if (m_pinList[name] != null)
			{
				TalroRixPin pin = (TalroRixPin)m_pinList[name];
				return pin;
			}
			return null;
		}

		/// <summary>
		/// Reports whether the action of a pin is pending.
		/// </summary>
		/// <param name="name">Pin name associated with the action</param>
		/// <returns>True if the action is pending.</returns>
		protected bool ActionPending(string name)
		{
			TalroRixPin pin = (TalroRixPin)m_pinList[name];
			// This throws NullReferenceException for a name not in the pin list.
			return pin.ActionPending;
		}

		/// <summary>
		/// Reports an error
		/// </summary>
		/// <param name="e">The exception that is invoking the error notification.</param>
		protected void ReportError(System.Exception e)
		{
			RaiseErrorOccurred(e);			
			// ErrorOccurred handlers always run before the exception is passed to ErrorManager or
			// rethrown.
			ErrorManager.ThrowError(this, e);
			// Now we throw the exception back to the caller				
			if (m_bAllowThrowExceptions)
			{					
				// Rethrowing with "throw e" resets the exception's stack trace to this point.
				throw e; 
			}
		}

		// --------------------------------
		// TalroRix events
		// --------------------------------		
		private EventHandler m_PreRunBlock;
		/// <summary>
		/// Occurs prior to RunBlock
		/// </summary>
		/// <remarks>
		/// This event occurs prior to RunBlock execution, 
		/// which allows the code to conditionally cancel the execution of RunBlock by setting the CancelBlock property to TRUE.
		/// </remarks>
		public event EventHandler PreRunBlock
		{
			add 
			{
				m_PreRunBlock += value;
			}
			remove 
			{
				m_PreRunBlock -= value;
			}
		}

		/// <summary>
		/// Raise PreRunBlock event
		/// </summary>
		protected void  RaisePreRunBlock()
		{
			if (m_PreRunBlock != null)
			{
				EventArgs emptyArgs = new EventArgs();
				m_PreRunBlock(this, emptyArgs);
			}
		}

		private EventHandler m_PostRunBlock;
		/// <summary>
		/// Occurs subsequent to RunBlock
		/// </summary>
		/// <remarks>
		/// UI controls finish the code execution of RunBlock before raising the event that reflects the completion of RunBlock.
		/// The OnPostRunBlock event handler enables you conditionally cancel the control's update outputs code.
		/// </remarks>
		public event EventHandler PostRunBlock
		{
			add 
			{
				m_PostRunBlock += value;
			}
			remove 
			{
				m_PostRunBlock -= value;
			}
		}

		/// <summary>
		/// Raise PostRunBlock event
		/// </summary>
		protected void  RaisePostRunBlock()
		{
			if (m_PostRunBlock != null)
			{
				EventArgs emptyArgs = new EventArgs();
				m_PostRunBlock(this, emptyArgs);
			}			
		}

		private EventHandler m_ControlOut;
		/// <summary>
		/// Occurs subsequent to UpdateBlockOutputs
		/// </summary>
		/// <remarks>
		/// ControlOut is fired as the last event after all event handlers execute.
		/// ControlOut can be used to synchronize the completion of one block's work with the initiation of another block's ControlIn-triggered execution.
		/// </remarks>
		public event EventHandler ControlOut
		{
			add 
			{
				m_ControlOut += value;
			}
			remove 
			{
				m_ControlOut -= value;
			}
		}

		/// <summary>
		/// Raise the ControlOut event
		/// </summary>
		protected void  RaiseControlOut()
		{
			RaiseEvent(m_ControlOut, PinGroup.ControlOut);
		}

		private EventHandler m_StatusReady;
		/// <summary>
		/// Occurs subsequent to UpdateBlockOutputs
		/// </summary>
		/// <remarks>
		/// StatusReady occurs after all output pins are valid, and after all DataReady events have been raised.
		/// This allows the host application to synchronously set properties on this UI control without creating a loop resulting from a "dirty" status.
		/// After all output pins are valid, they cannot be invalidated until after this execution of RunBlock.
		/// </remarks>
		public event EventHandler StatusReady
		{
			add 
			{
				m_StatusReady += value;
			}
			remove 
			{
				m_StatusReady -= value;
			}
		}

		/// <summary>
		/// Raise the StatusReady event
		/// </summary>
		protected void  RaiseStatusReady()
		{
			RaiseEvent(m_StatusReady, PinGroup.Status);
		}
    
		private ValidateGroupEventHandler m_ValidateGroup;
		/// <summary>
		/// Notification of validity status change for a pin group
		/// </summary>
		/// <remarks>Event Constructor</remarks>
		public event ValidateGroupEventHandler ValidateGroup
		{
			add 
			{
				m_ValidateGroup += value;
			}
			remove 
			{
				m_ValidateGroup -= value;
			}
		}
		
		/// <summary>
		/// Raise the event
		/// </summary>
		/// <param name="nGroupNumber">Numeric identifier of TalroRixPin group</param>
		/// <param name="bValid">Invalidate/Valid group state</param>
		protected void  RaiseValidateGroup(int nGroupNumber, bool bValid)
		{
			if (m_ValidateGroup != null)
			{
				ValidateGroupEventArgs ValidateGroupE = new ValidateGroupEventArgs(nGroupNumber, bValid);
				if (ValidateGroupE != null)
				{					
					// Cleared in the finally block, so a handler that throws does not leave later
					// setPropertyValid calls ignored.
					m_bBusyValidating = true;
					try
					{
						m_ValidateGroup(this, ValidateGroupE);		// issue the change notification
					}
					finally
					{
						m_bBusyValidating = false;
					}
				}
			}
		}

		private ErrorOccurredEventHandler m_ErrorOccurred;
		/// <summary>
		/// Notification of an error
		/// </summary>
		/// <remarks>ErrorOccurred is raised whenever an exception is thrown by the block's code.</remarks>
		public event ErrorOccurredEventHandler ErrorOccurred
		{
			add 
			{
				m_ErrorOccurred += value;
			}
			remove 
			{
				m_ErrorOccurred -= value;
			}
		}

		/// <summary>
		/// Raise the ErrorOccurred event
		/// </summary>
		/// <param name="exception">The exception causing the error</param>
		protected void RaiseErrorOccurred(Exception exception)
		{
			if (m_ErrorOccurred != null)
			{
				ErrorOccurredEventArgs evt = new ErrorOccurredEventArgs(exception);
				if (evt != null)
				{
					m_ErrorOccurred(this, evt); // issue the change notification
				}
			}
		}

		// --------------------------------
		// ITalroRix Interface
		// --------------------------------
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
			set {m_strControlName = value;}
			get {return m_strControlName;}
		}

		object ITalroRix.Tag
		{
			set {m_tagData = value;}
			get {return m_tagData;}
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
		
		/// <summary>
		/// Return interface type for specified pin
		/// </summary>
		/// <param name="propName">The pin name</param>
		/// <returns>The PinType</returns>
		PinType ITalroRix.GetPinType(string propName)
		{
			TalroRixPin pin = GetPin(propName);
			if (pin != null)
			{
				return pin.Type;
			}
			return PinType.None;
		}

		/// <summary>
		/// Call this at the end of RunBlock() to make sure that
		/// all outputs get validated by your code.
		/// </summary>		
		[System.Diagnostics.Conditional("DEBUG")]
		protected void TestOutputPinStates()
		{	
			bool bFail = false;
			ArrayList outputNames = new ArrayList();
			// Make sure all output pins have been validated:
			foreach (TalroRixPin pin in m_pinList.Values)
			{
				if ((pin.Type == PinType.DataOut) && (!pin.Valid))
				{
					bFail = true;
					outputNames.Add(pin.Name);
				}
			}

			// If there are any invalid outputs left
			if (bFail)
			{
				// Empty loop body used only as a place to put a breakpoint; outputNames holds the
				// Events pins still invalid.
				foreach (string name in outputNames)
				{
					// breakpoint trap
				}
			}
		}
		
		/// <summary>
		/// Checks that the pin name is a public instance or a non-public instance property, event or method of the control.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		protected void VerifyKeyName(string pinName, ref bool bVerify)
		{			
			Type type = this.GetType();
			string strMsg = String.Empty;

			// Separate public and non-public lookups so either visibility counts as a match.
			PropertyInfo propInfoI = type.GetProperty(pinName, BindingFlags.Instance | BindingFlags.Public);
			PropertyInfo propInfoS = type.GetProperty(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if ((propInfoI != null) || (propInfoS != null))
			{
				bVerify = true;
				return;
			}

			EventInfo eventInfoI = type.GetEvent(pinName, BindingFlags.Instance | BindingFlags.Public);
			EventInfo eventInfoS = type.GetEvent(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if ((eventInfoI != null) || (eventInfoS != null))
			{
				bVerify = true;
				return;
			}

			// GetMethod throws AmbiguousMatchException when the name is overloaded.
			MethodInfo methInfoI = type.GetMethod(pinName, BindingFlags.Instance | BindingFlags.Public);
			MethodInfo methInfoS = type.GetMethod(pinName, BindingFlags.Instance | BindingFlags.NonPublic);
			if ((methInfoI != null) || (methInfoS != null))
			{
				bVerify = true;
				return;
			}

			bVerify = false;
			strMsg = String.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, this.ToString());
		}

		/// <summary>
		/// Clears the verification flag if the pin name is already in the pin list.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		protected void CheckPinRedundancy(string pinName, ref bool bVerify)
		{			
			string strMsg = String.Empty;

			TalroRixPin pin = (TalroRixPin)m_pinList[pinName];

			if (pin != null)
			{
				bVerify = false;
				strMsg = String.Format("*** {0} is already contained in the {1} pin list. ***", pinName, this.ToString());
			}
		}

		/// <summary>
		/// Breaks into the debugger if the object is null.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		protected void AssertPin(object ob)
		{			
			if (ob == null)
			{
				System.Diagnostics.Debugger.Break();				
			}
		}
	} // end class
} // end namespace
