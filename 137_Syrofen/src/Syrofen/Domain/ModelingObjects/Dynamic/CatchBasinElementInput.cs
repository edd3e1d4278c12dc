/*
 * Serves per-element input values for catch basin elements, read from the alternatives that the
 * active scenario points to. Initialize opens one data reader per supported alternative type and
 * records, for each field name, which alternative type owns it and what its default value is. Each
 * public accessor loads the whole field for all elements through GetFieldValues the first time it
 * is used, caches that dictionary, and then returns the element's own value or the field default
 * when the element has no entry. Initialize must run before any accessor, and units from AddUnit
 * only apply to fields not yet cached.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// Holds open alternative record readers between Initialize and Dispose, so callers are
    /// expected to call Dispose when finished.
    /// </summary>
    public class CatchBasinElementInput : IDisposable
    {
        /// <summary>
        /// Maps field name to the name of the alternative type that defines it; Initialize replaces
        /// this table, and GetFieldValues uses it to pick the reader.
        /// </summary>
        IDictionary m_dictionaryAlternativeType = new Hashtable();
        /// <summary>
        /// Per-field caches keyed by element id; null means the field has not been loaded yet, and
        /// the matching property getter fills it on demand.
        /// </summary>
        IHmIDToObjectDictionary m_dictionaryHMIGeometry = null;
        IHmIDToObjectDictionary m_dictionaryHydologicRatingCurveListItemCount = null;
        IHmIDToObjectDictionary m_dictionaryInletType = null;
        IHmIDToDoubleDictionary m_dictionaryAdditionalCarryoverDictionary = null;
        IHmIDToDoubleDictionary m_dictionaryAdditionalSubsurfaceDictionary = null;
        IHmIDToDoubleDictionary m_dictionaryKnownFlowDictionary = null;
        IHmIDToDoubleDictionary m_dictionaryMaximumCapacityType_MaximumInflow = null;
        IHmIDToDoubleDictionary m_dictionaryPercentCaptureType_PercentCaptureEfficiency = null;
        /// <summary>
        /// Field name to Unit; fields listed here are read converted to that unit, others in the
        /// reader's default unit.
        /// </summary>
        IDictionary m_dictionaryUnits = null;
        IHmIDToObjectDictionary m_dictionaryWaterQuality_ApplyTreatment = null;
        IHmIDToObjectDictionary m_dictionaryWaterQuality_Treatment = null;


        /// <summary>
        /// Alternative type name to the data reader opened for it in Initialize.
        /// </summary>
        IDictionary m_dictionaryDataReaders = new Hashtable();
        /// <summary>
        /// Field name to default value, used when an element has no value of its own; stays null
        /// until Initialize runs.
        /// </summary>
        IDictionary m_dictionaryNameToIEditField = null;

        bool m_boolIsDisposed = false;

		#region Constructors
        public CatchBasinElementInput()
        {
        }

		#endregion Constructors

        public void AddUnit(string astringFieldName, Unit aunit)
        {
            if (m_dictionaryUnits == null)
            {
                m_dictionaryUnits = new Hashtable();
            }
            // A second call for the same field overwrites the unit, but a field already cached
            // keeps the values read in the earlier unit until its cache is cleared.
            FieldUnits[astringFieldName] = aunit;
        }

        /// <summary>
        /// Finalize the CatchBasinElementInput
        /// </summary>
        public void Dispose()
        {
            // Clearing the caches and maps means every accessor fails after Dispose until
            // Initialize builds them again.
            m_dictionaryHydologicRatingCurveListItemCount = null;
            m_dictionaryMaximumCapacityType_MaximumInflow = null;
            m_dictionaryInletType = null;
            m_dictionaryHMIGeometry = null;
            m_dictionaryWaterQuality_Treatment = null;
            m_dictionaryWaterQuality_ApplyTreatment = null;
            m_dictionaryAdditionalCarryoverDictionary = null;
            m_dictionaryAdditionalSubsurfaceDictionary = null;
            m_dictionaryKnownFlowDictionary = null;
            m_dictionaryPercentCaptureType_PercentCaptureEfficiency = null;
            m_dictionaryAlternativeType = null;
            m_dictionaryUnits = null;
            m_dictionaryNameToIEditField = null;
            // After a first Dispose the readers map is null, so a repeated call skips this block.
            if (DataReaders != null)
            {
                // Copies the readers into a list and disposes each by index; every value must be
                // an IAlternativeRecordDataReader or the cast throws.
                IList listReaders = new ArrayList(DataReaders.Values);
                for (int i = 0; i < listReaders.Count; i++)
                {
                    ((IAlternativeRecordDataReader)listReaders[i]).Dispose();
                }
            }
            m_dictionaryDataReaders = null;
            m_boolIsDisposed = true;
        }

        /// <summary>
        /// Dropping only the geometry cache makes the next X or Y call reload coordinates from the
        /// reader.
        /// </summary>
        public void HMIGeometryDispose()
        {
            m_dictionaryHMIGeometry = null;
        }

        /// <summary>
        /// Returns the element's own count when its id is present with a non-null value; for
        /// example an id missing from the field, or stored as null, falls back to the field default
        /// from Initialize.
        /// </summary>
        public int HydologicRatingCurveListItemCount(int aintId)
        {
            if ((HydologicRatingCurveListItemCountDictionary.Contains(aintId)) && ((HydologicRatingCurveListItemCountDictionary[aintId]) != null))
            {
                return (int)HydologicRatingCurveListItemCountDictionary[aintId];
            }
            return (int)NameToField["HydologicRatingCurveListItemCount"];
        }

        public void HydologicRatingCurveListItemCountDispose()
        {
            m_dictionaryHydologicRatingCurveListItemCount = null;
        }

        /// <summary>
        /// Resets the disposed flag and rebuilds the reader, owner and default maps from the active
        /// scenario; the accessors depend on all three.
        /// </summary>
        public void Initialize(IDomainDataSet adomainDataSet)
        {
            m_boolIsDisposed = false;
            // The same constant is passed as the id to DomainElementType, AlternativeRecord and
            // FieldTypes below.
            int intScenarioID = 2;

            // The active scenario decides which alternative of each type supplies the values.
            IScenario scenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);
            HmIDCollection alternativetypeids = adomainDataSet.DomainDataSetType().DomainElementType(intScenarioID).SupportedAlternativeTypeIDs();
            // Sized from the catch basin manager's supported fields; the cast requires the data
            // set to be a DynamicDomainDataSet.
            m_dictionaryNameToIEditField = new Hashtable(((DynamicDomainDataSet)adomainDataSet).CatchBasinElementManager.SupportedFields().Count);
            m_dictionaryAlternativeType = new Hashtable(150);
            m_dictionaryDataReaders = new Hashtable(alternativetypeids.Count);
            for (int i = 0; i < alternativetypeids.Count; i ++)
            {
                IAlternativeType at = adomainDataSet.DomainDataSetType().AlternativeType(alternativetypeids[i]);
                int intAlternativeID = scenario.AlternativeID(at.Id);

                IAlternativeManager am = adomainDataSet.AlternativeManager(at.Id);
                IAlternative a = (IAlternative)am.Element(intAlternativeID);
                IAlternativeRecord ar = a.AlternativeRecord(intScenarioID);
                IAlternativeRecordDataReader ardr = ar.GetDataReader();
                // Keyed by alternative type name, which is the value FieldToAlternativeType stores
                // for each field, so GetFieldValues can go from field to reader.
                DataReaders[at.Name] =  ardr;
                FieldTypeCollection fs = at.FieldTypes(intScenarioID);
                for (int j = 0; j < fs.Count; j++)
                {
                    // If two alternative types declare the same field name, the type processed
                    // later owns it and supplies its default.
                    FieldToAlternativeType[fs[j].Name] = at.Name;
                    // Referenced fields get 0 as their default instead of the field type's
                    // DefaultValue.
                    if (fs[j].FieldDataType() != FieldDataType.Referenced)
                    {
                        NameToField[fs[j].Name] = fs[j].DefaultValue();
                    }
                    else
                    {
                        NameToField[fs[j].Name] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as the count: a stored non-null value wins, otherwise the default recorded
        /// for the InletType field is cast to the enum.
        /// </summary>
        public InletTypeEnum InletType(int aintId)
        {
            if ((InletTypeDictionary.Contains(aintId)) && ((InletTypeDictionary[aintId]) != null))
            {
                return (InletTypeEnum)InletTypeDictionary[aintId];
            }
            return (InletTypeEnum)NameToField["InletType"];
        }

        /// <summary>
        /// Double fields are checked only for the key, not for null; the value comes from the
        /// Hydrologic_CarryoverFlow field, with that field's default when the id is absent.
        /// </summary>
        public double AdditionalCarryover(int aintId)
        {
            if (AdditionalCarryoverDictionary.Contains(aintId))
            {
                return (double)AdditionalCarryoverDictionary[aintId];
            }
            return (double)NameToField["Hydrologic_CarryoverFlow"];
        }

        /// <summary>
        /// Reads the SystemFlows_AdditionalFlow field for the element, falling back to that field's
        /// default.
        /// </summary>
        public double AdditionalSubsurface(int aintId)
        {
            if (AdditionalSubsurfaceDictionary.Contains(aintId))
            {
                return (double)AdditionalSubsurfaceDictionary[aintId];
            }
            return (double)NameToField["SystemFlows_AdditionalFlow"];
        }

        /// <summary>
        /// Reads the SystemFlows_KnownFlow field for the element, falling back to that field's
        /// default.
        /// </summary>
        public double KnownFlow(int aintId)
        {
            if (KnownFlowDictionary.Contains(aintId))
            {
                return (double)KnownFlowDictionary[aintId];
            }
            return (double)NameToField["SystemFlows_KnownFlow"];
        }

        public void InletTypeDispose()
        {
            m_dictionaryInletType = null;
        }

        /// <summary>
        /// Element's percent capture efficiency, or the field default when the id is absent.
        /// </summary>
        public double PercentCaptureType_PercentCaptureEfficiency(int aintId)
        {
            if (PercentCaptureType_PercentCaptureEfficiencyDictionary.Contains(aintId))
            {
                return (double)PercentCaptureType_PercentCaptureEfficiencyDictionary[aintId];
            }
            return (double)NameToField["PercentCaptureType_PercentCaptureEfficiency"];
        }

        /// <summary>
        /// Element's maximum inflow, or the field default when the id is absent.
        /// </summary>
        public double MaximumCapacityType_MaximumInflow(int aintId)
        {
            if (MaximumCapacityType_MaximumInflowDictionary.Contains(aintId))
            {
                return (double)MaximumCapacityType_MaximumInflowDictionary[aintId];
            }
            return (double)NameToField["MaximumCapacityType_MaximumInflow"];
        }

        public void MaximumCapacityType_MaximumInflowDispose()
        {
            m_dictionaryMaximumCapacityType_MaximumInflow = null;
        }

        /// <summary>
        /// A stored non-null flag wins; otherwise the default for the field is unboxed to bool.
        /// </summary>
        public bool WaterQuality_ApplyTreatment(int aintId)
        {
            if ((WaterQuality_ApplyTreatmentDictionary.Contains(aintId)) && ((WaterQuality_ApplyTreatmentDictionary[aintId]) != null))
            {
                return (bool)WaterQuality_ApplyTreatmentDictionary[aintId];
            }
            return (bool)NameToField["WaterQuality_ApplyTreatment"];
        }

        public void WaterQuality_ApplyTreatmentDispose()
        {
            m_dictionaryWaterQuality_ApplyTreatment = null;
        }

        /// <summary>
        /// Geometry has no default: an id missing from the geometry field throws
        /// InvalidOperationException instead of falling back.
        /// </summary>
        public double X(int aintId)
        {
            if ((HMIGeometryDictionary.Contains(aintId)))
            {
                return ((GeometryPoint)HMIGeometryDictionary[aintId]).X;
            }
            throw new InvalidOperationException("Id (" + aintId.ToString() + ") + not found.");
        }

        /// <summary>
        /// Same rule as X, reading the point's Y coordinate.
        /// </summary>
        public double Y(int aintId)
        {
            if ((HMIGeometryDictionary.Contains(aintId)))
            {
                return ((GeometryPoint)HMIGeometryDictionary[aintId]).Y;
            }
            throw new InvalidOperationException("Id (" + aintId.ToString() + ") + not found.");
        }

        public bool IsDisposed
        {
            get
            {
                return m_boolIsDisposed;
            }
        }

        #region Private Methods
        /// <summary>
        /// Finds the reader through the field's owning alternative type and asks it for the whole
        /// field's values; when a unit was registered for the field, its unit index from
        /// UnitConversionManager is passed so values come back converted.
        /// </summary>
        IDictionary GetFieldValues(string astringFieldName)
        {
            // A field name that Initialize never saw has no owner, and the Hashtable lookup with
            // that null key throws ArgumentNullException.
            if (FieldUnits.Contains(astringFieldName))
            {
                    return
                        ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]])
                        .GetValues(astringFieldName, (UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName])));
            }
            else
            {
                return
                   ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]])
                   .GetValues(astringFieldName);
            }
        }

        #endregion Private Methods


        #region Private Properties
        IDictionary DataReaders
        {
            get
            {
                return m_dictionaryDataReaders;
            }
        }

        IDictionary FieldToAlternativeType
        {
            get
            {
                return m_dictionaryAlternativeType;
            }
        }

        /// <summary>
        /// Created on first use so AddUnit and GetFieldValues work even before any unit is
        /// registered.
        /// </summary>
        IDictionary FieldUnits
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

        /// <summary>
        /// Each cache property below loads its field once through GetFieldValues and returns the
        /// same dictionary until its field is cleared.
        /// </summary>
        IHmIDToObjectDictionary HMIGeometryDictionary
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

        IHmIDToObjectDictionary HydologicRatingCurveListItemCountDictionary
        {
            get
            {
                if (m_dictionaryHydologicRatingCurveListItemCount == null)
                {
                    m_dictionaryHydologicRatingCurveListItemCount = (IHmIDToObjectDictionary)GetFieldValues("HydologicRatingCurveListItemCount");
                }
                return m_dictionaryHydologicRatingCurveListItemCount;
            }
        }

        IHmIDToObjectDictionary InletTypeDictionary
        {
            get
            {
                if (m_dictionaryInletType == null)
                {
                    m_dictionaryInletType = (IHmIDToObjectDictionary)GetFieldValues("InletType");
                }
                return m_dictionaryInletType;
            }
        }

        IHmIDToDoubleDictionary AdditionalCarryoverDictionary
        {
            get
            {
                if (m_dictionaryAdditionalCarryoverDictionary == null)
                {
                    m_dictionaryAdditionalCarryoverDictionary = (IHmIDToDoubleDictionary)GetFieldValues("Hydrologic_CarryoverFlow");
                }
                return m_dictionaryAdditionalCarryoverDictionary;
            }
        }

        IHmIDToDoubleDictionary AdditionalSubsurfaceDictionary
        {
            get
            {
                if (m_dictionaryAdditionalSubsurfaceDictionary == null)
                {
                    m_dictionaryAdditionalSubsurfaceDictionary = (IHmIDToDoubleDictionary)GetFieldValues("SystemFlows_AdditionalFlow");
                }
                return m_dictionaryAdditionalSubsurfaceDictionary;
            }
        }

        IHmIDToDoubleDictionary KnownFlowDictionary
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

        IHmIDToDoubleDictionary PercentCaptureType_PercentCaptureEfficiencyDictionary
        {
            get
            {
                if (m_dictionaryPercentCaptureType_PercentCaptureEfficiency == null)
                {
                    m_dictionaryPercentCaptureType_PercentCaptureEfficiency = (IHmIDToDoubleDictionary)GetFieldValues("PercentCaptureType_PercentCaptureEfficiency");
                }
                return m_dictionaryPercentCaptureType_PercentCaptureEfficiency;
            }
        }

        IHmIDToDoubleDictionary MaximumCapacityType_MaximumInflowDictionary
        {
            get
            {
                if (m_dictionaryMaximumCapacityType_MaximumInflow == null)
                {
                    m_dictionaryMaximumCapacityType_MaximumInflow = (IHmIDToDoubleDictionary)GetFieldValues("MaximumCapacityType_MaximumInflow");
                }
                return m_dictionaryMaximumCapacityType_MaximumInflow;
            }
        }

        IHmIDToObjectDictionary WaterQuality_ApplyTreatmentDictionary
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

        /// <summary>
        /// Loaded from the WaterQuality_Treatment field on first access, like the other caches.
        /// </summary>
        IHmIDToObjectDictionary WaterQuality_TreatmentDictionary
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
        /// Null before Initialize, so any accessor that needs a default fails until Initialize has
        /// run.
        /// </summary>
        IDictionary NameToField
        {
            get
            {
                return m_dictionaryNameToIEditField;
            }
        }

        #endregion Private Properties

    }
}
