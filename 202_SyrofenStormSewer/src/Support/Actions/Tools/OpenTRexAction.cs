/*
 * Runs the terrain extractor against the current project, targeting the field named
 * Physical_GroundElevation on the physical alternative. It uses an injected spatial client, or a
 * default one created on first use. Feature tracking is marked and the context set before the
 * project is checked, and the context is reset on both outcomes.
 */
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.TerrainExtractor.Application;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class OpenTRexAction:ActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenTRexAction(IQueryGraphicalApplicationState queryApplicationState, TerrainExtractor.Support.ITRexSpatialClient client) : base("OpenTRexAction", queryApplicationState)
        {
            Client = client;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            Syrofen.Framework.Application.IProject project = queryApplicationState.QueryCurrentProject<Syrofen.Framework.Application.IProject>();
            Syrofen.Mapping.Support.IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<Syrofen.Mapping.Support.IFeatureManager>();
            project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsTrex);
            Syrofen.Framework.Application.ContextManager.Context = Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsTrex;
            if (project != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                // A default client is created only when none was injected. It is kept in the
                // property, so later runs of the same action instance reuse it.
                if (Client == null)
                {
                    Client = new Syrofen.TerrainExtractor.Support.TRexCoreClient();
                }
                // This is set on every run, including on an injected client, so the setting is
                // false for every extraction started here, whatever the caller set.
                Client.AllowSpotElevationsAsElevationSource = false;
                TerrainExtractorMain.RunTerrainExtactor(project, featureManager, Client, null, "Physical_GroundElevation", Syrofen.Domain.AlternativeType.PhysicalAlternative);
                Syrofen.Framework.Application.ContextManager.ResetContext();
                return true;
            }
                Syrofen.Framework.Application.ContextManager.ResetContext();
                return false;
        }
        TerrainExtractor.Support.ITRexSpatialClient Client { get; set; }
    }
}
