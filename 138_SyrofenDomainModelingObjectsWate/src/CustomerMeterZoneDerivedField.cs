/*
 * Derives each customer meter's zone at runtime. It follows the meter's associated element in the
 * scenario's Demand alternative, then reads that element's zone in the scenario's Physical
 * alternative. Single lookups go through three alternative reference fields that are built once in
 * the constructor, and each call re-points them at the scenario's alternatives before reading.
 * Bulk lookups instead run one named customer-node query that is parameterised with both
 * alternative IDs. A zero element or zone ID is returned as null rather than 0.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Represents a field that calculates it's return value at runtime based upon other field's values.
    /// </summary>
    public class CustomerMeterZoneDerivedField : ResultNonTimeVariantReferencedFieldBase
    {
        /// <summary>
        /// Name of the customer-node data reader query that bulk lookups run to fetch zones.
        /// </summary>
        private const string HMICustomerNode_Zone_GetValues = "HMICustomerNode_Zone_GetValues";
        /// <summary>
        /// Alternative type number passed when resolving the Physical_Zone fields for junctions and
        /// pipes.
        /// </summary>
        private const int PhysicalAlternativeTypeNumber = 4;
        /// <summary>
        /// Sentinel time step: when GetValuesImpl passes it, GetValuesForElementIDsImpl returns the
        /// query's dictionary as is, without re-keying by the requested IDs.
        /// </summary>
        private const int SnapshotSummationStep = -2;
        #region Constructor
        public CustomerMeterZoneDerivedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker) 
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            // Three reference fields: the customer node's associated element in the Demand
            // alternative, and Physical_Zone for junctions and for pipes, since the zone is read
            // from whichever element type the meter points at.
            AssociatedElementField = new DomainReferenceField(DomainDataSet.FieldManager.AlternativeField("Demand_AssociatedElement", "Demand", "CustomerNode") as IEditField);
            ZoneField = new DomainReferenceField(DomainDataSet.FieldManager.AlternativeField("Physical_Zone", PhysicalAlternativeTypeNumber, (int)HmiDomainElementType.JunctionType) as IEditField);
            PipeZoneField = new DomainReferenceField(DomainDataSet.FieldManager.AlternativeField("Physical_Zone", PhysicalAlternativeTypeNumber, (int)HmiDomainElementType.PipeType) as IEditField);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Reports results for every scenario, because values are derived from input data rather
        /// than from engine output.
        /// </summary>
        public override bool HasResults(int scenarioId)
        {
            return true;      }

        public override bool IsActive(int scenarioId)
        {
            return true;
        }
        /// <summary>
        /// Two-step lookup: customer node, then associated element, then that element's zone, each
        /// read in the alternative the scenario assigns to that alternative type.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            var domainDemandAlternativeID = GetAlternativeID(scenarioID, "Demand");
            var domainPhysicalAlternativeID = GetAlternativeID(scenarioID, "Physical");
            // The field is shared instance state, so its active alternative must be set before
            // every read or it would read whatever alternative the last call left in place.
            AssociatedElementField.ActiveAlternativeID = domainDemandAlternativeID;
            int associatedElementID = (int)AssociatedElementField.GetValue(elementID);
            // An associated element ID of 0 means the meter has none, so it has no zone.
            if (associatedElementID == 0) return null;
            int assignedZoneID = 0;
            // Pipes keep their zone in a pipe-specific field, and any other element type is read
            // through the junction zone field.
            if (DomainDataSet.DomainElementTypeID(associatedElementID) == (int)HmiDomainElementType.PipeType)
            {
                PipeZoneField.ActiveAlternativeID = domainPhysicalAlternativeID;
                assignedZoneID = (int)PipeZoneField.GetValue(associatedElementID);
            }
            else
            {
                ZoneField.ActiveAlternativeID = domainPhysicalAlternativeID;
                assignedZoneID = (int)ZoneField.GetValue(associatedElementID);
            }
            // A zone ID of 0 means no zone is assigned, and it is reported as null.
            if (assignedZoneID == 0)
                return null;
            else
                return assignedZoneID;
        }

        /// <summary>
        /// Lists customer node IDs from their element manager (disposed by using) and passes the
        /// sentinel step so the full query result is returned unfiltered.
        /// </summary>
        protected override System.Collections.IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            using (var elementIDs = DomainDataSet.DomainElementManager((int)HmiDomainElementType.CustomerNodeType).DelayedElementIDs())
                return GetValuesForElementIDsImpl((HmIDCollection)elementIDs, scenarioID, SnapshotSummationStep);
        }

        /// <summary>
        /// Fetches every zone in one query instead of per-element GetValue calls, passing both
        /// alternative IDs as named parameters.
        /// </summary>
        protected override System.Collections.IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIds, int scenarioID, int timeStep)
        {
            var domainDemandAlternativeID = GetAlternativeID(scenarioID, "Demand");
            var domainPhysicalAlternativeID = GetAlternativeID(scenarioID, "Physical");
            IDictionary otherDictionary = null;
            var fieldList = new FieldTypeCollection();
            var domainDataSetType = DomainDataSet.DomainDataSetType();
            var physicalAlternativeType = domainDataSetType.AlternativeType("Physical");
            var zoneFieldType = physicalAlternativeType.FieldType("Physical_Zone");
            fieldList.Add(zoneFieldType);
            var properties = new Hashtable();
            properties.Add("[@Demand_AlternativeID]", domainDemandAlternativeID);
            properties.Add("[@Physical_AlternativeID]", domainPhysicalAlternativeID);
            var customerNodeDomainManager = DomainDataSet.DomainElementManager((int)HmiDomainElementType.CustomerNodeType);
            // The reader is disposed as soon as its Physical_Zone values are copied into a
            // dictionary.
            using (var dataReader = customerNodeDomainManager.GetDataReader(HMICustomerNode_Zone_GetValues, fieldList, properties))
                otherDictionary = dataReader.GetValues("Physical_Zone");
            IDictionary returnVal = DictionaryLibrary.NewHmIDToObjectDictionary(elementIds.Count);
            // For a normal time step the result has exactly the requested IDs: with IDs {5, 9} and
            // a query holding only 5→12, the result is {5:12, 9:null}.
            if (timeStep != SnapshotSummationStep)
            {
                foreach (int id in elementIds)
                {
                    if (otherDictionary.Contains(id))
                        returnVal.Add(id, otherDictionary[id]);
                    else
                        returnVal.Add(id, null);
                }
            }
            else
                returnVal = otherDictionary;
            return returnVal;
        }

        /// <summary>
        /// Adds no behaviour of its own and defers to the base implementation.
        /// </summary>
        protected override System.Array GetUniqueValuesImpl(int scenarioID, HmIDCollection domainElementTypeIDs)
        {
            return base.GetUniqueValuesImpl(scenarioID, domainElementTypeIDs);
        }

        #endregion

        /// <summary>
        /// Resolves the scenario and asks it which alternative it uses for the named alternative
        /// type.
        /// </summary>
        int GetAlternativeID(int scenarioID, string alternativeTypeName)
        {
            var scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            return scenario.AlternativeID(alternativeTypeName);
        }

        /// <summary>
        /// Alternative fields whose ActiveAlternativeID is reassigned on each single-value read.
        /// </summary>
        private IAlternativeField AssociatedElementField { get; set; }
        private IAlternativeField ZoneField { get; set; }
        private IAlternativeField PipeZoneField { get; set; }
    }
}
