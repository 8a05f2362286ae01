/*
 * Turns a text box into a diagram block that keeps named pins in a table, tracks which are valid
 * and decides when the derived block runs. Input comes either from a property setter calling
 * PropertySet or from the host calling SetPropertyValid through the interface; both mark pins and
 * call Pretrigger. Pretrigger calls Trigger only when every input pin is valid and data has
 * arrived, plus ControlIn when it is connected. Trigger raises PreRunBlock, calls RunBlock, raises
 * PostRunBlock and then UpdateBlockOutputs, which raises data events, StatusReady and finally
 * ControlOut. m_recursionCount limits the work to the outermost Trigger, and m_bBusyValidating
 * makes validity changes wait until ValidateGroup handlers return.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using TalroRixPins = System.Collections.Hashtable;
using System.Diagnostics;
using Microsoft.Win32;

namespace TalroRix.UI {
  /// <summary>
  /// Makes PostRunBlock the event the forms designer wires up when the control is double-clicked.
  /// </summary>
  [ DefaultEvent("PostRunBlock") ]
  public abstract class NumericTextX : System.Windows.Forms.TextBox, ITalroRix {

    /// <summary>
    /// When true, ReportError rethrows the exception after raising ErrorOccurred.
    /// </summary>
    bool m_bAllowThrowExceptions;
    protected string m_strHelpFile;
    protected string m_strHelpUrl;
    /// <summary>
    /// True only while ValidateGroup handlers run; setPropertyValid ignores every call made during
    /// that time.
    /// </summary>
    bool m_bBusyValidating;
    protected string m_status;
    /// <summary>
    /// Pins keyed by name; names are unique because AddPin refuses a duplicate.
    /// </summary>
    TalroRixPins m_pinList;
    private  bool m_bControlInReceived;
    /// <summary>
    /// Set when data arrives on a DataIn or ControlIn pin and cleared at the end of the outermost
    /// Trigger; Pretrigger needs it before it will run the block.
    /// </summary>
    private  bool m_bDataReceived;
    private  object m_controlIn;
    /// <summary>
    /// Reset at the start of each outer run; a PreRunBlock or PostRunBlock handler, or YieldBlock,
    /// sets it to skip the rest of the run.
    /// </summary>
    private  bool m_bCancelBlock;
    /// <summary>
    /// Depth of nested Trigger calls; only depth 1 runs the block, and the invalidate methods read
    /// it too.
    /// </summary>
    private  long m_recursionCount;
    private  string m_strNamespace;
    private  string m_strFormName;
    private  string m_strControlName;
    private  bool m_diagramInitiated;
    /// <summary>
    /// Chooses the PropertySet mode: full pin processing when wired, action pins only when not.
    /// </summary>
    private  bool m_bIsWired;
    /// <summary>
    /// When true, Pretrigger also waits for ControlIn, and InvalidateDI leaves the outputs alone.
    /// </summary>
    private  bool m_bControlInConnected;
    private  object m_tagData;
    private  TalroRixPin m_ciPin, m_coPin;
    protected ExceptionNotification m_exceptionNotification;

    private System.ComponentModel.License m_license = null;
    
    /// <summary>
    /// m_pinList must exist before the first AddPin, so the pin table is built after the plain
    /// fields and before the ControlIn and ControlOut pins are added.
    /// </summary>
    protected NumericTextX() {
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
      Wire.AddTalroRixControl (this);

      // Add Input pins
      m_pinList = new TalroRixPins();
      // ControlIn belongs to no output group, while ControlOut has its own group so
      // RaiseControlOut revalidates just that pin.
      m_ciPin = AddPin (PinNames.ControlIn, PinType.ControlIn, PinGroup.None);

      // Add Output pins
      m_coPin = AddPin (PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);
    }    

    protected void CheckLicense(){
    }

    /// <summary>
    /// Writing ControlIn goes through PropertySet, so on a wired block it marks the ControlIn pin
    /// valid, sets both received flags and tries to run.
    /// </summary>
    [ Browsable (false) ]
    public  object  ControlIn { 
      get { return m_controlIn; }
      set { 
        m_controlIn = value; 
        PropertySet(PinNames.ControlIn);
      }
    }
    /// <summary>
    /// Public so PreRunBlock and PostRunBlock handlers can cancel the current run.
    /// </summary>
    [ Browsable (false) ]
    public bool CancelBlock {
      get { return m_bCancelBlock; }
      set { m_bCancelBlock = value; }
    }	
  
    //----------------------------------------------
    [ Browsable (false) ]
    public string Status { get {return m_status;} } // m_status is protected

    //----------------------------------------------
    // These must be specifically implemented as they are public membmers and must 
    // not be hidden from the designer. Additional properties can be exposed elsewhere
    // as required depending on the block.
    //
    [ Browsable (false) ]
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public string Namespace  { get {return m_strNamespace;} set {m_strNamespace = value;} }

    [ Browsable (false) ]
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public string FormName { get {return m_strFormName;} set {m_strFormName = value;} }

    [ Browsable (false) ]
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public string ControlName { get { return m_strControlName; } set { m_strControlName = value; }  }

    [ Browsable (false) ]
    [ EditorBrowsable(EditorBrowsableState.Advanced) ]
    public object TalroRix_Tag { get { return m_tagData; } set  { m_tagData = value; } }  

    [ Browsable (true) ]
    public bool AllowThrowExceptions {
      get { return m_bAllowThrowExceptions; }
      set { m_bAllowThrowExceptions = value; }
    }	
  
    //--------------------------------------------------

    protected virtual void RunBlock() {}
    /// <summary>
    /// Called from UpdateBlockOutputs after RunBlock; overrides raise their output events here, and
    /// NumericText raises DataReady only for valid text.
    /// </summary>
    protected virtual void GenerateDataEvents() {}
    /// <summary>
    /// Runs before InvokeActionList clears the action flags, so an override can still read
    /// ActionPending for each action pin.
    /// </summary>
    protected virtual void InvokePendingActions() {}

    //----------------------------------------------
    #region Default Block Methods and External Callbacks
    protected virtual void QuickHelp()
    {
      ShowHelp();
    }
    
    protected virtual bool ShowPropertyPages()
    {
      return false;
    }

    /// <summary>
    /// Does nothing unless m_strHelpUrl is set; the help file path is looked up once and kept in
    /// m_strHelpFile for later calls.
    /// </summary>
    protected virtual void ShowHelp()
    {
      try
      {
          if (m_strHelpUrl != null)
          {
              if (m_strHelpFile == null)
              {
                  RegistryKey rk = Registry.LocalMachine;

                  RegistryKey sk1;
                  RegistryKey sk2;
                  try
                  {
                      // OpenSubKey returns null for a missing key, so GetValue throws and the
                      // catch tries the second key.
                      using (sk1 = rk.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix for Visual Studio.Net"))
                      {
                          m_strHelpFile = sk1.GetValue("Path").ToString() + "TalroRix.chm";
                      }
                  }
                  catch
                  {
                      // If the second key is missing too, the exception reaches the outer catch
                      // and no help appears.
                      using (sk2 = rk.OpenSubKey(@"SOFTWARE\TalroRix Technology\TalroRix Component Suite"))
                      {
                          m_strHelpFile = sk2.GetValue("Path").ToString() + "Components.chm";
                      }
                  }
              }
              // Attempts to open a help file in an external window
              Form parentForm = new Form();
              // A new Form serves as the parent window for the help viewer.
              Help.ShowHelp((Control)parentForm, m_strHelpFile, m_strHelpUrl);
          }
      }
      catch (Exception)
      {
      }
    }

    #endregion

    //----------------------------------------------
    public void Operate() { 
      // Calls Trigger directly, so the input validity checks of Pretrigger are not applied.
      Diagram.ShowTrialVersionInfoOnce();
      Trigger();
    }

    //----------------------------------------------
    #region TalroRix implementation

    protected void InvalidateAllOutputPins()
    {
      // First, tell host control output pins have become invalidated
      RaiseValidateGroup(PinGroup.All, false);
      
      // Now, invalidate all output pins
      foreach (TalroRixPin pin in m_pinList.Values)
      {
        // Only DataOut and ControlOut pins change; input pins keep their state, and the host hears
        // about it first through group All.
        if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut)
        {
          pin.Valid = false;
        }
      }
    }

    /// <summary>
    /// Used when a run is skipped or cancelled, so blocks further down the diagram are not left
    /// waiting on invalid outputs.
    /// </summary>
    protected void ValidateAllOutputPins()
    {
      // First, tell host control output pins have become validated
      RaiseValidateGroup(PinGroup.All, true);

      // Now, validate all output pins
      foreach (TalroRixPin pin in m_pinList.Values)
      {
        if (pin.Type == PinType.DataOut || pin.Type == PinType.ControlOut)
        {
          pin.Valid = true;
        }
      }
    }
    
    protected TalroRixPin AddPin (string name, PinType type, int groupNumber) {
      // Hashtable.Add throws ArgumentException for a duplicate name and ArgumentNullException, a
      // subclass, for a null name; both are caught and give null while the earlier pin stays.
      TalroRixPin pin = new TalroRixPin (name, type, true, groupNumber);
      try {
        m_pinList.Add (name, pin);
        return pin;
      }
      catch(ArgumentException) {}          
      return null; // if not successful
    }

    // DataInput methods
    private void DataReceivedOnDI (TalroRixPin diPin)
    {
      if(diPin != null) { // also handles null diPin passed to it
        diPin.Valid = true;
        m_bDataReceived = true; 
        Pretrigger();
      }
    }
    private void InvalidateDI (TalroRixPin diPin)  
    {
      if(diPin != null) {
        diPin.Valid = false;
        // Invalidate outputs now - they will not be set this time around
        if (m_recursionCount <= 1 && m_bControlInConnected == false)
        {
          InvalidateAllOutputPins();
        }
      }
    } 
    private void ValidateDI (TalroRixPin diPin)  
    {
      if(diPin != null) {
        diPin.Valid = true;
        Pretrigger();
      }
    } 

    // ScalarInput methods
    private void DataReceivedOnSI (TalroRixPin siPin)
    {
      // A settings pin becomes valid but m_bDataReceived is not set, so on its own it only lets
      // Pretrigger validate the outputs without running the block.
      if(siPin != null) {
        siPin.Valid = true;
        Pretrigger();
      }
    }
    private void InvalidateSI (TalroRixPin siPin)  
    {
      // Invalidating a settings pin does not touch the outputs, unlike data and control inputs.
      if(siPin != null) {
        siPin.Valid = false;
      }
    } 
    private void ValidateSI (TalroRixPin siPin)  
    {
      if(siPin != null) {
        siPin.Valid = true;
        Pretrigger();
      }
    } 

    // ControlInput methods
    private void DataReceivedOnCI (TalroRixPin ciPin)
    {            
      // Sets both received flags, so a connected ControlIn can release a run once data has
      // arrived.
      if(ciPin != null) {
        ciPin.Valid = true;
        m_bDataReceived = true;
        m_bControlInReceived = true;
        Pretrigger();
      }
    }
    private void InvalidateCI (TalroRixPin ciPin)  
    {
      if(ciPin != null) {
        ciPin.Valid = false;
        // Unlike InvalidateDI, this does not depend on whether ControlIn is connected.
        if (m_recursionCount <= 1)
        {
          InvalidateAllOutputPins();
        }
      }
    } 
    private void ValidateCI (TalroRixPin ciPin)  
    {
      if(ciPin != null) {
        ciPin.Valid = true;
        Pretrigger();
      }
    } 

    // ActionInput methods
    private void DataReceivedOnAI (TalroRixPin aiPin)
    {
      if(aiPin != null) { // also handles null aiPin passed to it
        // The pending flag lasts until InvokeActionList clears it at the end of this Pretrigger,
        // if all inputs are valid.
        aiPin.ActionPending = true;
        Pretrigger();
      }
    }
    private void InvalidateAI (TalroRixPin aiPin)  {}
    private void ValidateAI (TalroRixPin aiPin)  
    {
      if(aiPin != null) {  // also handles null aiPin passed to it
        Pretrigger();
      }
    } 

    // ReferenceInput methods
    private void DataReceivedOnRI (TalroRixPin riPin){}
    /// <summary>
    /// Response inputs are accepted by the switches but change no state.
    /// </summary>
    private void InvalidateRI (TalroRixPin riPin) {}
    private void ValidateRI (TalroRixPin riPin) {}

    /// <summary>
    /// Returns true when the block has no input pins, and stops at the first invalid one.
    /// </summary>
    private bool AllInputPinsAreValid()
    {
      bool bValid = true;
      foreach (TalroRixPin pin in m_pinList.Values)
      {
        if (pin.IsInputPin() && pin.Valid == false)
        {
          bValid = false;
          break;
        }
      }
      return bValid;
    }
    
    //------------------------------------------
    protected void PropertySet(string propName)
    {

      // Once the diagram should terminate, property writes no longer reach any pin.
      if (Diagram.ShouldTerminate() == false)
      {
        if (m_bIsWired) {
          // The Hashtable indexer gives null for an unknown key, so writes to properties without a
          // pin are ignored.
          TalroRixPin pin = GetPin(propName);
          if (pin != null) 
          {
            switch(pin.Type) {
            // ControlOut is an output, so a write naming it changes nothing.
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
            default:
              break;
            }
          }
        }
        else
        {
          TalroRixPin pin = GetPin(propName);
          // On an unwired block, a name that is not a registered pin is ignored.
          if (pin != null && pin.Type == PinType.ActionIn)
          {
            // The flag is raised only for this call so InvokePendingActions sees the action; other
            // pin types on an unwired block never run it.
            pin.ActionPending = true;
            InvokeActionList();
            pin.ActionPending = false;
          }
        }
      }
    }
    private void setPropertyValid(string propName, bool valid)
    {
      // Skipped while ValidateGroup handlers run, so the host's reaction to a group notice cannot
      // start another validation pass.
      if (m_bBusyValidating == false) {
        TalroRixPin pin = GetPin(propName);
        if (pin != null) 
        {
          switch(pin.Type) {
          // Output pins cannot be validated from outside; only input pin types are handled.
          case PinType.ControlOut: // Not allowed
            break;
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
              ValidateAI (pin);
            else
              InvalidateAI (pin);
            break;
          case PinType.ResponseIn:
            if (valid)
              ValidateRI (pin);
            else
              InvalidateRI (pin);
            break;
          default:
            break;
          }	      
        }
      }
    }
    #endregion
    //----------------------------------------------
    // Core methods
    private void Pretrigger()
    {
      // Don't run the block if any input pins are invalid
      // or if we are expecting data on the ControlIn pin, 
      // but haven't received it yet.
      //
      if (AllInputPinsAreValid())
      {
        // Example: with ControlIn connected, a new InputText value gives data received but not
        // control received, so outputs are only validated; when ControlIn then arrives both flags
        // hold and Trigger runs.
        if (m_bDataReceived && (m_bControlInConnected == false || m_bControlInReceived))
        {
          Trigger();
        }
        else
        {
          ValidateAllOutputPins();
        }
        // Actions are invoked after either branch, each time all inputs are valid.
        InvokeActionList();
      }
    }
    protected void InvokeActionList()
    {
      // Overrides run first, then every action flag is cleared, so a pending action is seen by one
      // call only.
      InvokePendingActions();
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
      // Counted before the check, so a call that comes back in during the run sees depth 2, does
      // nothing, and the finally block undoes its count.
      m_recursionCount++;
      try
      {
        if (m_recursionCount == 1)
        {
          m_bCancelBlock = false;
          RaisePreRunBlock();

          if (m_bCancelBlock == false)
          {
            RunBlock ();
            RaisePostRunBlock();
            if (m_bCancelBlock == false)
            {
              // Output events are raised only when neither handler cancelled the run.
              UpdateBlockOutputs();
            }
            else
            {
              // the user cancelled in the PostRunBlock event, we need to
              // notify any downstream blocks to validate their output
              // pins. they won't validate unless told.
              ValidateAllOutputPins();
            }
          }
          else
          {
            // the user cancelled in the PreRunBlock event, we need to
            // notify any located downstream blocks to validate their output
            // pins. They still need to run.
            ValidateAllOutputPins();
          }
          // Flags set by input that arrives during the run are cleared here too, so the next run
          // needs fresh data.
          m_bDataReceived = false;
          m_bControlInReceived = false;
        }
      } 
      catch (System.Exception e)
      {
        // Errors from the handlers or RunBlock go to ReportError; if that rethrows, the finally
        // block still lowers the depth so later runs are not blocked.
        ReportError(e);
      } 
      finally
      {
        m_recursionCount--;
      }
    }

    /// <summary>
    /// Data events revalidate their own groups first, ValidateRemainingOutputs then covers data
    /// outputs no event touched, and ControlOut comes last so listeners see valid outputs.
    /// </summary>
    protected virtual void UpdateBlockOutputs()
    {
      GenerateDataEvents();			
      RaiseStatusReady();	// forces output text to appear in editor
      ValidateRemainingOutputs();
      RaiseControlOut();
    }

    private bool getPropertyValid(string propName)
    {
      // Unknown names give false.
      TalroRixPin pin = (TalroRixPin)m_pinList[propName];
      if(pin != null)
      {
        return (pin.Valid);
      }
      else 
      {
        return false;
      }
    }
    
    //----------------------------------------------
    protected void YieldBlock()
    {
      // DoEvents lets queued window messages run, which may re-enter the block; a cancel set here
      // takes effect at Trigger's next cancel check.
      Application.DoEvents();
      if(Diagram.ShouldTerminate())
        m_bCancelBlock = true;
    }

    //----------------------------------------------
    #region Output Event Invoking

    // ----------------
    public event System.EventHandler PreRunBlock;
    protected void RaisePreRunBlock() {
      // Nothing happens when no handler is attached; each call gets a fresh EventArgs.
      if(PreRunBlock != null) {
        System.EventArgs  args = new System.EventArgs();
        PreRunBlock (this, args);
      }
    }
    // ----------------

    // ----------------
    public event System.EventHandler PostRunBlock;
    protected void RaisePostRunBlock() {
      if(PostRunBlock != null) {
        System.EventArgs  args = new System.EventArgs();
        PostRunBlock (this, args);
      }
    }
    // ----------------

    // ----------------
    public event System.EventHandler ControlOut;
    /// <summary>
    /// Revalidates the ControlOut group before the event is raised.
    /// </summary>
    protected void RaiseControlOut() { RaiseEvent(ControlOut, PinGroup.ControlOut); }

    // StatusReady
    public event System.EventHandler StatusReady;
    protected void RaiseStatusReady() { RaiseEvent(StatusReady, PinGroup.Status); }

    // ----------------


    // ValidateGroup
    // This event notifier is needed because the host control (the wrapper class)
    // needs to be informed when a property has become valid or invalid.
    // This action is handled internally for the user.
    // 
    // ----------------
    public event ValidateGroupEventHandler ValidateGroup;
    /// <summary>
    /// With no handler attached the busy flag is never set and the host hears nothing.
    /// </summary>
    protected void RaiseValidateGroup (int nGroupNumber, bool bValid) {
      if(ValidateGroup != null) {
        ValidateGroupEventArgs args = new ValidateGroupEventArgs(nGroupNumber, bValid);
        if(args != null) {
          // The flag is reset in a finally block, so a handler that throws does not leave
          // setPropertyValid ignoring later calls.
          m_bBusyValidating = true;
          try {
            ValidateGroup (this, args);
          } finally {
            m_bBusyValidating = false;
          }
        }
      }
    }
    // ----------------

    // ----------------
    public event ErrorOccurredEventHandler ErrorOccurred;
    protected void RaiseErrorOccurred(System.Exception e) {
      if(ErrorOccurred != null) {
        ErrorOccurredEventArgs args = new ErrorOccurredEventArgs(e);
        if(args != null) {
          ErrorOccurred (this, args);
        }
      }
    }
    // ----------------

    protected void RaiseEvent(System.EventHandler outputEvent, int groupNumber) {
      // ensure that the outputs in this group all become valid again.
      foreach (TalroRixPin pin in m_pinList.Values)
      {
        // Pins are matched by group number alone, so every pin sharing the number becomes valid;
        // NumericText raises DataReady with group 1, which revalidates its Value pin.
        if (pin.GroupNumber == groupNumber)
        {
          pin.Valid = true;
        }
      }
      if(outputEvent != null) {
        EventArgs  args = new System.EventArgs();
        outputEvent (this, args);
      }
    }
    /// <summary>
    /// Example: Value was invalidated but DataReady was not raised because the text was not
    /// numeric; Value becomes valid here and group 1 is notified once, since each group is listed
    /// only once.
    /// </summary>
    protected void ValidateRemainingOutputs() {
      System.Collections.ArrayList pinGroups = new System.Collections.ArrayList();
      foreach (TalroRixPin pin in m_pinList.Values)
      {
        // if we have any outputs pins invalidated we need to validate them
        if (pin.Type == PinType.DataOut && ! pin.Valid)
        {  
          // this would have been done by the output event but for the user 
          // not actually assigning a value to that particular output
          pin.Valid = true;       
          if (! pinGroups.Contains(pin.GroupNumber))
          {
            pinGroups.Add(pin.GroupNumber);
          }
        }
      }
      // Now, notify all involved host controls because not all output pins in a
      // group necessarily have their events triggered on the host control. With
      // those that do, the event raising will notify the host control side. However,
      // there are also output pins that are simply assigned values and their events
      // are not explicitly triggered. In that case, the host control event must be
      // triggered. 
      if (pinGroups.Count != 0)
      {
        foreach (int groupNumber in pinGroups)
        {
          RaiseValidateGroup(groupNumber, true);
        }
      }
    }

    private TalroRixPin GetPin(string name)
    {
      // Returns null for a name that is not in the table.
      TalroRixPin pin = (TalroRixPin) m_pinList[name];
      return pin;
    }

    protected bool ActionPending(string name)
    {
      // The name must be a registered pin, because the lookup result is used without a null check.
      TalroRixPin pin = (TalroRixPin) m_pinList[name];
      return pin.ActionPending;
    }
    /// <summary>
    /// The error event comes first, then ErrorManager, and only then the optional rethrow.
    /// </summary>
    protected void ReportError(System.Exception e)
    {
      RaiseErrorOccurred(e);
      ErrorManager.ThrowError(this, e);
      if(m_bAllowThrowExceptions) {
        throw e;
      }
    }
    #endregion

    //----------------------------------------------
    #region TalroRix Interface Members
    string ITalroRix.Namespace
    {
      // Shares its field with the public Namespace property, so both names read and write the same
      // value.
      get		{return m_strNamespace;}
      set		{m_strNamespace = value;}
    }

    string ITalroRix.FormName
    {
      get		{return m_strFormName;}
      set		{m_strFormName = value;}
    }

    string ITalroRix.ControlName
    {
      get		{return m_strControlName;}
      set		{m_strControlName = value;}
    }

    object ITalroRix.Tag
    {
      get		{return m_tagData;}
      set		{m_tagData = value;}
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
    /// Set by the host; it switches PropertySet between full pin processing and the action-only
    /// mode.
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
    /// A connected ControlIn makes Pretrigger wait for it before running the block.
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
      // Host entry point for marking an input pin valid or invalid; it is ignored while
      // ValidateGroup handlers run.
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
      // Unknown names report PinType.None.
      TalroRixPin pin = GetPin(propName);
      if(pin != null)
      {
        return pin.Type;
      }
      else 
      {
        return PinType.None;
      }
    }

    #endregion
    //----------------------------------------------
    #region Diagnostics

    [ Conditional ( "DEBUG" ) ] 
    protected void TestOutputPinStates()
    {
      // Collects the names of data outputs still invalid; as a Conditional method its calls exist
      // only in DEBUG builds.
      bool bErrorsFound = false;
      System.Collections.ArrayList invalidPins = new System.Collections.ArrayList();

      foreach (TalroRixPin pin in m_pinList.Values)
      {
        if (pin.Type == PinType.DataOut && pin.Valid == false)
        {
          bErrorsFound = true;
          invalidPins.Add(pin.Name);
        }
      }
      if (bErrorsFound)
      {
        foreach (string name in invalidPins)
        {
        }
      }
    }

    /// <summary>
    /// Checks the pin name against public and non-public instance properties, then events, then
    /// methods; the first match sets bVerify true.
    /// </summary>
    [ Conditional ( "DEBUG" ) ] 
    protected void VerifyKeyName(string pinName, ref bool bVerify)
    {
      System.Type theType = this.GetType();
      string s = string.Empty;

      System.Reflection.PropertyInfo pi;
      System.Reflection.PropertyInfo pri;
      pi = theType.GetProperty(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
      pri = theType.GetProperty(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      if (pi != null || pri != null)
      {
        bVerify = true;
        return;
      }
      
      System.Reflection.EventInfo ei;
      System.Reflection.EventInfo rei;
      ei = theType.GetEvent(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
      rei = theType.GetEvent(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      if (ei != null || rei != null)
      {
        bVerify = true;
        return;
      }
      
      System.Reflection.MethodInfo mi;
      System.Reflection.MethodInfo mri;
      mi = theType.GetMethod(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
      mri = theType.GetMethod(pinName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      if (mi != null || mri != null)
      {
        bVerify = true;
        return;
      }
      
      // If we've gotten this far the pin does not correspond to anything
      // in the class definition.
      bVerify = false;
      s = $"*** {pinName} is not a Property, Event or Method of {ToString()}. ***";
    }

    [ Conditional ( "DEBUG" ) ] 
    protected void CheckPinRedundancy(string pinName, ref bool bVerify)
    {
      string s = string.Empty;

      TalroRixPin pin = (TalroRixPin) m_pinList[pinName];
      if (pin != null)
      {
        // Sets bVerify false only when the name is already in the pin table, and otherwise leaves
        // the caller's value unchanged.
        bVerify = false;
        s = $"*** {pinName} is already contained in the {ToString()} pin list. ***";
      }
    }

    [ Conditional ( "DEBUG" ) ] 
    protected void AssertPin(object ob)
    {
      if (ob == null)
      {
        // Stops in the debugger when the object is null; the call exists only in DEBUG builds.
        Debugger.Break();
      }
    }
    #endregion
  }
}
