/*
 * Drawing control model for the storm sewer product; the only way it differs from its base is the
 * collection of available scenarios it builds.
 */
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Support.Drawing;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.StormSewerProduct.Application
{
	public class StormSewerProductGLDrawingControlModel : GLDrawingControlModelBase
	{
		public StormSewerProductGLDrawingControlModel(string name, IDomainApplicationModel applicationModel)
			: base(name, applicationModel)
		{
		}

		protected override IAvailableScenarioCollection NewAvailableScenarioCollection()
		{
			// The application's HmiProduct must be an HmiProductBeta, or this cast throws
			// InvalidCastException.
			return new StormSewerAvailableScenarioCollection(DomainApplicationModel.ProjectManager, DomainApplicationModel.ScenarioEventChannel, (HmiProductBeta)ApplicationDescription.HmiProduct);
		}
	}

}
