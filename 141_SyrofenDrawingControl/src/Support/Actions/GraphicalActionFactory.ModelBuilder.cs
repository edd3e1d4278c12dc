using Syrofen.Framework.Support;
using Syrofen.ModelBuilder;
using Syrofen.ModelBuilder.Forms;

namespace Syrofen.Drawing.Control.Support.Actions
{
    public partial class GraphicalActionFactory
    {
        /// <summary>
        /// Overloads with an ArcGIS helper pass it through to the model builder; this one builds
        /// without a helper.
        /// </summary>
        public virtual ModelBuilderAction GetModelBuilderAction()
        {
            return new ModelBuilderAction(this.QueryApplicationState);
        }

        public virtual ModelBuilderAction GetModelBuilderAction(ISyrofenArcGisHelper arcGisHelper)
        {
            return new ModelBuilderAction(this.QueryApplicationState, arcGisHelper);
        }

        public virtual CustomerTableAction GetCustomerTableAction()
        {
            return new CustomerTableAction(QueryApplicationState);
        }

        public virtual CustomerTableAction GetCustomerTableAction(ISyrofenArcGisHelper arcGisHelper)
        {
            return new CustomerTableAction(QueryApplicationState, arcGisHelper);
        }
    }
}
