/*
 * Exchanges IceLink payloads with a contact over XMPP IQ stanzas, using the client held by a
 * ClientManager. The constructor hooks the provider into every incoming IQ on that client. Send
 * wraps a JSON string in an IceLink element inside a get-type IQ, and Client_OnIq turns matching
 * incoming IQs into OnIceLinkItemReceivedEvent notifications. Dispose removes the hook.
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
    public class IceLinkProvider : IDisposable
    {
		private XmppClient m_client;

		public event EventHandler<IceLinkItemEventArgs> OnIceLinkItemReceivedEvent;

		public IceLinkProvider(ClientManager clientManager)
		{
			m_client = clientManager.Client;
			// This handler stays attached to the client until Dispose runs, so the client keeps
			// this provider alive until then.
			m_client.OnIq += Client_OnIq;
		}

		public void Send(string json, JidItem subjectContact, IceLinkItemType type, IceLinkMediaType mediaType)
		{
			try
			{
				var iceLinkData = new IceLink(type, mediaType);
				iceLinkData.Json = json;

				// The IQ type is Get, which matches the type that Client_OnIq filters on.
				var iq = new Iq
				{
					Type = IqType.Get,
					To = subjectContact.ToMatrix()
				};

				iq.Add(iceLinkData);
				m_client.Send(iq);
			}
			catch (Exception exception)
			{
				Bentley.Collaboration.Logging.Logging.OperationError("execute Send () in IceLinkProvider", exception);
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
                Bentley.Collaboration.Logging.Logging.OperationError("execute Dispose () in IceLinkProvider", exception);
            }
        }

        private void Client_OnIq(object sender, IqEventArgs e)
        {
            try
            {
                if (OnIceLinkItemReceivedEvent != null)
                {
					// Every IQ on the client arrives here, so only get-type IQs that carry an
					// IceLink query are raised; all other IQs are ignored.
					if (e.Iq.Type == IqType.Get && e.Iq.Query is IceLink)
					{
						OnIceLinkItemReceivedEvent(this, new IceLinkItemEventArgs
						{
							IceLinkItem = new IceLinkItem(e.Iq.Query as IceLink),
							Error = (e.Iq.Error == null) ? null : new ErrorItem(e.Iq.Error),
							Sender = new JidItem(e.Iq.From)
						});
					}
                }
            }
            catch (Exception exception)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnIq () in IceLinkProvider", exception);
            }
        }
	}
}
