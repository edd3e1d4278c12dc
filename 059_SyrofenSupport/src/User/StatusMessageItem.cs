/*
 * A mutable record of one status message: the element id it refers to, its message type, and its
 * text.
 */
namespace Syrofen.Support.User
{
	/// <summary>
	/// Status message data structure
	/// </summary>
	public class StatusMessageItem
	{
		private int m_elementid;
		private StatusMessageTypes m_messageType;
		private string m_message;

		public StatusMessageItem(int aelementid, StatusMessageTypes amessagetype, string amessage)
		{
			m_elementid = aelementid;
			m_messageType = amessagetype;
			m_message = amessage;
		}

		#region PublicProperties
		public int ElementID
		{
			get{return m_elementid;}
			set{m_elementid = value;}
		}

		public StatusMessageTypes MessageType
		{
			get{return m_messageType;}
			set{m_messageType=value;}
		}
	
		public string Message
		{
			get{return m_message;}
			set{m_message = value;}
		}
		#endregion

    }
}
