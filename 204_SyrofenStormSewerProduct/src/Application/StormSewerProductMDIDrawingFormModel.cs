/*
 * Supplies the MDI drawing form with a storm sewer product GL drawing control model, named
 * "GLDrawingControlModel" and built from the form's domain application model.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Application
{
	public class StormSewerProductMDIDrawingFormModel : MDIDrawingFormModelBase
	{
		#region Constructor

		public StormSewerProductMDIDrawingFormModel(IApplicationModel aapplicationModel)
			: base(aapplicationModel)
		{}

		#endregion

		#region Overrides

		protected override GLDrawingControlModelBase NewGLDrawingControlModel()
		{
			return new StormSewerProductGLDrawingControlModel("GLDrawingControlModel", DomainApplicationModel);
		}

		#endregion
	}
}
