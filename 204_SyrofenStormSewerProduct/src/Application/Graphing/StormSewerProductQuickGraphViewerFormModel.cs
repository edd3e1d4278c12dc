/*
 * Opens a quick graph in its own window for the elements named by the GraphRequestedEventArgs it
 * is given. It keeps the args from construction and exposes only their element id to element type
 * map. It supplies two factories: a graph viewer control model built without any selection
 * interaction, and a quick graph control model for a requested chart type.
 */
namespace Syrofen.StormSewerProduct.Application.Graphing
{
    using System.Collections;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms.Components;

    /// <Summary>
    /// The form model used to open a graph in a separate window.
    /// </Summary>
    /// <CreationDate>
    /// 4/28/04 8:22:36 AM
    /// </CreationDate>	
    public class StormSewerProductQuickGraphViewerFormModel : QuickGraphViewerFormModelBase
    {
        private GraphRequestedEventArgs eventargs;

        #region Constructors

        public StormSewerProductQuickGraphViewerFormModel(IApplicationModel applicationmodel, GraphRequestedEventArgs eventargs)
            : base(applicationmodel)
        {
            this.eventargs = eventargs;
        }

        #endregion

        #region Overriden Public Properties

        /// <summary>
        /// Passes through the map carried by the request args. A null eventargs given at
        /// construction surfaces here as NullReferenceException.
        /// </summary>
        public override IDictionary SelectedElementIDsElementTypeIDs { get { return GraphRequestedEventArgs.SelectedElementIDsElementTypeIDs; } }

        public override string HelpID { get { return (35080).ToString(); } }

        #endregion

        #region Overriden Public Methods

        /// <summary>
        /// Unlike the non-quick form model, this does not pass a map feature manager, so no
        /// IMappingApplicationModel is needed.
        /// </summary>
        public override GraphViewerControlModelBase NewGraphViewerControlModel()
        {
            return new StormSewerProductGraphViewerControlModel(ApplicationModel);
        }

        /// <summary>
        /// The chart type is passed unchanged to the quick graph control model.
        /// </summary>
        public override QuickGraphViewerControlModelBase NewQuickGraphViewerControlModel(ChartType chartType)
        {
            return new StormSewerProductQuickGraphViewerControlModel(ApplicationModel, chartType);
        }

        #endregion

        #region Properties
        private GraphRequestedEventArgs GraphRequestedEventArgs { get { return eventargs; } }
        #endregion
    }
}
