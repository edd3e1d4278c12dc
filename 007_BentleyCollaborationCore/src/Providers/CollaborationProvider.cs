/*
 * Sends a collaboration sync request to a configured server over an XMPP client and reports the
 * server's answer through two events. Sync packs the project, user and token values into a data
 * form with a hidden FORM_TYPE field, puts it in a jabber:iq:collaboration query, sends it as an
 * IQ set, and registers Client_OnCollaboration as the reply callback. That callback runs later,
 * when the reply arrives, and raises OnCollaborationResultEvent or OnCollaborationErrorEvent. The
 * client and server address are fixed at construction and used by every call.
 */
using System;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Utilities;
using Matrix;
using Matrix.Xml;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using Matrix.Xmpp.XData;
using Field = Matrix.Xmpp.XData.Field;

namespace Bentley.Collaboration.Core.Providers
{
    public class CollaborationProvider
    {
        /// <summary>
        /// Raised with the text content of the reply's query element, or an empty string when the
        /// reply carries none.
        /// </summary>
        public event EventHandler<string> OnCollaborationResultEvent;

        public event EventHandler<ErrorItem> OnCollaborationErrorEvent;

        #region private Variants

        private XmppClient m_client;

        private JidItem m_collaborationServer;

        #endregion

        #region Constructors

        /// <summary>
        /// Only the client is taken from clientManager, so requests go out over whatever connection
        /// that client holds.
        /// </summary>
        public CollaborationProvider(ClientManager clientManager, JidItem collaborationServer)
        {
            this.m_client = clientManager.Client;
            this.m_collaborationServer = collaborationServer;
        }
        #endregion
        #region Functions
        /// <summary>
        /// Returns false only when an argument is null or empty; otherwise true, which says the
        /// request passed through this method, not that the server accepted it.
        /// </summary>
        public bool Sync(string projectGUID, string userGUID, string userToken)
        {
            try
            {
                if (string.IsNullOrEmpty(projectGUID) || string.IsNullOrEmpty(userGUID) || string.IsNullOrEmpty(userToken))
                {
                    return false;
                }

                var data = new Data(FormType.Form);
                data.AddField(Utility.GetField("FORM_TYPE", FieldType.Hidden, "jabber:iq:collaboration"));
                data.AddField(Utility.GetField("ProjectGUID", FieldType.TextSingle, projectGUID));
                data.AddField(Utility.GetField("UserGUID", FieldType.TextSingle, userGUID));
                data.AddField(Utility.GetField("UserToken", FieldType.TextSingle, userToken));

                var iq = new Iq();
                // A fresh id lets the IQ filter match the server's reply to this request and
                // invoke the callback passed to SendIq.
                iq.GenerateId();
                iq.Type = IqType.Set;
                iq.To = m_collaborationServer.ToMatrix();
                iq.Query = new XmppXElement("jabber:iq:collaboration", "query");
                iq.Query.Add(data);

                this.m_client.IqFilter.SendIq(iq, Client_OnCollaboration);
            }
            catch (Exception ex)
            {
                // Failures while building or sending are only logged, and the method still returns
                // true.
                Bentley.Collaboration.Logging.Logging.OperationError("execute Sync () in CollaborationProvider", ex);
            }
            return true;
        }
        #endregion

        #region Event Handles

        private void Client_OnCollaboration(object sender, IqEventArgs e)
        {
            try
            {
                var iq = e.Iq;
                // Replies of any type other than result or error raise no event.
                if (iq.Type == IqType.Result)
                {
                    if (this.OnCollaborationResultEvent != null)
                    {
                        string result = string.Empty;
                        if (iq.Query != null && !string.IsNullOrEmpty(iq.Query.Value))
                        {
                            result = iq.Query.Value;
                        }
                        this.OnCollaborationResultEvent(this, result);
                    }
                }
                else if (iq.Type == IqType.Error)
                {
                    if (this.OnCollaborationErrorEvent != null)
                    {
                        // The error is read from its own child element of the reply; if none is
                        // present, ErrorItem is built from null.
                        Error error = iq.Error;
                        this.OnCollaborationErrorEvent(this, new ErrorItem(error));
                    }
                }
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute event Client_OnCollaboration () in CollaborationProvider", ex);
            }
        }
        #endregion
    }
}
