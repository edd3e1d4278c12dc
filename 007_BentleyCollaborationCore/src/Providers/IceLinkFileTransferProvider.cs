/*
 * Sends and receives IceLinkFile payloads as XMPP IQ set stanzas over the shared XmppClient. The
 * constructor subscribes to the client's OnIq and Dispose removes that handler. Send wraps an
 * IceLinkFileItem and addresses it to a contact, while Client_OnIq turns each incoming Set IQ
 * carrying an IceLinkFile into OnIceLinkFileItemReceivedEvent, with the sender and any error
 * attached. Send, Dispose and the handler log their exceptions instead of throwing.
 */
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using System;

namespace Bentley.Collaboration.Core.Providers
{
    /// <summary>
    /// IceLink File Transfer Provider
    /// </summary>
    public class IceLinkFileTransferProvider:IDisposable
    {
        #region Private Variables
        XmppClient m_client;

        #endregion
        #region Public Events

        public event EventHandler<IceLinkFileItemEventArgs> OnIceLinkFileItemReceivedEvent;

        #endregion

        #region Constructor
        /// <param name="clientManager"></param>
        public IceLinkFileTransferProvider(ClientManager clientManager)
        {
            // Not inside a try block, so a null ClientManager or client throws out of the
            // constructor.
            m_client = clientManager.Client;
            m_client.OnIq += Client_OnIq;
        }
        #endregion

        #region File Transfer

        /// <param name="fileItem"></param>
        /// <param name="subjectContact"></param>
        public void Send(IceLinkFileItem fileItem, JidItem subjectContact)
        {
            try
            {
                var iceLinkFileItem = new IceLinkFile(fileItem);
                var iq = new Iq
                {
                    Type = IqType.Set,
                    To = subjectContact.ToMatrix()
                };
                iq.Add(iceLinkFileItem);
                // Sent without checking StreamActive; any exception from the client's Send is
                // caught and only logged.
                m_client.Send(iq);
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute Send () in IceLinkFileTransferProvider", ex); }
        }
        #endregion

        public void Dispose()
        {
            try
            {
                // Detaching the handler stops this instance from receiving IQs from a client that
                // outlives it.
                m_client.OnIq -= Client_OnIq;
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute Dispose () in IceLinkFileTransferProvider", ex); }
        }

        #region Event Implementations

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Client_OnIq(object sender, IqEventArgs e)
        {
            try
            {
                // With no subscriber the IQ is ignored; Error stays null unless the IQ carries
                // one, and the IQ's From becomes Sender.
                if (OnIceLinkFileItemReceivedEvent != null && e.Iq.Type == IqType.Set && e.Iq.Query is IceLinkFile)
                    OnIceLinkFileItemReceivedEvent(this, new IceLinkFileItemEventArgs { IceLinkFileItem = new IceLinkFileItem(e.Iq.Query as IceLinkFile), Error = e.Iq.Error == null ? null : new ErrorItem(e.Iq.Error), Sender = new JidItem(e.Iq.From) });
            }
            catch (Exception ex) { Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnIq () in IceLinkFileTransferProvider", ex); }
        }

        #endregion
    }
}
