using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class SchemaUpdateHelper
    {
        /// <summary>
        /// Takes the alternative for all scenario in a data set that are set to <paramref name="fromAltType"/>
        /// and set to the new alternative type <paramref name="toAltType"/>.  Retains ownership status (local/inherited)
        /// from origional alternative.
        /// </summary>
        public static void ApplyAlternativesForAlternatives(AlternativeType fromAltType, AlternativeType toAltType, IDictionary<int, int> localAltToAltMap, IScenarioManager scenarioManager)
        {
            //Set the scenario to the newly created alterantives.
            //Map the old value to the new from the alt to new alt map.            
            IScenario scenario;
            // Both IDs are reused each pass; every scenario is processed independently.
            int oldId;
            int newId;

            ModelingElementCollection elements = scenarioManager.Elements();
            // Every scenario is visited, so the map must hold an entry for each alternative of
            // fromAltType any scenario points at, or the indexer throws KeyNotFoundException.
            for (int i = 0; i < elements.Count; i++)
            {
                scenario = (IScenario)elements[i];
                oldId = scenario.AlternativeID((int)fromAltType);
                // The map is normally the one from BuildAlternativesFromSourceAlternatives, which
                // covers every alternative in the source hierarchy.
                newId = localAltToAltMap[oldId];
                // The new alternative is assigned first; local or inherited status is set only
                // after that.
                scenario.AlternativeID((int)toAltType, newId);
                // Ownership follows the old alternative type, so a scenario that inherited its old
                // alternative also inherits the new one from its parent scenario.
                if (scenario.IsAlternativeLocal((int)fromAltType))
                {
                    scenario.MakeAlternativeLocal((int)toAltType);
                }
                else
                {
                    scenario.MakeAlternativeInherited((int)toAltType);
                }
            }
        }

        /// <summary>
        /// Builds a alternative hierarchy of alternativeType 
        /// based off of the source alternative hierarchy.        
        /// </summary>
        public static Dictionary<int, int> BuildAlternativesFromSourceAlternatives(IDomainDataSet dataSet, AlternativeType sourceAlternativeType, AlternativeType alternativeType, string altLabel, out IList<int> alternativesCreated)
        {
            // Every alternative added, roots and descendants, is recorded here so the caller can
            // find or undo them.
            alternativesCreated = new List<int>();

            //This holds the relationship between the IDs of the alternatives that were copmied
            //and the IDs of the new local alternatives that are in their place.
            Dictionary<int, int> altIdMap = new Dictionary<int, int>();

            //Get the managers for the soure and destination altenative types.
            IAlternativeManager sourceManager = dataSet.AlternativeManager((int)sourceAlternativeType);
            // New alternatives go into the destination manager only; the source hierarchy is read
            // and never changed.
            IAlternativeManager destManager = dataSet.AlternativeManager((int)alternativeType);

            //Iterate over the source alternatives creating local alternatives for them.
            ModelingElementCollection originalRoots = sourceManager.BaseElements();
            // Each source root becomes a new root, so the copy keeps the same shape as the source
            // tree.
            for (int i = 0; i < originalRoots.Count; i++)
            {
                IAlternative rootAlt = (IAlternative)originalRoots[i];
                int oldId = rootAlt.Id;
                int localId = destManager.Add();
                alternativesCreated.Add(localId);

                //Set the label.
                IAlternative localAlt = (IAlternative)destManager.Element(localId);
                // For example, altLabel "Physical" and a source label "Base" give "Physical from
                // Base".
                localAlt.Label = string.Format("{0} from {1}", altLabel, rootAlt.Label);

                //Map the old to the new.
                altIdMap.Add(oldId, localId);

                //Copy all the children.
                CreateChildren(localId, rootAlt.Children(), destManager, altLabel, altIdMap, alternativesCreated);
            }
            // Maps each source alternative ID to its copy's ID, covering the whole tree, so a
            // scenario can be redirected whatever alternative it used.
            return altIdMap;
        }

        /// <summary>
        /// Recursive function used to create a alternative hierarchy copy of a alternative hierarchy.
        /// </summary>
        private static void CreateChildren(int parentID, ModelingElementCollection sourceChildren,IAlternativeManager altManager, string altLabel, Dictionary<int, int> altIDMap, IList<int> alternativesCreated)
        {
            // Children are added under parentID in source order; recursion depth equals the depth
            // of the source tree.
            for (int i = 0; i < sourceChildren.Count; i++)
            {                //Get the alt
                IAlternative sourceAlt = (IAlternative)sourceChildren[i];
                int oldId = sourceAlt.Id;

                //Add the local alt and set its label.
                int newId = altManager.Add(parentID);
                // Recorded before recursing, so a parent's ID always comes before its descendants'
                // IDs in the list.
                alternativesCreated.Add(newId);
                IAlternative localAlt = (IAlternative)altManager.Element(newId);
                localAlt.Label = string.Format("{0} from {1}", altLabel, sourceAlt.Label);

                //Map the old to the new.                
                altIDMap.Add(oldId, newId);                

                //Add all the children and do this recurisively.
                CreateChildren(newId, sourceAlt.Children(), altManager, altLabel, altIDMap, alternativesCreated);                
            }
        }

        /// <summary>
        /// Takes a field name, alterantive type, and domain element type, finds 
        /// the alternative field for that field and domain element type and cycles through each alternative
        /// setting the local elements to the provided value.
        /// </summary>  
        public static void SetValueForField(IDomainDataSet dataSet, string fieldName, AlternativeType altType, DomainElementType domType, object value)
        {
            //Get all the alternatives of this type
            HmIDCollection alternativeIds = dataSet.AlternativeManager((int)altType).ElementIDs();

            //Get all the elements
            HmIDCollection domainElementIds = dataSet.DomainElementManager((int)domType).ElementIDs();

            //Get the field
            IAlternativeField altField = (IAlternativeField)dataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);

            // Each alternative is written separately because the field holds its values per active
            // alternative.
            foreach (int alternativeId in alternativeIds)
            {
                //Set the current active alternative for the field.
                altField.ActiveAlternativeID = alternativeId;

                // Only local records are written; inherited records keep taking their value from
                // the parent alternative.
                foreach (int elementId in domainElementIds)
                {
                    //Check and see if this field is local to the element on this alternative.
                    if (altField.AlternativeRecord().IsLocal(elementId))
                    {
                        //Set the value.
                        ((IEditField)altField).SetValue(elementId, value);
                    }
                }
            }
        }
    }
}
