/*
 * Collects status messages in the order they are added, each tagged with a StatusMessageTypes
 * value. Info, warning and error adds also set a flag for their type. Those flags are never
 * cleared, and plain messages set no flag.
 */
using System.Collections;

namespace Syrofen.Support.User
{
	public class StatusMessageManager
	{
		private bool m_hasInfoMessages;
		private bool m_hasWarningMessages;
		private bool m_hasErrorMessages;

		private ArrayList m_messages = new ArrayList();

		public StatusMessageManager()
		{
		}

		#region PublicProperties

		/// <summary>
		/// Counts messages of every type, including plain ones, so this can be true while all three
		/// typed flags are false.
		/// </summary>
		public bool HasMessages
		{
		    get
		    {
		        return this.Messages.Count > 0;
		    }
		}

	    public bool HasInfoMessages
		{
			get{return m_hasInfoMessages;}
		}

		public bool HasWarningMessages
		{
			get{return m_hasWarningMessages;}
		}

		
		public bool HasErrorMessages
		{
			get{return m_hasErrorMessages;}
		}
	    #endregion

		#region PrivateMethods
		/// <summary>
		/// The single place where items are created and appended. Every public Add method goes
		/// through it.
		/// </summary>
		private StatusMessageItem AddMessage(int aid, StatusMessageTypes atype, string amessage)
		{
			StatusMessageItem output1 = new StatusMessageItem(aid, atype, amessage);
			m_messages.Add(output1);

			return output1;
		}
		#endregion

		#region AccessMethods
		
		/// <summary>
		///   Adds a message to the statusMessage collection.
		/// </summary>
        public StatusMessageItem AddMessage(int aid, string amessage)
		{
			// A plain message sets no flag; only the typed overloads below do.
			return AddMessage(aid, StatusMessageTypes.Message, amessage);		
		}

		
		/// <summary>
		///   Adds an info message to the messages.
		/// </summary>
        public StatusMessageItem AddInfoMessage(int aid, string amessage)
		{
			m_hasInfoMessages = true;
			return AddMessage(aid, StatusMessageTypes.Info, amessage);
		}

		
		/// <summary>
		///   Adds a warning message to the messages.
		/// </summary>
        public StatusMessageItem AddWarningMessage(int aid, string amessage)
		{
			m_hasWarningMessages = true;
			return AddMessage(aid, StatusMessageTypes.Warning, amessage);
		}
		
		/// <summary>
		///   Adds an error message to the messages.
		/// </summary>
        public StatusMessageItem AddErrorMessage(int aid, string amessage)
		{
			m_hasErrorMessages = true;
			return AddMessage(aid, StatusMessageTypes.Error, amessage);
		}


        /// <summary>
        /// The live list. Items added or removed through it directly do not update the typed flags.
        /// </summary>
        public ArrayList Messages
		{
            get
            {
                return m_messages;
            }
		}
		
		#endregion
	}
}
