using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Actions.Drawing
{
    /// <summary>
    /// Encapsulates the action of changing stop node for domain elements.
    /// </summary>
    public class StopNodeChangedAction : ElementsModifiedActionBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of a StopNodeChangedAction that derives from <see cref="ElementsModifiedActionBase"/>
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <param name="arguments">The <see cref="DomainElementsChangedEventArgs"/> associated with this action.</param>
        public StopNodeChangedAction(IQueryGraphicalApplicationState queryApplicationState, DomainElementsChangedEventArgs arguments)
            : base("StopNodeChangedAction", queryApplicationState, arguments)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes action to change stop node for links.
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <returns>Value indicating whether this action's underlying implementation was executed.</returns>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainProject project = this.Arguments.Project;
            IDomainElementManager manager = project.DomainDataSet.DomainElementManager(this.Arguments.ElementTypeID);
            IField stopIDField = manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            // Only a change to the stop node attribute updates link features; otherwise false is
            // returned.
            if (this.Arguments.AttributeIds.Contains(stopIDField.Id))
            {
                IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();

                for (var i = 0; i < this.Arguments.ElementIds.Count; i++)
                {
                    var elementId = this.Arguments.ElementIds[i];
                    // The cast needs the field to return a boxed int for each element; a null or
                    // other type throws.
                    int stopID = (int)stopIDField.GetValue(elementId);
                    featureManager.UpdateLinkFeatureStopID(this.Arguments.Project, this.Arguments.ElementTypeID, elementId, stopID);
                }
                return true;
            }
            return false;
        }

        #endregion
    }
}
