/*
 * Form model for axis options. It holds a graph element and uses that element's label as the form
 * label, so FormLabel needs a non-null element.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Drawing.Control.Application
{
    public class AxisOptionsFormModel : SyrofenFormModel

    {
        GraphElement m_graphElement = null;

        public AxisOptionsFormModel(string astringName, IApplicationModel aapplicationModel, GraphElement graphElement)
            : base(astringName, aapplicationModel)
        {
            m_graphElement = graphElement;
        }

        public string FormLabel
        {
            get
            {
                return m_graphElement.Label;
            }
        }
    }
}
