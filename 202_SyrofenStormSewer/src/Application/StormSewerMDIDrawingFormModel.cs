/*
 * Drawing form model for storm sewer whose only difference from the base is the drawing control
 * model it creates.
 */
using Syrofen.Drawing;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Drawing;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.StormSewer.Application
{
    public class StormSewerMDIDrawingFormModel : MDIDrawingFormModelBase
    {
        #region Constructors (1)


        public StormSewerMDIDrawingFormModel(IApplicationModel aapplicationModel)
            : base(aapplicationModel)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Overrides the base factory to return the storm sewer drawing control model, named
        /// GLDrawingControlModel and bound to this form's domain application model.
        /// </summary>
        protected override GLDrawingControlModelBase NewGLDrawingControlModel()
        {
            return new StormSewerGLDrawingControlModel("GLDrawingControlModel", DomainApplicationModel);
        }
    }
}
