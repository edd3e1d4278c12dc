/*
 * Overrides NewGLDrawingControlModel so the MDI drawing form gets a WaterGLDrawingControlModel,
 * named "GLDrawingControlModel" and built on the inherited DomainApplicationModel.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms.Application;

#endregion

namespace Syrofen.Water.Forms.Application
{
   public class WaterMDIDrawingFormModel : MDIDrawingFormModelBase
   {
      #region Constructors

      /// <summary>
      /// Passes the application model straight to the base constructor and adds no state of its
      /// own.
      /// </summary>
      public WaterMDIDrawingFormModel(IApplicationModel aapplicationModel)
         : base(aapplicationModel)
      { }

      #endregion

      #region Protected Methods

      protected override GLDrawingControlModelBase NewGLDrawingControlModel()
      {
         return new WaterGLDrawingControlModel("GLDrawingControlModel", DomainApplicationModel);
      }

      #endregion
   }
}
