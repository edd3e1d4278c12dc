/*
 * Supplies the base GL drawing control model with a water-specific scenario collection, built from
 * the project manager and scenario event channel.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Support.Drawing;

namespace Syrofen.Water.Forms.Application
{
    public class WaterGLDrawingControlModel : GLDrawingControlModelBase
    {
        public WaterGLDrawingControlModel(string name, IDomainApplicationModel applicationModel) : base(name, applicationModel)
        {
        }

        protected override IAvailableScenarioCollection NewAvailableScenarioCollection()
        {
            // The cast requires the domain application model to also implement
            // IProjectApplicationModel, or an InvalidCastException is thrown.
            return new WaterAvailableScenarioCollection(((IProjectApplicationModel)DomainApplicationModel).ProjectManager, DomainApplicationModel.ScenarioEventChannel);
        }
    }
}
