using System;

namespace TalroRix
{
	///<summary>The kinds of <b>TalroRix</b> pins.</summary>
	public enum PinType
	{
		None,
		ControlIn,
		ControlOut,
		DataIn,
		DataOut,
		SettingsIn,
		ActionIn,
		ResponseIn,
		OutputResource
	}

	///<summary>Names of the pins every block has.</summary>
	public sealed class PinNames
	{
		public const string ControlIn = "ControlIn";
		public const string ControlOut = "ControlOut";
	}

	///<summary>Pin group numbers.  Blocks number their own output groups from 1.</summary>
	public sealed class PinGroup
	{
		public const int None = 0;
		public const int All = -1;
		public const int ControlOut = -2;
		public const int Status = -3;
	}

	///<summary>A named input or output of a block, with its validity state.</summary>
	public class TalroRixPin
	{
		private string									m_strName;								///< Pin name.

		private PinType									m_type;									///< Pin type (CI, CO, DI, DO, etc).

		private bool									m_bValid;								///< Indicates whether the pin currently holds valid data.

		private int										m_groupNumber;							///< Pin group.

		private bool									m_bActionPending;						///< Indicates whether an action input waits to be invoked.

		///<summary>Constructor.</summary>
		/// <param name="name">Pin name.</param>
		/// <param name="type">TalroRix pin type (CI, CO, DI, DO, etc).</param>
		/// <param name="valid">Initial validity state.</param>
		/// <param name="groupNumber">Pin group.</param>
		public TalroRixPin(string name, PinType type, bool valid, int groupNumber)
		{
			m_strName = name;
			m_type = type;
			m_bValid = valid;
			m_groupNumber = groupNumber;
			m_bActionPending = false;
		}

		///<summary>Pin name.</summary>
		public string Name
		{
			get
			{
				return m_strName;
			}
		}

		///<summary>Pin type.</summary>
		public PinType Type
		{
			get
			{
				return m_type;
			}
		}

		///<summary>Pin group.</summary>
		public int GroupNumber
		{
			get
			{
				return m_groupNumber;
			}
		}

		///<summary>Validity state of the pin.</summary>
		public bool Valid
		{
			get
			{
				return m_bValid;
			}
			set
			{
				m_bValid = value;
			}
		}

		///<summary>Indicates whether an action input waits to be invoked.</summary>
		public bool ActionPending
		{
			get
			{
				return m_bActionPending;
			}
			set
			{
				m_bActionPending = value;
			}
		}

		///<summary>True for control, data, settings, action and response inputs.</summary>
		public bool IsInputPin()
		{
			return (m_type == PinType.ControlIn) || (m_type == PinType.DataIn) || (m_type == PinType.SettingsIn)
				|| (m_type == PinType.ActionIn) || (m_type == PinType.ResponseIn);
		}
	}
}
