using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;
using System.ComponentModel;
using TalroRix;

namespace TalroRix.UI
{

	/// <summary>
	/// Base model for all TalroRix VScrollBar controls.
	/// </summary>
	[DefaultEvent("PostRunBlock")]
	public abstract class VScrollBarX : System.Windows.Forms.VScrollBar, ITalroRix
	{
        private License m_license = null;

		// Pin fields
		private Hashtable m_pinList;           // Contains TalroRixPins, keyed on pin name.
		/// <summary>
		/// Trigger clears this after a run, so a block needs fresh data or ControlIn before it runs
		/// again.
		/// </summary>
		private bool      m_bDataReceived;     // True iff all inputs are valid.
		private bool      m_bControlInReceived;// True iff CI has been received.
		private object    m_controlIn;         // The value containin ControlIn
		private bool      m_bCancelBlock;		// If nonzero block will not run, nor will ControlOut be raised.
		private bool	  m_bIsWired;			// True if the control is wired to something   
		private bool	  m_bControlInConnected;// True if the control is wired to another control via ControlIn pin
        private bool      m_bBusyValidating;    // True if we are presently in RaiseValidateGroup
		private TalroRixPin m_ciPin;            // The ControlIn pin
		private TalroRixPin m_coPin;            // The ControlOut pin

		// Other internal fields
		private long	  m_recursionCount = 0;	// recursion level
		private object m_tagData    = null;
		private string m_strNamespace;
		private string m_strFormName;
		private string m_strControlName;
		private bool   m_bAllowThrowExceptions;
		/// <summary>Status text of this block.</summary>
		protected string m_status;
		/// <summary>Exception notification helper.</summary>
		protected ExceptionNotification m_exceptionNotification;
		// Help fields
		/// <summary>Help file in which the help topic for this control may be found</summary>
		protected string m_strHelpFile = null;
		/// <summary>URL into help file. This string is presented to the Help API.</summary>
		protected string m_strHelpUrl  = null;

		// Properties
		private bool	  m_diagramInitiated = false;		// Flag indicating that the diagram has begun and sets are legal

		/// <summary>
		/// Initializes the block state and creates the ControlIn and ControlOut pins.
		/// </summary>
		protected VScrollBarX()
		{
			// ControlIn starts as true. Blocks with no ControlIn wiring therefore never wait on
			// it, because Pretrigger only checks m_bControlInReceived when m_bControlInConnected
			// is set.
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
			Wire.AddTalroRixControl(this);
			// The pin table must exist before AddPin. Derived constructors add their pins after
			// this base constructor has run.
			m_pinList = new Hashtable();
			m_ciPin = AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
			m_coPin = AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
		}

		/// <summary>
		/// ControlIn pin of this block.
		/// </summary>
		[Browsable(false)]
		public object ControlIn
		{
			get { return m_controlIn; }
			set 
			{ 
				m_controlIn = value;
				PropertySet(PinNames.ControlIn);
			}
		}
		/// <summary>
		/// CancelBlock pin of this block.
		/// </summary>
		[Browsable(false)]
		public bool CancelBlock
		{
			get { return m_bCancelBlock; }
			set { m_bCancelBlock = value; }
		}

		/// <summary>
		/// status pin of this block.
		/// </summary>
		[Browsable(false)]
		public string Status
		{
			get { return m_status; }
		}
		/// <summary>
		/// Namespace pin of this block.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public string Namespace
		{
			get { return m_strNamespace; }
			set	{ m_strNamespace = value; }
		}
		/// <summary>
		/// Form or region pin of this block.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public string FormName
		{
			get { return m_strFormName; }
			set	{ m_strFormName = value; }
		}
		/// <summary>
		/// control pin of this block.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public string ControlName
		{
			get { return m_strControlName; }
			set	{ m_strControlName = value; }
		}
		/// <summary>
		/// A general-purpose object to store state information.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public object TalroRix_Tag
		{
			get { return m_tagData; }
			set { m_tagData = value; }
		}
		/// <summary>
		/// Exceptions Disabled indicates whether or not any exceptions should be thrown. This property must be false when 
		/// the component is run in certain stand-alone utilities such as WireViewer.
		/// </summary>
		[Browsable(true)]
		public bool AllowThrowExceptions 
		{
			get { return m_bAllowThrowExceptions; }
			set	{ m_bAllowThrowExceptions = value; }
		}

		/// <summary>
		/// License check hook; performs no check.
		/// </summary>
		protected void CheckLicense() {
		}

		// Overridables
		/// <summary>
		/// Called when all block inputs hold valid data and the wire is being run. Should set all object
		/// pins to valid (using SetPropertyValid) when it is finished. This is best handled by setting Property values.
		/// 
		/// The post-exectution action is taken in UpdateBlockOutputs.
		/// </summary>
		protected virtual void RunBlock() {}
		/// <summary>
		/// Raises PostRunBlock and Data Ready events. Called after RunBlock.
		/// </summary>
		protected virtual void GenerateDataEvents() { }
		/// <summary>
		/// Derived classes should override this function to invoke any actions associated with them. 
		/// This is called from within InvokeActionList.
		/// </summary>
		protected virtual void InvokePendingActions() {}
		/// <summary>
		/// Called when the user right-clicks on the control and selects Quick Help.
		/// </summary>
		protected virtual void QuickHelp() 
		{
			ShowHelp();
		}
		/// <summary>
		/// Shows the property pages. Returns true if they were shown.
		/// </summary>
		protected virtual bool ShowPropertyPages() 
		{
			return false;
		}
		/// <summary>
		/// Shows the standard help page.
		/// </summary>
		protected virtual void ShowHelp()
		{
			try 
			{
				// check if the component happens to be configured without help support.
				if (m_strHelpUrl != null) 
				{
					if ( m_strHelpFile == null )
					{
						// try to guess the help file path
						RegistryKey   key        = Registry.LocalMachine;
						
						RegistryKey   subKey    = null;

						try
						{
							// The product's install path comes from this key. If the key is
							// missing, the cast or the ToString call throws, and the suite key
							// below is tried instead.
							using (subKey = key.OpenSubKey( "SOFTWARE\\TalroRix Technology\\TalroRix for Visual Studio.Net" ))
							{
								// Path is joined without a separator, so the registry value must end
								// in a backslash. The result is cached in m_strHelpFile, so the
								// registry is read only on the first request.
								m_strHelpFile = subKey.GetValue( "Path" ).ToString() + "TalroRix.chm";
							}

						}
						catch
						{
							// If this fallback also fails, the exception reaches the outer catch
							// and no help is shown.
							using (subKey = key.OpenSubKey( "SOFTWARE\\TalroRix Technology\\TalroRix Component Suite" ))
							{
								m_strHelpFile = subKey.GetValue( "Path" ).ToString() + "Components.chm";
							}

						}

					}
			
					System.Windows.Forms.Form form1 = new System.Windows.Forms.Form();
			
					System.Windows.Forms.Help.ShowHelp ( form1, m_strHelpFile, m_strHelpUrl );
				}
			}
			catch (Exception) {} // help doesn't work
		}

        public void Operate() { Diagram.ShowTrialVersionInfoOnce(); Trigger(); }

		// Utility methods

		/// <summary>
		/// Sets all PinState data members to invalid. For all pin groups.
		/// </summary>
		protected void InvalidateAllOutputPins() {
            // Subscribers are told before the pin flags change. While they handle it,
            // m_bBusyValidating blocks re-entrant SetPropertyValid calls.
            RaiseValidateGroup( PinGroup.All, false );
			foreach (TalroRixPin pin in m_pinList.Values) {
                if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut)
                    pin.Valid = false;
			}
		}
		/// <summary>
		/// Sets all PinState data members to valid.
		/// </summary>
		protected void ValidateAllOutputPins() {
            RaiseValidateGroup( PinGroup.All, true );
			foreach (TalroRixPin pin in m_pinList.Values) {
                if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut)
                    pin.Valid = true;
			}
		}

		// Adding and removing pins
		// AddPin and RemovePin are the only methods that should modify any collection in TalroRix.
        // The return is a reference to the pin that gets created. It can be used as a hint for
        // which pin to populate initially.
        protected TalroRixPin AddPin(string name, PinType type, int groupNumber) {
			TalroRixPin pin = new TalroRixPin(name, type, true, groupNumber); 
			try	{
				// Hashtable.Add throws ArgumentException on a duplicate name. In that case the
				// first pin is kept and null is returned.
				m_pinList.Add(name, pin);
				return pin;
			}
			catch (ArgumentException) {} // TalroRix.Diagram pin error! ERR 3
			return null;
		}
		/// <summary>
		/// Called when the data iss received at a data input pin.
		/// </summary>
		/// <param name="diPin">The TalroRixPin associated with the DI pin.</param>
		private void DataReceivedOnDI(TalroRixPin diPin) {
			if (diPin != null) {
				diPin.Valid = true;
				m_bDataReceived = true;
				Pretrigger();
			}
		}
		/// <summary>
		/// Called when data input pin is invalidated.
		/// </summary>
		/// <param name="diPin">The TalroRixPin associated with the DI pin.</param>
		private void InvalidateDI(TalroRixPin diPin) 
		{
			if (diPin != null)  
			{
				diPin.Valid = false;
				// Outputs are only invalidated at the outermost level. A nested call made while
				// this block is raising its own events would otherwise wipe outputs it is
				// producing. Blocks driven by ControlIn leave output invalidation to the ControlIn
				// path.
				if (m_recursionCount <= 1 && !m_bControlInConnected) 
				{
					InvalidateAllOutputPins();
				}
			}
		}
		/// <summary>
		/// Called when data input pin is validated.
		/// </summary>
		private void ValidateDI(TalroRixPin diPin) {
			if (diPin != null) {
				diPin.Valid = true;
				Pretrigger();
			}
		}

		private void DataReceivedOnSI(TalroRixPin siPin) {
			if (siPin != null) {
				siPin.Valid = true;
				Pretrigger();
			}
		}
		private void InvalidateSI(TalroRixPin siPin) {
			if (siPin != null)  {
				siPin.Valid = false;
			}
		}
		private void ValidateSI(TalroRixPin siPin) {
			if (siPin != null) {
				siPin.Valid = true;
				Pretrigger();
			}
		}

		private void DataReceivedOnCI(TalroRixPin ciPin) {
			if (ciPin != null) 
			{
				ciPin.Valid = true;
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
				// Only ControlIn invalidation at the outermost level clears every output pin,
				// whether or not ControlIn is connected.
				if (m_recursionCount <= 1) {
					InvalidateAllOutputPins();
				}
			}
		}
		private void ValidateCI(TalroRixPin ciPin) 
		{
			if (ciPin != null) {
				ciPin.Valid = true;
				Pretrigger();
			}
		}
		private void DataReceivedOnAI(TalroRixPin aiPin) 
		{
			if (aiPin != null)
			{
				// The action stays pending until InvokeActionList clears it, which Pretrigger does
				// only once all inputs are valid.
				aiPin.ActionPending = true;
				Pretrigger();
			}
		}
		private void InvalidateAI(TalroRixPin aiPin) {
		}
		private void ValidateAI(TalroRixPin aiPin) 
		{
			if (aiPin != null)
			{
				Pretrigger();
			}
		}
		private void DataReceivedOnRI(TalroRixPin riPin) {
		}
		private void InvalidateRI(TalroRixPin riPin) {
		}
        private void ValidateRI(TalroRixPin riPin) {
        }
		// function determines if there is need for block to run on data ready
		private bool AllInputPinsAreValid()
		{
			bool bResult = true;
			foreach (TalroRixPin pin in m_pinList.Values) 
			{
				// Any single invalid input is enough to stop the block from running. An empty pin
				// table counts as all valid.
				if (pin.IsInputPin() && !pin.Valid) 
				{
					bResult = false;
					break;
				}
			}
			return bResult;
		}
		/// <summary>
		/// Called from inside the property set, this method performs the actions required when invalidating a single pin.
		/// </summary>
		protected void PropertySet(string propName) 
		{ 
            // So blocks don't try to run when wire is terminating.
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
				    // On an unwired control an ActionIn set acts at once. The action runs with its
				    // flag raised, and the flag is cleared afterwards.
				    TalroRixPin pin = GetPin(propName);
				    if (pin != null && pin.Type == PinType.ActionIn) {
					    pin.ActionPending = true;
					    InvokeActionList();
					    pin.ActionPending = false;
				    }
			    }
            }
		}
		private void setPropertyValid(string propName,bool valid) 
		{
            // Validity changes requested from inside a ValidateGroup handler are ignored. This
            // prevents feedback loops between RaiseValidateGroup and the handlers it calls.
            if (!m_bBusyValidating)
            {
			    TalroRixPin pin = GetPin(propName);
			    if (pin != null) 
			    {
				    switch (pin.Type) {
					    case PinType.ControlOut: 
						    break;
					    case PinType.ControlIn: 
						    if (valid) ValidateCI(pin); else InvalidateCI(pin);
						    break;
					    case PinType.DataIn:	
						    if (valid) ValidateDI(pin); else InvalidateDI(pin);
						    break;
					    case PinType.SettingsIn: 
						    if (valid) ValidateSI(pin); else InvalidateSI(pin);
						    break;
					    case PinType.ActionIn:  
						    if (valid) ValidateAI(pin); else InvalidateAI(pin);
						    break;
					    case PinType.ResponseIn:   
						    if (valid) ValidateRI(pin); else InvalidateRI(pin);
						    break;
				    }
			    }
            }
		}
		/// <summary>
		/// Called at during DataReceived from inside Property Set.
		/// </summary>
		private void Pretrigger() 
		{
			if (AllInputPinsAreValid()) 
			{
				// The block runs only if new data has arrived since the last run. When ControlIn
				// is wired, ControlIn must also have been received. Otherwise outputs are just
				// revalidated, so downstream pins do not stay invalid.
				if (m_bDataReceived && (!m_bControlInConnected || m_bControlInReceived)) 
				{
					Trigger();
				}
				else
				{
					ValidateAllOutputPins();
				}
				// Pending actions are handled after the run, so they see the block's new outputs.
				InvokeActionList();
			}
		}
		/// <summary>
		/// All actions incoming are handled here. For each ActionPin with a pending DataReceived event, the
		/// user supplied action function is invoked.
		/// </summary>
		protected void InvokeActionList() 
		{
			InvokePendingActions();
			foreach (TalroRixPin pin in m_pinList.Values)  
			{
				if (pin.Type == PinType.ActionIn)
					pin.ActionPending = false;
			}
		}
		// Called when all inputs have data. Trigger the block.
		private void Trigger() {
			// The block's own events can loop back into Trigger through the wire. Only the
			// outermost call (count 1) runs the block. Nested calls just balance the counter in
			// finally.
			m_recursionCount++;
			try {
				if (m_recursionCount == 1) 
				{
					// Cancellation is reset for every run. A cancel from an earlier run or from
					// YieldBlock does not carry over.
					m_bCancelBlock = false;
					RaisePreRunBlock();
					if (!m_bCancelBlock) {
						RunBlock();
						RaisePostRunBlock();
						// PostRunBlock handlers can still cancel after RunBlock has finished. In
						// that case outputs are validated but no data, status or ControlOut events
						// are raised.
						if (!m_bCancelBlock) {
							UpdateBlockOutputs();
						} else {
							ValidateAllOutputPins();
						}
					} else {
						ValidateAllOutputPins();
					}
					// These are cleared only after the events have fired, so nested Pretrigger
					// calls during the run do not start a second run.
					m_bDataReceived = false; 
					m_bControlInReceived = false;
				}
			}
			catch (Exception e) {
                ReportError(e);
			}
			finally {
				m_recursionCount--;
			}
		}
        // This method does the dirty work of sending the generated events to ControlOut, ValidateRemainingOutputs
		protected virtual void UpdateBlockOutputs() 
		{
			// ControlOut is raised last. Blocks it triggers downstream then find data, status and
			// remaining outputs already valid.
			GenerateDataEvents();
			RaiseStatusReady();
			ValidateRemainingOutputs();
			RaiseControlOut();
		}

		private bool getPropertyValid(string propName) {
			TalroRixPin pin = (TalroRixPin) m_pinList[propName];
			// An unknown pin name reads as invalid.
			return (pin != null && pin.Valid);
		}

		/// <summary>
		/// Relinquish control of the CPU to other programs. Call this from within RunBlock whenever
		/// you know that you will be using a significant amount of CPU time.
		/// </summary>
		protected void YieldBlock() {
			// DoEvents processes pending window messages, including user input that may set
			// properties on this or other blocks. When the diagram is terminating, the current run
			// is cancelled.
			Application.DoEvents();
			if (Diagram.ShouldTerminate())  
				m_bCancelBlock = true;
		}
		/// <summary>
		/// This method fires the event (if it is not null). It also sets to valid all OutputPins that are of the correct event type.
		/// </summary>
		/// <param name="outputEvent">EventHandler that should be invoked.</param>
		/// <param name="groupNumber">Event type.</param>
		protected void RaiseEvent(EventHandler outputEvent, int groupNumber) 
		{
			foreach (TalroRixPin pin in m_pinList.Values) 
			{
				// Pins in the group are marked valid before handlers run, so handlers reading them
				// see valid state.
				if (pin.GroupNumber == groupNumber) { pin.Valid = true; }
			}
			if (outputEvent != null) 
			{
				//We need an eventargs, it is passed around all the way through...
				EventArgs _ea = new EventArgs();
				outputEvent(this,_ea);
			}
		}
		/// <summary>
		/// Validates all output pins that are currently invalid and raises ValidateGroup for their groups.
		/// </summary>
		protected void ValidateRemainingOutputs() 
		{
			// Each group is announced once however many of its pins changed. Invalid outputs in
			// groups 1, 1 and 2 produce two ValidateGroup events.
			ArrayList validatedGroups = new ArrayList();
			foreach (TalroRixPin pin in m_pinList.Values) 
			{
				if ((pin.Type == PinType.DataOut) && !pin.Valid) 
				{
					pin.Valid = true;
					if (!validatedGroups.Contains(pin.GroupNumber)) {
						validatedGroups.Add(pin.GroupNumber);
					}
				}
			}
			if (validatedGroups.Count > 0) {
				foreach (int groupNumber in validatedGroups) {
					RaiseValidateGroup(groupNumber, true);
				}
			}
		}

		private TalroRixPin GetPin(string name) {
			TalroRixPin retVal = (TalroRixPin) m_pinList[name];
			return retVal;
		}

		/// <summary>
		/// Invoked only by a block, on an ActionIn pin. This method returns whether an action is
		/// pending on the pin.
		/// </summary>
		/// <param name="name">The name of the pin to check.</param>
		/// <returns>True iff data was recieved on the ActionIn pin since the last InvokeActionPending.</returns>
		protected bool ActionPending(string name) {
			TalroRixPin retVal = (TalroRixPin) m_pinList[name];
			return retVal.ActionPending;
		}

        
        // User notifications
        /// <summary>
        /// Fires the ErrorOccurred event. Call this function from any
        /// internal function that catches an Exception that should be presented to the user.
        /// </summary>
        /// <param name="e">The exception to report.</param>
        protected void ReportError(Exception e)
        {
            // Notify the user
            RaiseErrorOccurred(e);

            // ErrorOccurred subscribers are notified before ErrorManager. The exception escapes
            // only when AllowThrowExceptions is set, and Trigger's finally still restores the
            // recursion count.
            ErrorManager.ThrowError(this, e);
            // Throw the Exception, if the default property allows.
            if (m_bAllowThrowExceptions)
            {
                throw e;
            }
        }

        // Events
		/// <summary>
		/// Occurs before the RunBlock is called. Implementers may set ControlOut.CancelBlock to true within this event
		/// to cancel the block execution and generation of subsequent events.
		/// </summary>
		public event System.EventHandler PreRunBlock;
		/// <summary>
		/// Raises the PreRunBlock event.
		/// </summary>
		protected void RaisePreRunBlock() 
		{
			if (PreRunBlock != null) 
			{
				EventArgs _ea = new EventArgs();
				PreRunBlock(this,_ea);
			}
		}
		/// <summary>
		/// Occurs after the RunBlock is called. Implementers may set ControlOut.CancelBlock to true within this event
		/// to cancel the block execution and generation of subsequent events.
		/// </summary>
		public event System.EventHandler PostRunBlock;
		/// <summary>
		/// Raises the PostRunBlock event.
		/// </summary>
		protected void RaisePostRunBlock() 
		{
			if (PostRunBlock != null) 
			{
				EventArgs _ea = new EventArgs();
				PostRunBlock(this,_ea);
			}
		}
		/// <summary>
		/// Occurs if the user-provided code for this block succeeds. The ControlOut pin is valid by itself.
		/// All other outputs that are part of the block (except Status) are valid, while data outputs that the
		/// block does not give value to are invalid, and will remain so until they are valid.
		/// </summary>
		// This event's OutputPins have the GroupNumber ControlOut associated with it.
		public event System.EventHandler ControlOut;
		/// <summary>
		/// Raises the ControlOut event.
		/// </summary>
		protected void RaiseControlOut() {
			RaiseEvent(ControlOut, PinGroup.ControlOut);}
		/// <summary>
		/// Occurs if the user-provided code for this block succeeds. The Status pin is valid by itself.
		/// All other outputs that are part of the block (except ControlOut) are valid, while data outputs that the
		/// block does not give value to are invalid, and will remain so until they are valid.
		/// </summary>
		// This event's OutputPins have the GroupNumber Status associated with it.
		public event System.EventHandler StatusReady;
		/// <summary>
		/// Raises the StatusReady event.
		/// </summary>
		protected void RaiseStatusReady() {
			RaiseEvent(StatusReady, PinGroup.Status);}
        /// <summary>
        /// Occurs when all pins of a specified group become invalidated or validated. Derived classes should use this event to
		/// (internally) validate/invalidate data associated with object outputs.
        /// </summary>
		public event ValidateGroupEventHandler ValidateGroup;
		/// <summary>
		/// Called by derived classes to allow subscribers to know that a group of values has been invalidated / validated. 
		/// This is a distinct operation from notifying that the event fired successfully.
		/// </summary>
		/// <param name="nGroupNumber">The number of the object group.</param>
		/// <param name="bValid">The validity of the object group</param>
		protected void RaiseValidateGroup(int nGroupNumber,bool bValid) 
		{
			if (ValidateGroup != null) 
			{
				ValidateGroupEventArgs e = new ValidateGroupEventArgs(nGroupNumber,bValid);
				if (null != e) 
                {
                    // This flag covers only the duration of the handler call and is what
                    // setPropertyValid checks.
                    m_bBusyValidating = true;
                    try
                    {
                        ValidateGroup(this,e);
                    }
                    finally
                    {
                        m_bBusyValidating = false;
                    }
				}
			}
		}
        /// <summary>
        /// Occurs when user-provided code for blocks encounters an unhandled exception. Stops execution of the
        /// control.
        /// </summary>
        public event ErrorOccurredEventHandler ErrorOccurred;
        /// <summary>
        /// Raises the ErrorOccurred event.
        /// </summary>
        /// <param name="e">Information about the event that occurred.</param>
        protected void RaiseErrorOccurred(Exception e) 
        {
            if (ErrorOccurred != null) 
            {
                ErrorOccurredEventArgs evnt = new ErrorOccurredEventArgs(e);
                if (evnt != null) 
                {
                    ErrorOccurred(this, evnt);
                }
            }
        }

		string ITalroRix.Namespace 
		{
			get		   { return Namespace; }
			set		   { Namespace = value; }
		}
		string ITalroRix.FormName 
		{
			get		   { return FormName; }
			set		   { FormName = value; }
		}
		string ITalroRix.ControlName 
		{
			get		   { return ControlName; }
			set		   { ControlName = value; }
		}
		object ITalroRix.Tag 
		{
			get		   { return TalroRix_Tag; }
			set		   { TalroRix_Tag = value; }
		}

		bool ITalroRix.GetDiagramInitiated()	  { return m_diagramInitiated; }
		void ITalroRix.SetDiagramInitiated(bool value)   { m_diagramInitiated = value; }
		bool ITalroRix.GetIsWired()	  { return m_bIsWired; }
		void ITalroRix.SetIsWired(bool value)   { m_bIsWired = value; }
		bool ITalroRix.GetControlInConnected()	  { return m_bControlInConnected; }
		void ITalroRix.SetControlInConnected(bool value)   { m_bControlInConnected = value; }
		bool ITalroRix.GetPropertyValid(string propName)	   { return getPropertyValid(propName); }
		void ITalroRix.SetPropertyValid(string propName, bool bValid)  { setPropertyValid(propName, bValid);}
		void ITalroRix.ShowHelp() { ShowHelp(); }
		void ITalroRix.QuickHelp() { QuickHelp(); }
		bool ITalroRix.ShowPropertyPages()  { return ShowPropertyPages(); }

		PinType ITalroRix.GetPinType(string propName) {
			TalroRixPin pin = GetPin(propName);
			if (pin != null) {
				return pin.Type;
			} 
			// Names that are not in the pin table map to PinType.None, so callers can test pin
			// names without an exception.
			return PinType.None;
		}

		#region Debug code
		[Conditional("DEBUG")]
		protected void TestOutputPinStates()
		{
			bool bErrors = false;
			ArrayList pinErrorList = new ArrayList();
			foreach (TalroRixPin pinState in m_pinList.Values) 
			{
				if (pinState.Type == PinType.DataOut && !pinState.Valid) 
				{
					bErrors = true;
					pinErrorList.Add(pinState.Name);
				}
			}
			if (bErrors) {
				foreach (string pinName in pinErrorList) 
				{
				}
			}
		}

		[Conditional("DEBUG")]
		protected void VerifyKeyName(string pinName, ref bool bVerify)
		{
			Type Reflec = GetType();
			string strAssertMessage = string.Empty;

			// Reflection
			PropertyInfo propertyInfo = Reflec.GetProperty(pinName, BindingFlags.Public | BindingFlags.Instance);
			// Properties, events and methods are each accepted as pin names, public or not. A name
			// matching any of them passes.
			PropertyInfo propertyInfoNonPublic = Reflec.GetProperty(pinName, BindingFlags.Instance | BindingFlags.NonPublic);

			if (propertyInfo != null || propertyInfoNonPublic != null)
			{
				bVerify = true;
				return;
			}

			// Reflection
			EventInfo eventInfo = Reflec.GetEvent(pinName, BindingFlags.Public | BindingFlags.Instance);
			EventInfo eventInfoNonPublic = Reflec.GetEvent(pinName, BindingFlags.Instance | BindingFlags.NonPublic);

			if (eventInfo != null || eventInfoNonPublic != null)
			{
				bVerify = true;
				return;
			}

			// Reflection
			MethodInfo methodInfo =  Reflec.GetMethod(pinName, BindingFlags.Public | BindingFlags.Instance);
			MethodInfo methodInfoNonPublic =  Reflec.GetMethod(pinName, BindingFlags.Instance | BindingFlags.NonPublic);

			if (methodInfo != null || methodInfoNonPublic != null)
			{
				bVerify = true;
				return;
			}

			bVerify = false;

			strAssertMessage = string.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, this.ToString());
		}

		[Conditional("DEBUG")]
		protected void CheckPinRedundancy(string pinName, ref bool bVerify)
		{
			string strAssertMessage = string.Empty;

			TalroRixPin localTalroRixPin = (TalroRixPin) m_pinList[pinName];

			if (localTalroRixPin != null)
			{
				bVerify = false;

				strAssertMessage = string.Format("*** {0} is already contained in the {1} pin list. ***", pinName, this.ToString());
			}
		}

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
