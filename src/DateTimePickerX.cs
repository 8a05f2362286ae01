/*
 * Turns a Windows Forms date/time picker into a block in a wired data-flow diagram. Each named
 * property is tracked as a pin in a hashtable, and a property setter calls PropertySet, which
 * marks the matching input pin valid and calls Pretrigger. Once every input pin is valid,
 * Pretrigger calls Trigger, which raises PreRunBlock, runs the overridable RunBlock, raises
 * PostRunBlock and then publishes outputs through UpdateBlockOutputs, unless a handler set
 * CancelBlock. Validity also comes in from the diagram through ITalroRix.SetPropertyValid and goes
 * out through the ValidateGroup event; a busy flag and a recursion counter stop these paths from
 * re-entering each other. The concrete DateTimePicker feeds its own ValueChanged back in as the
 * InputValue data pin and reports Value through DataReady.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;

namespace TalroRix.UI
{
    /// <summary>
    /// Designers open PostRunBlock as the default event, so double-clicking the control in the
    /// designer creates a handler that runs after RunBlock.
    /// </summary>
    [DefaultEvent("PostRunBlock")]
	public abstract class DateTimePickerX : System.Windows.Forms.DateTimePicker, ITalroRix
	{
        /// <summary>
        /// When true, ReportError rethrows the caught exception after raising ErrorOccurred and
        /// calling ErrorManager; when false, errors caught in Trigger are reported and then
        /// swallowed.
        /// </summary>
        private bool m_bAllowThrowExceptions = false;

        /// <summary>Contains the name of the default help file for this control.</summary>
        /// <remarks>This member may be queried in derived classes to open the associated TalroRix block help.</remarks>
        protected string        m_strHelpFile = null;
        /// <summary>Contains the location and topic of the control's help within m_strHelpFile.</summary>
        /// <remarks>This member may be queried in derived classes to open the associated TalroRix block help.</remarks>
        protected string        m_strHelpUrl = null;

        #region Licensing
        private System.ComponentModel.License m_license = null;
        #endregion

		protected DateTimePickerX()
		{
			// ControlIn starts as a boxed true rather than null.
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
			// Pin names are the hashtable keys, so each name can exist only once; AddPin relies on
			// this to reject duplicates.
			m_pinList = new Hashtable();

            // ControlIn is left ungrouped, while ControlOut belongs to PinGroup.ControlOut, so
            // RaiseControlOut marks it valid each time the ControlOut event is raised.
            m_ciPin = AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);
            m_coPin = AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
		}

		#region Licensing
		protected void CheckLicense()
		{
		}
		#endregion

        #region Control Inputs and Outputs

        [Browsable(false)]
        public object ControlIn
        {
            get
            {
                return m_controlIn;
            }
            // Any assignment, even of the same value, counts as a control signal: when the control
            // is wired, it marks the control-in pin received and may start a run.
            set
            {
                m_controlIn = value;
                PropertySet(PinNames.ControlIn);
            }
        }

        /// <summary>
        /// PreRunBlock or PostRunBlock handlers set this to true to skip RunBlock or the output
        /// update. Trigger resets it to false at the start of each top-level run, and YieldBlock
        /// sets it when the diagram should terminate.
        /// </summary>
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

        #endregion

		#region Control interface properties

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
		#endregion

        #region AllowThrowExceptions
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
        #endregion

		#region Control interface methods
		/// <summary>
		/// Does the block's work inside Trigger, between PreRunBlock and PostRunBlock; any
		/// exception thrown here is caught by Trigger and passed to ReportError.
		/// </summary>
		protected virtual void RunBlock()
		{
			
		}

		/// <summary>
		/// Called first by UpdateBlockOutputs; overrides raise their data-out events here, through
		/// RaiseEvent, so the pins of each event's group become valid before the handlers run.
		/// </summary>
		protected virtual void GenerateDataEvents()
		{
		}

		/// <summary>
		/// Called by InvokeActionList while action pins still carry ActionPending, so overrides can
		/// check ActionPending(name) for each action; all action flags are cleared as soon as this
		/// returns.
		/// </summary>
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

		/// <summary>
		/// Does nothing unless a derived class has set m_strHelpUrl. The help file path is read
		/// from the registry once and then cached in m_strHelpFile, and any exception, including
		/// one from a missing registry key, is caught by the outer handler.
		/// </summary>
		protected virtual void ShowHelp()
		{
            try
            {
                if (m_strHelpUrl != null)
                {
                    if (m_strHelpFile == null)
                    {

                        RegistryKey localMachine = Registry.LocalMachine;
                        RegistryKey filePath;

                        try
                        {
                            // If this key or its Path value is missing, the exception reaches the
                            // catch below, which tries the component-suite key with a different
                            // help file name.
                            using (filePath = localMachine.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix for Visual Studio.Net"))
                            {
                                m_strHelpFile = filePath.GetValue("Path").ToString() + "TalroRix.chm";
                            }
                        }
                        catch
                        {
                            using (filePath = localMachine.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix Component Suite"))
                            {
                                m_strHelpFile = filePath.GetValue("Path").ToString() + "Components.chm";
                            }
                        }
                    }

                    // Help.ShowHelp takes a parent control; a new form that is never shown is
                    // passed for that.
                    Form dummyForm = new Form();

                    Help.ShowHelp(dummyForm, m_strHelpFile, m_strHelpUrl);
                }

            }
            catch(Exception)
            {
            }
		}
		#endregion

		#region Data interface methods

        /// <summary>
        /// Runs the block directly and skips the input-validity checks in Pretrigger; Trigger still
        /// does no work if a run is already in progress on this control.
        /// </summary>
        public void Operate()
        {
            Diagram.ShowTrialVersionInfoOnce();
            Trigger();
        }


        /// <summary>
        /// Notifies ValidateGroup listeners for PinGroup.All first, then clears Valid on every
        /// DataOut and ControlOut pin; input pins keep their state.
        /// </summary>
        protected void InvalidateAllOutputPins()
        {
            RaiseValidateGroup(PinGroup.All, false);
            foreach (TalroRixPin pin in m_pinList.Values)
            {
                if ((pin.Type == PinType.DataOut) || (pin.Type == PinType.ControlOut))
                {
                    pin.Valid = false;
                }
            }
        }

        /// <summary>
        /// Mirror of InvalidateAllOutputPins: notifies listeners for PinGroup.All, then sets every
        /// DataOut and ControlOut pin valid.
        /// </summary>
        protected void ValidateAllOutputPins()
        {
            RaiseValidateGroup(PinGroup.All, true);
            foreach (TalroRixPin pin in m_pinList.Values)
            {
                if ((pin.Type == PinType.DataOut) || (pin.Type == PinType.ControlOut))
                {
                    pin.Valid = true;
                }
            }
        }

        /// <summary>
        /// When the name is already in the table, Hashtable.Add throws ArgumentException; the new
        /// pin is then dropped and null is returned, and the first pin with that name stays in
        /// place.
        /// </summary>
        protected TalroRixPin AddPin(string name, PinType type, int groupNumber)
        {
            TalroRixPin pin;

            pin = new TalroRixPin(name, type, true, groupNumber);
            try
            {
                m_pinList.Add(name, pin);
            }
            catch (ArgumentException)
            {
                return null;
            }

            return pin;
        }

        /// <summary>
        /// Setting m_bDataReceived makes Pretrigger run the block rather than only revalidate the
        /// outputs.
        /// </summary>
        private void DataReceivedOnDI(TalroRixPin diPin)
        {
            if (diPin != null)
            {
                diPin.Valid = true;
                m_bDataReceived = true;
                Pretrigger();
            }
        }

        /// <summary>
        /// Outputs are cleared only at recursion depth 0 or 1, so not from a nested Trigger, and
        /// only when no control-in wire is connected; when one is connected, InvalidateCI clears
        /// them instead.
        /// </summary>
        private void InvalidateDI(TalroRixPin diPin)
        {
            if (diPin != null)
            {
                diPin.Valid = false;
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

        /// <summary>
        /// A settings input only marks itself valid and leaves m_bDataReceived unset, so on its own
        /// it leads Pretrigger to revalidate outputs and run actions, not to run the block.
        /// </summary>
        private void DataReceivedOnSI(TalroRixPin siPin)
        {
            if (siPin != null)
            {
                siPin.Valid = true;
                Pretrigger();
            }
        }

        /// <summary>
        /// Unlike the data and control inputs, an invalid settings input leaves the output pins as
        /// they are.
        /// </summary>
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


        /// <summary>
        /// Sets both received flags, so Pretrigger can run the block even when a control-in wire is
        /// connected.
        /// </summary>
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

        /// <summary>
        /// Unlike InvalidateDI, this clears the outputs whether or not a control-in wire is
        /// connected.
        /// </summary>
        private void InvalidateCI(TalroRixPin ciPin)
        {
            if (ciPin != null)
            {
                ciPin.Valid = false;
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

        /// <summary>
        /// Sets ActionPending but not m_bDataReceived, so once all inputs are valid Pretrigger
        /// revalidates outputs and calls InvokeActionList, where InvokePendingActions sees the flag
        /// before it is cleared.
        /// </summary>
        private void DataReceivedOnAI(TalroRixPin aiPin)
        {
            if (aiPin != null)
            {
                aiPin.ActionPending = true;
                Pretrigger();
            }
        }

        private void InvalidateAI(TalroRixPin aiPin)
        {
            // nothing!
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
            // nothing!
        }

        private void InvalidateRI(TalroRixPin riPin)
        {
            // nothing!
        }

        private void ValidateRI(TalroRixPin riPin)
        {
            // nothing!
        }
        /// <summary>
        /// Returns true for an empty table or when no input pin is invalid, and stops at the first
        /// invalid one; TalroRixPin.IsInputPin decides which types count as inputs.
        /// </summary>
        private bool AllInputPinsAreValid()
        {
            bool bReturn = true;

            foreach (TalroRixPin pin in m_pinList.Values)
            {
                if (pin.IsInputPin() && !pin.Valid)
                {
                    bReturn = false;
                    break;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Called by derived setters with the property name, which is also the pin name; nothing
        /// happens once Diagram.ShouldTerminate returns true. When wired, the pin type picks the
        /// arrival handler: for example, the InputValue setter reaches DataReceivedOnDI, then
        /// Pretrigger, then Trigger. DataOut names fall through the switch and are ignored.
        /// </summary>
        protected void PropertySet(string propName)
        {
            if (!Diagram.ShouldTerminate())
            {
                if (m_bIsWired)
                {
                    TalroRixPin pin = this.GetPin(propName);
                    if (pin != null)
                    {
                        switch (pin.Type)
                        {
                            case PinType.ControlOut:
                                // do nothing here.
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

                    TalroRixPin pin = this.GetPin(propName);

                    // When the control is not wired, only action pins react to a property set.
                    // GetPin returns null for a name that is not in the pin list, and that name is
                    // ignored.
                    if (pin != null && pin.Type == PinType.ActionIn)
                    {

                        // InvokeActionList clears the flag on every action pin, this one included.
                        pin.ActionPending = true;

                        InvokeActionList();

                        pin.ActionPending = false;
                    }
                }
            }
        }


        //VERY VERY IMPORTANT RULE !!!!
        //Output pins should NEVER be invalidated or validated by this method.
        //Doing so will cause VERY BAD RECURSION!!!!
        private void setPropertyValid(string propName, bool valid)
        {
            // Ignored while RaiseValidateGroup is dispatching, so validity changes that
            // ValidateGroup handlers echo back do not re-enter the pin handlers.
            if (!m_bBusyValidating)
            {
                TalroRixPin pin = GetPin(propName);
                if (pin != null)
                {
                    switch (pin.Type)
                    {
                        // ControlOut, and DataOut by falling through the switch, change nothing
                        // here.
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
                                ValidateDI(pin);
                            }
                            else
                            {
                                InvalidateDI(pin);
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
        /// Does nothing until every input pin is valid. Example, wired with ControlIn connected:
        /// setting InputValue sets the data flag but not the control flag, so outputs are only
        /// revalidated; a later ControlIn set makes both flags true and Trigger runs. Actions are
        /// invoked in every case once the inputs are valid.
        /// </summary>
        private void Pretrigger()
        {
            if (AllInputPinsAreValid())
            {
                if (m_bDataReceived)
                {
                    if (!m_bControlInConnected || m_bControlInReceived)
                    {
                        Trigger();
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

                InvokeActionList();
            }
        }

        /// <summary>
        /// Action pins are cleared only after InvokePendingActions returns, so overrides can still
        /// read them with ActionPending.
        /// </summary>
        protected void InvokeActionList()
        {
            InvokePendingActions();

            foreach(TalroRixPin pin in m_pinList.Values)
            {
                if (pin.Type == PinType.ActionIn)
                {
                    pin.ActionPending = false;
                }
            }
        }

        /// <summary>
        /// m_recursionCount counts nested entries, and only the outermost call (count 1) does any
        /// work; a handler or RunBlock that sets a property and re-enters Pretrigger therefore does
        /// not start a second run. The finally block keeps the count balanced even when ReportError
        /// rethrows.
        /// </summary>
        private void Trigger()
        {
            m_recursionCount++;

            try
            {
                if (m_recursionCount == 1)
                {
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
                            // A run cancelled after RunBlock only marks the outputs valid, so no
                            // DataReady, StatusReady or ControlOut is raised for it.
                            ValidateAllOutputPins();
                        }
                    }
                    else
                    {
                        ValidateAllOutputPins();
                    }

                    // The received flags are cleared after a top-level run, whether it completed
                    // or was cancelled; an exception jumps past these lines to the catch.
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
                m_recursionCount--;
            }

        }

        /// <summary>
        /// Data events come first, then status; DataOut pins that no event validated are then set
        /// valid and announced by group, and ControlOut is raised last, once every DataOut pin is
        /// valid.
        /// </summary>
        protected virtual void UpdateBlockOutputs()
        {
            GenerateDataEvents();

            RaiseStatusReady();

            ValidateRemainingOutputs();

            RaiseControlOut();
        }

        /// <summary>
        /// The Hashtable indexer returns null for an unknown name, so an unknown property reads as
        /// invalid.
        /// </summary>
        private bool getPropertyValid(string propName)
        {
            TalroRixPin pin = (TalroRixPin)(m_pinList[propName]);
            return ((pin != null) && (pin.Valid));
        }

        /// <summary>
        /// Meant for long RunBlock overrides: it pumps the message queue, then sets CancelBlock
        /// when the diagram should terminate, so the loop can stop and Trigger skips the output
        /// update after PostRunBlock.
        /// </summary>
        protected void YieldBlock()
        {
            Application.DoEvents();

            if (Diagram.ShouldTerminate())
            {
                m_bCancelBlock = true;
            }
        }

        /// <summary>
        /// Pins of the group are marked valid before the handlers run, so a handler that asks this
        /// control about those outputs sees them valid.
        /// </summary>
        protected void RaiseEvent(EventHandler outputEvent, int groupNumber)
        {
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

        /// <summary>
        /// Example: DataOut pins in groups 1 and 2, where GenerateDataEvents raised only group 1.
        /// Group 2's pin is still invalid, so it is set valid and ValidateGroup is raised once for
        /// group 2. Each group number is listed once, even when several pins share it.
        /// </summary>
        protected void ValidateRemainingOutputs()
        {
            ArrayList groupNumbers = new ArrayList();

            foreach (TalroRixPin pin in m_pinList.Values)
            {
                if (pin.Type == PinType.DataOut)
                {
                    if (!pin.Valid)
                    {
                        pin.Valid = true;
                        if (!groupNumbers.Contains(pin.GroupNumber))
                        {
                            groupNumbers.Add(pin.GroupNumber);
                        }
                    }
                }
            }

            if (groupNumbers.Count > 0)
            {
                foreach (int num in groupNumbers)
                {
                    RaiseValidateGroup(num, true);
                }
            }
        }

        private TalroRixPin GetPin(string name)
        {
            TalroRixPin pin = (TalroRixPin)m_pinList[name];
            return pin;
        }

        /// <summary>
        /// The name must belong to an added pin, because the lookup result is used without a null
        /// check.
        /// </summary>
        protected bool ActionPending(string name)
        {
            TalroRixPin pin = (TalroRixPin)m_pinList[name];
            return pin.ActionPending;
        }
        /// <summary>
        /// ErrorOccurred handlers run first, then ErrorManager is called; the exception is rethrown
        /// only when AllowThrowExceptions is true.
        /// </summary>
        protected void ReportError(Exception e)
        {
            RaiseErrorOccurred(e);
            ErrorManager.ThrowError(this, e);
            if(m_bAllowThrowExceptions)
                throw e;
        }

        #endregion

        #region Events
        public event EventHandler PreRunBlock;

        protected void RaisePreRunBlock()
        {
            if (PreRunBlock != null)
            {
                EventArgs e = new EventArgs();
                PreRunBlock(this, e);
            }
        }

        public event EventHandler PostRunBlock;

        protected void RaisePostRunBlock()
        {
            if (PostRunBlock != null)
            {
                EventArgs e = new EventArgs();
                PostRunBlock(this, e);
            }
        }

        public event EventHandler ControlOut;

        protected void RaiseControlOut()
        {
            RaiseEvent(ControlOut, PinGroup.ControlOut);
        }

        public event EventHandler StatusReady;

        protected void RaiseStatusReady()
        {
            RaiseEvent(StatusReady, PinGroup.Status);
        }

        public event ValidateGroupEventHandler ValidateGroup;

        /// <summary>
        /// m_bBusyValidating is set while the handlers run and cleared in finally, so a handler
        /// that throws still leaves setPropertyValid working afterwards.
        /// </summary>
        protected void RaiseValidateGroup(int nGroupNumber, bool bValid)
        {
            if (ValidateGroup != null)
            {
                ValidateGroupEventArgs vgea = new ValidateGroupEventArgs(nGroupNumber, bValid);
                if (vgea != null)
                {
                    m_bBusyValidating = true;
                    try
                    {
                        ValidateGroup(this, vgea);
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
                ErrorOccurredEventArgs eoea = new ErrorOccurredEventArgs(e);
                if (eoea != null)
                {
                    ErrorOccurred(this, eoea);
                }
            }
        }
        #endregion

        #region ITalroRix Members

        /// <summary>
        /// The explicit interface members read and write the same fields as the public Namespace,
        /// FormName and ControlName properties.
        /// </summary>
        string ITalroRix.Namespace
        {
            get
            {
                return (m_strNamespace);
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
                return (m_strFormName);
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
                return (m_strControlName);
            }
            set
            {
                m_strControlName = value;
            }
        }

        /// <summary>
        /// Maps to m_tagData, the same field as TalroRix_Tag, not the Control.Tag property.
        /// </summary>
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

        /// <summary>
        /// Switches PropertySet between pin handling and the unwired path, where only action pins
        /// react.
        /// </summary>
        void ITalroRix.SetIsWired(bool value)
        {
            m_bIsWired = value;
        }

        bool ITalroRix.GetControlInConnected()
        {
            return m_bControlInConnected;
        }

        /// <summary>
        /// Read by Pretrigger, to decide whether the block waits for ControlIn, and by
        /// InvalidateDI.
        /// </summary>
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
        /// Returns PinType.None for a name that is not in the pin table.
        /// </summary>
        PinType ITalroRix.GetPinType(string propName)
        {
            TalroRixPin pin = GetPin(propName);
            if (pin != null)
            {
                return pin.Type;
            }
            else
            {
                return PinType.None;
            }
        }

        #endregion

        #region TalroRix Development Error Checking
        /// <summary>
        /// Conditional on DEBUG, so calls to it are removed from non-DEBUG builds; it collects the
        /// names of DataOut pins that are still invalid.
        /// </summary>
        [Conditional("DEBUG")]
        protected void TestOutputPinStates()
        {
            bool bTestFail = false;

            ArrayList sl = new ArrayList();

            foreach(TalroRixPin pin in m_pinList.Values)
            {
                if ((pin.Type == PinType.DataOut) && !pin.Valid)
                {
                    bTestFail = true;
                    sl.Add(pin.Name);
                }
            }

            if (bTestFail)
            {
                foreach (string s in sl)
                {
                }
            }
        }


        /// <summary>
        /// Sets bVerify true when the pin name matches an instance property, event or method of the
        /// runtime type, public or not, checked in that order, and false otherwise. Because of the
        /// Conditional attribute, non-DEBUG builds drop the call and the ref argument keeps the
        /// caller's value.
        /// </summary>
        [Conditional("DEBUG")]
        protected void VerifyKeyName(string pinName, ref bool bVerify)
        {
            Type t = this.GetType();

            string strMessageLn = string.Empty;

            System.Reflection.PropertyInfo  pInfoPublic = t.GetProperty(pinName, BindingFlags.Public | BindingFlags.Instance);
            System.Reflection.PropertyInfo  pInfoNonPublic = t.GetProperty(pinName, BindingFlags.NonPublic | BindingFlags.Instance);
            
            if (pInfoPublic != null || pInfoNonPublic != null)
            {
                bVerify = true;
                return;
            }
            
            System.Reflection.EventInfo eInfoPublic = t.GetEvent(pinName, BindingFlags.Public | BindingFlags.Instance);
            System.Reflection.EventInfo eInfoNonPublic = t.GetEvent(pinName, BindingFlags.NonPublic | BindingFlags.Instance);
            
            if (eInfoPublic != null || eInfoNonPublic != null)
            {
                bVerify = true;
                return;
            }

            System.Reflection.MethodInfo mInfoPublic = t.GetMethod(pinName, BindingFlags.Public | BindingFlags.Instance);
            System.Reflection.MethodInfo mInfoNonPublic = t.GetMethod(pinName, BindingFlags.NonPublic | BindingFlags.Instance);
            
            if (mInfoPublic != null || mInfoNonPublic != null)
            {
                bVerify = true;
                return;
            }

            bVerify = false;
            strMessageLn = string.Format("*** {0} is not a Property, Event or Method of {1}. ***", pinName, this.ToString());
        }

        /// <summary>
        /// Only ever sets bVerify to false, so the caller has to initialise it to true before the
        /// call.
        /// </summary>
        [Conditional("DEBUG")]
        protected void CheckPinRedundancy(string pinName, ref bool bVerify)
        {
            string strMessageLn = string.Empty;

            TalroRixPin pin = (TalroRixPin)(m_pinList[pinName]);

            if (pin != null)
            {
                bVerify = false;
                strMessageLn = string.Format("*** {0} is already contained in the {1} pin list. ***", pinName, this.ToString());
            }
        }

        /// <summary>
        /// Breaks into an attached debugger when passed null, such as a pin that AddPin rejected as
        /// a duplicate.
        /// </summary>
        [Conditional("DEBUG")]
        protected void AssertPin(object ob)
        {
            if (ob == null)
            {
                Debugger.Break();
            }
        }

        #endregion

        #region Member Variables
        protected string m_status = string.Empty;
        private Hashtable m_pinList;
        private bool m_bControlInReceived = false;
        private bool m_bDataReceived = false;
        private object m_controlIn;
        private bool m_bCancelBlock = false;
        /// <summary>
        /// Outside a run this is 0, and during the top-level Trigger it is 1; higher values mean
        /// re-entrant calls.
        /// </summary>
        private long m_recursionCount = 0;
        private string m_strNamespace;
        private string m_strFormName;
        private string m_strControlName;
        private bool m_diagramInitiated = false;
        private bool m_bIsWired = false;
        private bool m_bControlInConnected = false;
        /// <summary>
        /// True only while ValidateGroup handlers run; setPropertyValid ignores all calls during
        /// that time.
        /// </summary>
        private bool m_bBusyValidating = false;
        private object m_tagData;
        private TalroRixPin m_ciPin;
        private TalroRixPin m_coPin;
        #endregion
        
        /// <summary>Contains the exception notification object for this control.</summary>
        /// <remarks>This member is used by sub-classes to report exception messages.</remarks>
        protected ExceptionNotification m_exceptionNotification;
    }

	/// <summary>
	/// Licensing goes through TalroRixLicenseProvider, and the toolbox bitmap is looked up by this
	/// class's own type.
	/// </summary>
	[System.ComponentModel.LicenseProviderAttribute(typeof(TalroRixLicenseProvider))]
	[System.Drawing.ToolboxBitmapAttribute(typeof(DateTimePicker))]
	public class DateTimePicker : DateTimePickerX
	{
		///<summary>Constructor.</summary>
		public DateTimePicker()
		{
			CheckLicense();
			// A topic path inside the help file that ShowHelp resolves.
			m_strHelpUrl = @"Controls\GUI\Date_Time_Picker_control.htm";
			// Value is in group 1, the group GenerateDataEvents raises DataReady for, so raising
			// DataReady marks the Value pin valid.
			AddPin("InputValue", PinType.DataIn, PinGroup.None);
			AddPin("Value", PinType.DataOut, 1);
		}

		/// <summary>
		/// Every change of the picker, whether by the user or by code, is routed through InputValue
		/// so it reaches PropertySet; a change made by the InputValue setter itself can raise
		/// ValueChanged and re-enter that setter.
		/// </summary>
		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			this.InputValue = base.Value;
		}

		/// <summary>
		/// Has no work of its own: the InputValue setter already applies the value, so a run only
		/// publishes outputs.
		/// </summary>
		protected override void RunBlock()
		{
		}

		protected override void GenerateDataEvents()
		{
			// Raises DataReady with group 1, which marks the Value pin valid first.
			RaiseEvent(DataReady, 1);
		}

		#region Pin pin properties

		#region DataReady
		public event System.EventHandler DataReady;
		#endregion DataReady

		#region InputValue

		[Category("Inputs")]
		[Description("Input DateTimePicker value")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.DateTime InputValue
		{
			// Returns base.Value, not the stored input, so a value that was clamped or skipped
			// reads back as what the picker shows.
			get
			{
				return base.Value;
			}
			set
			{
				m_InputValue = value;
				// m_DateZero is never assigned and keeps the default DateTime; an input equal to
				// it leaves the picker unchanged, yet PropertySet still reports the pin as set.
				if(value != m_DateZero)
				{
					// Values are clamped to MinDate and MaxDate, because the DateTimePicker.Value
					// setter throws ArgumentOutOfRangeException outside that range; a date earlier
					// than MinDate therefore reads back as MinDate.
					if(m_InputValue < base.MinDate)
					{
						base.Value = base.MinDate;
					}
					else if(m_InputValue > base.MaxDate)
					{
						base.Value = base.MaxDate;
					}
					else
					{
						base.Value = m_InputValue;
					}
				}
				PropertySet("InputValue");
			}
		}
		#endregion InputValue

        #region Format Property (overridden)
        // This is the same as the base Property but turns ShowUpDown on for Time and off for all but Custom

        public new System.Windows.Forms.DateTimePickerFormat Format
        {
            get
            {
                return base.Format;
            }
            // Custom leaves ShowUpDown as it was. Because this property hides the base one with
            // new, code that holds the control through a base DateTimePicker reference sets
            // base.Format and skips this logic.
            set
            {
                base.Format = value;
                switch (value)
                {
                    case System.Windows.Forms.DateTimePickerFormat.Time:
                        {
                            ShowUpDown = true;
                            break;
                        }
                    case System.Windows.Forms.DateTimePickerFormat.Custom:
                        {
                            break;
                        }
                    default:
                        {
                            ShowUpDown = false;
                            break;
                        }
                }
            }
        }
        #endregion Format Property
		#endregion


		#region Member Variables
		/// <summary>
		/// Holds the last raw input before clamping; only the setter writes to it.
		/// </summary>
		private DateTime m_InputValue;
		private DateTime m_DateZero;
		#endregion Member Variables
	}
}
