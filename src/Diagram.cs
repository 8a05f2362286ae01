using System;
using System.Collections;
using System.Diagnostics;

namespace TalroRix
{
	///<summary>Keeps every <b>TalroRix</b> control that has been created.</summary>
	public class Wire
	{
		internal static ArrayList						m_arrayControls = new ArrayList();		///< Wire's array of TalroRix controls.

		///<summary>Adds a control to Wire's array of TalroRix controls.  Called from every block constructor.</summary>
		public static void AddTalroRixControl(ITalroRix control)
		{
			m_arrayControls.Add(control);
		}
	}

	///<summary>Starts and ends a diagram run over the controls in Wire's array.</summary>
	public class Diagram
	{
		private static bool								m_bTerminate = false;					///< Set by Terminate until the next Init.

		private static bool								m_bTrialInfoShown = false;				///< Set once the trial notice has been written.

		///<summary>True once Terminate has been called, until the next Init.</summary>
		public static bool ShouldTerminate()
		{
			return m_bTerminate;
		}

		///<summary>Starts a diagram run: clears the termination and initiates every control.</summary>
		public static void Init()
		{
			m_bTerminate = false;
			foreach (ITalroRix control in Wire.m_arrayControls)
			{
				control.SetDiagramInitiated(true);
			}
		}

		///<summary>Ends a diagram run: blocks stop running and every control is no longer initiated.</summary>
		public static void Terminate()
		{
			m_bTerminate = true;
			foreach (ITalroRix control in Wire.m_arrayControls)
			{
				control.SetDiagramInitiated(false);
			}
		}

		///<summary>Writes the trial version notice the first time it is called in a process.</summary>
		public static void ShowTrialVersionInfoOnce()
		{
			if (! m_bTrialInfoShown)
			{
				m_bTrialInfoShown = true;
				Trace.WriteLine("TalroRix: this is a trial version.");
			}
		}

		///<summary>Gets the name of a control for debug output: [Namespace.]FormName.ControlName.</summary>
		public static string GetFullName(ITalroRix control)
		{
			string strName = control.FormName + "." + control.ControlName;
			if ((control.Namespace != null) && (control.Namespace.Length > 0))
			{
				strName = control.Namespace + "." + strName;
			}
			return strName;
		}
	}

	///<summary>The diagram's error handler.</summary>
	public class ErrorManager
	{
		///<summary>Writes the error of a block to the trace output.  Does not throw; each block's AllowThrowExceptions decides that.</summary>
		public static void ThrowError(ITalroRix sender, Exception e)
		{
			Trace.WriteLine(Diagram.GetFullName(sender) + ": " + e.Message);
		}
	}
}
