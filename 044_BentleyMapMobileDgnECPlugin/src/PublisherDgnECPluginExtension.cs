using System.Collections.Generic;
using Bentley.DGNECPlugin;
using Bentley.DgnECPlugin;
using Bentley.ECSystem.Extensibility;
using Bentley.Geospatial.XfmDgnECPlugin;

namespace Bentley.Map.Mobile.DgnECPlugin
    {
    /// <summary>
    /// DgnECPluginExtension implementation
    /// </summary>
    [ECExtension]
    public class PublisherDgnECPluginExtension : DgnECPluginExtension
        {
        /// <summary>
        /// Get a list of persistence strategies
        /// </summary>
        /// <remarks>
        /// We implement the XfmPersistenceSTrategy within the Publisher project to avoid dependency issues
        /// between the Geospatial.XfmDgnECPlugin project and the Map.Mobile.Publisher implementation.
        /// </remarks>
        /// <param name="repositoryConnection">Element repository connection</param>
        public override IEnumerable<PersistenceStrategy> GetPersistenceStrategies(DgnRepositoryConnection repositoryConnection)
            {
            IList<PersistenceStrategy> strategies = new List<PersistenceStrategy>();
            // The publisher strategy is offered only when no XfmDgnECPluginExtension is
            // registered, so the two never supply a strategy side by side.
            if ( !ExtensionDirectory.ContainsInterfaceImplementation(typeof(DgnECPluginExtension), typeof(XfmDgnECPluginExtension)) )
                {
                strategies.Add(new PublisherPersistenceStrategy(repositoryConnection) as PersistenceStrategy);
                }
            // With that extension present the list is empty rather than null.
            return strategies;
            }
        }
    }
