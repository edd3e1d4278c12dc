using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Actions.Drawing
{
    /// <summary>
    /// Encapsulates the action of changing active topology state for domain elements.
    /// </summary>
    public class IsActiveChangedAction : ElementsModifiedActionBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of a IsActiveChangedAction that derives from <see cref="ElementsModifiedActionBase"/>
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <param name="arguments">The <see cref="DomainElementsChangedEventArgs"/> associated with this action.</param>
        public IsActiveChangedAction(IQueryGraphicalApplicationState queryApplicationState, DomainElementsChangedEventArgs arguments)
            : base("IsActiveChanged", queryApplicationState, arguments)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes action to change active toplogy state for domain elements.
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <returns>Value indicating whether this action's underlying implementation was executed.</returns>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainProject project = this.Arguments.Project;
            IDomainDataSet dataset = project.DomainDataSet;

            // The field is looked up under the element type from the arguments, so its id only
            // matches changed attributes for that type.
            IAlternativeField topologyField = (IAlternativeField)dataset.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive",
                3,
                this.Arguments.ElementTypeID,
                0);

            // Only a change to the active topology attribute triggers an update; any other
            // attribute change returns false.
            if (this.Arguments.AttributeIds.Contains(topologyField.Id))
            {
                // We need to update all features that are in scenarios' that are in use...

                ILayoutController controller = queryApplicationState.QueryLayoutController<ILayoutController>();
                IFeatureManager featureManager = controller.FeatureManager;

                // Every scenario shown in the drawing is refreshed, not just the active one,
                // because each can resolve the attribute to a different alternative.
                int[] scenarioIDs;
                featureManager.GetScenariosInUse(project, out scenarioIDs);

                IBatchFeatureManager batchFeatureManager = queryApplicationState.QueryBatchFeatureManager<IBatchFeatureManager>();
                // go thru each scenario...
                for (var i = 0; i < scenarioIDs.Length; i++)
                {
                    int scenarioID = scenarioIDs[i];

                    IScenario scenario = (IScenario)project.ScenarioManager.Element(scenarioID);
                    int activeID = scenario.AlternativeID(3);

                    // The active alternative must be set before GetValues, or the values would be
                    // read from whichever alternative was set before.
                    topologyField.ActiveAlternativeID = activeID;

                    IHmIDToObjectDictionary valueDictionary = (IHmIDToObjectDictionary)topologyField.GetValues(this.Arguments.ElementIds);

                    // The arrays are sized from the dictionary and not the element id list, so an
                    // id that returns no value is left out and ids stays matched with values by
                    // index.
                    var ids = new int[valueDictionary.Count];
                    var values = new bool[valueDictionary.Count];
                    IHmIDToObjectDictionaryEnumerator en = valueDictionary.GetEnumerator();
                    int j = 0;
                    while (en.MoveNext())
                    {
                        ids[j] = en.Int32Key;
                        // This cast assumes every value is a boolean; any other value type throws.
                        values[j] = (bool)en.Value;
                        j++;
                    }

                    // update alternative info....
                    batchFeatureManager.UpdateFeatureActiveTopologies(this.Arguments.Project, scenarioID, this.Arguments.ElementTypeID, ids.Length, ids, values);
                }
                return true;
            }
            return false;
        }

        #endregion
    }
}
