using System;

namespace TalroRix
{
	///<summary>Handler of the ValidateGroup event of a block.</summary>
	public delegate void ValidateGroupEventHandler(object sender, ValidateGroupEventArgs e);

	///<summary>Handler of the ErrorOccurred event of a block.</summary>
	public delegate void ErrorOccurredEventHandler(object sender, ErrorOccurredEventArgs e);

	///<summary>Tells which output group was validated or invalidated.</summary>
	public class ValidateGroupEventArgs : EventArgs
	{
		private int										m_groupNumber;							///< The pin group concerned.

		private bool									m_bValid;								///< The new validity state of the group.

		///<summary>Constructor.</summary>
		public ValidateGroupEventArgs(int groupNumber, bool valid)
		{
			m_groupNumber = groupNumber;
			m_bValid = valid;
		}

		///<summary>The pin group concerned.</summary>
		public int GroupNumber
		{
			get
			{
				return m_groupNumber;
			}
		}

		///<summary>The new validity state of the group.</summary>
		public bool Valid
		{
			get
			{
				return m_bValid;
			}
		}
	}

	///<summary>Carries the exception generated inside a block.</summary>
	public class ErrorOccurredEventArgs : EventArgs
	{
		private Exception								m_exception;							///< The exception generated.

		///<summary>Constructor.</summary>
		public ErrorOccurredEventArgs(Exception e)
		{
			m_exception = e;
		}

		///<summary>The exception generated.</summary>
		public Exception Exception
		{
			get
			{
				return m_exception;
			}
		}
	}

	///<summary>Holds an exception found by a block until the block reports it.</summary>
	public class ExceptionNotification
	{
		private Exception								m_exception;							///< The exception held, or null.

		///<summary>The exception held, or null.</summary>
		public Exception Exception
		{
			get
			{
				return m_exception;
			}
			set
			{
				m_exception = value;
			}
		}

		///<summary>True while an exception is held.</summary>
		public bool Flag
		{
			get
			{
				return (m_exception != null);
			}
		}

		///<summary>Drops the exception held.</summary>
		public void Clear()
		{
			m_exception = null;
		}
	}
}
