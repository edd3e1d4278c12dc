/*
 * Gives per-element read access to manhole input values for the active scenario, and falls back to
 * each field's default when an element has no stored value. Initialize opens one
 * alternative-record data reader per selected alternative type for element type 1. It also records
 * which alternative type owns each field name and stores each field's default value. Each public
 * accessor pulls a whole id-to-value dictionary for its field through GetFieldValues on first use,
 * caches it, and answers later calls from that cache. The matching ...Dispose method drops one
 * cache so the next call reloads it. Initialize must run before any accessor, and Dispose releases
 * the readers and all caches until Initialize runs again.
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
    public class ManholeElementInput : IDisposable
    {
        public ManholeElementInput()
        {
        }

        /// <summary>
        /// Registers a unit so GetFieldValues requests that field in the unit's index, and a later
        /// call for the same name replaces the unit. It only affects a field whose dictionary is
        /// not cached yet, or one whose cache its ...Dispose method has cleared.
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
        /// Drops every cache and both name maps, then disposes each reader and sets IsDisposed. No
        /// accessor works again until Initialize rebuilds the maps.
        /// </summary>
        public void Dispose()
        {
            m_dictionaryPhysical_IsBolted = null;
            m_dictionaryHMIGeometry = null;
            m_dictionaryWaterQuality_Treatment = null;
            m_dictionaryWaterQuality_ApplyTreatment = null;
            m_dictionaryKnownFlowDictionary = null;

            m_dictionaryAlternativeType = null;
            m_dictionaryUnits = null;
            m_dictionaryNameToIEditField = null;

            // DataReaders is already null when Dispose runs a second time, so the reader loop is
            // skipped then.
            if (DataReaders != null)
            {
                // The readers are copied into a list so the loop indexes a fixed snapshot of the
                // hashtable's values.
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
        /// Drops only the cached geometry, so the next X or Y call reloads it from the reader.
        /// </summary>
        public void HMIGeometryDispose()
        {
                m_dictionaryHMIGeometry = null;
        }

        /// <summary>
        /// Builds the reader map and both name maps for element type 1, using the alternative that
        /// the active scenario selects for each alternative type.
        /// </summary>
        public void Initialize(IDomainDataSet adomainDataSet)
        {
            m_boolIsDisposed = false;
            int elementTypeId = 1;

            IScenario oScenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);

            //Optimization
            HmIDCollection alternativeTypeIDsForElementType = GetAlternativeTypeIDsToRead(adomainDataSet, elementTypeId);

            m_dictionaryNameToIEditField = new Hashtable(((DynamicDomainDataSet)adomainDataSet).ManholeElementManager.SupportedFields().Count);

            m_dictionaryAlternativeType = new Hashtable(150);
            m_dictionaryDataReaders = new Hashtable(alternativeTypeIDsForElementType.Count);

            for (int j = 0; j < alternativeTypeIDsForElementType.Count; j++)
            {
                IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeIDsForElementType[j]);

                // The scenario gives the id of its alternative for this type, and that
                // alternative's record for the element type becomes the reader's source.
                int alternativeID = oScenario.AlternativeID(alternativeType.Id);
                IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
                IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);

                IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeId);

                // A null field list opens a reader over every field of the record. With the base
                // lists, types 4 and 11 each read one field and type 1 reads all of them.
                string[] fields = GetFieldNamesToReadForAlternativeType(adomainDataSet, elementTypeId, alternativeTypeIDsForElementType[j]);

                IAlternativeRecordDataReader reader;
                if (fields == null)
                {
                    reader = alternativeRecord.GetDataReader();
                }
                else
                {
                    reader = alternativeRecord.GetDataReader(fields);
                }
                // Readers are keyed by alternative type name, the same value
                // FieldToAlternativeType stores, so GetFieldValues can go from a field name to its
                // reader.
                DataReaders[alternativeType.Name] = reader;

                FieldTypeCollection oFieldTypeCollection = alternativeType.FieldTypes(elementTypeId);
                for (int i = 0; i < oFieldTypeCollection.Count; i++)
                {
                    // If a field name appears under more than one alternative type, the later type
                    // in the list wins. With the base order 4, 11, 1, a name shared by types 4 and
                    // 1 would map to type 1's reader.
                    FieldToAlternativeType[oFieldTypeCollection[i].Name] = alternativeType.Name;

                    // Enumerated fields get 0 as their fallback instead of the field type's
                    // default value.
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
        /// Returns the element's stored flag. When the id is absent or its entry is null, it
        /// returns the field default instead. The first call loads and caches the whole field
        /// dictionary.
        /// </summary>
        public bool Physical_IsBolted(int aintId)
        {
            if (Physical_IsBoltedDictionary.Contains(aintId) && (Physical_IsBoltedDictionary[aintId] != null))
            {
                return (bool)Physical_IsBoltedDictionary[aintId];
            }
            else
            {
                return (bool)NameToField["Physical_IsBolted"];
            }
        }

        public void Physical_IsBoltedDispose()
        {
                m_dictionaryPhysical_IsBolted = null;
        }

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

        /// <summary>
        /// Checks only that the id is present, not that its entry is non-null as the flag accessors
        /// do. An absent id returns the SystemFlows_KnownFlow default.
        /// </summary>
        public double KnownFlow(int aintId)
        {
            if (KnownFlowDictionary.Contains(aintId))
            {
                return (double)KnownFlowDictionary[aintId];
            }
            else
            {
                return (double)NameToField["SystemFlows_KnownFlow"];
            }
        }

        public void WaterQuality_ApplyTreatmentDispose()
        {
                m_dictionaryWaterQuality_ApplyTreatment = null;
        }

        /// <summary>
        /// There is no default here: an id without stored geometry throws
        /// InvalidOperationException, and a stored entry is cast to GeometryPoint.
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
        /// Starts false, becomes true in Dispose, and turns false again when Initialize runs.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return m_boolIsDisposed;
            }
        }

        /// <summary>
        /// Chooses which alternative types Initialize reads and in what order. The base returns 4,
        /// 11 and 1 whatever the arguments, and a subclass can override it.
        /// </summary>
        protected virtual HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
        {
            HmIDCollection list = new HmIDCollection();
            list.Add(4);
            list.Add(11);
            list.Add(1);
            return list;
        }

        /// <summary>
        /// Returns the field subset to read for one alternative type, or null to read every field.
        /// The base limits types 4 and 11 to one field each.
        /// </summary>
        protected virtual string[] GetFieldNamesToReadForAlternativeType(IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
        {
            if (alternativeType == 4)
            {
                return new string[] { "Physical_IsBolted" };
            }
            if (alternativeType == 11)
            {
                return new string[] { "WaterQuality_ApplyTreatment" };
            }
            return null;
        }

        /// <summary>
        /// Looks up the field's alternative type name, then that type's reader, and asks the reader
        /// for the field's values keyed by element id. If AddUnit registered a unit for the field,
        /// the unit's index from UnitConversionManager is passed too. Both name maps must already
        /// be filled by Initialize.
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
        private IDictionary DataReaders
        {
            get
            {
                return m_dictionaryDataReaders;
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
        private IHmIDToObjectDictionary Physical_IsBoltedDictionary
        {
            get
            {
                if (m_dictionaryPhysical_IsBolted == null)
                {
                    m_dictionaryPhysical_IsBolted = (IHmIDToObjectDictionary)GetFieldValues("Physical_IsBolted");
                }
                return m_dictionaryPhysical_IsBolted;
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
        private IHmIDToDoubleDictionary KnownFlowDictionary
        {
            get
            {
                if (m_dictionaryKnownFlowDictionary == null)
                {
                    m_dictionaryKnownFlowDictionary = (IHmIDToDoubleDictionary)GetFieldValues("SystemFlows_KnownFlow");
                }
                return m_dictionaryKnownFlowDictionary;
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
        private IDictionary NameToField
        {
            get
            {
                return m_dictionaryNameToIEditField;
            }
        }

        /// <summary>
        /// Per-field caches keyed by element id. A null cache means not loaded; its property fills
        /// it on first use, and its ...Dispose method or Dispose clears it.
        /// </summary>
        private IHmIDToObjectDictionary m_dictionaryHMIGeometry;
        private IHmIDToObjectDictionary m_dictionaryPhysical_IsBolted;
        private IDictionary m_dictionaryUnits; // name = unit pairs
        private IHmIDToObjectDictionary m_dictionaryWaterQuality_ApplyTreatment;
        private IHmIDToDoubleDictionary m_dictionaryKnownFlowDictionary;
        private IHmIDToObjectDictionary m_dictionaryWaterQuality_Treatment;
        /// <summary>
        /// Field name to the fallback value that an accessor returns when an element has no usable
        /// entry.
        /// </summary>
        private IDictionary m_dictionaryNameToIEditField;

        /// <summary>
        /// Field name to the name of the alternative type whose reader supplies it; Initialize
        /// replaces this map.
        /// </summary>
        private IDictionary m_dictionaryAlternativeType = new Hashtable();
        /// <summary>
        /// Alternative type name to its open reader; Initialize replaces this map and Dispose
        /// leaves it null.
        /// </summary>
        private IDictionary m_dictionaryDataReaders = new Hashtable();
        private bool m_boolIsDisposed;
    }
}
