/*
 * Finds SCADA elements and the domain elements they point at, using fields read through the active
 * scenario's Scada and HMIActiveTopology alternatives. GetAssociatedScadaElements builds a
 * SQL-style filter from up to three id collections and asks the SCADA element manager for the
 * matching ids. The other two public queries instead walk the target element field's values in
 * memory. Each field getter repeats the same lookup: the active scenario, then the alternative id
 * by label, then the field by name for the ScadaElement type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public sealed class ScadaElementSupportLibrary
    {
        /// <summary>
        /// Returns the ids of SCADA elements whose target element is one of the given ids and whose
        /// active topology flag is true; null collections count as empty. Example: {5, 9}, null and
        /// {12} produce the filter text Scada_TargetElement IN (5,9,12) AND
        /// HMIActiveTopologyIsActive = True. The field map then tells the filter which field each
        /// name refers to.
        /// </summary>
        public static HmIDCollection GetAssociatedScadaElements(
            IDomainDataSet domainDataSet, HmIDCollection elementIds1, HmIDCollection elementIds2, HmIDCollection elementIds3)
        {
            IAlternativeField targetElementField = GetTargetElementField(domainDataSet);
            if (targetElementField == null)
                return NewEmptyIDCollection();

            int count = 
                (elementIds1 == null ? 0 : elementIds1.Count) +
                (elementIds2 == null ? 0 : elementIds2.Count) +
                (elementIds3 == null ? 0 : elementIds3.Count);

            // The zero check also guarantees that at least one id was appended, so the
            // trailing-comma removal below deletes a comma and not the opening parenthesis.
            if (count == 0)
                return NewEmptyIDCollection();

            // The initial capacity is only a size hint of about seven characters per id; the
            // builder grows as needed.
            StringBuilder builder = new StringBuilder(count * 7);

            string targetElementFieldName = "Scada_TargetElement";
            builder.Append(targetElementFieldName);
            builder.Append(" IN (");

            AppendCsvIds(builder, elementIds1);
            AppendCsvIds(builder, elementIds2);
            AppendCsvIds(builder, elementIds3);

            // Remove last ","
            builder.Remove(builder.Length - 1, 1);
            builder.Append(") AND ");

            string topologyIsActiveFieldName = "HMIActiveTopologyIsActive";
            builder.Append(topologyIsActiveFieldName);
            builder.Append(" = True");

            FilterContextCollection filterContexts = new FilterContextCollection();
            IAlternativeField topologyIsActiveField = GetTopologyIsActiveField(domainDataSet);
            filterContexts.AdditionalFilterSQL = builder.ToString();
            // The names in the filter text must match the keys added here, which is why the same
            // local strings are used for both.
            filterContexts.AdditionalFilterStringToFieldsMap.Add(targetElementFieldName, targetElementField);
            filterContexts.AdditionalFilterStringToFieldsMap.Add(topologyIsActiveFieldName, topologyIsActiveField);

            return GetScadaElementIds(domainDataSet, filterContexts);
        }

        /// <summary>
        /// Same as the three-collection form, with the missing collections passed as null.
        /// </summary>
        public static HmIDCollection GetAssociatedScadaElements(IDomainDataSet domainDataSet, HmIDCollection elementIds1, HmIDCollection elementIds2)
        {
            return GetAssociatedScadaElements(domainDataSet, elementIds1, elementIds2, null);
        }

        public static HmIDCollection GetAssociatedScadaElements(IDomainDataSet domainDataSet, HmIDCollection elementIds)
        {
            return GetAssociatedScadaElements(domainDataSet, elementIds, null, null);
        }

        /// <summary>
        /// Returns SCADA elements that are active in the topology but whose target is either unset
        /// or an id absent from the dictionary returned by DomainElementTypeIDs. It iterates every
        /// entry of the target field's values, which are keyed by SCADA element id.
        /// </summary>
        public static HmIDCollection GetScadaElementsWithoutTarget(IDomainDataSet domainDataSet)
        {
            IAlternativeField targetElementField = GetTargetElementField(domainDataSet);
            IAlternativeField topologyIsActiveField = GetTopologyIsActiveField(domainDataSet);
            if (targetElementField == null || topologyIsActiveField == null)
                return new HmIDCollection();

            IHmIDToObjectDictionary domainElementTypeIDs = (HmIDToObjectHashtable)domainDataSet.DomainElementTypeIDs();
            IHmIDToObjectDictionary targetElements = (HmIDToObjectHashtable)targetElementField.GetValues();
            IHmIDToObjectDictionary activeTopologyValues = (HmIDToObjectHashtable)topologyIsActiveField.GetValues();
            HmIDCollection scadaElements = new HmIDCollection();

            foreach (DictionaryEntry targetElementEntry in targetElements)
            {
                // The topology flag is read by the same SCADA element id and unboxed to bool, so
                // only entries whose flag is true are considered.
                if ((bool)((IDictionary)activeTopologyValues)[targetElementEntry.Key])
                {
                    if (targetElementEntry.Value == null || !domainElementTypeIDs.Contains((int)targetElementEntry.Value))
                    {
                        scadaElements.Add((int)targetElementEntry.Key);
                    }
                }
            }
            return scadaElements;
        }

        /// <summary>
        /// Returns the ids of domain elements, not SCADA elements. An element is included when it
        /// is targeted by an active SCADA element, exists in the data set, has a type listed in
        /// domainElementTypeIDs, and that SCADA element has a realtime or a historical signal.
        /// Example: SCADA elements 40 and 41 both target element 7 of an accepted type, and only 41
        /// has a historical signal; 7 is added once.
        /// </summary>
        public static HmIDCollection GetElementsWithScadaDataFromScadaElements(
            IDomainDataSet domainDataSet,
            HmIDCollection domainElementTypeIDs)
        {
            IAlternativeField targetElementField = GetTargetElementField(domainDataSet);
            IAlternativeField topologyIsActiveField = GetTopologyIsActiveField(domainDataSet);
            IAlternativeField scadaRealtimeSignalField = GetScadaRealtimeSignalField(domainDataSet);
            IAlternativeField scadaHistoricalSignalField = GetScadaHistoricalSignalField(domainDataSet);
            if (targetElementField == null || topologyIsActiveField == null)
                return new HmIDCollection();

            IHmIDToObjectDictionary domainElementIDs = (HmIDToObjectHashtable)domainDataSet.DomainElementTypeIDs();
            IHmIDToObjectDictionary targetElements = (HmIDToObjectHashtable)targetElementField.GetValues();
            IHmIDToObjectDictionary activeTopologyValues = (HmIDToObjectHashtable)topologyIsActiveField.GetValues();
            IHmIDToObjectDictionary scadaRealtimeSignal = (HmIDToObjectHashtable)scadaRealtimeSignalField.GetValues();
            IHmIDToObjectDictionary scadaHistoricalSignal = (HmIDToObjectHashtable)scadaHistoricalSignalField.GetValues();

            // The capacity is the number of SCADA entries, an upper bound because each entry adds
            // at most one id.
            HmIDCollection result = new HmIDCollection(targetElements.Count);
            foreach (DictionaryEntry targetElementEntry in targetElements)
            {
                // The conditions short-circuit in order, so the type lookup by DomainElementTypeID
                // only runs for a non-null target already found in the data set's dictionary.
                if ((bool)((IDictionary)activeTopologyValues)[targetElementEntry.Key] &&
                    targetElementEntry.Value != null &&
                    domainElementIDs.Contains((int)targetElementEntry.Value) &&
                    domainElementTypeIDs.Contains(domainDataSet.DomainElementTypeID((int)targetElementEntry.Value)))
                {
                    if (((IDictionary)scadaRealtimeSignal)[targetElementEntry.Key] != null ||
                        ((IDictionary)scadaHistoricalSignal)[targetElementEntry.Key] != null)
                    {
                        // Several SCADA elements can share one target; this check keeps each
                        // target id only once in the result.
                        if (!result.Contains((int)targetElementEntry.Value))
                            result.Add((int)targetElementEntry.Value);
                    }
                }
            }
            return result;
        }

        private static HmIDCollection NewEmptyIDCollection()
        {
            return new HmIDCollection();
        }

        /// <summary>
        /// Appends each id followed by a comma, leaving a trailing comma that the caller removes; a
        /// null collection appends nothing. The foreach casts each item to int.
        /// </summary>
        private static void AppendCsvIds(StringBuilder builder, IEnumerable ids)
        {
            if (ids == null) 
                return;

            foreach (int id in ids)
            {
                builder.Append(id);
                builder.Append(',');
            }
        }

        private static bool IsScadaElementTypeSupported(IDomainDataSet domainDataSet)
        {
            if (!s_scadaElementSupported.HasValue)
            {
                s_scadaElementSupported = false;
                DomainElementTypeCollection elementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
                foreach (IDomainElementType elementType in elementTypes)
                {
                    if (elementType.Id == ScadaElementClassID)
                    {
                        s_scadaElementSupported = true;
                        break;
                    }
                }
            }

            return s_scadaElementSupported.Value;
        }

        private static IDomainElementManager GetScadaElementManager(IDomainDataSet domainDataSet)
        {
            int classId = ScadaElementClassID;
            return domainDataSet.DomainElementManager(classId);
        }

        /// <summary>
        /// Reads the Scada alternative id from the active scenario, then requests the
        /// Scada_TargetElement field for the ScadaElement type under that alternative. The other
        /// field getters follow the same three steps with a different field name, and for the
        /// topology flag with a different alternative label.
        /// </summary>
        private static IAlternativeField GetTargetElementField(IDomainDataSet domainDataSet)
        {
            int activeScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = (IScenario)domainDataSet.ScenarioManager.Element(activeScenarioId);
            int scadaAlternativeId = activeScenario.AlternativeID("Scada");
            return (IAlternativeField)domainDataSet.FieldManager.AlternativeField(
                "Scada_TargetElement",
                "Scada",
                "ScadaElement",
                scadaAlternativeId);
        }

        private static IAlternativeField GetTopologyIsActiveField(IDomainDataSet domainDataSet)
        {
            int activeScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = (IScenario)domainDataSet.ScenarioManager.Element(activeScenarioId);
            int scadaAlternativeId = activeScenario.AlternativeID("HMIActiveTopology");
            return (IAlternativeField)domainDataSet.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive",
                "HMIActiveTopology",
                "ScadaElement",
                scadaAlternativeId);
        }

        private static IAlternativeField GetScadaRealtimeSignalField(IDomainDataSet domainDataSet)
        {
            int activeScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = (IScenario)domainDataSet.ScenarioManager.Element(activeScenarioId);
            int scadaAlternativeId = activeScenario.AlternativeID("Scada");
            return (IAlternativeField)domainDataSet.FieldManager.AlternativeField(
                "Scada_SignalRealtime",
                "Scada",
                "ScadaElement",
                scadaAlternativeId);
        }

        private static IAlternativeField GetScadaHistoricalSignalField(IDomainDataSet domainDataSet)
        {
            int activeScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = (IScenario)domainDataSet.ScenarioManager.Element(activeScenarioId);
            int scadaAlternativeId = activeScenario.AlternativeID("Scada");
            return (IAlternativeField)domainDataSet.FieldManager.AlternativeField(
                "Scada_SignalHistorical",
                "Scada",
                "ScadaElement",
                scadaAlternativeId);
        }

        /// <summary>
        /// Runs the filter through the manager for the SCADA element class, with an empty sort
        /// context. The result is wrapped in a new HmIDCollection inside the using block, so the
        /// object returned is not the delayed collection disposed on exit.
        /// </summary>
        private static HmIDCollection GetScadaElementIds(IDomainDataSet domainDataSet, FilterContextCollection filterContexts)
        {
            IDomainElementManager scadaElementManager = GetScadaElementManager(domainDataSet);
            using (IHmIDDelayedCollection scadaElementIds = scadaElementManager.SelectElementIDs(new SortContextCollection(), filterContexts))
            {
                return new HmIDCollection((HmIDCollection)scadaElementIds);
            }
        }

        #region Fields

        /// <summary>
        /// Class id handed to DomainElementManager to obtain the manager that holds SCADA elements.
        /// </summary>
        private const int ScadaElementClassID = 23;

        private static bool? s_scadaElementSupported;

        #endregion
    }
}
