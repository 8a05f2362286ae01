/*
 * Abstract base that turns a WinForms NumericUpDown into a block of a wired diagram. Derived
 * classes register named pins with AddPin. Incoming property changes arrive through PropertySet,
 * which marks the matching input pin and calls Pretrigger, and validity changes from neighbours
 * arrive through the interface's SetPropertyValid. Once every input pin is valid and data has
 * arrived (plus control-in, when that pin is connected), Trigger runs PreRunBlock, RunBlock and
 * PostRunBlock. UpdateBlockOutputs then raises the output events, with ControlOut last. Pin
 * validity, the received flags and the recursion counter are per-instance state shared by all
 * these paths.
 */
namespace TalroRix.UI {
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Collections;
	using System.Data;
	using System.Diagnostics;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using Microsoft.Win32;
	using TalroRix;

    /// <summary>
    /// Designers pick PostRunBlock as the default event for this control.
    /// </summary>
    [DefaultEvent(name:"PostRunBlock")]
    public abstract class NumericUpDownX : System.Windows.Forms.NumericUpDown, ITalroRix {
        /// <summary>
        /// When true, ReportError rethrows after notifying; otherwise errors are only reported
        /// through events and ErrorManager.
        /// </summary>
        bool m_bAllowThrowExceptions;
        protected string m_strHelpFile;
        protected string m_strHelpUrl;
        /// <summary>
        /// True only while ValidateGroup handlers run; setPropertyValid returns early during that
        /// time.
        /// </summary>
        bool m_bBusyValidating;
        // this field is for internal maintenance of TalroRix-related status information; 
        // do not confuse it with the public property 'Status' 
        protected string m_status;
        /// <summary>
        /// Pins are keyed by name. AddPin refuses duplicate names, and looking up a missing name
        /// yields null.
        /// </summary>
        Hashtable m_pinList;
        /// <summary>
        /// Both flags are set by incoming data and cleared after each outermost Trigger, so every
        /// run needs fresh input.
        /// </summary>
        bool m_bControlInReceived;
        bool m_bDataReceived;
        object m_controlIn;
        bool m_bCancelBlock;
        /// <summary>
        /// Depth of nested Trigger calls. Only depth 1 runs the block, and input invalidations skip
        /// clearing outputs when the depth is above 1.
        /// </summary>
        long m_recursionCount;
        string m_strNamespace, m_strFormName, m_strControlName;
        bool m_diagramInitiated;
        /// <summary>
        /// Set through the interface. When false, PropertySet services only ActionIn pins instead
        /// of driving the pin logic.
        /// </summary>
        bool m_bIsWired;
        /// <summary>
        /// When a ControlIn wire exists, a run waits for control-in as well as data, and DataIn
        /// invalidations no longer clear the outputs.
        /// </summary>
        bool m_bControlInConnected;
        private object m_tagData;
        private TalroRixPin m_ciPin, m_coPin;
        protected ExceptionNotification m_exceptionNotification;
        License m_license = null;

        protected NumericUpDownX()
        {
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
            // The pin list must exist before the AddPin calls below. It is also ready before any
            // derived constructor adds its own pins, because base constructors run first.
            m_pinList = new Hashtable();
            // Every block gets a ControlIn pin and a ControlOut pin. The ControlOut pin sits in
            // the ControlOut group that RaiseControlOut validates.
            m_ciPin = AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
            m_coPin = AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
        }
        protected void CheckLicense(){}
	
        // -----------------------------------------------------------------
        // public properties
        // -----------------------------------------------------------------
        [ Browsable(false)]
        public object ControlIn {
            get {return m_controlIn;}
            // Writing ControlIn counts as a control-in signal: when wired, PropertySet routes it
            // to DataReceivedOnCI.
            set {m_controlIn = value; PropertySet(PinNames.ControlIn);}
        }
        /// <summary>
        /// Trigger clears this before raising PreRunBlock. Setting it from a handler or through
        /// YieldBlock skips RunBlock or the output events, and the outputs are re-validated
        /// instead.
        /// </summary>
        [ Browsable(false)]
        public bool CancelBlock
        {
            get { return m_bCancelBlock; }
            set { m_bCancelBlock = value; }
        }
        [ Browsable(false)]
        public string Status
        {
            get { return m_status; }
        }
        [ EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
        public string Namespace
        {
            get { return m_strNamespace; }
            set { m_strNamespace = value; }
        }
        [ EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
        public string FormName
        {
            get { return m_strFormName; }
            set { m_strFormName = value; }
        }
        [ EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
        public string ControlName
        {
            get { return m_strControlName; }
            set { m_strControlName = value; }
        }
        [ EditorBrowsableAttribute(EditorBrowsableState.Never), Browsable(false)]
        public object TalroRix_Tag
        {
            get { return m_tagData; }
            set { m_tagData = value; }
        }
	
        // [ flags ( things that control behavior )
        [ Browsable(true)]
        public bool AllowThrowExceptions {
            get {return m_bAllowThrowExceptions;}
            set {m_bAllowThrowExceptions=value;}
        }
        // ] flags

        // -----------------------------------------------------------------
        // virtual methods that provide the behavior of the control
        // -----------------------------------------------------------------
        protected virtual void RunBlock() {	} // Template Method
        /// <summary>
        /// Hooks for derived blocks. GenerateDataEvents is called from UpdateBlockOutputs to raise
        /// the data outputs, and InvokePendingActions runs from InvokeActionList before the action
        /// flags are cleared.
        /// </summary>
        protected virtual void GenerateDataEvents() {}		
        protected virtual void InvokePendingActions() {}

        /// <summary>
        /// Quick help falls back to the full help display unless overridden.
        /// </summary>
        protected virtual void QuickHelp() {
            ShowHelp();
        }
        protected virtual bool ShowPropertyPages() {
            return false;
        }
        protected virtual void ShowHelp() {
            // note: do not localize anything in here.  We resolve the help paths
            // for the xml, toc, chm, and help links in the TalroRix Help system by
            // querying the registry.  The reason we do this is so that there's only
            // one installation on the user's machine, even though multiple kits
            // may be hooked into a particular installation instance.
            try {
                // Help is shown only when a derived class has set a topic URL. The help file path
                // is looked up once and then cached in m_strHelpFile.
                if(m_strHelpUrl!=null) {
                    if(m_strHelpFile==null) {
                        RegistryKey key = Registry.LocalMachine;

                        // If the first key is missing, OpenSubKey returns null and GetValue
                        // throws, which moves on to the second key. A failure there is caught by
                        // the outer handler and no help appears.
                        try {
                            // try the .Net version key first
                            using (RegistryKey dotNetRegistryKey = key.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix for Visual Studio.Net")) {
                                m_strHelpFile = dotNetRegistryKey.GetValue("Path").ToString() + "TalroRix.chm";
                            }
                        } catch {
                            // try the component suite version
                            using (RegistryKey csRegistryKey = key.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix Component Suite")) {
                                m_strHelpFile = csRegistryKey.GetValue("Path").ToString() + "Components.chm";
                            }
                        }
                    }
                    Form help = new Form();
                    Help.ShowHelp(help, m_strHelpFile, m_strHelpUrl);
                }
            }
            catch (Exception) {
                // stub - nothing we can do here
            }
        }
        // called from diagram Init()
        public void Operate() {
            Diagram.ShowTrialVersionInfoOnce();
            // Trigger is called directly here, bypassing Pretrigger's input-validity and
            // received-data checks.
            Trigger();
        }

        protected void InvalidateAllOutputPins() {
            // Listeners are told the whole group set is invalid before the DataOut and ControlOut
            // pins are flipped. Input pins are left as they are.
            RaiseValidateGroup(PinGroup.All, false);
            foreach(TalroRixPin pin in m_pinList.Values) {
                if(pin.Type==PinType.DataOut || pin.Type==PinType.ControlOut) {
                    pin.Valid = false;
                }
            }
        }
        protected void ValidateAllOutputPins() {
            // Used when a run is skipped or cancelled, so outputs do not stay invalid after an
            // earlier invalidation.
            RaiseValidateGroup(PinGroup.All, true);
            foreach(TalroRixPin pin in m_pinList.Values) {
                if(pin.Type==PinType.DataOut || pin.Type==PinType.ControlOut) {
                    pin.Valid = true;
                }
            }
        }
        protected TalroRixPin AddPin(string name, PinType type, int groupNumber){
            TalroRixPin pin;
            bool bVerify = true;
            // In DEBUG builds, CheckPinRedundancy refuses a duplicate name and null is returned.
            // In other builds that call is removed, so the ArgumentException from Hashtable.Add is
            // caught instead, with the same null result.
            CheckPinRedundancy(name, ref bVerify);
            if(bVerify) {
                pin = new TalroRixPin(name, type, true, groupNumber);
                try {
                    m_pinList.Add(name, pin);
                    return pin;
                } 
                catch(System.ArgumentException) {
                }
            }
            return null;
        }

        void DataReceivedOnDI(TalroRixPin diPin)
        {
            if(diPin!=null) {
                diPin.Valid = true;
                // Only data and control-in arrivals set this flag. Settings and action arrivals
                // re-run Pretrigger but cannot start a Trigger on their own.
                m_bDataReceived = true;
                Pretrigger();
            }
        }
        void InvalidateDI(TalroRixPin diPin)
        {
            if(diPin!=null) {
                diPin.Valid = false;
                // During a nested run the outputs are left alone. With a ControlIn wire attached,
                // a data invalidation waits for control-in rather than clearing the outputs.
                if(m_recursionCount<=1 && !m_bControlInConnected) {
                    InvalidateAllOutputPins();
                }
            }
        }
        void ValidateDI(TalroRixPin diPin)
        {
            if(diPin!=null) {
                diPin.Valid = true; 
                Pretrigger();
            }
        }
        void DataReceivedOnSI(TalroRixPin siPin)
        {
            if(siPin!=null) {
                siPin.Valid = true; 
                Pretrigger();
            }
        }
        void InvalidateSI(TalroRixPin siPin)
        {
            // Settings invalidation marks only the pin and does not cascade to the outputs.
            if(siPin!=null)
                siPin.Valid = false;
        }
        void ValidateSI(TalroRixPin siPin)
        {
            if(siPin!=null) {
                siPin.Valid = true;
                Pretrigger();
            }
        }
        void DataReceivedOnCI(TalroRixPin ciPin)
        {
            if(ciPin!=null) {
                ciPin.Valid = true;
                m_bDataReceived = true;
                m_bControlInReceived = true;
                Pretrigger();
            }
        }
        void InvalidateCI(TalroRixPin ciPin)
        {
            if(ciPin!=null) {
                ciPin.Valid = false;
                if(m_recursionCount<=1)
                    InvalidateAllOutputPins();
            }
        }
        void ValidateCI(TalroRixPin ciPin)
        {
            if(ciPin!=null) {
                ciPin.Valid = true;
                Pretrigger();
            }
        }
        void DataReceivedOnAI(TalroRixPin aiPin)
        {
            if(aiPin!=null) {
                // An action arrival marks the pin pending without changing its validity. If all
                // inputs are valid, Pretrigger's InvokeActionList handles the action and clears
                // the flag.
                aiPin.ActionPending = true;
                Pretrigger();
            }
        }
        void InvalidateAI(TalroRixPin aiPin)
        {	}
        void ValidateAI(TalroRixPin aiPin)
        {
            if(aiPin!=null)
                Pretrigger();
        }
        /// <summary>
        /// Response pins are accepted here but have no effect in this class.
        /// </summary>
        void DataReceivedOnRI(TalroRixPin riPin)
        {	}
        void InvalidateRI(TalroRixPin riPin)
        {	}
        void ValidateRI(TalroRixPin riPin)
        {	}
        bool AllInputPinsAreValid()
        {
            // An empty pin list, or one without input pins, counts as all valid.
            bool allValid = true;
            foreach(TalroRixPin pin in m_pinList.Values) {
                if(pin.IsInputPin() && !pin.Valid) {
                    allValid = false;
                    break;
                }
            }
            return allValid;
        }
        protected void PropertySet(string propName)
        {
            if(Diagram.ShouldTerminate())
                return;
            if(m_bIsWired) {
                TalroRixPin pin = GetPin(propName);
                if(pin==null)
                {
                    // AssertPin breaks into the debugger only in DEBUG builds; in every build an
                    // unknown name is then ignored.
                    AssertPin(pin);
                    return;
                }
                // Output pins and other pin types fall through the switch without effect.
                switch(pin.Type) {
                    case PinType.DataIn:
                        DataReceivedOnDI(pin);
                        break;
                    case PinType.ControlIn:
                        DataReceivedOnCI(pin);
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
            else {
                TalroRixPin pin = GetPin(propName);
                // GetPin can return null here for an unknown name, which is ignored.
                if(pin!=null && pin.Type==PinType.ActionIn) {
                    // Unwired controls still run actions immediately: the pin is flagged,
                    // InvokePendingActions runs, and all pending flags are cleared.
                    pin.ActionPending = true;
                    InvokeActionList();
                    pin.ActionPending = false;
                }
            }
        }
        void setPropertyValid(string propName, bool valid)
        {
            if(m_bBusyValidating)
                return;

            TalroRixPin pin = GetPin(propName);
            if(pin!=null) {
                // Each input pin type has its own validate and invalidate pair. Pins of other
                // types, and unknown names, are ignored.
                switch(pin.Type) {
                    case PinType.ControlIn:
                        if(valid)
                            ValidateCI(pin);
                        else
                            InvalidateCI(pin);
                        break;
                    case PinType.DataIn:
                        if(valid)
                            ValidateDI(pin);
                        else
                            InvalidateDI(pin);
                        break;
                    case PinType.SettingsIn:
                        if(valid)
                            ValidateSI(pin);
                        else
                            InvalidateSI(pin);
                        break;
                    case PinType.ActionIn:
                        if(valid)
                            ValidateAI(pin);
                        else
                            InvalidateAI(pin);
                        break;
                    case PinType.ResponseIn:
                        if(valid)
                            ValidateRI(pin);
                        else
                            InvalidateRI(pin);
                        break;
                }
            }
        }
        // if all inputs are valid, 
        // then run the algorithm and validate the outputs
        void Pretrigger()
        {
            if(AllInputPinsAreValid()) {		
                // With ControlIn connected, new data alone only re-validates the outputs, and the
                // block runs once control-in has also arrived. Without a ControlIn wire, data
                // alone is enough.
                if(m_bDataReceived && (m_bControlInConnected==false || m_bControlInReceived))
                    Trigger();
                else
                    ValidateAllOutputPins();
                // Pending actions run after the block, whether it triggered or not, but only when
                // every input is valid.
                InvokeActionList();		// invoke pending actions
            }
        }
        protected void InvokeActionList()
        {
            // Derived classes handle their actions first, checking them with ActionPending. Every
            // ActionIn flag is then cleared, so each pending action is handled once.
            InvokePendingActions();
            foreach(TalroRixPin pin in m_pinList.Values)
                if(pin.Type==PinType.ActionIn)
                    pin.ActionPending = false;
        }
        void Trigger() {
            // The counter is raised before the try, so the finally always balances it. Re-entrant
            // calls, such as from a handler that sets an input, only raise and lower the counter;
            // only the outermost call runs the block.
            m_recursionCount++;
            try {
                if(m_recursionCount==1) {
                    m_bCancelBlock = false;
                    // A PreRunBlock handler may set CancelBlock to skip RunBlock. The outputs are
                    // then re-validated rather than left invalid.
                    RaisePreRunBlock();
                    if(!m_bCancelBlock) {
                        RunBlock();
                        RaisePostRunBlock();
                        // A PostRunBlock handler can still cancel, which suppresses the output
                        // events but keeps the outputs valid.
                        if(!m_bCancelBlock)
                            UpdateBlockOutputs();
                        else
                            ValidateAllOutputPins();
                    }
                    else
                        ValidateAllOutputPins();
                    // Received flags are cleared after every outermost run, cancelled or not. An
                    // exception skips this reset.
                    m_bDataReceived = false;
                    m_bControlInReceived = false;
                }
            } catch(Exception ee) {
                // With AllowThrowExceptions set, ReportError rethrows, and the finally still
                // restores the counter.
                ReportError(ee);
            } finally {
                m_recursionCount--;
            }
        }
        protected virtual void UpdateBlockOutputs()
        {
            // Order matters here. Data events validate their groups first, then status, then any
            // still-invalid DataOut pins, and ControlOut is raised last, after all data outputs
            // are valid.
            GenerateDataEvents();
            RaiseStatusReady();
            ValidateRemainingOutputs();
            RaiseControlOut();
        }
        bool getPropertyValid(string propName)
        {
            // Reads the table directly, without the DEBUG name check; an unknown name reports
            // false.
            TalroRixPin pin = (TalroRixPin)m_pinList[propName];
            if(pin!=null)
                return pin.Valid;
            return false;
        }

        // called from blocks inside RunBlock(), and too expensive to call each step
        protected void YieldBlock() {
            // Processes pending window messages during a long RunBlock. A terminating diagram sets
            // CancelBlock, which Trigger checks after PostRunBlock, so the output events are
            // skipped.
            Application.DoEvents();
            if(Diagram.ShouldTerminate()) {
                m_bCancelBlock = true;
            }
        }

        protected void RaiseEvent(EventHandler outputEvent, int groupNumber) {
            // validates all pins in this output group
            // prevents invalid output pins from cascading invalidations
            foreach(TalroRixPin pin in m_pinList.Values) {
                if(pin.GroupNumber == groupNumber)
                    pin.Valid = true;
            }
            if(outputEvent!=null)
            {
                EventArgs args = new EventArgs();
                outputEvent.Invoke(this, args);
            }
        }
        // validate any remaining invalid output pins, such as status pins
        protected void ValidateRemainingOutputs() {
            // Group numbers are collected without duplicates, so ValidateGroup fires once per
            // group. For example, invalid DataOut pins in groups 1, 1 and 3 give two events, for
            // groups 1 and 3.
            ArrayList validatedGroups = new ArrayList();

            foreach(TalroRixPin pin in m_pinList.Values) {
                if(pin.Type==PinType.DataOut && !pin.Valid) {
                    pin.Valid = true;
                    if(!validatedGroups.Contains(pin.GroupNumber))
                        validatedGroups.Add(pin.GroupNumber);
                }
            }
            if(validatedGroups.Count>0) {
                foreach(int groupNumber in validatedGroups)
                    RaiseValidateGroup(groupNumber, true);
            }
        }
        TalroRixPin GetPin(string name) {
            bool bVerify = true;
            // In DEBUG builds the name must match a property, event or method of the runtime type,
            // or null is returned. In other builds the call is removed, bVerify stays true, and
            // the Hashtable indexer yields null for a missing key.
            VerifyKeyName(name, ref bVerify);
            if(bVerify) {
                TalroRixPin pin = (TalroRixPin)m_pinList[name];
                return pin;
            }
            return null;
        }
        protected bool ActionPending(string name) {
            bool bVerify = true;
            VerifyKeyName(name, ref bVerify);
            if(bVerify) {
                TalroRixPin pin = (TalroRixPin)m_pinList[name];
                return pin.ActionPending;
            }
            return false;
        }
        protected void ReportError(Exception e) {
            RaiseErrorOccurred(e);
            // The error goes first to the ErrorOccurred event and then to ErrorManager, and is
            // only then optionally rethrown.
            ErrorManager.ThrowError(this, e);
            if(m_bAllowThrowExceptions)
                throw e;
        }

        // ITalroRix Interface Implementation...
        public event EventHandler PreRunBlock;
        protected void RaisePreRunBlock()
        {
            if(PreRunBlock!=null)
            {
                EventArgs args = new EventArgs();
                PreRunBlock(this, args);
            }
        }
        public event EventHandler PostRunBlock;
        protected void RaisePostRunBlock()
        {
            if(PostRunBlock!=null)
            {
                EventArgs args = new EventArgs();
                PostRunBlock(this, args);
            }
        }
        public event EventHandler ControlOut;
        protected void RaiseControlOut()
        {
            // RaiseEvent validates the pins of the event's group before any handler runs.
            RaiseEvent(ControlOut, PinGroup.ControlOut);
        }
        public event EventHandler StatusReady;
        protected void RaiseStatusReady()
        {
            RaiseEvent(StatusReady, PinGroup.Status);
        }
        public event ValidateGroupEventHandler ValidateGroup;
        protected void RaiseValidateGroup(int nGroupNumber, bool bValid)
        {
            if (ValidateGroup != null)
            {
                ValidateGroupEventArgs args = new ValidateGroupEventArgs(nGroupNumber, bValid);
                if(args != null)
                {
                    // While ValidateGroup handlers run, incoming SetPropertyValid calls are
                    // ignored. This stops a group (in)validation from echoing back into this
                    // control's own inputs. The flag is reset even if a handler throws.
                    m_bBusyValidating = true;
                    try
                    {
                        ValidateGroup(this, args);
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
            if(ErrorOccurred!=null)
            {
                ErrorOccurredEventArgs args = new ErrorOccurredEventArgs(e);
                if(args!=null)
                    ErrorOccurred(this, args);
            }
        }

#region ITalroRix interface properties
        /// <summary>
        /// These explicit interface members use the same fields as the public properties above, so
        /// both paths see the same values.
        /// </summary>
        string ITalroRix.Namespace
        {
            get{return m_strNamespace;}
            set{m_strNamespace = value;}
        }
        string ITalroRix.FormName
        {
            get{return m_strFormName;}
            set{m_strFormName = value;}
        }
        string ITalroRix.ControlName
        {
            get{return m_strControlName;}
            set{m_strControlName = value;}
        }

        object ITalroRix.Tag
        {
            get{return m_tagData;}
            set{m_tagData = value;}
        }
#endregion ITalroRix interface properties

#region ITalroRix interface methods

        /// <summary>
        /// Flags set by the diagram through the interface. IsWired and ControlInConnected steer
        /// PropertySet, Pretrigger and InvalidateDI.
        /// </summary>
        bool ITalroRix.GetDiagramInitiated()                { return m_diagramInitiated; }
        void ITalroRix.SetDiagramInitiated(bool value)    { m_diagramInitiated = value; }

        bool ITalroRix.GetIsWired()                            { return m_bIsWired; }
        void ITalroRix.SetIsWired(bool value)               { m_bIsWired = value; }

        bool ITalroRix.GetControlInConnected()                { return m_bControlInConnected; }
        void ITalroRix.SetControlInConnected(bool value)    { m_bControlInConnected = value; }

        bool ITalroRix.GetPropertyValid(string propName)     { return getPropertyValid(propName); }
        void ITalroRix.SetPropertyValid(string propName, bool bValid)    { setPropertyValid(propName, bValid); }
        void ITalroRix.ShowHelp()                                    { ShowHelp(); }
        void ITalroRix.QuickHelp()                                    { QuickHelp(); }
        bool ITalroRix.ShowPropertyPages()                            { return ShowPropertyPages(); }
        PinType ITalroRix.GetPinType(string propName)
        {
            // Unknown names report PinType.None rather than null.
            TalroRixPin pin = GetPin(propName);
            if(pin!=null)
                return pin.Type;
            else
                return PinType.None;
        }
#endregion ITalroRix interface methods

#region assertions

        /// <summary>
        /// This method, like the others in this region, is compiled with its calls only in DEBUG
        /// builds.
        /// </summary>
        [Conditional("DEBUG")]
        protected void TestOutputPinStates() {
            // debugging helpers
            bool bInvalidPins = false;
            ArrayList pinList = new ArrayList();
            foreach(TalroRixPin pin in m_pinList.Values) {
                if(pin.Type==PinType.DataOut && !pin.Valid) {
                    bInvalidPins = true;
                    pinList.Add(pin.Name);
                }
            }
            if(bInvalidPins) {
                foreach(string name in pinList) {
                    Debug.WriteLine("invalid pin: " + name);
                }
            }
        }

        [Conditional("DEBUG")]
        protected void VerifyKeyName(string pinName, ref bool bVerify) {
            System.Type classType = GetType();
            string verification = String.Empty;
            // Both non-public and public instance members are searched, first properties, then
            // events, then methods. The first match accepts the name.
            PropertyInfo pi = classType.GetProperty(pinName, BindingFlags.NonPublic|BindingFlags.Instance);
            PropertyInfo pi2 = classType.GetProperty(pinName, BindingFlags.Public | BindingFlags.Instance);

            if(pi!=null || pi2!=null) {
                bVerify = true;
                return;
            }
            EventInfo ei = classType.GetEvent(pinName, BindingFlags.NonPublic|BindingFlags.Instance);
            EventInfo ei2 = classType.GetEvent(pinName, BindingFlags.Public | BindingFlags.Instance);

            if(ei!=null || ei2!=null) {
                bVerify = true;
                return;
            }
            MethodInfo mi = classType.GetMethod(pinName, BindingFlags.NonPublic|BindingFlags.Instance);
            MethodInfo mi2 = classType.GetMethod(pinName, BindingFlags.Public | BindingFlags.Instance);

            if(mi!=null || mi2!=null) {
                bVerify = true;
                return;
            }
            // No member matched, so the pin lookup or action check relying on this result is
            // refused.
            bVerify = false;
            verification = String.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, this.ToString());
        }
        [Conditional("DEBUG")]
        protected void CheckPinRedundancy(string pinName, ref bool bVerify) {
            string verification = String.Empty;
            // A name already in the pin list clears bVerify, so AddPin does not create a second
            // pin.
            TalroRixPin pin = (TalroRixPin)m_pinList[pinName];
            if(pin!=null) {
                bVerify = false;
                verification = String.Format("*** {0} is already contained in the {1} pin list. ***", pinName, this.ToString());
            }
        }
        [Conditional("DEBUG")]
        protected void AssertPin(object ob) {
            if(ob==null)
                Debugger.Break();
        }
#endregion assertions

    } // end class NumericUpDownX
} // end namespace TalroRix.UI
