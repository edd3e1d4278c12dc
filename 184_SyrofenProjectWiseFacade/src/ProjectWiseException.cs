using System;

namespace Syrofen.ProjectWiseFacade
{


	/// <summary>
	/// Keeps a user-facing message, the underlying error code and the document name next to the
	/// technical message.
	/// </summary>
	public class ProjectWiseException : ApplicationException
	{
		/// <summary>
		/// Internal, so only this assembly raises it.
		/// </summary>
		internal ProjectWiseException(string apstringMessage, string apstringFriendlyMessage, int pwErrorCode, string apstringFileName) : base(apstringMessage)
		{
			m_FriendlyMessage = apstringFriendlyMessage;
			m_ProjectWiseErrorCode = pwErrorCode;
			m_ProjectWiseFileName = apstringFileName;
		}




		#region Properties

		/// <summary>
		/// Text meant for display to the user, separate from Message, which holds the technical
		/// text.
		/// </summary>
		public string FriendlyMessage
		{
			get
			{
				return m_FriendlyMessage;
			}

		}

		/// <summary>
		/// The code for the underlying ProjectWise error that generated this exception.
		/// </summary>
		public int ProjectWiseErrorCode
		{
			get
			{
				return m_ProjectWiseErrorCode;
			}
		}

		/// <summary>
		/// The filename (document name-property in ProjectWise) of the file being opened
		/// or saved when the exception was generated.
		/// </summary>
		public string ProjectWiseFileName
		{
			get
			{
				return m_ProjectWiseFileName;
			}
		}

		#endregion Properties



		#region member variables

		private string m_FriendlyMessage;
		private string m_ProjectWiseFileName;
		private int m_ProjectWiseErrorCode;
		#endregion

	}
}
