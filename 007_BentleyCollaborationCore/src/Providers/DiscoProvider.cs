/*
 * Wraps a DiscoManager bound to the client taken from ClientManager, to query other entities for
 * service discovery information and items and to advertise this client's features. The two
 * discovery methods await the manager's async calls and wrap a reply of the expected kind in
 * DiscoItemEventArgs. Any failure is logged and reported to the caller as null. Dispose releases
 * the manager.
 */
using System;
using System.Threading.Tasks;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using Matrix.Xmpp.Disco;

namespace Bentley.Collaboration.Core.Providers
{
    public class DiscoProvider : IDisposable
    {
        private DiscoManager m_discoManager;

        #region Consturctors

        public DiscoProvider(ClientManager clientManager)
        {
            this.m_discoManager = new DiscoManager(clientManager.Client);
            // With auto-reply on, the manager answers incoming info requests itself, and features
            // added through AddFeature are listed in those answers.
            this.m_discoManager.AutoReplyToDiscoInfo = true;
        }
        #endregion

        #region Functions
        public async Task<DiscoItemEventArgs> DiscoverInformation(JidItem subjectContact)
        {
            try
            {
                var result = await this.m_discoManager.DiscoverInformationAsync(subjectContact.ToMatrix());
                // A reply whose query is not an Info element ends in the same null as a thrown
                // exception.
                if (result != null && result.Query as Info != null)
                {
                    var args = new DiscoIqEventArgs(result, result.Query as Info);

                    return new DiscoItemEventArgs(args);
                }
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute DiscoverInformation () in DiscoProvider", ex);
            }
            return null;
        }

        public async Task<DiscoItemEventArgs> DiscoverItems(JidItem subjectContact)
        {
            try
            {
                var result = await this.m_discoManager.DiscoverItemsAsync(subjectContact.ToMatrix());
                // Same pattern as DiscoverInformation, but the reply's query must be an Items
                // element.
                if (result != null && result.Query as Items != null)
                {
                    var args = new DiscoIqEventArgs(result, result.Query as Items);

                    return new DiscoItemEventArgs(args);
                }
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute DiscoverItems () in DiscoProvider", ex);
            }
            return null;
        }

        public void AddFeature(string feature)
        {
            try
            {
                this.m_discoManager.AddFeature(feature);
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute AddFeature () in DiscoProvider", ex);
            }
        }

        public void Dispose()
        {
            try
            {
                // Errors while disposing are logged rather than rethrown.
                this.m_discoManager.Dispose();
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("execute Dispose () in DiscoProvider", ex);
            }
        }
        #endregion
    }
}
