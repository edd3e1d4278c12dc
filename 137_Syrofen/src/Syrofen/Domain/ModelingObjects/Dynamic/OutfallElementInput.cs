/*
 * Gives per-element read access to outfall input values for the active scenario, and uses each
 * field's default when an element has no stored value. Initialize opens a reader over all fields
 * for every alternative type that element type 5 supports, taking the alternative the active
 * scenario selects for each type. It also records which alternative type owns each field and what
 * each field's default is. Each public accessor loads its field's id-to-value dictionary through
 * GetFieldValues on first use and caches it, and the matching ...Dispose method clears only that
 * cache so the next call reloads it. Initialize must come before any accessor, and Dispose
 * releases every reader and cache.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class OutfallElementInput : IDisposable
    {
        public OutfallElementInput()
        {
        }

        /// <summary>
        /// Registers a unit whose index GetFieldValues passes to the reader for this field. It has
        /// no effect on a field already cached until that field's ...Dispose method clears the
        /// cache, and a repeat call for the same name replaces the unit.
        /// </summary>
        public void AddUnit(string astringFieldName, Unit aunit)
        {
            if (m_dictionaryUnits == null)
            {
                m_dictionaryUnits = new Hashtable();
            }
            FieldUnits[astringFieldName] = aunit;
        }

        /// <summary>
        /// Returns the element's stored tidal gate flag. When the id is missing or maps to null, it
        /// returns the field default from NameToField. The first call reads the whole field from
        /// its reader and caches it.
        /// </summary>
        public bool BoundaryCondition_HasTidalGate(int aintId)
        {
            if (BoundaryCondition_HasTidalGateDictionary.Contains(aintId) && (BoundaryCondition_HasTidalGateDictionary[aintId] != null))
            {
                return (bool)BoundaryCondition_HasTidalGateDictionary[aintId];
            }
            else
            {
                return (bool)NameToField["BoundaryCondition_HasTidalGate"];
            }
        }

        /// <summary>
        /// Clears the tidal gate cache so the next BoundaryCondition_HasTidalGate call reads the
        /// field again.
        /// </summary>
        public void BoundaryCondition_HasTidalGateDispose()
        {
                m_dictionaryBoundaryCondition_HasTidalGate = null;
        }

        /// <summary>
        /// Falls back the same way as the flags. For example, if element 12 has no entry and this
        /// field type is Enumerated, Initialize stored 0, so the result is the enum member with
        /// value 0.
        /// </summary>
        public BoundaryConditionTypeEnum BoundaryConditionType(int aintId)
        {
            if (BoundaryConditionTypeDictionary.Contains(aintId) && (BoundaryConditionTypeDictionary[aintId] != null))
            {
                return (BoundaryConditionTypeEnum)BoundaryConditionTypeDictionary[aintId];
            }
            else
            {
                return (BoundaryConditionTypeEnum)NameToField["BoundaryConditionType"];
            }
        }

        public void BoundaryConditionTypeDispose()
        {
                m_dictionaryBoundaryConditionType = null;
        }

        /// <summary>
        /// Returns the stored id as an int, or the field default when the element has no non-null
        /// entry.
        /// </summary>
        public int BoundaryElementType_ElementID(int aintId)
        {
            if (BoundaryElementType_ElementIDDictionary.Contains(aintId) && (BoundaryElementType_ElementIDDictionary[aintId] != null))
            {
                return (int)BoundaryElementType_ElementIDDictionary[aintId];
            }
            else
            {
                return (int)NameToField["BoundaryElementType_ElementID"];
            }
        }

        public void BoundaryElementType_ElementIDDispose()
        {
                m_dictionaryBoundaryElementType_ElementID = null;
        }

        /// <summary>
        /// Returns the element's stored count, or the field default when the id is absent or its
        /// entry is null. The value comes from a cache loaded once from the reader.
        /// </summary>
        public int CyclicTimeElevationCurveCount(int aintId)
        {
            if (CyclicTimeElevationCurveCountDictionary.Contains(aintId) && (CyclicTimeElevationCurveCountDictionary[aintId] != null))
            {
                return (int)CyclicTimeElevationCurveCountDictionary[aintId];
            }
            else
            {
                return (int)NameToField["CyclicTimeElevationCurveCount"];
            }
        }

        public void CyclicTimeElevationCurveCountDispose()
        {
                m_dictionaryCyclicTimeElevationCurveCount = null;
        }

        /// <summary>
        /// Clears every per-field cache and both name maps, then disposes each reader and sets
        /// IsDisposed. After this, every accessor needs Initialize to run again before use.
        /// </summary>
        public void Dispose()
        {
            m_dictionaryTimeElevationCurveCount = null;
            m_dictionaryBoundaryConditionType = null;
            m_dictionaryBoundaryCondition_HasTidalGate = null;
            m_dictionaryCyclicTimeElevationCurveCount = null;
            m_dictionaryBoundaryElementType_ElementID = null;
            m_dictionaryElevationFlowCurveListCount = null;
            m_dictionaryUserDefinedTwType_UserDefinedTailwater = null;
            m_dictionaryPhysical_SetRimToGroundElevation = null;
            m_dictionaryPhysical_RimElevation = null;
            m_dictionaryHMIGeometry = null;
            m_dictionaryWaterQuality_Treatment = null;
            m_dictionaryWaterQuality_ApplyTreatment = null;

            m_dictionaryAlternativeType = null;
            m_dictionaryUnits = null;
            m_dictionaryNameToIEditField = null;

            // DataReaders is already null when Dispose runs a second time, so no reader is
            // disposed twice.
            if (DataReaders != null)
            {
                // The readers are copied into a list first, so the loop indexes a fixed snapshot
                // of the hashtable's values.
                IList keys = new ArrayList(DataReaders.Values);

                for (int i = 0; i < keys.Count; i++)
                {
                    ((IAlternativeRecordDataReader)keys[i]).Dispose();
                }
            }
            m_dictionaryDataReaders = null;
            m_boolIsDisposed = true;
        }

        /// <summary>
        /// Same fallback rule as the other counts: a missing or null entry yields the
        /// ElevationFlowCurveListCount default.
        /// </summary>
        public int ElevationFlowCurveListCount(int aintId)
        {
            if (ElevationFlowCurveListCountDictionary.Contains(aintId) && (ElevationFlowCurveListCountDictionary[aintId] != null))
            {
                return (int)ElevationFlowCurveListCountDictionary[aintId];
            }
            else
            {
                return (int)NameToField["ElevationFlowCurveListCount"];
            }
        }

        public void ElevationFlowCurveListCountDispose()
        {
                m_dictionaryElevationFlowCurveListCount = null;
        }

        /// <summary>
        /// Clears only the geometry cache, which X and Y share, so both reload on their next call.
        /// </summary>
        public void HMIGeometryDispose()
        {
                m_dictionaryHMIGeometry = null;
        }

        /// <summary>
        /// Builds the reader map and both name maps for element type 5, then resets IsDisposed.
        /// </summary>
        public void Initialize(IDomainDataSet adomainDataSet)
        {
            m_boolIsDisposed = false;
            int elementTypeId = 5;

            IScenario oScenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);

            // The alternative types come from the element type's own supported list, not from an
            // overridable chooser, so every supported type gets a reader.
            HmIDCollection alternativeTypeIDsForElementType = adomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).SupportedAlternativeTypeIDs();

            // Sized to the outfall manager's supported field count; it maps each field name to its
            // fallback value.
            m_dictionaryNameToIEditField = new Hashtable(((DynamicDomainDataSet)adomainDataSet).OutfallElementManager.SupportedFields().Count);

            m_dictionaryAlternativeType = new Hashtable(150);
            m_dictionaryDataReaders = new Hashtable(alternativeTypeIDsForElementType.Count);

            for (int j = 0; j < alternativeTypeIDsForElementType.Count; j++)
            {
                IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeIDsForElementType[j]);

                // The active scenario names which alternative of this type to use, and that
                // alternative's record for element type 5 becomes the data source.
                int alternativeID = oScenario.AlternativeID(alternativeType.Id);
                IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
                IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);

                IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeId);
                // The reader is opened with no field list, so it covers every field in the record.
                IAlternativeRecordDataReader reader = alternativeRecord.GetDataReader();
                // Keyed by alternative type name, the same value stored for each field below, so
                // GetFieldValues can reach the reader from a field name.
                DataReaders[alternativeType.Name] = reader;

                FieldTypeCollection oFieldTypeCollection = alternativeType.FieldTypes(elementTypeId);
                for (int i = 0; i < oFieldTypeCollection.Count; i++)
                {
                    // If two alternative types list the same field name, the type read later in
                    // the loop overwrites the earlier mapping and its reader supplies the field.
                    FieldToAlternativeType[oFieldTypeCollection[i].Name] = alternativeType.Name;

                    // Enumerated fields fall back to 0; every other type falls back to the field
                    // type's default value.
                    if (oFieldTypeCollection[i].FieldDataType() != FieldDataType.Enumerated)
                    {
                        NameToField[oFieldTypeCollection[i].Name] = oFieldTypeCollection[i].DefaultValue();
                    }
                    else
                    {
                        NameToField[oFieldTypeCollection[i].Name] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the element's stored flag, or the field default when the id is missing or its
        /// entry is null.
        /// </summary>
        public bool Physical_SetRimToGroundElevation(int aintId)
        {
            if (Physical_SetRimToGroundElevationDictionary.Contains(aintId) && (Physical_SetRimToGroundElevationDictionary[aintId] != null))
            {
                return (bool)Physical_SetRimToGroundElevationDictionary[aintId];
            }
            else
            {
                return (bool)NameToField["Physical_SetRimToGroundElevation"];
            }
        }

        public void Physical_SetRimToGroundElevationDispose()
        {
                m_dictionaryPhysical_SetRimToGroundElevation = null;
        }

        /// <summary>
        /// Checks only that the id is present, not that its entry is non-null as the flag and count
        /// accessors do, and returns the Physical_RimElevation default otherwise.
        /// </summary>
        public double Physical_RimElevation(int aintId)
        {
            if (Physical_RimElevationDictionary.Contains(aintId))
            {
                return (double)Physical_RimElevationDictionary[aintId];
            }
            else
            {
                return (double)NameToField["Physical_RimElevation"];
            }
        }

        /// <summary>
        /// Clears the rim elevation cache so the next Physical_RimElevation call reads the field
        /// from its reader again.
        /// </summary>
        public void Physical_RimElevationDispose()
        {
                m_dictionaryPhysical_RimElevation = null;
        }

        /// <summary>
        /// Returns the element's stored count, or the TimeElevationCurveCount default when the
        /// entry is missing or null.
        /// </summary>
        public int TimeElevationCurveCount(int aintId)
        {
            if (TimeElevationCurveCountDictionary.Contains(aintId) && (TimeElevationCurveCountDictionary[aintId] != null))
            {
                return (int)TimeElevationCurveCountDictionary[aintId];
            }
            else
            {
                return (int)NameToField["TimeElevationCurveCount"];
            }
        }

        public void TimeElevationCurveCountDispose()
        {
                m_dictionaryTimeElevationCurveCount = null;
        }

        /// <summary>
        /// Like Physical_RimElevation, this reads a double dictionary and tests only for the id
        /// before casting the entry.
        /// </summary>
        public double UserDefinedTwType_UserDefinedTailwater(int aintId)
        {
            if (UserDefinedTwType_UserDefinedTailwaterDictionary.Contains(aintId))
            {
                return (double)UserDefinedTwType_UserDefinedTailwaterDictionary[aintId];
            }
            else
            {
                return (double)NameToField["UserDefinedTwType_UserDefinedTailwater"];
            }
        }

        public void UserDefinedTwType_UserDefinedTailwaterDispose()
        {
                m_dictionaryUserDefinedTwType_UserDefinedTailwater = null;
        }

        /// <summary>
        /// Returns the element's stored treatment flag, or the field default when the id is missing
        /// or its entry is null.
        /// </summary>
        public bool WaterQuality_ApplyTreatment(int aintId)
        {
            if (WaterQuality_ApplyTreatmentDictionary.Contains(aintId) && (WaterQuality_ApplyTreatmentDictionary[aintId] != null))
            {
                return (bool)WaterQuality_ApplyTreatmentDictionary[aintId];
            }
            else
            {
                return (bool)NameToField["WaterQuality_ApplyTreatment"];
            }
        }

        public void WaterQuality_ApplyTreatmentDispose()
        {
                m_dictionaryWaterQuality_ApplyTreatment = null;
        }

        /// <summary>
        /// Gives no default: an element with no stored geometry throws InvalidOperationException,
        /// and a present entry is cast to GeometryPoint.
        /// </summary>
        public double X(int aintId)
        {
            if (HMIGeometryDictionary.Contains(aintId))
            {
                return ((GeometryPoint)HMIGeometryDictionary[aintId]).X;
            }
            else
            {
                throw new InvalidOperationException("Id (" + aintId + ") + not found.");
            }
        }

        /// <summary>
        /// Reads the same cached geometry as X, so one load serves both coordinates.
        /// </summary>
        public double Y(int aintId)
        {
            if (HMIGeometryDictionary.Contains(aintId))
            {
                return ((GeometryPoint)HMIGeometryDictionary[aintId]).Y;
            }
            else
            {
                throw new InvalidOperationException("Id (" + aintId + ") + not found.");
            }
        }

        /// <summary>
        /// False at construction and after Initialize, true after Dispose.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return m_boolIsDisposed;
            }
        }

        /// <summary>
        /// Maps the field name to its alternative type name, fetches that type's reader, and asks
        /// it for the field's values keyed by element id. When AddUnit registered a unit for the
        /// field, UnitConversionManager supplies the unit's index and it is passed to GetValues.
        /// </summary>
        private IDictionary GetFieldValues(string astringFieldName)
        {
            if (FieldUnits.Contains(astringFieldName))
            {
                return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(
                   astringFieldName, UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]));
            }
            else
            {
                return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).
                    GetValues(astringFieldName);
            }
        }
        /// <summary>
        /// Loaded once and reused until BoundaryCondition_HasTidalGateDispose or Dispose sets it
        /// back to null.
        /// </summary>
        private IHmIDToObjectDictionary BoundaryCondition_HasTidalGateDictionary
        {
            get
            {
                if (m_dictionaryBoundaryCondition_HasTidalGate == null)
                {
                    m_dictionaryBoundaryCondition_HasTidalGate = (IHmIDToObjectDictionary)GetFieldValues("BoundaryCondition_HasTidalGate");
                }
                return m_dictionaryBoundaryCondition_HasTidalGate;
            }
        }
        /// <summary>
        /// Cached dictionary that BoundaryConditionType reads; BoundaryConditionTypeDispose clears
        /// it.
        /// </summary>
        private IHmIDToObjectDictionary BoundaryConditionTypeDictionary
        {
            get
            {
                if (m_dictionaryBoundaryConditionType == null)
                {
                    m_dictionaryBoundaryConditionType = (IHmIDToObjectDictionary)GetFieldValues("BoundaryConditionType");
                }
                return m_dictionaryBoundaryConditionType;
            }
        }
        private IHmIDToObjectDictionary BoundaryElementType_ElementIDDictionary
        {
            get
            {
                if (m_dictionaryBoundaryElementType_ElementID == null)
                {
                    m_dictionaryBoundaryElementType_ElementID = (IHmIDToObjectDictionary)GetFieldValues("BoundaryElementType_ElementID");
                }
                return m_dictionaryBoundaryElementType_ElementID;
            }
        }
        private IHmIDToObjectDictionary CyclicTimeElevationCurveCountDictionary
        {
            get
            {
                if (m_dictionaryCyclicTimeElevationCurveCount == null)
                {
                    m_dictionaryCyclicTimeElevationCurveCount = (IHmIDToObjectDictionary)GetFieldValues("CyclicTimeElevationCurveCount");
                }
                return m_dictionaryCyclicTimeElevationCurveCount;
            }
        }
        /// <summary>
        /// Null after Dispose until Initialize assigns a new map.
        /// </summary>
        private IDictionary DataReaders
        {
            get
            {
                return m_dictionaryDataReaders;
            }
        }
        private IHmIDToObjectDictionary ElevationFlowCurveListCountDictionary
        {
            get
            {
                if (m_dictionaryElevationFlowCurveListCount == null)
                {
                    m_dictionaryElevationFlowCurveListCount = (IHmIDToObjectDictionary)GetFieldValues("ElevationFlowCurveListCount");
                }
                return m_dictionaryElevationFlowCurveListCount;
            }
        }
        private IDictionary FieldToAlternativeType
        {
            get
            {
                return m_dictionaryAlternativeType;
            }
        }
        /// <summary>
        /// Created on demand, so AddUnit can register units before Initialize and after Dispose has
        /// nulled the table.
        /// </summary>
        private IDictionary FieldUnits
        {
            get
            {
                if (m_dictionaryUnits == null)
                {
                    m_dictionaryUnits = new Hashtable();
                }
                return m_dictionaryUnits;
            }
        }
        private IHmIDToObjectDictionary HMIGeometryDictionary
        {
            get
            {
                if (m_dictionaryHMIGeometry == null)
                {
                    m_dictionaryHMIGeometry = (IHmIDToObjectDictionary)GetFieldValues("HMIGeometry");
                }
                return m_dictionaryHMIGeometry;
            }
        }
        private IHmIDToObjectDictionary Physical_SetRimToGroundElevationDictionary
        {
            get
            {
                if (m_dictionaryPhysical_SetRimToGroundElevation == null)
                {
                    m_dictionaryPhysical_SetRimToGroundElevation = (IHmIDToObjectDictionary)GetFieldValues("Physical_SetRimToGroundElevation");
                }
                return m_dictionaryPhysical_SetRimToGroundElevation;
            }
        }
        /// <summary>
        /// Cast to a double dictionary, unlike the flag and count caches, which are cast to object
        /// dictionaries.
        /// </summary>
        private IHmIDToDoubleDictionary Physical_RimElevationDictionary
        {
            get
            {
                if (m_dictionaryPhysical_RimElevation == null)
                {
                    m_dictionaryPhysical_RimElevation = (IHmIDToDoubleDictionary)GetFieldValues("Physical_RimElevation");
                }
                return m_dictionaryPhysical_RimElevation;
            }
        }
        private IHmIDToObjectDictionary TimeElevationCurveCountDictionary
        {
            get
            {
                if (m_dictionaryTimeElevationCurveCount == null)
                {
                    m_dictionaryTimeElevationCurveCount = (IHmIDToObjectDictionary)GetFieldValues("TimeElevationCurveCount");
                }
                return m_dictionaryTimeElevationCurveCount;
            }
        }
        /// <summary>
        /// Double dictionary loaded from UserDefinedTwType_UserDefinedTailwater on first use;
        /// UserDefinedTwType_UserDefinedTailwaterDispose clears it.
        /// </summary>
        private IHmIDToDoubleDictionary UserDefinedTwType_UserDefinedTailwaterDictionary
        {
            get
            {
                if (m_dictionaryUserDefinedTwType_UserDefinedTailwater == null)
                {
                    m_dictionaryUserDefinedTwType_UserDefinedTailwater = (IHmIDToDoubleDictionary)GetFieldValues("UserDefinedTwType_UserDefinedTailwater");
                }
                return m_dictionaryUserDefinedTwType_UserDefinedTailwater;
            }
        }
        private IHmIDToObjectDictionary WaterQuality_ApplyTreatmentDictionary
        {
            get
            {
                if (m_dictionaryWaterQuality_ApplyTreatment == null)
                {
                    m_dictionaryWaterQuality_ApplyTreatment = (IHmIDToObjectDictionary)GetFieldValues("WaterQuality_ApplyTreatment");
                }
                return m_dictionaryWaterQuality_ApplyTreatment;
            }
        }
        private IHmIDToObjectDictionary WaterQuality_TreatmentDictionary
        {
            get
            {
                if (m_dictionaryWaterQuality_Treatment == null)
                {
                    m_dictionaryWaterQuality_Treatment = (IHmIDToObjectDictionary)GetFieldValues("WaterQuality_Treatment");
                }
                return m_dictionaryWaterQuality_Treatment;
            }
        }
        /// <summary>
        /// Field name to fallback value; filled in Initialize and null after Dispose.
        /// </summary>
        private IDictionary NameToField
        {
            get
            {
                return m_dictionaryNameToIEditField;
            }
        }

        /// <summary>
        /// Per-field caches keyed by element id. A null cache means not loaded yet; its property
        /// fills it, and its ...Dispose method or Dispose clears it.
        /// </summary>
        private IHmIDToObjectDictionary m_dictionaryBoundaryCondition_HasTidalGate;
        private IHmIDToObjectDictionary m_dictionaryBoundaryConditionType;
        private IHmIDToObjectDictionary m_dictionaryBoundaryElementType_ElementID;
        private IHmIDToObjectDictionary m_dictionaryCyclicTimeElevationCurveCount;
        private IHmIDToObjectDictionary m_dictionaryElevationFlowCurveListCount;
        private IHmIDToObjectDictionary m_dictionaryHMIGeometry;
        private IHmIDToObjectDictionary m_dictionaryPhysical_SetRimToGroundElevation;
        private IHmIDToDoubleDictionary m_dictionaryPhysical_RimElevation;
        private IHmIDToObjectDictionary m_dictionaryTimeElevationCurveCount;
        private IDictionary m_dictionaryUnits; // name = unit pairs
        private IHmIDToDoubleDictionary m_dictionaryUserDefinedTwType_UserDefinedTailwater;
        private IHmIDToObjectDictionary m_dictionaryWaterQuality_ApplyTreatment;
        private IHmIDToObjectDictionary m_dictionaryWaterQuality_Treatment;
        private IDictionary m_dictionaryNameToIEditField;

        /// <summary>
        /// Field name to the name of the alternative type whose reader supplies it; Initialize
        /// replaces this map.
        /// </summary>
        private IDictionary m_dictionaryAlternativeType = new Hashtable();
        /// <summary>
        /// Alternative type name to its open reader; Initialize replaces this map and Dispose
        /// disposes the readers and leaves it null.
        /// </summary>
        private IDictionary m_dictionaryDataReaders = new Hashtable();
        private bool m_boolIsDisposed;
    }
}
