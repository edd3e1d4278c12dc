using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
namespace Syrofen.Domain.ModelingObjects.Dynamic {
    #region "PondElementInput"
    /// <summary>
    /// Generated data input class for Pond. This is a high performace class for quick reads to all the fields.
    /// It is configured to have the target data rows for Pond and one of those targets provided to retrieve fields from.
    /// </summary>
    public class PondElementInput :IDisposable {
        #region "Data Read Instance Variables"
        /// <summary>
        /// Both maps start empty and are replaced by Initialize. They are keyed by field name and
        /// alternative type name.
        /// </summary>
        IDictionary m_dictionaryAlternativeType = new Hashtable();
        IDictionary m_dictionaryDataReaders = new Hashtable();
        #endregion
        #region "Field Data Storage Instance Variables"
        /// <summary>
        /// Per-field caches keyed by element id. Null means the field has not been read yet or has
        /// been cleared, and the next getter call loads it.
        /// </summary>
        IHmIDToObjectDictionary m_dictionaryElevationAreaListItemCount;
        IHmIDToObjectDictionary m_dictionaryElevationVolumeListItemCount ;
        IHmIDToObjectDictionary m_dictionaryHMIActiveTopologyIsActive;
        IHmIDToObjectDictionary m_dictionaryHMIGeometry;
        IHmIDToDoubleDictionary m_dictionaryHMIGeometryScaledArea;
        IHmIDToDoubleDictionary m_dictionaryPipeVolumeType_DownstreamInvert;
        IHmIDToDoubleDictionary m_dictionaryPipeVolumeType_Length;
        IHmIDToObjectDictionary m_dictionaryPipeVolumeType_NumberOfBarrels;
        IHmIDToDoubleDictionary m_dictionaryPipeVolumeType_PipeDiameter;
        IHmIDToDoubleDictionary m_dictionaryPipeVolumeType_UpstreamInvert;
        IHmIDToDoubleDictionary m_dictionaryRainfallRunoff_EvapFactor;
        IHmIDToObjectDictionary m_dictionaryStartingWSType;
        /// <summary>
        /// Field name to Unit. Fields absent from it are read without a unit index.
        /// </summary>
        IDictionary m_dictionaryUnits;
        IHmIDToDoubleDictionary m_dictionaryUserDefinedWSElevationType_InitialElevation;
        IHmIDToDoubleDictionary m_dictionaryVolumeFunctionType_PondCoeff;
        IHmIDToDoubleDictionary m_dictionaryVolumeFunctionType_PondConstant;
        IHmIDToDoubleDictionary m_dictionaryVolumeFunctionType_PondExponent;
        IHmIDToDoubleDictionary m_dictionaryVolumeFunctionType_PondInvertElevation;
        IHmIDToDoubleDictionary m_dictionaryVolumeFunctionType_PondMaxDepth;
        IHmIDToObjectDictionary m_dictionaryVolumeType;
        IHmIDToObjectDictionary m_dictionaryWaterQuality_ApplyTreatment;
        IHmIDToObjectDictionary m_dictionaryWaterQuality_Treatment;
        /// <summary>
        /// Field name to default value. Filled by Initialize for every field of every supported
        /// alternative type.
        /// </summary>
        IDictionary m_dictionaryNameToIEditField;
        #endregion
        /// <summary>
        /// Set by Dispose and cleared by Initialize. No method here checks it before reading.
        /// </summary>
        bool m_boolIsDisposed = false;
        #region "Constructor"
        /// <summary>
            /// Constructor Pond element input.
            /// </summary>
        public PondElementInput () {
		}
        #endregion
        #region "Methods"
        /// <summary>
            /// Add Units for object property. It will create a Unit Dictionary if needed.
            /// If a unit already exists for a give field name it will be replaced with the new one
            /// </summary>
        public void AddUnit (string astringFieldName, Unit aunit) {
			// Created here as well so a unit can be registered before Initialize.
			if ( m_dictionaryUnits == null ) {
				m_dictionaryUnits = new Hashtable();
			}
			// Replaces any earlier unit for the name. A field whose values are already cached
			// keeps the values read with the old unit. Either call AddUnit before the field's
			// first read, or call the field's Dispose method afterwards so the next read goes back
			// to the reader with the new unit.
			FieldUnits[astringFieldName] = aunit;
		}
		/// <summary>
        /// IDisposable interface method.
        /// </summary>
        public void Dispose () {
            // Clears every cached value set together with the lookup maps. Any later getter call
            // then reloads through GetFieldValues and throws until Initialize has run again.
            m_dictionaryWaterQuality_Treatment = null;
			m_dictionaryWaterQuality_ApplyTreatment = null;
			m_dictionaryRainfallRunoff_EvapFactor = null;
			m_dictionaryUserDefinedWSElevationType_InitialElevation = null;
			m_dictionaryStartingWSType = null;
			m_dictionaryElevationAreaListItemCount = null;
			m_dictionaryVolumeType = null;
			m_dictionaryVolumeFunctionType_PondConstant = null;
			m_dictionaryVolumeFunctionType_PondExponent = null;
			m_dictionaryVolumeFunctionType_PondCoeff = null;
			m_dictionaryVolumeFunctionType_PondMaxDepth = null;
			m_dictionaryVolumeFunctionType_PondInvertElevation = null;
			m_dictionaryPipeVolumeType_NumberOfBarrels = null;
			m_dictionaryPipeVolumeType_Length = null;
			m_dictionaryPipeVolumeType_PipeDiameter = null;
			m_dictionaryPipeVolumeType_DownstreamInvert = null;
			m_dictionaryPipeVolumeType_UpstreamInvert = null;
			m_dictionaryElevationVolumeListItemCount = null;
			m_dictionaryHMIActiveTopologyIsActive = null;
			m_dictionaryHMIGeometry = null;
			m_dictionaryHMIGeometryScaledArea = null;
            m_dictionaryAlternativeType = null;
            m_dictionaryUnits = null;
            m_dictionaryNameToIEditField = null;

            // A second Dispose finds DataReaders null and disposes nothing. The field caches are
            // simply set to null again.
            if ( DataReaders != null ) {
				// Disposes from a copy of the reader list, so the loop indexes an ArrayList
				// instead of enumerating the Hashtable.
				IList dataReaders = new ArrayList( DataReaders.Values );
				for ( int i = 0; i < dataReaders.Count; i++ ) {
					( ( IAlternativeRecordDataReader )dataReaders[i] ).Dispose();
				}
			}
            // This must stay after the loop. The loop reaches the readers through DataReaders,
            // which returns this field, so clearing it first would skip disposing every reader.
            m_dictionaryDataReaders = null;

            m_boolIsDisposed = true;
        }
        /// <summary>
            /// Collection of PLCE data for the ElevationAreaListItemCount object property, which returns an integer.
            /// The array contains the int
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public int ElevationAreaListItemCount (int aintId) {
            // Object dictionaries can hold null for an id. A null counts the same as a missing id
            // and falls back to the field default, so a stored null never reaches the int
            // unboxing.
            if ( ElevationAreaListItemCountDictionary.Contains(aintId) && ElevationAreaListItemCountDictionary[aintId] != null ) {
                return (int)ElevationAreaListItemCountDictionary[aintId];
            } else {
                // The default is unboxed straight to int. That only works when DefaultValue()
                // returned a boxed int for this field. A field that no alternative type lists
                // leaves NameToField with null here, and unboxing null throws
                // NullReferenceException instead of yielding zero.
                return (int)NameToField["ElevationAreaListItemCount"];
            }

		}
		/// <summary>
		/// Dispose current ElevationAreaListItemCount Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void ElevationAreaListItemCountDispose() {
			// The next ElevationAreaListItemCount call reads the whole field again from its
			// reader, picking up the unit registered at that time. The same applies to each of the
			// other per-field Dispose methods.
			m_dictionaryElevationAreaListItemCount = null;
		}
        /// <summary>
            /// Collection of PLCE data for the ElevationVolumeListItemCount object property, which returns an integer.
            /// The array contains the int
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public int ElevationVolumeListItemCount (int aintId) {
            if ( ElevationVolumeListItemCountDictionary.Contains(aintId) && ElevationVolumeListItemCountDictionary[aintId] != null ) {
                return (int)ElevationVolumeListItemCountDictionary[aintId];
            } else {
                return (int)NameToField["ElevationVolumeListItemCount"];
            }

		}
		/// <summary>
		/// Dispose current ElevationVolumeListItemCount Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void ElevationVolumeListItemCountDispose() {
			m_dictionaryElevationVolumeListItemCount = null;
		}
        /// <summary>
            /// Collection of PLCE data for the HMIActiveTopologyIsActive object property, which returns an bool.
            /// The array contains the bool
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public bool HMIActiveTopologyIsActive (int aintId) {
            // A null or missing stored flag falls back to the field default. That default must
            // itself be a boxed bool, or the unboxing throws.
            if ( HMIActiveTopologyIsActiveDictionary.Contains(aintId) && HMIActiveTopologyIsActiveDictionary[aintId] != null ) {
                return (bool)HMIActiveTopologyIsActiveDictionary[aintId];
            } else {
                return (bool)NameToField["HMIActiveTopologyIsActive"];
            }

		}
		/// <summary>
		/// Dispose current HMIActiveTopologyIsActive Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void HMIActiveTopologyIsActiveDispose() {
			m_dictionaryHMIActiveTopologyIsActive = null;
		}
		/// <summary>
		/// Dispose current HMIGeometry Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void HMIGeometryDispose() {
			// HMIGeometry values are read only through HMIGeometryDictionary. Clearing this makes
			// the next access reload them.
			m_dictionaryHMIGeometry = null;
		}
        /// <summary>
            /// Collection of PLCE data for the HMIGeometryScaledArea object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double HMIGeometryScaledArea (int aintId) {
            // For double fields only the presence of the id decides whether the stored value or
            // the default is used. There is no null test as in the object-typed getters, so an id
            // that is present always returns the stored value.
            if ( HMIGeometryScaledAreaDictionary.Contains(aintId) ) {
                return (double)HMIGeometryScaledAreaDictionary[aintId];
            } else {
                return (double)NameToField["HMIGeometryScaledArea"];
            }

		}
		/// <summary>
		/// Dispose current HMIGeometryScaledArea Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void HMIGeometryScaledAreaDispose() {
			m_dictionaryHMIGeometryScaledArea = null;
		}
        /// <summary>
        /// Initializes data readers for the windows service.
        /// </summary>
        /// <param name="adomainDataSet"></param>
        public void Initialize(IDomainDataSet adomainDataSet) {
            // Initialize can follow Dispose. It rebuilds the maps and readers, and the cleared
            // field caches reload lazily from the new readers on their next read.
            m_boolIsDisposed = false;
            // The same element type id selects the element type's supported alternatives, the
            // alternative record that supplies each reader, and the field types. All three must
            // refer to one element type, so change it only here.
            int elementTypeId = 7;
            // Values come from the scenario that is active when Initialize runs. A later switch of
            // the active scenario is not seen until Initialize is called again.
            IScenario activeScenario = ((IScenario)((IModelingElementManager)adomainDataSet.ScenarioManager).Element(adomainDataSet.ScenarioManager.ActiveScenarioID));
            Syrofen.Support.Support.HmIDCollection supportedAlternativeIDs = adomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).SupportedAlternativeTypeIDs();
            // adomainDataSet must be a DynamicDomainDataSet, or this cast throws
            // InvalidCastException. The supported field count only sizes the table. Entries are
            // added at field level while looping over the alternative types.
            m_dictionaryNameToIEditField = new Hashtable(((ModelingElementManagerBase)((DynamicDomainDataSet)adomainDataSet).PondElementManager).SupportedFields().Count);
            // The 150 is only an initial capacity. The table grows past it if more field names are
            // registered.
            m_dictionaryAlternativeType = new Hashtable(150);
            // One reader is created per supported alternative type, so that count sizes the table.
            m_dictionaryDataReaders = new Hashtable(supportedAlternativeIDs.Count);
            for ( int alternativeTypeIndex = 0; alternativeTypeIndex < supportedAlternativeIDs.Count; alternativeTypeIndex++) {
                IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(supportedAlternativeIDs[alternativeTypeIndex]);
                // Picks which alternative of this type the active scenario uses. The reader is
                // built from that alternative's record.
                int alternativeId = activeScenario.AlternativeID(alternativeType.Id);
                IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
                IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeId);
                IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeId);
                // Each reader created here belongs to this object and is disposed in Dispose.
                IAlternativeRecordDataReader dataReader = alternativeRecord.GetDataReader();
                // Readers are keyed by alternative type name, the same string that
                // FieldToAlternativeType stores per field. GetFieldValues relies on these two keys
                // matching.
                DataReaders[alternativeType.Name] = dataReader;
                // Only fields that this alternative type declares for the element type get an
                // alternative type mapping and a default.
                FieldTypeCollection fieldTypes = alternativeType.FieldTypes(elementTypeId);
                for ( int fieldTypeIndex = 0; fieldTypeIndex < fieldTypes.Count; fieldTypeIndex++ ) {
                    // A field name maps to a single alternative type. If two supported alternative
                    // types list the same field name, the one later in supportedAlternativeIDs
                    // overwrites the earlier entry, and reads go through its reader.
                    FieldToAlternativeType[fieldTypes[fieldTypeIndex].Name] = alternativeType.Name;
                    if ( fieldTypes[fieldTypeIndex].FieldDataType() != FieldDataType.Referenced ) {
                        // Each field's default is taken once per Initialize call and shared by
                        // every id that has no stored value. Later changes to the field type's
                        // default are not seen until Initialize runs again.
                        NameToField[fieldTypes[fieldTypeIndex].Name] = fieldTypes[fieldTypeIndex].DefaultValue();
                    } else {
                        // Point fields get a boxed int 0 instead of a default object. Anything
                        // that reads this default for a Point field must unbox it as int.
                        NameToField[fieldTypes[fieldTypeIndex].Name] = 0;
                    }
                }
            }
        }
        /// <summary>
            /// Collection of PLCE data for the PipeVolumeType_DownstreamInvert object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double PipeVolumeType_DownstreamInvert (int aintId) {
            if ( PipeVolumeType_DownstreamInvertDictionary.Contains(aintId) ) {
                return (double)PipeVolumeType_DownstreamInvertDictionary[aintId];
            } else {
                return (double)NameToField["PipeVolumeType_DownstreamInvert"];
            }

		}
		/// <summary>
		/// Dispose current PipeVolumeType_DownstreamInvert Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void PipeVolumeType_DownstreamInvertDispose() {
			m_dictionaryPipeVolumeType_DownstreamInvert = null;
		}
        /// <summary>
            /// Collection of PLCE data for the PipeVolumeType_Length object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double PipeVolumeType_Length (int aintId) {
            if ( PipeVolumeType_LengthDictionary.Contains(aintId) ) {
                return (double)PipeVolumeType_LengthDictionary[aintId];
            } else {
                return (double)NameToField["PipeVolumeType_Length"];
            }

		}
		/// <summary>
		/// Dispose current PipeVolumeType_Length Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void PipeVolumeType_LengthDispose() {
			m_dictionaryPipeVolumeType_Length = null;
		}
        /// <summary>
            /// Collection of PLCE data for the PipeVolumeType_NumberOfBarrels object property, which returns an int.
            /// The array contains the int
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public int PipeVolumeType_NumberOfBarrels (int aintId) {
            if ( PipeVolumeType_NumberOfBarrelsDictionary.Contains(aintId) && PipeVolumeType_NumberOfBarrelsDictionary[aintId] != null ) {
                return (int)PipeVolumeType_NumberOfBarrelsDictionary[aintId];
            } else {
                // Uses the same fallback as the other object-typed getters. A null or missing
                // barrel count returns the field default, which must be a boxed int.
                return (int)NameToField["PipeVolumeType_NumberOfBarrels"];
            }

		}
		/// <summary>
		/// Dispose current PipeVolumeType_NumberOfBarrels Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void PipeVolumeType_NumberOfBarrelsDispose() {
			m_dictionaryPipeVolumeType_NumberOfBarrels = null;
		}
        /// <summary>
            /// Collection of PLCE data for the PipeVolumeType_PipeDiameter object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double PipeVolumeType_PipeDiameter (int aintId) {
            if ( PipeVolumeType_PipeDiameterDictionary.Contains(aintId) ) {
                return (double)PipeVolumeType_PipeDiameterDictionary[aintId];
            } else {
                return (double)NameToField["PipeVolumeType_PipeDiameter"];
            }

		}
		/// <summary>
		/// Dispose current PipeVolumeType_PipeDiameter Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void PipeVolumeType_PipeDiameterDispose() {
			m_dictionaryPipeVolumeType_PipeDiameter = null;
		}
        /// <summary>
            /// Collection of PLCE data for the PipeVolumeType_UpstreamInvert object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double PipeVolumeType_UpstreamInvert (int aintId) {
            if ( PipeVolumeType_UpstreamInvertDictionary.Contains(aintId) ) {
                return (double)PipeVolumeType_UpstreamInvertDictionary[aintId];
            } else {
                return (double)NameToField["PipeVolumeType_UpstreamInvert"];
            }

		}
		/// <summary>
		/// Dispose current PipeVolumeType_UpstreamInvert Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void PipeVolumeType_UpstreamInvertDispose() {
			m_dictionaryPipeVolumeType_UpstreamInvert = null;
		}
        /// <summary>
            /// Collection of PLCE data for the RainfallRunoff_EvapFactor object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double RainfallRunoff_EvapFactor (int aintId) {
            if ( RainfallRunoff_EvapFactorDictionary.Contains(aintId) ) {
                return (double)RainfallRunoff_EvapFactorDictionary[aintId];
            } else {
                return (double)NameToField["RainfallRunoff_EvapFactor"];
            }

		}
		/// <summary>
		/// Dispose current RainfallRunoff_EvapFactor Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void RainfallRunoff_EvapFactorDispose() {
			m_dictionaryRainfallRunoff_EvapFactor = null;
		}
        /// <summary>
            /// Collection of PLCE data for the StartingWSType object property, which returns an StartingWSTypeEnum.
            /// The array contains the StartingWSTypeEnum
            /// alue for each of the current alternatives for Pond.
		/// This enumeration is part of the composite FieldDataType.Datum.&lt;datum type prefix&gt;StartingWSType
        /// </summary>
        public StartingWSTypeEnum StartingWSType (int aintId) {
            if ( StartingWSTypeDictionary.Contains(aintId) && StartingWSTypeDictionary[aintId] != null ) {
                return (StartingWSTypeEnum)StartingWSTypeDictionary[aintId];
            } else {
                // Both the stored value and the default must be boxed as this enum or as its
                // underlying integer type. Any other boxed type throws InvalidCastException at
                // this cast.
                return (StartingWSTypeEnum)NameToField["StartingWSType"];
            }

		}
		/// <summary>
		/// Dispose current StartingWSType Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void StartingWSTypeDispose() {
			m_dictionaryStartingWSType = null;
		}
        /// <summary>
            /// Collection of PLCE data for the UserDefinedWSElevationType_InitialElevation object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double UserDefinedWSElevationType_InitialElevation (int aintId) {
            if ( UserDefinedWSElevationType_InitialElevationDictionary.Contains(aintId) ) {
                return (double)UserDefinedWSElevationType_InitialElevationDictionary[aintId];
            } else {
                return (double)NameToField["UserDefinedWSElevationType_InitialElevation"];
            }

		}
		/// <summary>
		/// Dispose current UserDefinedWSElevationType_InitialElevation Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void UserDefinedWSElevationType_InitialElevationDispose() {
			m_dictionaryUserDefinedWSElevationType_InitialElevation = null;
		}
        /// <summary>
            /// Collection of PLCE data for the VolumeFunctionType_PondCoeff object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double VolumeFunctionType_PondCoeff (int aintId) {
            if ( VolumeFunctionType_PondCoeffDictionary.Contains(aintId) ) {
                return (double)VolumeFunctionType_PondCoeffDictionary[aintId];
            } else {
                return (double)NameToField["VolumeFunctionType_PondCoeff"];
            }

		}
		/// <summary>
		/// Dispose current VolumeFunctionType_PondCoeff Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void VolumeFunctionType_PondCoeffDispose() {
			m_dictionaryVolumeFunctionType_PondCoeff = null;
		}
        /// <summary>
            /// Collection of PLCE data for the VolumeFunctionType_PondConstant object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double VolumeFunctionType_PondConstant (int aintId) {
            if ( VolumeFunctionType_PondConstantDictionary.Contains(aintId) ) {
                return (double)VolumeFunctionType_PondConstantDictionary[aintId];
            } else {
                return (double)NameToField["VolumeFunctionType_PondConstant"];
            }

		}
		/// <summary>
		/// Dispose current VolumeFunctionType_PondConstant Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void VolumeFunctionType_PondConstantDispose() {
			m_dictionaryVolumeFunctionType_PondConstant = null;
		}
        /// <summary>
            /// Collection of PLCE data for the VolumeFunctionType_PondExponent object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double VolumeFunctionType_PondExponent (int aintId) {
            if ( VolumeFunctionType_PondExponentDictionary.Contains(aintId) ) {
                return (double)VolumeFunctionType_PondExponentDictionary[aintId];
            } else {
                return (double)NameToField["VolumeFunctionType_PondExponent"];
            }

		}
		/// <summary>
		/// Dispose current VolumeFunctionType_PondExponent Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void VolumeFunctionType_PondExponentDispose() {
			m_dictionaryVolumeFunctionType_PondExponent = null;
		}
        /// <summary>
            /// Collection of PLCE data for the VolumeFunctionType_PondInvertElevation object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double VolumeFunctionType_PondInvertElevation (int aintId) {
            if ( VolumeFunctionType_PondInvertElevationDictionary.Contains(aintId) ) {
                return (double)VolumeFunctionType_PondInvertElevationDictionary[aintId];
            } else {
                return (double)NameToField["VolumeFunctionType_PondInvertElevation"];
            }

		}
		/// <summary>
		/// Dispose current VolumeFunctionType_PondInvertElevation Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void VolumeFunctionType_PondInvertElevationDispose() {
			m_dictionaryVolumeFunctionType_PondInvertElevation = null;
		}
        /// <summary>
            /// Collection of PLCE data for the VolumeFunctionType_PondMaxDepth object property, which returns an double.
            /// The array contains the double
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public double VolumeFunctionType_PondMaxDepth (int aintId) {
            if ( VolumeFunctionType_PondMaxDepthDictionary.Contains(aintId) ) {
                return (double)VolumeFunctionType_PondMaxDepthDictionary[aintId];
            } else {
                return (double)NameToField["VolumeFunctionType_PondMaxDepth"];
            }

		}
		/// <summary>
		/// Dispose current VolumeFunctionType_PondMaxDepth Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void VolumeFunctionType_PondMaxDepthDispose() {
			m_dictionaryVolumeFunctionType_PondMaxDepth = null;
		}
        /// <summary>
            /// Collection of PLCE data for the VolumeType object property, which returns an VolumeTypeEnum.
            /// The array contains the VolumeTypeEnum
            /// alue for each of the current alternatives for Pond.
		/// This enumeration is part of the composite FieldDataType.Datum.&lt;datum type prefix&gt;VolumeType
        /// </summary>
        public VolumeTypeEnum VolumeType (int aintId) {
            if ( VolumeTypeDictionary.Contains(aintId) && VolumeTypeDictionary[aintId] != null ) {
                return (VolumeTypeEnum)VolumeTypeDictionary[aintId];
            } else {
                return (VolumeTypeEnum)NameToField["VolumeType"];
            }

		}
		/// <summary>
		/// Dispose current VolumeType Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void VolumeTypeDispose() {
			m_dictionaryVolumeType = null;
		}
        /// <summary>
            /// Collection of PLCE data for the WaterQuality_ApplyTreatment object property, which returns an bool.
            /// The array contains the bool
            /// alue for each of the current alternatives for Pond.
        /// </summary>
        public bool WaterQuality_ApplyTreatment (int aintId) {
            if ( WaterQuality_ApplyTreatmentDictionary.Contains(aintId) && WaterQuality_ApplyTreatmentDictionary[aintId] != null ) {
                return (bool)WaterQuality_ApplyTreatmentDictionary[aintId];
            } else {
                return (bool)NameToField["WaterQuality_ApplyTreatment"];
            }

		}
		/// <summary>
		/// Dispose current WaterQuality_ApplyTreatment Dictionary values following closure of the dropdown editor.
		/// </summary>
		public void WaterQuality_ApplyTreatmentDispose() {
			m_dictionaryWaterQuality_ApplyTreatment = null;
		}
        #endregion
        #region Get Methods
        /// <summary>
        /// Resolves field name to alternative type name, then to that type's reader. Initialize
        /// must have run first. Before that, FieldToAlternativeType is empty, the lookup returns
        /// null, and DataReaders[null] throws ArgumentNullException. After Dispose both maps are
        /// null and the lookup throws NullReferenceException.
        /// </summary>
        IDictionary GetFieldValues(string astringFieldName) {
            // Look up the alternative type name for this property or field
            if ( FieldUnits.Contains(astringFieldName) ) {
                // A registered unit is turned into the index the reader expects, so values come
                // back already expressed in that unit.
                UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]);
                return ((IAlternativeRecordDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, unitIndex);
            }
            // No unit is registered for this field, so the reader is called without a unit index.
            return ((IAlternativeRecordDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
        }
        #endregion
        #region Properties
        /// <summary>
            /// Data readers reading the records from the calculation database.
        /// </summary>
        IDictionary DataReaders {
            get {
                // Null after Dispose until Initialize runs again.
                return m_dictionaryDataReaders;
            }
        }

        /// <summary>
        /// The first access loads the values for all ids of this field in one reader call. The
        /// result is cached until the field's Dispose method or Dispose clears it. Every field
        /// dictionary below follows this pattern.
        /// </summary>
        IHmIDToObjectDictionary ElevationAreaListItemCountDictionary {
            get {
                if ( m_dictionaryElevationAreaListItemCount == null ) {
                    m_dictionaryElevationAreaListItemCount = (IHmIDToObjectDictionary)GetFieldValues("ElevationAreaListItemCount");
                }
                return m_dictionaryElevationAreaListItemCount;
            }
        }

        IHmIDToObjectDictionary ElevationVolumeListItemCountDictionary {
            get {
                if ( m_dictionaryElevationVolumeListItemCount == null ) {
                    m_dictionaryElevationVolumeListItemCount = (IHmIDToObjectDictionary)GetFieldValues("ElevationVolumeListItemCount");
                }
                return m_dictionaryElevationVolumeListItemCount;
            }
        }
        /// <summary>
        /// Collection of field to alternative type names
        /// </summary>
        IDictionary FieldToAlternativeType {
            get {
                // Maps field name to the alternative type name that owns it. It is empty until
                // Initialize and null after Dispose.
                return m_dictionaryAlternativeType;
            }
        }
        /// <summary>
        /// Collection of units for field by field name.
        /// </summary>
        IDictionary FieldUnits {
            get {
                // Created on demand so GetFieldValues can test for a unit before any AddUnit and
                // after Dispose has cleared the table.
                if ( m_dictionaryUnits == null ) {
                    m_dictionaryUnits = new Hashtable();
                }
                return m_dictionaryUnits;
            }
        }

        IHmIDToObjectDictionary HMIActiveTopologyIsActiveDictionary {
            get {
                if ( m_dictionaryHMIActiveTopologyIsActive == null ) {
                    m_dictionaryHMIActiveTopologyIsActive = (IHmIDToObjectDictionary)GetFieldValues("HMIActiveTopologyIsActive");
                }
                return m_dictionaryHMIActiveTopologyIsActive;
            }
        }

        IHmIDToObjectDictionary HMIGeometryDictionary {
            get {
                if ( m_dictionaryHMIGeometry == null ) {
                    m_dictionaryHMIGeometry = (IHmIDToObjectDictionary)GetFieldValues("HMIGeometry");
                }
                return m_dictionaryHMIGeometry;
            }
        }

        IHmIDToDoubleDictionary HMIGeometryScaledAreaDictionary {
            get {
                if ( m_dictionaryHMIGeometryScaledArea == null ) {
                    m_dictionaryHMIGeometryScaledArea = (IHmIDToDoubleDictionary)GetFieldValues("HMIGeometryScaledArea");
                }
                return m_dictionaryHMIGeometryScaledArea;
            }
        }

        IHmIDToDoubleDictionary PipeVolumeType_DownstreamInvertDictionary {
            get {
                if ( m_dictionaryPipeVolumeType_DownstreamInvert == null ) {
                    m_dictionaryPipeVolumeType_DownstreamInvert = (IHmIDToDoubleDictionary)GetFieldValues("PipeVolumeType_DownstreamInvert");
                }
                return m_dictionaryPipeVolumeType_DownstreamInvert;
            }
        }

        IHmIDToDoubleDictionary PipeVolumeType_LengthDictionary {
            get {
                if ( m_dictionaryPipeVolumeType_Length == null ) {
                    m_dictionaryPipeVolumeType_Length = (IHmIDToDoubleDictionary)GetFieldValues("PipeVolumeType_Length");
                }
                return m_dictionaryPipeVolumeType_Length;
            }
        }

        IHmIDToObjectDictionary PipeVolumeType_NumberOfBarrelsDictionary {
            get {
                if ( m_dictionaryPipeVolumeType_NumberOfBarrels == null ) {
                    m_dictionaryPipeVolumeType_NumberOfBarrels = (IHmIDToObjectDictionary)GetFieldValues("PipeVolumeType_NumberOfBarrels");
                }
                return m_dictionaryPipeVolumeType_NumberOfBarrels;
            }
        }

        IHmIDToDoubleDictionary PipeVolumeType_PipeDiameterDictionary {
            get {
                if ( m_dictionaryPipeVolumeType_PipeDiameter == null ) {
                    m_dictionaryPipeVolumeType_PipeDiameter = (IHmIDToDoubleDictionary)GetFieldValues("PipeVolumeType_PipeDiameter");
                }
                return m_dictionaryPipeVolumeType_PipeDiameter;
            }
        }

        IHmIDToDoubleDictionary PipeVolumeType_UpstreamInvertDictionary {
            get {
                if ( m_dictionaryPipeVolumeType_UpstreamInvert == null ) {
                    m_dictionaryPipeVolumeType_UpstreamInvert = (IHmIDToDoubleDictionary)GetFieldValues("PipeVolumeType_UpstreamInvert");
                }
                return m_dictionaryPipeVolumeType_UpstreamInvert;
            }
        }

        IHmIDToDoubleDictionary RainfallRunoff_EvapFactorDictionary {
            get {
                if ( m_dictionaryRainfallRunoff_EvapFactor == null ) {
                    m_dictionaryRainfallRunoff_EvapFactor = (IHmIDToDoubleDictionary)GetFieldValues("RainfallRunoff_EvapFactor");
                }
                return m_dictionaryRainfallRunoff_EvapFactor;
            }
        }

        IHmIDToObjectDictionary StartingWSTypeDictionary {
            get {
                if ( m_dictionaryStartingWSType == null ) {
                    m_dictionaryStartingWSType = (IHmIDToObjectDictionary)GetFieldValues("StartingWSType");
                }
                return m_dictionaryStartingWSType;
            }
        }

        IHmIDToDoubleDictionary UserDefinedWSElevationType_InitialElevationDictionary {
            get {
                if ( m_dictionaryUserDefinedWSElevationType_InitialElevation == null ) {
                    m_dictionaryUserDefinedWSElevationType_InitialElevation = (IHmIDToDoubleDictionary)GetFieldValues("UserDefinedWSElevationType_InitialElevation");
                }
                return m_dictionaryUserDefinedWSElevationType_InitialElevation;
            }
        }

        IHmIDToDoubleDictionary VolumeFunctionType_PondCoeffDictionary {
            get {
                if ( m_dictionaryVolumeFunctionType_PondCoeff == null ) {
                    m_dictionaryVolumeFunctionType_PondCoeff = (IHmIDToDoubleDictionary)GetFieldValues("VolumeFunctionType_PondCoeff");
                }
                return m_dictionaryVolumeFunctionType_PondCoeff;
            }
        }

        IHmIDToDoubleDictionary VolumeFunctionType_PondConstantDictionary {
            get {
                if ( m_dictionaryVolumeFunctionType_PondConstant == null ) {
                    m_dictionaryVolumeFunctionType_PondConstant = (IHmIDToDoubleDictionary)GetFieldValues("VolumeFunctionType_PondConstant");
                }
                return m_dictionaryVolumeFunctionType_PondConstant;
            }
        }

        IHmIDToDoubleDictionary VolumeFunctionType_PondExponentDictionary {
            get {
                if ( m_dictionaryVolumeFunctionType_PondExponent == null ) {
                    m_dictionaryVolumeFunctionType_PondExponent = (IHmIDToDoubleDictionary)GetFieldValues("VolumeFunctionType_PondExponent");
                }
                return m_dictionaryVolumeFunctionType_PondExponent;
            }
        }

        IHmIDToDoubleDictionary VolumeFunctionType_PondInvertElevationDictionary {
            get {
                if ( m_dictionaryVolumeFunctionType_PondInvertElevation == null ) {
                    m_dictionaryVolumeFunctionType_PondInvertElevation = (IHmIDToDoubleDictionary)GetFieldValues("VolumeFunctionType_PondInvertElevation");
                }
                return m_dictionaryVolumeFunctionType_PondInvertElevation;
            }
        }

        IHmIDToDoubleDictionary VolumeFunctionType_PondMaxDepthDictionary {
            get {
                if ( m_dictionaryVolumeFunctionType_PondMaxDepth == null ) {
                    m_dictionaryVolumeFunctionType_PondMaxDepth = (IHmIDToDoubleDictionary)GetFieldValues("VolumeFunctionType_PondMaxDepth");
                }
                return m_dictionaryVolumeFunctionType_PondMaxDepth;
            }
        }

        IHmIDToObjectDictionary VolumeTypeDictionary {
            get {
                if ( m_dictionaryVolumeType == null ) {
                    m_dictionaryVolumeType = (IHmIDToObjectDictionary)GetFieldValues("VolumeType");
                }
                return m_dictionaryVolumeType;
            }
        }

        IHmIDToObjectDictionary WaterQuality_ApplyTreatmentDictionary {
            get {
                if ( m_dictionaryWaterQuality_ApplyTreatment == null ) {
                    m_dictionaryWaterQuality_ApplyTreatment = (IHmIDToObjectDictionary)GetFieldValues("WaterQuality_ApplyTreatment");
                }
                return m_dictionaryWaterQuality_ApplyTreatment;
            }
        }

        IHmIDToObjectDictionary WaterQuality_TreatmentDictionary {
            get {
                if ( m_dictionaryWaterQuality_Treatment == null ) {
                    m_dictionaryWaterQuality_Treatment = (IHmIDToObjectDictionary)GetFieldValues("WaterQuality_Treatment");
                }
                return m_dictionaryWaterQuality_Treatment;
            }
        }
        /// <summary>
            /// Returns true if this object is disposed, false if it's not.
        /// </summary>
        public bool IsDisposed {
            get {
                // False for a new instance even before Initialize, so it does not show that reads
                // can succeed.
                return m_boolIsDisposed;
            }
        }
        /// <summary>
            /// Collection of strings to IEditField objects which are used to return the default value for a field, if one exists, when no override is available.
        /// Note that this contains defaults for ALL fields on this object even if the UI or another field collection is providing the key data for the field. This is neccessary
        /// to manage class extensions and is not critical to the run time performance of the app because the read time for data from the field collections achives the same end
        /// using a different method. The oveload mechanism only reads value types not instances of the field data type itself. The advantage to this approach is there is
        /// only one instance of the default field data type whereas the overlaods are substituted with any defined with an attribute in the field collection.
        /// </summary>
        IDictionary NameToField {
            get {
                // Null until Initialize runs and again after Dispose, so every getter's default
                // fallback needs Initialize first.
                return m_dictionaryNameToIEditField;
            }
        }
        #endregion


	}
	#endregion
}
