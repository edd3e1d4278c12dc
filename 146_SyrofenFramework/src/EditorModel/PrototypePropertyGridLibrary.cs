/*
 * Trims the field definitions shown for a prototype in a property grid, working in place on the
 * list the caller passes in. Eleven internal or topology fields are looked up by name on the
 * editor model and removed. Any entries left null in the list are then removed as well. When a
 * test unit is running, the whole pass is timed and the timing is written to a log file in the
 * temp folder.
 */
using System.Collections;
using System.IO;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class PrototypePropertyGridLibrary
    {
        /// <summary>
        /// This constructor does nothing; the work is done by the static method.
        /// </summary>
        public PrototypePropertyGridLibrary()
        {
        }

        /// <summary>
        /// filteredFieldDefinitions is changed in place and is also the result. aeditorModel is
        /// only used to turn names into definitions.
        /// </summary>
        public static void FilterPrototypeFieldDefinitions(ElementEditorModelBase aeditorModel,
                                                           IList filteredFieldDefinitions)
        {
            #region Timer

            // The timer stays null outside test runs, and the closing block checks for that.
            HmCodeTimer hmCodeTimer = null;
            if (TestUnitPermission.IsTestUnitRunning())
            {
                string timingFile = Path.Combine(Path.GetTempPath(), "FilterPrototypeFieldDefinitions.log");
                hmCodeTimer = new HmCodeTimer(timingFile, "Filter Prototype FD");
                hmCodeTimer.Start();
            }

            #endregion

            // The capacity is only a size hint taken from the incoming list.
            IList fieldDefinitionsToRemove = new ArrayList(filteredFieldDefinitions.Count);

            // FieldDefinitionNamed may give null for a name the model lacks. Those nulls are
            // collected here and skipped below, so a missing field never stops the filter.
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("ElementID"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("Label"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("HMIActiveTopologyIsActive"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("ExternalReferenceCountField"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("NodeReversalField"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("ElementMessages"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("ControlsCollection"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("HMITopologyStartNodeID"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("HMITopologyStopNodeID"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("HMIGeometry"));
            fieldDefinitionsToRemove.Add(aeditorModel.FieldDefinitionNamed("HMIModelingElementGISIDs"));

            foreach (IFieldDefinition fieldDefinitionToRemove in fieldDefinitionsToRemove)
            {
                if (fieldDefinitionToRemove != null)
                    filteredFieldDefinitions.Remove(fieldDefinitionToRemove);
            }

            // remove all unloaded fields
            IList removeIndices = new ArrayList(filteredFieldDefinitions.Count);
            // First pass: record the indices of null entries without changing the list.
            for (int i = 0; i < filteredFieldDefinitions.Count; i++)
            {
                if (filteredFieldDefinitions[i] == null)
                {
                    removeIndices.Add(i);
                }
            }
            // Indices are removed from highest to lowest, so earlier removals do not shift later
            // ones. With nulls at 1 and 3, index 3 goes first, then 1. Removing 1 first would move
            // the second null to index 2, and RemoveAt(3) would then take the wrong entry.
            for (int i = removeIndices.Count - 1; i > -1; i--)
            {
                filteredFieldDefinitions.RemoveAt((int) removeIndices[i]);
            }

            #region Timer

            // Log, Flush and Dispose run only when a timer was started, and the reference is then
            // cleared.
            if (TestUnitPermission.IsTestUnitRunning() && hmCodeTimer != null)
            {
                hmCodeTimer.Log();
                hmCodeTimer.Flush();
                hmCodeTimer.Dispose();
                hmCodeTimer = null;
            }

            #endregion
        }
    }
}
