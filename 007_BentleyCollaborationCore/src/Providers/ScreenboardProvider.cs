/*
 * Exchanges screenboard data with a contact as a Screenboard element inside a get-type XMPP IQ.
 * The constructor attaches Client_OnIq to the client's incoming IQs. Client_OnIq raises
 * OnScreenboardItemReceivedEvent with the item, any error and the sender. Dispose detaches the
 * handler.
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
    public class ScreenboardProvider : IDisposable
    {
		private XmppClient m_client;

		public event EventHandler<ScreenboardItemEventArgs> OnScreenboardItemReceivedEvent;

		public ScreenboardProvider(ClientManager clientManager)
		{
			m_client = clientManager.Client;
			// The handler receives every IQ on the client, not only screenboard ones.
			m_client.OnIq += Client_OnIq;
		}

		public void Send(string data, JidItem subjectContact, ScreenboardItemType type)
		{
			try
			{
				var screenboardData = new Screenboard(type);
				screenboardData.Data = data;

				var iq = new Iq
				{
					Type = IqType.Get,
					To = subjectContact.ToMatrix()
				};

				iq.Add(screenboardData);
				m_client.Send(iq);
			}
			catch (Exception exception)
			{
				// The failure is logged and swallowed, so callers do not learn whether the IQ was
				// sent.
				Bentley.Collaboration.Logging.Logging.OperationError("execute Send () in ScreenboardProvider", exception);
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
                Bentley.Collaboration.Logging.Logging.OperationError("execute Dispose () in ScreenboardProvider", exception);
            }
        }

        private void Client_OnIq(object sender, IqEventArgs e)
        {
            try
            {
				// If nobody has subscribed, no event-args objects are built. An IQ is raised only
				// if it is a get-type IQ with a Screenboard query.
				if (OnScreenboardItemReceivedEvent != null)
				{
					if (e.Iq.Type == IqType.Get && e.Iq.Query is Screenboard)
					{
						OnScreenboardItemReceivedEvent(this, new ScreenboardItemEventArgs
						{
							ScreenboardItem = new ScreenboardItem(e.Iq.Query as Screenboard),
							Error = (e.Iq.Error == null) ? null : new ErrorItem(e.Iq.Error),
							Sender = new JidItem(e.Iq.From)
						});
					}
				}
			}
			catch (Exception exception)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnIq () in ScreenboardProvider", exception);
            }
        }
    }
}
