using System;

using System.ComponentModel;

using System.Diagnostics;




using System.Runtime.InteropServices;



using System.Windows.Forms;



namespace TalroRix.UI

{
	/// <summary>

	/// Base combo box that takes part in a wired block diagram.

	/// </summary>

	[DefaultEvent("PostRunBlock")]

	public abstract class ComboBoxX : System.Windows.Forms.ComboBox, ITalroRix

	{

		#region Private Data Members

		private bool m_bAllowThrowExceptions = false;		// default is NOT to throw exceptions

		protected string m_strHelpFile;



		protected string m_strHelpUrl;



		private bool m_bBusyValidating = false;



		private License m_license = null;



		#endregion



		#region Protected Data Members

		protected string m_status = "No Errors.";



		#region private data members

		private System.Collections.Hashtable m_pinList;



		private bool m_bControlInReceived = false;



		private bool m_bDataReceived = false;



		private Object m_controlIn = true;



		private bool m_bCancelBlock = false;



		private Int64 m_recursionCount = 0;





		private string m_strNamespace;



		private string m_strFormName = "";



		private string m_strControlName = "";



		private bool m_diagramInitiated = false;



		private bool m_bIsWired = false;



		private bool m_bControlInConnected = false;



		private Object m_tagData;



		private TalroRixPin m_ciPin;



		private TalroRixPin m_coPin;



		#endregion



		protected ExceptionNotification m_exceptionNotification;

		#endregion



		protected ComboBoxX()

		{

			m_strHelpFile = null;



			m_strHelpUrl = null;



			// set all boolean variables to their default values

			m_bIsWired = false;



			m_bControlInConnected  = false;



			m_bCancelBlock = false;



			m_bBusyValidating = false;



			m_bControlInReceived   = false;



			m_bDataReceived   = false;



			m_status = "No Errors.";



			m_bAllowThrowExceptions = false;



			m_exceptionNotification = new ExceptionNotification();



			//Call our help function to add ourselves to Wire's array of

			//TalroRix controls.  DO NOT REMOVE!



			Wire.AddTalroRixControl(this);



			m_pinList = new System.Collections.Hashtable();



			// This class has two pins by default. The ControlIn pin and the CoPin. All other

			// input and output pins are defined by the class creator.

			m_ciPin = AddPin(PinNames.ControlIn, PinType.ControlIn, PinGroup.None);



			m_coPin = AddPin(PinNames.ControlOut, PinType.ControlOut, PinGroup.ControlOut);



		}



		protected void CheckLicense()
		{
		}


		/// <summary>

		/// The ControlIn property.

		/// </summary>

		[BrowsableAttribute(false)]

		public Object ControlIn

		{

			get{return m_controlIn;}

			set

			{

				m_controlIn = value;



				PropertySet(PinNames.ControlIn);

			}

		}



		/// <summary>

		/// The CancelBlock property.  Used to cancel a TalroRix block.

		/// </summary>

		[BrowsableAttribute(false)]

		public bool CancelBlock

		{

			get{return m_bCancelBlock;}

			set{m_bCancelBlock = value;}

		}





		#region Properties

		/// <summary>

		/// Status is a non-Designable property that will tell you

		/// when problems exist with the control.

		/// </summary>

		[BrowsableAttribute(false)]

		public string Status

		{

			get

			{

				return m_status;

			}

		}



		/// <summary>

		/// This is Automation property that the TalroRix diagram manager

		/// uses to determine what namespace should be declared the

		/// host machine must have when this block is used in a diagram.

		/// </summary>

		[BrowsableAttribute(false)]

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



		/// <summary>

		/// This is Automation property that the TalroRix diagram manager

		/// uses to generate instance names for set of TalroRix blocks.

		/// </summary>

		[BrowsableAttribute(false)]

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



		/// <summary>

		/// This is Automation property that the TalroRix diagram manager

		/// uses to create an instance name for control within a set.

		/// </summary>

		[BrowsableAttribute(false)]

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



		/// <summary>

		/// The TalroRix_Tag property is used to hold arbitrary information about a TalroRix block.

		/// It could be used to hold information about a control being proxied.

		/// </summary>

		[BrowsableAttribute(false)]

		[EditorBrowsable(EditorBrowsableState.Never)]

		public Object TalroRix_Tag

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

		/// The AllowThrowExceptions property determines whether the TalroRix UI

		/// control will allow exceptions to propagate to the host application.

		/// Setting this property to true will cause TalroRix UI controls to

		/// rethrow exceptions after they have been reported. The default is false.

		/// </summary>

		[BrowsableAttribute(true)]

		public bool AllowThrowExceptions

		{

			get { return m_bAllowThrowExceptions; }

			set { m_bAllowThrowExceptions = value; }

		}

		#endregion



		#region Subclass Interface



		// In order to use this interface, it is required that the TalroRix

		// subclass override RunBlock() and GenerateDataEvents().

		// They may also choose to override QuickHelp() and InvokePendingActions()



		#region Required Overrides

		/// <summary>

		/// This function is called after the ControlIn pulse, any PreRunBlock

		/// event handlers and before DataReady.  You should do all processing here.

		/// After RunBlock and PostRunBlock, UpdateBlockOutputs() fires all events

		/// defined in GenerateDataEvents() and then validates the remaining outputs.

		/// </summary>

		protected virtual void RunBlock()

		{}





		/// <summary>

		/// This function is called after RunBlock() (assuming that CancelBlock

		/// was not called).  Within this handler, you should use the RaiseEvent

		/// function to raise your outputs.

		/// </summary>

		protected virtual void GenerateDataEvents()

		{}





		/// <summary>

		/// This function manages any pending actions required by the TalroRix

		/// execution strategy.

		/// </summary>

		protected virtual void InvokePendingActions()

		{}



		#endregion



		#region Common Overrides

		/// <summary>

		/// This function is called when the user requests help. By default it

		/// shows the block's help topic.

		/// </summary>

		protected virtual void QuickHelp()

		{

			ShowHelp();

		}



		/// <summary>

		/// If you return true from this function, then the property page for your

		/// block should be shown.

		/// </summary>

		/// <returns></returns>

		protected virtual bool ShowPropertyPages()

		{

			return false;

		}



		#endregion



		#endregion


		/// <summary>
		/// This function shows the help topic given by the help URL.  When no help
		/// file has been set, the installed help file is located through the registry.
		/// </summary>
		protected virtual void ShowHelp()
		{
			// Any failure here, a missing registry key included, is swallowed so help never breaks
			// the host.
			try
			{
				if (m_strHelpUrl != null)
				{
					// Resolved once and cached; later calls reuse the stored path.
					if (m_strHelpFile == null)
					{
						try
						{
							Microsoft.Win32.RegistryKey key;
							key = Microsoft.Win32.Registry.LocalMachine;
							using (Microsoft.Win32.RegistryKey objKey = key.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix for Visual Studio.Net"))
							{
								m_strHelpFile = objKey.GetValue("Path").ToString() + "TalroRix.chm";
							}
						}
						catch
						{
							Microsoft.Win32.RegistryKey key;
							key = Microsoft.Win32.Registry.LocalMachine;
							using (Microsoft.Win32.RegistryKey objKey = key.OpenSubKey("SOFTWARE\\TalroRix Technology\\TalroRix Component Suite"))
							{
								m_strHelpFile = objKey.GetValue("Path").ToString() + "Components.chm";
							}
						}
					}
					// A new, never shown Form serves as parent of the help window.
					Form form = new Form();
					Help.ShowHelp(form, m_strHelpFile, m_strHelpUrl);

				}
			}
			catch (Exception)
			{
			}
		}



		#region TalroRix Specific Base Implementation



		/// <summary>
		/// Runs the block directly, skipping the input validity checks of Pretrigger.
		/// </summary>
		public void Operate()

		{



			//Displays free trial dialog once

			Diagram.ShowTrialVersionInfoOnce();



			Trigger();

		}





		/// <summary>
		/// Containers are told first, with PinGroup.All, then the pins' own flags are cleared; only
		/// DataOut and ControlOut pins change.
		/// </summary>
		protected void InvalidateAllOutputPins()

		{

			RaiseValidateGroup(PinGroup.All , false);



			foreach(TalroRixPin outPin in m_pinList.Values)

			{

				if (outPin.Type == PinType.DataOut ||

					outPin.Type == PinType.ControlOut)

				{

					outPin.Valid = false;

				}

			}

		}





		protected void ValidateAllOutputPins()

		{

			RaiseValidateGroup(PinGroup.All , true);



			foreach(TalroRixPin outPin in m_pinList.Values)

			{

				if (outPin.Type == PinType.DataOut ||

					outPin.Type == PinType.ControlOut)

				{

					outPin.Valid = true;

				}

			}

		}



		/// <summary>
		/// Pin names are keys of the hashtable; a duplicate name is swallowed and gives null, so
		/// callers get null rather than an exception.
		/// </summary>
		protected TalroRixPin AddPin(string name, PinType type, int groupNumber)

		{



			TalroRixPin newPin;



			newPin = new TalroRixPin(name, type, true , groupNumber);

			try

			{

				m_pinList.Add(name, newPin);

				return newPin;

			}

			catch(ArgumentException)



				//The pin already existed



			{}



			return null;

		}



		#region Pin Received Handling Methods





		private void DataReceivedOnDI(TalroRixPin diPin)

		{

			if (diPin != null)

			{

				diPin.Valid = true;



				m_bDataReceived = true;



				Pretrigger();

			}

		}





		private void InvalidateDI(TalroRixPin diPin)

		{

			if (diPin != null)

			{

				diPin.Valid = false;



				// Only at the outermost level and without a ControlIn wire; a nested invalidation
				// or a wired ControlIn leaves outputs as they are.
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

				m_bControlInReceived = true;



				Pretrigger();

			}

		}





		private void InvalidateCI(TalroRixPin ciPin)

		{

			if (ciPin != null)

			{

				ciPin.Valid = false;



				// Unlike a data pin, the ControlIn wire state is not checked here; only the
				// recursion depth counts.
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

				aiPin.ActionPending = true;

				Pretrigger();

			}

		}





		private void InvalidateAI(TalroRixPin aiPin)

		{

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



		#endregion





		private bool AllInputPinsAreValid()

		{

			bool valid = true;



			foreach(TalroRixPin inPin in m_pinList.Values)

			{

				if (inPin.IsInputPin() && !inPin.Valid)

				{

					valid = false;

					break;

				}

			}

			return valid;

		}





		protected void PropertySet(string propName)

		{



			// Once the diagram is terminating, property changes no longer drive the block.
			if (!Diagram.ShouldTerminate())

			{

				if (m_bIsWired)

				{

					TalroRixPin pin = GetPin(propName);

					if (pin != null)

					{

						switch(pin.Type)

						{

							case PinType.DataOut:

								// this case should not exist as you would not call PropertySet

								// on an output property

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



								break; // code should not get here



						}

					}



				}



				else

				{

					// need to check here to see if we are in non-blocking mode.

					// and cause a valid refresh if so.

					TalroRixPin pin = GetPin(propName);



					if (pin != null && pin.Type == TalroRix.PinType.ActionIn)

					{

						// Flag set only for the time of InvokeActionList so InvokePendingActions
						// can see which action fired; InvokeActionList clears it anyway.
						pin.ActionPending = true;



						InvokeActionList();

						

						pin.ActionPending = false;

					}

				}

			}

		}







		private void setPropertyValid(string propName, bool valid)

		{

			// Set while ValidateGroup handlers run, so validity a container pushes back into this
			// block during that event is ignored and cannot loop.
			if (!m_bBusyValidating)

			{

				TalroRixPin pin = GetPin(propName);



				if (pin != null)

				{

					switch(pin.Type)

					{

						case PinType.DataOut:

							// this case should not exist as you would not call PropertySet

							// on an output property

							break;



						case PinType.ControlIn:



							if (valid)

							{

								ValidateCI(pin);

								break;

							}

							InvalidateCI(pin);

							break;



						case PinType.DataIn:



							if (valid)

							{

								ValidateDI(pin);

								break;

							}

							InvalidateDI(pin);

							break;



						case PinType.SettingsIn:



							if (valid)

							{

								ValidateSI(pin);

								break;

							}

							InvalidateSI(pin);

							break;



						case PinType.ActionIn:



							if (valid)

							{

								ValidateAI(pin);

								break;

							}

							InvalidateAI(pin);

							break;



						case PinType.ResponseIn:



							if (valid)

							{

								ValidateRI(pin);

								break;

							}

							InvalidateRI(pin);

							break;



						default:



							break; // code should not get here



					}



				}

			}

		}





		/// <summary>
		/// Fires only when every input pin is valid. It runs the block only if data arrived and
		/// either ControlIn is unwired or has pulsed; else it just re-validates outputs. Pending
		/// actions are handled in both cases.
		/// </summary>
		private void Pretrigger()

		{

			if (AllInputPinsAreValid())

			{

				// With ControlIn connected, data alone only validates outputs; the block waits for
				// the ControlIn pulse.
				if (m_bDataReceived && (!m_bControlInConnected || m_bControlInReceived))

				{

					Trigger();

				}

				else

				{

					ValidateAllOutputPins();

				}

				InvokeActionList();

			}

		}



		/// <summary>
		/// Subclass handles pending actions first; then every ActionIn flag is cleared so an action
		/// runs once per pulse.
		/// </summary>
		protected void InvokeActionList()

		{

			InvokePendingActions();

			foreach(TalroRix.TalroRixPin p in m_pinList.Values)

			{

				if (p.Type == TalroRix.PinType.ActionIn)

				{

					p.ActionPending = false;

				}

			}





		}



		/// <summary>
		/// Runs the block only at the outermost call; a nested call (recursionCount above 1) from a
		/// handler or RunBlock does nothing but count up and down. Errors are reported, not thrown,
		/// unless AllowThrowExceptions is set.
		/// </summary>
		private void Trigger()

		{

			m_recursionCount++;

			try

			{

				if (m_recursionCount == 1)

				{

					// Reset before PreRunBlock so a handler or YieldBlock can cancel this run; a
					// cancel left from an earlier run does not carry over.
					m_bCancelBlock = false;



					RaisePreRunBlock();



					if(!m_bCancelBlock)

					{

						RunBlock();



						RaisePostRunBlock();



						// PostRunBlock handlers may still cancel; then no output events fire, but
						// outputs are still made valid so downstream blocks are not left waiting.
						if (!m_bCancelBlock)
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

						// we cancelled all future processing

						// so make sure we set all pins to valid

						ValidateAllOutputPins();

					}



					// Cleared only at depth 1, so the next trigger needs fresh data and, when
					// ControlIn is wired, a fresh ControlIn pulse.
					m_bDataReceived = false;

					m_bControlInReceived = false;

				}



			}

			catch(Exception ex)

			{

				ReportError(ex);

			}

			finally

			{

				// In finally so the count drops even after an exception; otherwise every later
				// Trigger would see a count above 1 and never run.
				m_recursionCount--;

			}

		}



		/// <summary>
		/// Order matters: data events first, then status, then the leftover outputs, and ControlOut
		/// last so downstream blocks triggered by it see finished outputs.
		/// </summary>
		protected virtual void UpdateBlockOutputs()

		{

			GenerateDataEvents();



			RaiseStatusReady();



			ValidateRemainingOutputs();



			RaiseControlOut();

		}



		/// <summary>
		/// An unknown name counts as invalid rather than throwing.
		/// </summary>
		private bool getPropertyValid(string propName)

		{

			TalroRixPin p = (TalroRixPin)m_pinList[propName];



			return ((p != null) ? p.Valid : false);

		}



		/// <summary>
		/// Lets the UI message loop run during long work; a terminating diagram cancels the block,
		/// which Trigger checks after RunBlock.
		/// </summary>
		protected void YieldBlock()

		{

			Application.DoEvents();

			if(Diagram.ShouldTerminate())

			{

				m_bCancelBlock = true;

			}

		}



		#region Property Events



		#region PreRunBlock Event



		/// <summary>

		/// The PreRunBlock event allows you to manipulate values right before

		/// your block executes.

		/// </summary>

		public event EventHandler PreRunBlock;



		/// <summary>

		/// Call the RaisePreRunBlock method to fire the PreRunBlock event if you need to call the

		/// PreRunBlock event at a time that is not before RunBlock(), which is the default behavior.

		/// </summary>

		protected void RaisePreRunBlock()

		{

			if (PreRunBlock != null)

			{

				EventArgs e = new EventArgs();

				PreRunBlock(this, e);



			}

		}



		#endregion



		#region PostRunBlock Event



		/// <summary>

		/// The PostRunBlock event allows you to respond to events that have fired during

		/// the execution of RunBlock().

		/// </summary>

		public event EventHandler PostRunBlock;



		/// <summary>

		/// Call the RaisePostRunBlock method to fire the PostRunBlock event if you need to call the

		/// PostRunBlock event at a time that is not after RunBlock(), which is the default behavior.

		/// </summary>

		protected void RaisePostRunBlock()

		{

			if (PostRunBlock != null)

			{

				EventArgs e = new EventArgs();

				PostRunBlock(this, e);

			}

		}



		#endregion

		#endregion



		#region Output Events





		#region ControlOut Event



		/// <summary>

		/// Connect this pin to a TalroRix block's ControlIn pin to initiate downstream communication.

		/// </summary>

		public event EventHandler ControlOut;



		/// <summary>

		/// This handler is called to set ControlOut.  It can be invoked at any

		/// time a TalroRix block wants to fire ControlOUT.  If the

		/// component has other outputs that depend on this event,

		/// then they need to be raised before this function is called.

		///

		/// This function is used like so:

		///    RaiseControlOut();

		/// </summary>

		protected void RaiseControlOut()

		{

			RaiseEvent(ControlOut , PinGroup.ControlOut);

		}





		#endregion





		#region StatusReady Event





		/// <summary>

		/// This event is used for status update of TalroRix blocks.

		/// </summary>

		public event EventHandler StatusReady;



		/// <summary>

		/// This handler is called to set StatusReady.  It can be invoked at any

		/// time a TalroRix block has Status information available.  If other

		/// PinType.DataOut events depend on this event, then they need to be

		/// raised before this function is called.  This event is commonly used

		/// in Communications blocks that perform asynchronous processing and

		/// occasionally want to communicate Status to the developer.

		///

		/// This function is used like so:

		///    RaiseStatusReady();

		/// </summary>

		protected void RaiseStatusReady()

		{

			RaiseEvent(StatusReady , PinGroup.Status);

		}



		#endregion







		/// <summary>

		/// This function is used like the other output Handlers.  You

		/// invoke this function only if you do not need to do any processing

		/// when an event is fired.  Use this function to invoke events toward

		/// the end of your UpdateBlockOutputs instance.

		///

		/// Use the RaiseEvent function like so:

		///

		///    RaiseEvent(MyEvent, groupNumber);

		/// </summary>

		/// <param name="outputEvent"></param>

		/// <param name="groupNumber"></param>

		protected void RaiseEvent(EventHandler outputEvent, int groupNumber)

		{

			// validate all pins related to this event regardless whether

			// it is actually raised or not

			foreach(TalroRixPin p in m_pinList.Values)

			{

				if (p.GroupNumber == groupNumber)

				{

					p.Valid = true;

				}

			}



			if (outputEvent != null)

			{

				// no event arguments, use General Event Args class

				EventArgs e = new EventArgs();

				outputEvent(this, e);



			}

		}





		#region ValidateGroup Event



		/// <summary>

		/// ValidateGroup event signals containers that the that TalroRix

		/// block has new valid output data.

		/// </summary>

		public event ValidateGroupEventHandler ValidateGroup;

		/// <summary>
		/// Only DataOut pins still invalid after GenerateDataEvents are validated, and each of
		/// their groups is reported once; groups already raised through RaiseEvent are not reported
		/// again.
		/// </summary>
		protected void ValidateRemainingOutputs()

		{

			System.Collections.ArrayList validatedGroups = new System.Collections.ArrayList();



			//Iterate thru' each of our pins...

			foreach(TalroRixPin p in m_pinList.Values)

			{



				//If the pin is an output pin, then validate it!

				if (p.Type == PinType.DataOut && !p.Valid)

				{

					p.Valid = true;

					if (!validatedGroups.Contains(p.GroupNumber))

					{

						validatedGroups.Add(p.GroupNumber);

					}

				}

			}



			if (validatedGroups.Count > 0)

			{

				foreach(int groupNumber in validatedGroups)

				{

					RaiseValidateGroup(groupNumber , true);

				}

			}



		}



		protected void RaiseValidateGroup(int nGroupNumber, bool bValid)

		{

			if (ValidateGroup != null)

			{

				ValidateGroupEventArgs args = new ValidateGroupEventArgs(nGroupNumber, bValid);



				if (args != null)

				{

					// Reset in a finally, so a handler that throws does not leave setPropertyValid
					// ignoring all later calls.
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



		#endregion ValidateGroup



		#endregion



		#region Error Reporting





		/// <summary>

		/// Error occurred is raised when a Usage Error is encountered.

		/// </summary>

		public event ErrorOccurredEventHandler ErrorOccurred;



		/// <summary>

		/// This method fires the ErrorOccurred event.

		/// </summary>

		/// <param name="e"></param>

		protected void RaiseErrorOccurred(Exception e)

		{

			if (ErrorOccurred != null)

			{

				ErrorOccurredEventArgs Args = new ErrorOccurredEventArgs(e);



				if (Args != null)

				{

					ErrorOccurred(this, Args);

				}

			}

		}



		#endregion Error Reporting





		#region User Input Pin Accessor Methods





		private TalroRixPin GetPin(string name)

		{

			TalroRixPin p = (TalroRixPin)m_pinList[name];



			return p;

		}





		/// <summary>
		/// Throws on an unknown name, unlike getPropertyValid.
		/// </summary>
		protected bool ActionPending(string name)

		{

			TalroRixPin p = (TalroRixPin)m_pinList[name];



			return p.ActionPending;

		}





		/// <summary>
		/// Reports through the event and ErrorManager first; only then rethrows, and only when
		/// AllowThrowExceptions is set.
		/// </summary>
		protected void ReportError(Exception ex)

		{

			RaiseErrorOccurred(ex);

			ErrorManager.ThrowError(this, ex);



			if (m_bAllowThrowExceptions)

			{

				throw ex;

			}

		}



		#endregion



		#endregion


		#region ITalroRix Members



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

			setPropertyValid(propName , bValid);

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

			TalroRixPin p = GetPin(propName);



			if (p != null)

			{

				return p.Type;

			}



			// Unknown names give PinType.None instead of null.
			return PinType.None;

		}



		#endregion



		#region Debugging Code





		[ConditionalAttribute("DEBUG")]

		protected void TestOutputPinStates()

		{

			bool somethingInvalid = false;



			System.Collections.ArrayList invalidPinNames = new System.Collections.ArrayList();



			foreach(TalroRixPin p in m_pinList.Values)

			{

				if (p.Type == PinType.DataOut && !p.Valid)

				{

					somethingInvalid = true;

					invalidPinNames.Add(p.Name);

				}

			}



			if (somethingInvalid)

			{

				foreach(string name in invalidPinNames)

				{

					// put a breakpoint here to notify when

					// a pin in not valid at the end of code execution.

				}

			}

		}



		/// <summary>
		/// Compiled away outside DEBUG builds; the result comes back through bVerify.
		/// </summary>
		[ConditionalAttribute("DEBUG")]

		protected void VerifyKeyName(string pinName , ref bool bVerify)

		{

			System.Type objType = this.GetType();

			string s = string.Empty;



			System.Reflection.PropertyInfo nfoProperty =

				objType.GetProperty(pinName ,

				(System.Reflection.BindingFlags.Instance |

				System.Reflection.BindingFlags.Public));



			System.Reflection.PropertyInfo nfoProtectedProperty =

				objType.GetProperty(pinName ,

				(System.Reflection.BindingFlags.Instance |

				System.Reflection.BindingFlags.NonPublic));



			if (nfoProperty != null || nfoProtectedProperty != null)

			{

				bVerify = true;



				return;

			}



			System.Reflection.EventInfo nfoEvent =

				objType.GetEvent(pinName ,

				(System.Reflection.BindingFlags.Instance |

				System.Reflection.BindingFlags.Public));



			System.Reflection.EventInfo nfoProtectedEvent =

				objType.GetEvent(pinName ,

				(System.Reflection.BindingFlags.Instance |

				System.Reflection.BindingFlags.NonPublic));



			if (nfoEvent != null || nfoProtectedEvent != null)

			{

				bVerify = true;



				return;

			}



			System.Reflection.MethodInfo nfoMethod =

				objType.GetMethod(pinName ,

				(System.Reflection.BindingFlags.Instance |

				System.Reflection.BindingFlags.Public));



			System.Reflection.MethodInfo nfoMethodProtected =

				objType.GetMethod(pinName ,

				(System.Reflection.BindingFlags.Instance |

				System.Reflection.BindingFlags.NonPublic));



			if (nfoMethod != null || nfoMethodProtected != null)

			{

				bVerify = true;



				return;

			}



			bVerify = false;



			s = string.Format("*** {0} is not a Property, Event or Method of {1}. ***" , pinName , this.ToString());

			// put a breakpt on the format statment above to catch a mis-typed

			// pin input or output

		}





		/// <summary>
		/// Leaves bVerify unchanged when the name is free; the caller must set it to true first.
		/// </summary>
		[ConditionalAttribute("DEBUG")]

		protected void CheckPinRedundancy(string pinName , ref bool bVerify)

		{

			string s = string.Empty;

			TalroRixPin pin = (TalroRixPin)m_pinList[pinName];



			if (pin != null)

			{

				bVerify = false;



				s = string.Format("*** {0} is already contained in the {1} pin list. ***" , pinName , this.ToString());

				// put a breakpt on the format statment above to catch a duplicate pin name.



			}

		}



		/// <summary>

		/// This function was written as a shortcut for putting the Assert

		/// in the middle of source code to assert that we expected a valid

		/// object to be in memory at this point in the program.

		/// 

		/// and only assert in debug code! 

		/// </summary>

		/// <param name="ob"></param>

		[ConditionalAttribute("DEBUG")]

		protected void AssertPin(object ob)

		{

			if (ob == null)

			{

				System.Diagnostics.Debugger.Break();

			}

		}





		#endregion



	}

}
