/*
 * Drawing-control model for the storm sewer product. It passes the name and application model
 * straight to GLDrawingControlModelBase and refuses to build an available-scenario collection.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Application
{
    public class StormSewerGLDrawingControlModel : GLDrawingControlModelBase
    {
        #region Constructors

        public StormSewerGLDrawingControlModel(string name, IDomainApplicationModel applicationModel)
            :base(name, applicationModel)
        {
        }

        #endregion //Constructors

        #region Methods

        protected override IAvailableScenarioCollection NewAvailableScenarioCollection()
        {
            // Any call that reaches this factory throws, so the drawing control for this product
            // has no scenario list to offer.
            throw new InvalidOperationException("This product does not support scenario list in drawing control");
        }

        #endregion //Methods
    }
}
