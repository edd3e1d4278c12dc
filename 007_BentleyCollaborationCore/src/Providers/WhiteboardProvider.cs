/*
 * Exchanges whiteboard data with a contact over XMPP IQ stanzas. Send puts a Whiteboard element
 * into a get-type IQ. Client_OnIq, attached to the client in the constructor, converts incoming
 * get-type Whiteboard IQs into OnWhiteboardItemReceivedEvent notifications that carry the sender
 * and any error. Dispose detaches the handler.
 */
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using Bentley.Collaboration.Core.Models;
using System;
using Bentley.Collaboration.Logging;
using Bentley.Collaboration.Core.EventModels;

namespace Bentley.Collaboration.Core.Providers
{
    public class WhiteboardProvider : IDisposable
    {
		private XmppClient m_client;

		public event EventHandler<WhiteboardItemEventArgs> OnWhiteboardItemReceivedEvent;

		public WhiteboardProvider(ClientManager clientManager)
		{
			m_client = clientManager.Client;
			// Until Dispose runs, this handler stays registered on the client.
			m_client.OnIq += Client_OnIq;
		}

		public void Send(string data, JidItem subjectContact, WhiteboardItemType type)
		{
			try
			{
				// The type argument is passed to the Whiteboard element, and the string data
				// becomes its Data.
				var whiteboardData = new Whiteboard(type);
				whiteboardData.Data = data;

				var iq = new Iq
				{
					Type = IqType.Get,
					To = subjectContact.ToMatrix()
				};

				iq.Add(whiteboardData);
				m_client.Send(iq);
			}
			catch (Exception exception)
			{
				Bentley.Collaboration.Logging.Logging.OperationError("execute Send () in WhiteboardProvider", exception);
			}
		}

        public void Dispose()
        {
            try
            {
                m_client.OnIq -= Client_OnIq;
            }
            catch (Exception exception)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute Dispose () in WhiteboardProvider", exception);
            }
        }

        private void Client_OnIq(object sender, IqEventArgs e)
        {
            try
            {
				if (OnWhiteboardItemReceivedEvent != null)
				{
					// Other IQs are ignored here because every IQ on the client reaches this
					// handler.
					if (e.Iq.Type == IqType.Get && e.Iq.Query is Whiteboard)
					{
						OnWhiteboardItemReceivedEvent(this, new WhiteboardItemEventArgs
						{
							WhiteboardItem = new WhiteboardItem(e.Iq.Query as Whiteboard),
							Error = (e.Iq.Error == null) ? null : new ErrorItem(e.Iq.Error),
							Sender = new JidItem(e.Iq.From)
						});
					}
				}
			}
			catch (Exception exception)
			{
				// Exceptions from subscribers are also caught here and logged.
				Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnIq () in WhiteboardProvider", exception);
			}
		}
    }
}
