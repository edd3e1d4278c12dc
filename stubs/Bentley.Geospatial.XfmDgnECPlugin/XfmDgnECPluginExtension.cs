// Stand-in for the host's XFM DgnEC plug-in (Bentley.Geospatial.XfmDgnECPlugin): its plug-in
// extension, which supplies the XFM persistence strategy inside the host. XFM is not running
// here (the feature manager defines no feature), so it offers no strategy.
using System.Collections.Generic;
using Bentley.DgnECPlugin;
using Bentley.DGNECPlugin;
using Bentley.ECSystem.Extensibility;

namespace Bentley.Geospatial.XfmDgnECPlugin
{
    [ECExtension]
    public class XfmDgnECPluginExtension : DgnECPluginExtension
    {
        public override IEnumerable<PersistenceStrategy> GetPersistenceStrategies(DgnRepositoryConnection repositoryConnection)
        {
            return new List<PersistenceStrategy>();
        }
    }
}
