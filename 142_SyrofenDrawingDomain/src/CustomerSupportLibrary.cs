/*
 * Finds customer nodes linked to given network elements, active customers with no valid link, and
 * the elements that chosen customers point to, all for one scenario that defaults to the active
 * one. The public overloads fill in defaults and pass through to the scenario-specific methods.
 * Those methods fetch the "Demand_AssociatedElement" and "HMIActiveTopologyIsActive" alternative
 * fields for the scenario, build a SQL-like filter text whose field names are mapped to those
 * fields, and let the customer element manager select the matching IDs. A static flag caches
 * whether the data set type has a customer element type; without one, the associated-element
 * lookup yields null and the queries return empty collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Syrofen.Domain;
using Syrofen.Maps;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// All members are static; the only state is the cached customer-type flag, which every caller
    /// shares.
    /// </summary>
    public sealed class CustomerSupportLibrary
    {
        #region Fields (3)

        /// <summary>
        /// Used both as a token inside the filter text and as a key in
        /// AdditionalFilterStringToFieldsMap, so the two uses must match exactly for the filter to
        /// bind to the field.
        /// </summary>
        private const string customerNodeAssociatedElementFieldName = "Demand_AssociatedElement";
        /// <summary>
        /// Like the field above, this name appears in the filter text and as the map key, so both
        /// must stay identical.
        /// </summary>
        private const string topologyIsActiveFieldName = "HMIActiveTopologyIsActive";

        /// <summary>
        /// Null means not yet checked; the first IsCustomerTypeSupported call sets it, and later
        /// calls reuse it.
        /// </summary>
        private static bool? s_customerNodeSupported = null;

        #endregion Fields

        #region Methods (9)

        // Public Methods (9) 
        public static HmIDCollection GetAssociatedCustomers(IDomainDataSet domainDataSet, HmIDCollection elementIds1, HmIDCollection elementIds2, HmIDCollection elementIds3)
        {
            // The scenario is read when the call is made, so the result follows whichever scenario
            // is active at that moment.
            return GetAssociatedCustomers(domainDataSet, domainDataSet.ScenarioManager.ActiveScenarioID, elementIds1, elementIds2, elementIds3);
        }

        public static HmIDCollection GetAssociatedCustomers(IDomainDataSet domainDataSet, int scenarioID, HmIDCollection elementIds1, HmIDCollection elementIds2, HmIDCollection elementIds3)
        {
            // Null when the data set type has no customer element type, in which case no customer
            // can be associated with anything.
            IAlternativeField associatedElementField = GetAssociatedElementField(domainDataSet, scenarioID);
            if (associatedElementField == null)
            {
                return NewEmptyIDCollection();
            }

            // Null lists count as zero, so callers can pass only the lists they have.
            int totalElements = (elementIds1 == null ? 0 : elementIds1.Count) + (elementIds2 == null ? 0 : elementIds2.Count) + (elementIds3 == null ? 0 : elementIds3.Count);
            if (totalElements == 0)
            {
                return NewEmptyIDCollection();
            }

            // The capacity is only a starting size and the builder grows as needed; with 3 IDs it
            // starts at 21 characters.
            StringBuilder additionalFilterSQL = new StringBuilder(totalElements * 7);//7 is just guesstimate at length of typical (smaller than 5 digits) element IDs, separated by commas + 2 for parenthesis + "Demand_AssociatedElement".Length
            additionalFilterSQL.Append(customerNodeAssociatedElementFieldName);
            additionalFilterSQL.Append(" IN (");

            // Each ID is written with a trailing comma; IDs 12 and 40 give
            // "Demand_AssociatedElement IN (12,40," here.
            AppendCsvIds(additionalFilterSQL, elementIds1);
            AppendCsvIds(additionalFilterSQL, elementIds2);
            AppendCsvIds(additionalFilterSQL, elementIds3);

            // totalElements is above zero, so at least one ID and comma were written and this
            // strips a comma, not the space after "IN (". The example becomes "...IN (12,40) AND
            // HMIActiveTopologyIsActive = True".
            additionalFilterSQL.Remove(additionalFilterSQL.Length - 1, 1);//remove last comma added
            additionalFilterSQL.Append(") AND ");
            additionalFilterSQL.Append(topologyIsActiveFieldName);
            additionalFilterSQL.Append(" = True");

            // The map binds each name in the filter text to the scenario-specific field whose
            // values it refers to.
            FilterContextCollection filterContext = new FilterContextCollection();
            IAlternativeField isActiveField = GetTopologyIsActiveField(domainDataSet, scenarioID);
            filterContext.AdditionalFilterSQL = additionalFilterSQL.ToString();
            filterContext.AdditionalFilterStringToFieldsMap.Add(customerNodeAssociatedElementFieldName, associatedElementField);
            filterContext.AdditionalFilterStringToFieldsMap.Add(topologyIsActiveFieldName, isActiveField);
            // Selection runs through the customer element manager, so the IDs returned are
            // customers, not the input elements.
            return GetCustomerIds(domainDataSet, filterContext);
        }

        public static HmIDCollection GetAssociatedCustomers(IDomainDataSet domainDataSet, HmIDCollection elementIds1, HmIDCollection elementIds2)
        {
            // Same as the three-list overload with no third list, run against the active scenario.
            return GetAssociatedCustomers(domainDataSet, elementIds1, elementIds2, null);
        }

        public static HmIDCollection FindElementsAssociatedWithSelectedCustomerMeters(IDomainDataSet domainDataSet, HmIDCollection elementIds1, HmIDCollection elementIds2)
        {
            return FindElementsAssociatedWithSelectedCustomerMeters(domainDataSet, elementIds1);
        }

        public static HmIDCollection GetAssociatedCustomers(IDomainDataSet domainDataSet, HmIDCollection elementIds)
        {
            // Same as the three-list overload with one list, run against the active scenario.
            return GetAssociatedCustomers(domainDataSet, elementIds, null, null);
        }

        public static HmIDCollection GetCustomersWithoutAssociation(IDomainDataSet domainDataSet)
        {
            return GetCustomersWithoutAssociation(domainDataSet, domainDataSet.ScenarioManager.ActiveScenarioID);
        }

        public static HmIDCollection GetCustomersWithoutAssociation(IDomainDataSet domainDataSet, int scenarioID)
        {
            IAlternativeField associatedElementField = GetAssociatedElementField(domainDataSet, scenarioID);
            IAlternativeField topologyIsActiveField = GetTopologyIsActiveField(domainDataSet, scenarioID);
            // Both fields are needed here, and a missing one yields an empty collection rather
            // than null.
            if (associatedElementField == null || topologyIsActiveField == null)
            {
                return new HmIDCollection();
            }

            // Element IDs known to the data set, used to tell whether a stored link still names an
            // element.
            IHmIDToObjectDictionary existingElements = domainDataSet.DomainElementTypeIDs();
            // Values keyed by customer ID; each value is the linked element ID or null.
            IHmIDToObjectDictionary customerIds = (IHmIDToObjectDictionary)associatedElementField.GetValues();
            IHmIDToObjectDictionary isActiveField = (IHmIDToObjectDictionary)topologyIsActiveField.GetValues();
            HmIDCollection idsWithoutAssociation = new HmIDCollection();
            foreach (DictionaryEntry entry in customerIds)
            {
                // Inactive customers are skipped; the cast requires a boolean entry in the active
                // flags for every customer key.
                if ((bool)((IDictionary)isActiveField)[entry.Key])
                {
                    // A customer counts as unassociated when its link is empty or names an ID that
                    // is not in existingElements; active customer 7 linked to 55, with 55 absent,
                    // is added.
                    if (entry.Value == null || !existingElements.Contains((int)entry.Value))
                    {
                        idsWithoutAssociation.Add((int)entry.Key);
                    }
                }
            }

            return idsWithoutAssociation;
        }

        public static HmIDCollection FindElementsAssociatedWithSelectedCustomerMeters(IDomainDataSet domainDataSet, HmIDCollection elementIds1)
        {
            // Runs against the scenario active at call time.
            return FindElementsAssociatedWithSelectedCustomerMeters(domainDataSet, domainDataSet.ScenarioManager.ActiveScenarioID, elementIds1);
        }

        public static HmIDCollection FindElementsAssociatedWithSelectedCustomerMeters(IDomainDataSet domainDataSet, int scenarioID, HmIDCollection elementIds1)
        {
            // Checked before any field lookup, so null or empty input returns an empty collection
            // without touching the data set.
            if (elementIds1 == null || elementIds1.Count == 0)
            {
                return NewEmptyIDCollection();
            }

            IAlternativeField associatedElementField = GetAssociatedElementField(domainDataSet, scenarioID);
            if (associatedElementField == null)
            {
                return NewEmptyIDCollection();
            }

            // The customer manager's ElementID field, so the filter restricts rows to the given
            // customer IDs.
            IField elementIdField = domainDataSet.DomainElementManager((int)ElementTypes.Customer).ModelingElementField("ElementID");
           
            StringBuilder additionalFilterSQL = new StringBuilder();
            additionalFilterSQL.Append("ElementID");
           
            additionalFilterSQL.Append(" IN (");
            AppendCsvIds(additionalFilterSQL, elementIds1);
            // The input is known to be non-empty, so a trailing comma is always there to remove.
            additionalFilterSQL.Remove(additionalFilterSQL.Length - 1, 1);//remove last comma added
            // With IDs 3 and 9 the text becomes "ElementID IN (3,9) AND NOT
            // Demand_AssociatedElement IS NULL", keeping only the given customers that have a
            // link.
            additionalFilterSQL.Append(") AND NOT ");
            additionalFilterSQL.Append(customerNodeAssociatedElementFieldName);
            additionalFilterSQL.Append(" IS NULL");


            FilterContextCollection filterContext = new FilterContextCollection();

            filterContext.AdditionalFilterSQL = additionalFilterSQL.ToString();
            filterContext.AdditionalFilterStringToFieldsMap.Add("ElementID", elementIdField);
            filterContext.AdditionalFilterStringToFieldsMap.Add(customerNodeAssociatedElementFieldName, associatedElementField);
            HmIDCollection filteredCustomerIds = GetCustomerIds(domainDataSet, filterContext);

            // Maps each filtered customer ID to its linked element ID; the IS NULL filter is what
            // lets the int cast below rely on a value being present.
            IDictionary customerElements = associatedElementField.GetValues(filteredCustomerIds);
            HmIDCollection referencedElements = new HmIDCollection(customerElements.Count);
            foreach (DictionaryEntry customerEntry in customerElements)
            {
                int elementId = (int)customerEntry.Value;
                // The Contains check removes duplicates, so two customers linked to element 55
                // yield 55 once; each element also has to pass the type and active checks.
                if (IsValidAndActiveCustomerMeterReferenceElementId(domainDataSet, scenarioID, elementId) && !referencedElements.Contains(elementId))
                {
                    referencedElements.Add(elementId);
                }
            }

            return referencedElements;
        }

        #endregion Methods

        #region Private Helper Methods (8)

        private static HmIDCollection NewEmptyIDCollection()
        {
            return new HmIDCollection();
        }

        private static void AppendCsvIds(StringBuilder builder, IEnumerable ids)
        {
            if (ids == null)
            {
                return;
            }

            foreach (int id in ids)
            {
                builder.Append(id);
                builder.Append(',');
            }
        }

        /// <summary>
        /// Scans the data set type's element types once; the flag is set to false first, so a type
        /// list with no customer type is not scanned again.
        /// </summary>
        private static bool IsCustomerTypeSupported(IDomainDataSet domainDataSet)
        {
            if (s_customerNodeSupported == null)
            {
                s_customerNodeSupported = false;
                
                DomainElementTypeCollection domainElementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
               
                foreach (IDomainElementType domainElementType in domainElementTypes)
                {
                    if (domainElementType.Id == (int)ElementTypes.Customer)
                    {
                        s_customerNodeSupported = true;
                        break;
                    }
                }
            }

            // Later calls return the cached value even when a different data set is passed.
            return (bool)s_customerNodeSupported;
        }

        private static IDomainElementManager GetCustomerNodeElementManager(IDomainDataSet domainDataSet)
        {
            int elementTypeId = (int)ElementTypes.Customer;
            return domainDataSet.DomainElementManager(elementTypeId);
        }

        private static IAlternativeField GetAssociatedElementField(IDomainDataSet domainDataSet, int scenarioId)
        {
            if (!IsCustomerTypeSupported(domainDataSet))
            {
                return null;
            }

            // The scenario's Demand alternative chooses which alternative the associated-element
            // values come from.
            IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
            int alternativeIdDemand = scenario.AlternativeID("Demand");
            return (IAlternativeField)domainDataSet.FieldManager.AlternativeField(customerNodeAssociatedElementFieldName, "Demand", "CustomerNode", alternativeIdDemand);
        }

        private static IAlternativeField GetTopologyIsActiveField(IDomainDataSet domainDataSet, int scenarioId)
        {
            IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
            // The topology alternative decides which on/off state is read for customer nodes.
            int alternativeIdTopology = scenario.AlternativeID("HMIActiveTopology");
            return (IAlternativeField)domainDataSet.FieldManager.AlternativeField(topologyIsActiveFieldName, "HMIActiveTopology", "CustomerNode", alternativeIdTopology);
        }

        private static HmIDCollection GetCustomerIds(IDomainDataSet domainDataSet, FilterContextCollection filterContexts)
        {
            HmIDCollection customerIds;

            IDomainElementManager customerNodeElementManager = GetCustomerNodeElementManager(domainDataSet);
            // The delayed result is disposed when the block ends, so it is copied into a new
            // collection that outlives it.
            using (IHmIDDelayedCollection result = customerNodeElementManager.SelectElementIDs(new SortContextCollection(), filterContexts))
            {
                customerIds = new HmIDCollection((HmIDCollection)result);
            }

            return customerIds;
        }

        /// <summary>
        /// True only when the referenced element has one of five allowed types and is marked active
        /// in the scenario's topology alternative.
        /// </summary>
        private static bool IsValidAndActiveCustomerMeterReferenceElementId(IDomainDataSet domainDataSet, int scenarioId, int referencedElementId)
        {
            int elementTypeId = domainDataSet.DomainElementTypeID(referencedElementId);
            bool isValid = (elementTypeId == (int)ElementTypes.JunctionNode || elementTypeId == (int)ElementTypes.CollectionJunctionNode || elementTypeId == (int)ElementTypes.MinorLoss || elementTypeId == (int)ElementTypes.PressurePipe || elementTypeId == (int)ElementTypes.GutterElement);
            if (!isValid)
            {
                return false;
            }

            IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
            int alternativeIdTopology = scenario.AlternativeID("HMIActiveTopology");
            // The field is found by Boolean field type and the element's own type, not the
            // customer node, and this lookup repeats for each element checked.
            IAlternativeField isActiveField = (IAlternativeField)domainDataSet.FieldManager.AlternativeField(topologyIsActiveFieldName, (int)FieldTypes.Boolean, elementTypeId, alternativeIdTopology);
            return (bool)isActiveField.GetValue(referencedElementId);
        }

        #endregion Private Helper Methods
    }
}
