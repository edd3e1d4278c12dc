/*
 * Serves as the abstract base for graph viewer form models: subclasses supply the selected element
 * IDs mapped to element type IDs and create the viewer control model, and this class supplies a
 * fixed help id.
 */
using System.Collections;

namespace Syrofen.Framework.Application
{
    public abstract class GraphViewerFormModelBase : SyrofenFormModel
    {
        public abstract IDictionary SelectedElementIDsElementTypeIDs { get;}

        public GraphViewerFormModelBase(IApplicationModel applicationmodel) :
            base("GraphViewFormModel", applicationmodel)
        {
        }

        public abstract GraphViewerControlModelBase NewGraphViewerControlModel();
        
        
        /// <summary>
        /// Return the Help ID.
        /// </summary>
        public virtual string HelpID
        {
            get
            {
                // Returns the same fixed help id on every call; calling ToString on a string
                // returns that same string.
                return "35080".ToString();
            }
        }  
    }
}
