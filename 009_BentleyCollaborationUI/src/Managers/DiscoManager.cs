/*
 * Keeps one shared service-discovery provider bound to the current client, advertises this
 * client's supported features on it, and runs item and information discovery through it.
 * Initialize creates the provider and registers the features. DeInitialize disposes the provider
 * and clears the field, so the next query builds a fresh one. The query methods initialize lazily,
 * skip the call when offline, and return null instead of throwing when anything fails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Bentley.Collaboration.Core.Providers;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Utilities;
using System;

namespace Bentley.Collaboration.UI.Managers
{
    internal class DiscoManager
    {
        #region Private Fields

        /// <summary>
        /// Shared by all callers; null before Initialize and after DeInitialize.
        /// </summary>
        private static DiscoProvider s_currentDiscoProvider = null;

        #endregion

        #region Public Methods

        public static void Initialize()
        {
            // Binds to the client that is current at call time, and registers features right away,
            // so a new provider advertises them before any query runs through it.
            s_currentDiscoProvider = new DiscoProvider(Globals.ExpertAdvisorInformation.CurrentClient);
            SetSupportedFeatures();
        }
        public static void DeInitialize()
        {
            if(s_currentDiscoProvider != null)
            {
                s_currentDiscoProvider.Dispose();
                s_currentDiscoProvider = null;
            }
        }
        private static void SetSupportedFeatures()
        {
            // Features are added in order; if one AddFeature throws, the ones after it are skipped
            // and the error is only logged.
            try
            {
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Filesharing_v1);
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Screenshotsharing_v1);
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Voicecall_v1);
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Screensharing_v1);
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Whiteboarding_v1);
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Whiteboarding_v2);
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Whiteboarding_v3);
                s_currentDiscoProvider.AddFeature(Properties.Constants.Disco_Screenboarding_v1);
            }
            catch (System.Exception ex)
            {
                Logging.OperationError("execute event SetSupportedFeatures () in DiscoManager", ex);
            }
        }

        public static async Task<List<DiscoItem>> GetServerDiscoItems()
        {
            try
            {
                // The collaboration URL is chosen by region code, and only its host becomes the
                // JID server, without scheme, port or path.
                var projectCollaborationURL = await Utility.GetProjectCollaborationUrlByRegionCode(Globals.ExpertAdvisorInformation.Regioncode);
                var url = new Uri(projectCollaborationURL);
                var jid = new JidItem()
                {
                    Server = url.Host
                };
                DiscoItemEventArgs discoItemEventArgs = await DiscoManager.DiscoverItems(jid);
                // Null is returned when discovery gives no result, gives no item list, or throws.
                if(discoItemEventArgs != null && discoItemEventArgs.Items != null)
                    return discoItemEventArgs.Items;
                else
                    return null;
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetServerDiscoItems () in DiscoManager", ex);
            }
            return null;
        }
        public static async Task<DiscoItemEventArgs> DiscoverItems(JidItem subjectContact)
        {
            try
            {
                // Lazy setup lets callers query before Initialize has been called, or after
                // DeInitialize.
                if(s_currentDiscoProvider == null)
                {
                    Initialize();
                }

                // When offline the provider is never called and the method returns null.
                if(NetworkManager.IsConnectedToInternet(false))
                {
                    return await s_currentDiscoProvider.DiscoverItems(subjectContact);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method DiscoverItems () in DiscoManager", ex);
            }
            return null;
        }
        public static async Task<DiscoItemEventArgs> DiscoverInformation(JidItem subjectContact)
        {
            try
            {
                // Same lazy setup and offline rule as DiscoverItems, but asks for the subject's
                // information rather than its items.
                if(s_currentDiscoProvider == null)
                {
                    Initialize();
                }

                if(NetworkManager.IsConnectedToInternet(false))
                {
                    return await s_currentDiscoProvider.DiscoverInformation(subjectContact);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method DiscoverInformation () in DiscoManager", ex);
            }
            return null;
        }
        #endregion
    }
}
