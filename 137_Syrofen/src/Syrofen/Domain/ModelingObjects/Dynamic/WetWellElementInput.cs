/*
 * Caches the field values of one domain element type, as read from the active scenario's
 * alternative record data readers, and serves them by integer element id with a fixed fallback for
 * each field. Initialize must run first: it stores one reader per supported alternative type,
 * keyed by the alternative type name, and maps each field name to the name of the alternative type
 * that holds it. Each private dictionary property loads its field's whole id-to-value map through
 * GetFieldValues on first access and keeps it until the matching ...Dispose method nulls the
 * field, so the next read loads it again. A unit registered with AddUnit before a field's first
 * load makes that load ask the reader for values in that unit. Dispose drops every cache, disposes
 * all stored readers and sets the flag behind IsDisposed.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Implements IDisposable so that the readers stored by Initialize are disposed together with
	/// the instance.
	/// </summary>
	public class WetWellElementInput: IDisposable
	{
		#region Members
		/// <summary>
		/// Maps field name to alternative type name; filled by Initialize and read by
		/// GetFieldValues to choose the reader for a field.
		/// </summary>
		private IDictionary m_dictionaryAlternativeType = new Hashtable();
		/// <summary>
		/// Each dictionary initialised to null below caches one field's id-to-value map; null means
		/// the field is not loaded yet or its cache was released, and the matching property reloads
		/// it on the next access.
		/// </summary>
		private IDictionary m_dictionaryCircularTankSectionType_TankDiameter = null;
		/// <summary>
		/// Maps alternative type name to the IAlternativeRecordDataReader that Initialize obtained
		/// for it; created here and not lazily, so it is null only after Dispose.
		/// </summary>
		private IDictionary m_dictionaryDataReaders = new Hashtable();
		private IDictionary m_dictionaryDepthRatioVolumeRatioCurveCount = null;
		/// <summary>
		/// Set only by Dispose and exposed through IsDisposed.
		/// </summary>
		private bool m_boolIsDisposed = false;
		/// <summary>
		/// Holds the geometry values that X and Y cast to GeometryPoint; both read this one cache,
		/// so a single load serves both.
		/// </summary>
		private IDictionary m_dictionaryHMIGeometry = null;
		private IDictionary m_dictionaryHMIGeometryOpenNumberModified = null;
		private IDictionary m_dictionaryInflowHydrographListCount = null;
		private IDictionary m_dictionaryInflowListCount = null;
		private IDictionary m_dictionaryInitialSettings_TankInitialElevation = null;
		private IDictionary m_dictionaryInitialSettings_TankInitialLevel = null;
		private IDictionary m_dictionaryNonCircularTankSectionType_TankAverageArea = null;
		private IDictionary m_dictionaryOperatingRangeType = null;
		private IDictionary m_dictionaryPhysical_GroundElevation = null;
		private IDictionary m_dictionaryPhysical_InactiveVolume = null;
		private IDictionary m_dictionaryPhysical_TankBaseElevation = null;
		private IDictionary m_dictionaryPhysical_TankMaximumElevation = null;
		private IDictionary m_dictionaryPhysical_TankMaximumLevel = null;
		private IDictionary m_dictionaryPhysical_TankMinimumElevation = null;
		private IDictionary m_dictionaryPhysical_TankMinimumLevel = null;
		private IDictionary m_dictionaryPhysical_WetWellPondedArea = null;
		private IDictionary m_dictionaryPollutographCollectionCount = null;
		private IDictionary m_dictionaryRainfallRunoff_EvapFactor = null;
		private IDictionary m_dictionaryTankSection = null;
		private IDictionary m_dictionaryTreatmentCollectionCount = null;
		/// <summary>
		/// Maps field name to the Unit requested for that field; created on demand by AddUnit or by
		/// the FieldUnits property.
		/// </summary>
		private IDictionary m_dictionaryUnits = null;
		private IDictionary m_dictionaryVariableAreaTankSectionType_TotalActiveVolume = null;
		private IDictionary m_dictionaryVolumeFunctionTankSectionType_Coefficient = null;
		private IDictionary m_dictionaryVolumeFunctionTankSectionType_Constant = null;
		private IDictionary m_dictionaryVolumeFunctionTankSectionType_Exponent = null;
		private IDictionary m_dictionaryWaterQuality_ApplyTreatment = null;
		private IDictionary m_dictionaryTankDepthAreaCurveCount = null;
		#endregion

		#region Methods
		public WetWellElementInput()
		{
		}

		/// <summary>
		/// The unit is read only when a field's dictionary is loaded, so it has no effect on a
		/// field already cached until that field's ...Dispose method is called and the field is
		/// read again.
		/// </summary>
		public void AddUnit(string astringFieldName, Syrofen.Support.Units.Unit aunit)
		{
			if(m_dictionaryUnits == null)
			{
				m_dictionaryUnits = new Hashtable();
			}
			// Setting through the indexer replaces any unit registered earlier under the same
			// field name instead of throwing.
			FieldUnits[astringFieldName] = aunit;
		}

		/// <summary>
		/// Every value getter follows this pattern: the first call loads all values of the field,
		/// then the id is looked up; an absent id or a stored null gives 0, which cannot be told
		/// apart from a stored zero.
		/// </summary>
		public double CircularTankSectionType_TankDiameter(int aintId)
		{
			// Contains goes through the property, which triggers the load on first use; the
			// indexer access on the next line reads the same cached dictionary.
			if (CircularTankSectionType_TankDiameterDictionary.Contains(aintId) &&
				CircularTankSectionType_TankDiameterDictionary[aintId] != null)
			{
				// This is an unboxing cast, so the stored object must be a boxed double; a boxed
				// int or float would throw InvalidCastException here.
				return (double)(CircularTankSectionType_TankDiameterDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Releases only this field's cache; the next read of CircularTankSectionType_TankDiameter
		/// fetches fresh values from the reader, in whatever unit is registered at that time.
		/// </summary>
		public void CircularTankSectionType_TankDiameterDispose()
		{
			m_dictionaryCircularTankSectionType_TankDiameter = null;
		}

		/// <summary>
		/// Unboxes to int, so the reader must supply boxed int values for this field; an absent id
		/// or null value gives a count of 0.
		/// </summary>
		public int DepthRatioVolumeRatioCurveCount(int aintId)
		{
			if (DepthRatioVolumeRatioCurveCountDictionary.Contains(aintId) &&
				DepthRatioVolumeRatioCurveCountDictionary[aintId] != null)
			{
				return (int)(DepthRatioVolumeRatioCurveCountDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void DepthRatioVolumeRatioCurveCountDispose()
		{
			m_dictionaryDepthRatioVolumeRatioCurveCount = null;
		}

		/// <summary>
		/// After this runs, DataReaders and FieldToAlternativeType are both null, so any later read
		/// of a field that is not cached fails in GetFieldValues with a NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			// The flag is set before any reader is disposed, so IsDisposed already reports true if
			// a reader's Dispose throws partway through.
			m_boolIsDisposed = true;
			m_dictionaryRainfallRunoff_EvapFactor = null;
			m_dictionaryHMIGeometryOpenNumberModified = null;
			m_dictionaryHMIGeometry = null;
			m_dictionaryTankDepthAreaCurveCount = null;
			m_dictionaryPhysical_WetWellPondedArea = null;
			m_dictionaryVolumeFunctionTankSectionType_Constant = null;
			m_dictionaryVolumeFunctionTankSectionType_Exponent = null;
			m_dictionaryVolumeFunctionTankSectionType_Coefficient = null;
			m_dictionaryTankSection = null;
			m_dictionaryOperatingRangeType = null;
			m_dictionaryVariableAreaTankSectionType_TotalActiveVolume = null;
			m_dictionaryNonCircularTankSectionType_TankAverageArea = null;
			m_dictionaryCircularTankSectionType_TankDiameter = null;
			m_dictionaryPhysical_TankMaximumLevel = null;
			m_dictionaryPhysical_TankMaximumElevation = null;
			m_dictionaryPhysical_TankBaseElevation = null;
			m_dictionaryPhysical_TankMinimumLevel = null;
			m_dictionaryPhysical_InactiveVolume = null;
			m_dictionaryPhysical_TankMinimumElevation = null;
			m_dictionaryDepthRatioVolumeRatioCurveCount = null;
			m_dictionaryPhysical_GroundElevation = null;
			m_dictionaryInflowHydrographListCount = null;
			m_dictionaryInflowListCount = null;
			m_dictionaryInitialSettings_TankInitialLevel = null;
			m_dictionaryInitialSettings_TankInitialElevation = null;
			m_dictionaryPollutographCollectionCount = null;
			m_dictionaryWaterQuality_ApplyTreatment = null;
			m_dictionaryTreatmentCollectionCount = null;
			m_dictionaryAlternativeType = null;
			m_dictionaryUnits = null;
			// On a second call DataReaders is already null, so the readers are disposed once only
			// and a repeated Dispose does nothing more than clear fields that are already null.
			if (DataReaders != null)
			{
				// Copies the values into a list so the readers are disposed by index from a
				// snapshot rather than while enumerating the live collection.
				IList l_listValues = new ArrayList(DataReaders.Values);

				for (int l_intCounter = 0;
					l_intCounter < l_listValues.Count;
					l_intCounter++)
				{
					((IAlternativeRecordDataReader)l_listValues[l_intCounter]).Dispose();
				}

				// Dropped only after all readers are disposed; if one Dispose throws, the field
				// keeps the dictionary and the remaining readers stay undisposed.
				m_dictionaryDataReaders = null;
			}
		}

		/// <summary>
		/// Releases the geometry cache that both X and Y read.
		/// </summary>
		public void HMIGeometryDispose()
		{
			m_dictionaryHMIGeometry = null;
		}

		/// <summary>
		/// Unboxes to int; the fallback for an absent id or a null value is 0.
		/// </summary>
		public int HMIGeometryOpenNumberModified(int aintId)
		{
			if (HMIGeometryOpenNumberModifiedDictionary.Contains(aintId) &&
				HMIGeometryOpenNumberModifiedDictionary[aintId] != null)
			{
				return (int)(HMIGeometryOpenNumberModifiedDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Releases only the HMIGeometryOpenNumberModified cache; HMIGeometry is released
		/// separately by HMIGeometryDispose.
		/// </summary>
		public void HMIGeometryOpenNumberModifiedDispose()
		{
			m_dictionaryHMIGeometryOpenNumberModified = null;
		}

		/// <summary>
		/// Count lookup with the shared fallback of 0 for an absent id or a stored null.
		/// </summary>
		public int InflowHydrographListCount(int aintId)
		{
			if (InflowHydrographListCountDictionary.Contains(aintId) &&
				InflowHydrographListCountDictionary[aintId] != null)
			{
				return (int)(InflowHydrographListCountDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void InflowHydrographListCountDispose()
		{
			m_dictionaryInflowHydrographListCount = null;
		}

		public int InflowListCount(int aintId)
		{
			if (InflowListCountDictionary.Contains(aintId) &&
				InflowListCountDictionary[aintId] != null)
			{
				return (int)(InflowListCountDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void InflowListCountDispose()
		{
			m_dictionaryInflowListCount = null;
		}

		/// <summary>
		/// Must run before any field getter, because GetFieldValues finds its reader through the
		/// two tables filled here; calling it again overwrites entries that have the same
		/// alternative type name or field name.
		/// </summary>
		public void Initialize(IDomainDataSet adomainDataSet)
		{
            // The same element type id selects the supported alternative types, the alternative
            // record and the field types, so changing it changes all three lookups together.
            const int l_intDomainElementTypeID = 12;

			//Iterate through the scenario elements' alternative records and
			//add known subclassed fields
			IScenario l_scenario =
				(IScenario)adomainDataSet.ScenarioManager.Element(
				adomainDataSet.ScenarioManager.ActiveScenarioID);
			// One pass of the loop below runs for each alternative type id that this element type
			// supports; an empty collection leaves both tables empty.
			Syrofen.Support.Support.HmIDCollection l_hmIDcollectionModelingElementAlternativeTypeIDs =
				adomainDataSet.DomainDataSetType().DomainElementType(
				l_intDomainElementTypeID).SupportedAlternativeTypeIDs();
			for (int l_intCounter = 0;
				l_intCounter < l_hmIDcollectionModelingElementAlternativeTypeIDs.Count;
				l_intCounter++)
			{
				//Get the elemen's specific alternative type
				IAlternativeType l_alternativeType =
					adomainDataSet.DomainDataSetType().AlternativeType(
					l_hmIDcollectionModelingElementAlternativeTypeIDs[l_intCounter]);

				//Get the element's specific alternative
				int l_intElementAlternativeIndex =
					l_scenario.AlternativeID(l_alternativeType.Id);
				// The scenario gives an index for each alternative type, and the manager of that
				// type resolves the index to the alternative element itself.
				IAlternativeManager l_alternativeManger =
					adomainDataSet.AlternativeManager(l_alternativeType.Id);
				// The record is fetched with the element type id, not the alternative index, so
				// each alternative contributes the record for this one element type.
				IAlternative l_alternativeElement =
					(IAlternative)l_alternativeManger.Element(
					l_intElementAlternativeIndex);
				
				//Get the element's specific alternative record
				IAlternativeRecord l_alternativeRecord =
					l_alternativeElement.AlternativeRecord(l_intDomainElementTypeID);

				//Get the reader for the element
				IAlternativeRecordDataReader l_alternativeRecordDataReader =
					l_alternativeRecord.GetDataReader();

				//Populate DataReader dictionary
				DataReaders[l_alternativeType.Name] =
					l_alternativeRecordDataReader;

				//Populate FieldToAlternativeType dictionary
				FieldTypeCollection l_fieldTypeCollectionSupportedFieldTypes =
					l_alternativeType.FieldTypes(l_intDomainElementTypeID);
				// If two alternative types list the same field name, the type that comes later in
				// the id collection wins, because the indexer overwrites the earlier entry.
				for (int l_intCounter2 = 0;
					l_intCounter2 < l_fieldTypeCollectionSupportedFieldTypes.Count;
					l_intCounter2++)
				{
					FieldToAlternativeType[
						l_fieldTypeCollectionSupportedFieldTypes[l_intCounter2].Name] =
						l_alternativeType.Name;
				}
			}
		}

		/// <summary>
		/// Double getter; an absent id or a null value gives 0.
		/// </summary>
		public double InitialSettings_TankInitialElevation(int aintId)
		{
			if (InitialSettings_TankInitialElevationDictionary.Contains(aintId) &&
				InitialSettings_TankInitialElevationDictionary[aintId] != null)
			{
				return (double)(InitialSettings_TankInitialElevationDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void InitialSettings_TankInitialElevationDispose()
		{
			m_dictionaryInitialSettings_TankInitialElevation = null;
		}

		/// <summary>
		/// Double getter; the result is 0 when the id is absent or the stored value is null.
		/// </summary>
		public double InitialSettings_TankInitialLevel(int aintId)
		{
			if (InitialSettings_TankInitialLevelDictionary.Contains(aintId) &&
				InitialSettings_TankInitialLevelDictionary[aintId] != null)
			{
				return (double)(InitialSettings_TankInitialLevelDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void InitialSettings_TankInitialLevelDispose()
		{
			m_dictionaryInitialSettings_TankInitialLevel = null;
		}

		/// <summary>
		/// Double getter; the value must be stored as a boxed double, and an absent id or a null
		/// value gives 0.
		/// </summary>
		public double NonCircularTankSectionType_TankAverageArea(int aintId)
		{
			if (NonCircularTankSectionType_TankAverageAreaDictionary.Contains(aintId) &&
				NonCircularTankSectionType_TankAverageAreaDictionary[aintId] != null)
			{
				return (double)(NonCircularTankSectionType_TankAverageAreaDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void NonCircularTankSectionType_TankAverageAreaDispose()
		{
			m_dictionaryNonCircularTankSectionType_TankAverageArea = null;
		}

		/// <summary>
		/// Unlike the numeric getters, the fallback here is an enum member: an absent id or a null
		/// value gives OperatingRange_ElevationType.
		/// </summary>
		public global::OperatingRangeTypeEnum OperatingRangeType(int aintId)
		{
			if (OperatingRangeTypeDictionary.Contains(aintId) &&
				OperatingRangeTypeDictionary[aintId] != null)
			{
				// The stored object must be a boxed OperatingRangeTypeEnum, or a boxed value of
				// its underlying type, for this unboxing cast to succeed.
				return (global::OperatingRangeTypeEnum)(OperatingRangeTypeDictionary[aintId]);
			}
			else
			{
				return global::OperatingRangeTypeEnum.OperatingRange_ElevationType;
			}
		}

		public void OperatingRangeTypeDispose()
		{
			m_dictionaryOperatingRangeType = null;
		}

		/// <summary>
		/// Double getter; the first call loads every element's ground elevation, and later calls
		/// read the cache.
		/// </summary>
		public double Physical_GroundElevation(int aintId)
		{
			if (Physical_GroundElevationDictionary.Contains(aintId) &&
				Physical_GroundElevationDictionary[aintId] != null)
			{
				return (double)(Physical_GroundElevationDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_GroundElevationDispose()
		{
			m_dictionaryPhysical_GroundElevation = null;
		}

		/// <summary>
		/// Double getter; an absent id or a null value gives 0.
		/// </summary>
		public double Physical_InactiveVolume(int aintId)
		{
			if (Physical_InactiveVolumeDictionary.Contains(aintId) &&
				Physical_InactiveVolumeDictionary[aintId] != null)
			{
				return (double)(Physical_InactiveVolumeDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_InactiveVolumeDispose()
		{
			m_dictionaryPhysical_InactiveVolume = null;
		}

		/// <summary>
		/// Double getter; the result is 0 when the id is absent or the stored value is null.
		/// </summary>
		public double Physical_TankBaseElevation(int aintId)
		{
			if (Physical_TankBaseElevationDictionary.Contains(aintId) &&
				Physical_TankBaseElevationDictionary[aintId] != null)
			{
				return (double)(Physical_TankBaseElevationDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_TankBaseElevationDispose()
		{
			m_dictionaryPhysical_TankBaseElevation = null;
		}

		/// <summary>
		/// Double getter; an absent id or a null value gives 0.
		/// </summary>
		public double Physical_TankMaximumElevation(int aintId)
		{
			if (Physical_TankMaximumElevationDictionary.Contains(aintId) &&
				Physical_TankMaximumElevationDictionary[aintId] != null)
			{
				return (double)(Physical_TankMaximumElevationDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_TankMaximumElevationDispose()
		{
			m_dictionaryPhysical_TankMaximumElevation = null;
		}

		/// <summary>
		/// Double getter; the result is 0 when the id is absent or the stored value is null.
		/// </summary>
		public double Physical_TankMaximumLevel(int aintId)
		{
			if (Physical_TankMaximumLevelDictionary.Contains(aintId) &&
				Physical_TankMaximumLevelDictionary[aintId] != null)
			{
				return (double)(Physical_TankMaximumLevelDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_TankMaximumLevelDispose()
		{
			m_dictionaryPhysical_TankMaximumLevel = null;
		}

		/// <summary>
		/// Double getter; an absent id or a null value gives 0.
		/// </summary>
		public double Physical_TankMinimumElevation(int aintId)
		{
			if (Physical_TankMinimumElevationDictionary.Contains(aintId) &&
				Physical_TankMinimumElevationDictionary[aintId] != null)
			{
				return (double)(Physical_TankMinimumElevationDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_TankMinimumElevationDispose()
		{
			m_dictionaryPhysical_TankMinimumElevation = null;
		}

		/// <summary>
		/// Double getter; the result is 0 when the id is absent or the stored value is null.
		/// </summary>
		public double Physical_TankMinimumLevel(int aintId)
		{
			if (Physical_TankMinimumLevelDictionary.Contains(aintId) &&
				Physical_TankMinimumLevelDictionary[aintId] != null)
			{
				return (double)(Physical_TankMinimumLevelDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_TankMinimumLevelDispose()
		{
			m_dictionaryPhysical_TankMinimumLevel = null;
		}

		/// <summary>
		/// Double getter; an absent id or a null value gives 0.
		/// </summary>
		public double Physical_WetWellPondedArea(int aintId)
		{
			if (Physical_WetWellPondedAreaDictionary.Contains(aintId) &&
				Physical_WetWellPondedAreaDictionary[aintId] != null)
			{
				return (double)(Physical_WetWellPondedAreaDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void Physical_WetWellPondedAreaDispose()
		{
			m_dictionaryPhysical_WetWellPondedArea = null;
		}

		/// <summary>
		/// Count lookup; the values must be boxed int, and the fallback is 0.
		/// </summary>
		public int PollutographCollectionCount(int aintId)
		{
			if (PollutographCollectionCountDictionary.Contains(aintId) &&
				PollutographCollectionCountDictionary[aintId] != null)
			{
				return (int)(PollutographCollectionCountDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void PollutographCollectionCountDispose()
		{
			m_dictionaryPollutographCollectionCount = null;
		}

		/// <summary>
		/// Double getter; the fallback of 0 also covers a stored null.
		/// </summary>
		public double RainfallRunoff_EvapFactor(int aintId)
		{
			if (RainfallRunoff_EvapFactorDictionary.Contains(aintId) &&
				RainfallRunoff_EvapFactorDictionary[aintId] != null)
			{
				return (double)(RainfallRunoff_EvapFactorDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void RainfallRunoff_EvapFactorDispose()
		{
			m_dictionaryRainfallRunoff_EvapFactor = null;
		}

		/// <summary>
		/// An absent id or a null value falls back to CircularTankSectionType, so callers that
		/// branch on the section type treat unknown elements as circular.
		/// </summary>
		public TankSectionType TankSection(int aintId)
		{
			if (TankSectionDictionary.Contains(aintId) &&
				TankSectionDictionary[aintId] != null)
			{
				return (TankSectionType)(TankSectionDictionary[aintId]);
			}
			else
			{
				return TankSectionType.CircularTankSectionType;
			}
		}

		public void TankSectionDispose()
		{
			m_dictionaryTankSection = null;
		}

		/// <summary>
		/// Count lookup; the values must be boxed int, and the fallback is 0.
		/// </summary>
		public int TreatmentCollectionCount(int aintId)
		{
			if (TreatmentCollectionCountDictionary.Contains(aintId) &&
				TreatmentCollectionCountDictionary[aintId] != null)
			{
				return (int)(TreatmentCollectionCountDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void TreatmentCollectionCountDispose()
		{
			m_dictionaryTreatmentCollectionCount = null;
		}

		/// <summary>
		/// Double getter; an absent id or a null value gives 0.
		/// </summary>
		public double VariableAreaTankSectionType_TotalActiveVolume(int aintId)
		{
			if (VariableAreaTankSectionType_TotalActiveVolumeDictionary.Contains(aintId) &&
				VariableAreaTankSectionType_TotalActiveVolumeDictionary[aintId] != null)
			{
				return (double)(VariableAreaTankSectionType_TotalActiveVolumeDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void VariableAreaTankSectionType_TotalActiveVolumeDispose()
		{
			m_dictionaryVariableAreaTankSectionType_TotalActiveVolume = null;
		}

		/// <summary>
		/// Double getter; the result is 0 when the id is absent or the stored value is null.
		/// </summary>
		public double VolumeFunctionTankSectionType_Coefficient(int aintId)
		{
			if (VolumeFunctionTankSectionType_CoefficientDictionary.Contains(aintId) &&
				VolumeFunctionTankSectionType_CoefficientDictionary[aintId] != null)
			{
				return (double)(VolumeFunctionTankSectionType_CoefficientDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void VolumeFunctionTankSectionType_CoefficientDispose()
		{
			m_dictionaryVolumeFunctionTankSectionType_Coefficient = null;
		}

		/// <summary>
		/// Double getter; an absent id or a null value gives 0.
		/// </summary>
		public double VolumeFunctionTankSectionType_Constant(int aintId)
		{
			if (VolumeFunctionTankSectionType_ConstantDictionary.Contains(aintId) &&
				VolumeFunctionTankSectionType_ConstantDictionary[aintId] != null)
			{
				return (double)(VolumeFunctionTankSectionType_ConstantDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void VolumeFunctionTankSectionType_ConstantDispose()
		{
			m_dictionaryVolumeFunctionTankSectionType_Constant = null;
		}

		/// <summary>
		/// Double getter; the result is 0 when the id is absent or the stored value is null.
		/// </summary>
		public double VolumeFunctionTankSectionType_Exponent(int aintId)
		{
			if (VolumeFunctionTankSectionType_ExponentDictionary.Contains(aintId) &&
				VolumeFunctionTankSectionType_ExponentDictionary[aintId] != null)
			{
				return (double)(VolumeFunctionTankSectionType_ExponentDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		public void VolumeFunctionTankSectionType_ExponentDispose()
		{
			m_dictionaryVolumeFunctionTankSectionType_Exponent = null;
		}

        /// <summary>
        /// The fallback here is true rather than false, so an element with no stored value, or a
        /// null value, counts as having treatment applied.
        /// </summary>
        public bool WaterQuality_ApplyTreatment(int aintId)
        {
            bool retValue = true;

            if (WaterQuality_ApplyTreatmentDictionary.Contains(aintId) &&
                WaterQuality_ApplyTreatmentDictionary[aintId] != null)
            {
                retValue = (bool)(WaterQuality_ApplyTreatmentDictionary[aintId]);
            }

            return retValue;
        }

		public void WaterQuality_ApplyTreatmentDispose()
		{
			m_dictionaryWaterQuality_ApplyTreatment = null;
		}

		/// <summary>
		/// Count lookup; an absent id or a null value gives 0.
		/// </summary>
		public int TankDepthAreaCurveCount(int aintId)
		{
			if (TankDepthAreaCurveCountDictionary.Contains(aintId) &&
				TankDepthAreaCurveCountDictionary[aintId] != null)
			{
				return (int)(TankDepthAreaCurveCountDictionary[aintId]);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Releases the cache behind TankDepthAreaCurveCount; the next call to that getter reloads
		/// it from the reader.
		/// </summary>
		public void WetWellDepthAreaCurveCountDispose()
		{
			m_dictionaryTankDepthAreaCurveCount = null;
		}

		/// <summary>
		/// Unlike the other getters, an absent id throws InvalidOperationException instead of
		/// returning a fallback; a present id whose value is null is not checked, so reading X from
		/// it throws a NullReferenceException.
		/// </summary>
		public double X(int aintId)
		{
			if (HMIGeometryDictionary.Contains(aintId))
			{
				GeometryPoint l_geometryPoint =
					(GeometryPoint)HMIGeometryDictionary[aintId];
				return l_geometryPoint.X;
			}
			else
			{
				throw new InvalidOperationException("Id (" +
					aintId.ToString() + ") + not found.");
			}
		}

		/// <summary>
		/// Reads the same cached geometry dictionary as X with the same rules, so X and Y for one
		/// id always come from the same load.
		/// </summary>
		public double Y(int aintId)
		{
			if (HMIGeometryDictionary.Contains(aintId))
			{
				GeometryPoint l_geometryPoint =
					(GeometryPoint)HMIGeometryDictionary[aintId];
				return l_geometryPoint.Y;
			}
			else
			{
				throw new InvalidOperationException("Id (" +
					aintId.ToString() + ") + not found.");
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// True only after Dispose has run; no member of this class checks it before reading.
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				return m_boolIsDisposed;
			}
		}
		#endregion

		#region Dictionary Management
		/// <summary>
		/// Loads one field for all elements: the field name gives the alternative type name, that
		/// name gives the reader, and the reader returns an id-to-value dictionary that the calling
		/// property caches.
		/// </summary>
		private IDictionary GetFieldValues(string astringFieldName)
		{
			// When a unit is registered, the reader is asked for values in that unit's index from
			// UnitConversionManager.Current; otherwise the overload without a unit is used and the
			// values come in whatever unit the reader returns by default.
			if (FieldUnits.Contains(astringFieldName))
			{
				// The stored reader must also implement IFieldCollectionDataReader, or this cast
				// throws InvalidCastException; a field that Initialize never mapped gives a null
				// alternative type name, and Hashtable rejects a null key with
				// ArgumentNullException.
				return ((IFieldCollectionDataReader)DataReaders[
					(string)FieldToAlternativeType[astringFieldName]]).GetValues(
					astringFieldName,
					UnitConversionManager.Current.UnitIndexFor(
					(Unit)FieldUnits[astringFieldName]));
			}
			else
			{
				return ((IFieldCollectionDataReader)DataReaders[
					(string)FieldToAlternativeType[astringFieldName]]).GetValues(
					astringFieldName);
			}

		}

		/// <summary>
		/// Each field property uses this lazy pattern: load through GetFieldValues while the
		/// backing field is null, then return the cached dictionary until the field's ...Dispose
		/// method nulls it.
		/// </summary>
		private IDictionary CircularTankSectionType_TankDiameterDictionary
		{
			get
			{
				if (m_dictionaryCircularTankSectionType_TankDiameter == null) m_dictionaryCircularTankSectionType_TankDiameter =
					GetFieldValues("CircularTankSectionType_TankDiameter");
				return m_dictionaryCircularTankSectionType_TankDiameter;
			}
		}

		/// <summary>
		/// Plain accessor with no lazy creation, so it returns null once Dispose has run.
		/// </summary>
		private IDictionary DataReaders
		{
			get
			{
				return m_dictionaryDataReaders;
			}
		}

		private IDictionary DepthRatioVolumeRatioCurveCountDictionary
		{
			get
			{
				if (m_dictionaryDepthRatioVolumeRatioCurveCount == null) m_dictionaryDepthRatioVolumeRatioCurveCount =
					GetFieldValues("DepthRatioVolumeRatioCurveCount");
				return m_dictionaryDepthRatioVolumeRatioCurveCount;
			}
		}

		/// <summary>
		/// Plain accessor over the table that Initialize fills; it is null after Dispose.
		/// </summary>
		private IDictionary FieldToAlternativeType
		{
			get
			{
				return m_dictionaryAlternativeType;
			}
		}

		/// <summary>
		/// Creates the table on demand, so after Dispose it comes back empty instead of null.
		/// </summary>
		private IDictionary FieldUnits
		{
			get
			{
				if (m_dictionaryUnits == null) m_dictionaryUnits = new Hashtable();
				return m_dictionaryUnits;
			}
		}

		/// <summary>
		/// Loaded without a unit unless AddUnit was called for "HMIGeometry" before the first call
		/// to X or Y.
		/// </summary>
		private IDictionary HMIGeometryDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometry == null) m_dictionaryHMIGeometry = GetFieldValues("HMIGeometry");
				return m_dictionaryHMIGeometry;
			}
		}

		private IDictionary HMIGeometryOpenNumberModifiedDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometryOpenNumberModified == null) m_dictionaryHMIGeometryOpenNumberModified =
					GetFieldValues("HMIGeometryOpenNumberModified");
				return m_dictionaryHMIGeometryOpenNumberModified;
			}
		}

		private IDictionary InflowHydrographListCountDictionary
		{
			get
			{
				if (m_dictionaryInflowHydrographListCount == null) m_dictionaryInflowHydrographListCount =
					GetFieldValues("InflowHydrographListCount");
				return m_dictionaryInflowHydrographListCount;
			}
		}

		private IDictionary InflowListCountDictionary
		{
			get
			{
				if (m_dictionaryInflowListCount == null) m_dictionaryInflowListCount = GetFieldValues("InflowListCount");
				return m_dictionaryInflowListCount;
			}
		}

		private IDictionary InitialSettings_TankInitialElevationDictionary
		{
			get
			{
				if (m_dictionaryInitialSettings_TankInitialElevation == null) m_dictionaryInitialSettings_TankInitialElevation =
					GetFieldValues("InitialSettings_TankInitialElevation");
				return m_dictionaryInitialSettings_TankInitialElevation;
			}
		}

		private IDictionary InitialSettings_TankInitialLevelDictionary
		{
			get
			{
				if (m_dictionaryInitialSettings_TankInitialLevel == null) m_dictionaryInitialSettings_TankInitialLevel =
					GetFieldValues("InitialSettings_TankInitialLevel");
				return m_dictionaryInitialSettings_TankInitialLevel;
			}
		}

		private IDictionary NonCircularTankSectionType_TankAverageAreaDictionary
		{
			get
			{
				if (m_dictionaryNonCircularTankSectionType_TankAverageArea == null) m_dictionaryNonCircularTankSectionType_TankAverageArea =
					GetFieldValues("NonCircularTankSectionType_TankAverageArea");
				return m_dictionaryNonCircularTankSectionType_TankAverageArea;
			}
		}

		/// <summary>
		/// Same lazy load as the other field properties, written with a braced block.
		/// </summary>
		private IDictionary OperatingRangeTypeDictionary
		{
			get
			{
				if (m_dictionaryOperatingRangeType == null)
				{
					m_dictionaryOperatingRangeType = GetFieldValues("OperatingRangeType");
				}
				return m_dictionaryOperatingRangeType;
			}
		}

		private IDictionary Physical_GroundElevationDictionary
		{
			get
			{
				if (m_dictionaryPhysical_GroundElevation == null) m_dictionaryPhysical_GroundElevation =
					GetFieldValues("Physical_GroundElevation");
				return m_dictionaryPhysical_GroundElevation;
			}
		}

		private IDictionary Physical_InactiveVolumeDictionary
		{
			get
			{
				if (m_dictionaryPhysical_InactiveVolume == null) m_dictionaryPhysical_InactiveVolume =
					GetFieldValues("Physical_InactiveVolume");
				return m_dictionaryPhysical_InactiveVolume;
			}
		}

		private IDictionary Physical_TankBaseElevationDictionary
		{
			get
			{
				if (m_dictionaryPhysical_TankBaseElevation == null) m_dictionaryPhysical_TankBaseElevation =
					GetFieldValues("Physical_TankBaseElevation");
				return m_dictionaryPhysical_TankBaseElevation;
			}
		}

		private IDictionary Physical_TankMaximumElevationDictionary
		{
			get
			{
				if (m_dictionaryPhysical_TankMaximumElevation == null) m_dictionaryPhysical_TankMaximumElevation =
					GetFieldValues("Physical_TankMaximumElevation");
				return m_dictionaryPhysical_TankMaximumElevation;
			}
		}

		private IDictionary Physical_TankMaximumLevelDictionary
		{
			get
			{
				if (m_dictionaryPhysical_TankMaximumLevel == null) m_dictionaryPhysical_TankMaximumLevel =
					GetFieldValues("Physical_TankMaximumLevel");
				return m_dictionaryPhysical_TankMaximumLevel;
			}
		}

		private IDictionary Physical_TankMinimumElevationDictionary
		{
			get
			{
				if (m_dictionaryPhysical_TankMinimumElevation == null) m_dictionaryPhysical_TankMinimumElevation =
					GetFieldValues("Physical_TankMinimumElevation");
				return m_dictionaryPhysical_TankMinimumElevation;
			}
		}

		private IDictionary Physical_TankMinimumLevelDictionary
		{
			get
			{
				if (m_dictionaryPhysical_TankMinimumLevel == null) m_dictionaryPhysical_TankMinimumLevel =
					GetFieldValues("Physical_TankMinimumLevel");
				return m_dictionaryPhysical_TankMinimumLevel;
			}
		}

		private IDictionary Physical_WetWellPondedAreaDictionary
		{
			get
			{
				if (m_dictionaryPhysical_WetWellPondedArea == null) m_dictionaryPhysical_WetWellPondedArea =
					GetFieldValues("Physical_WetWellPondedArea");
				return m_dictionaryPhysical_WetWellPondedArea;
			}
		}

		private IDictionary PollutographCollectionCountDictionary
		{
			get
			{
				if (m_dictionaryPollutographCollectionCount == null) m_dictionaryPollutographCollectionCount =
					GetFieldValues("PollutographCollectionCount");
				return m_dictionaryPollutographCollectionCount;
			}
		}

		private IDictionary RainfallRunoff_EvapFactorDictionary
		{
			get
			{
				if (m_dictionaryRainfallRunoff_EvapFactor == null) m_dictionaryRainfallRunoff_EvapFactor =
					GetFieldValues("RainfallRunoff_EvapFactor");
				return m_dictionaryRainfallRunoff_EvapFactor;
			}
		}

		/// <summary>
		/// Backs TankSection; the values must be boxed TankSectionType for that getter's cast to
		/// succeed.
		/// </summary>
		private IDictionary TankSectionDictionary
		{
			get
			{
				if (m_dictionaryTankSection == null) m_dictionaryTankSection = GetFieldValues("TankSection");
				return m_dictionaryTankSection;
			}
		}

		private IDictionary TreatmentCollectionCountDictionary
		{
			get
			{
				if (m_dictionaryTreatmentCollectionCount == null) m_dictionaryTreatmentCollectionCount =
					GetFieldValues("TreatmentCollectionCount");
				return m_dictionaryTreatmentCollectionCount;
			}
		}

		private IDictionary VariableAreaTankSectionType_TotalActiveVolumeDictionary
		{
			get
			{
				if (m_dictionaryVariableAreaTankSectionType_TotalActiveVolume == null) m_dictionaryVariableAreaTankSectionType_TotalActiveVolume =
					GetFieldValues("VariableAreaTankSectionType_TotalActiveVolume");
				return m_dictionaryVariableAreaTankSectionType_TotalActiveVolume;
			}
		}

		private IDictionary VolumeFunctionTankSectionType_CoefficientDictionary
		{
			get
			{
				if (m_dictionaryVolumeFunctionTankSectionType_Coefficient == null) m_dictionaryVolumeFunctionTankSectionType_Coefficient =
					GetFieldValues("VolumeFunctionTankSectionType_Coefficient");
				return m_dictionaryVolumeFunctionTankSectionType_Coefficient;
			}
		}

		private IDictionary VolumeFunctionTankSectionType_ConstantDictionary
		{
			get
			{
				if (m_dictionaryVolumeFunctionTankSectionType_Constant == null) m_dictionaryVolumeFunctionTankSectionType_Constant =
					GetFieldValues("VolumeFunctionTankSectionType_Constant");
				return m_dictionaryVolumeFunctionTankSectionType_Constant;
			}
		}

		private IDictionary VolumeFunctionTankSectionType_ExponentDictionary
		{
			get
			{
				if (m_dictionaryVolumeFunctionTankSectionType_Exponent == null) m_dictionaryVolumeFunctionTankSectionType_Exponent =
					GetFieldValues("VolumeFunctionTankSectionType_Exponent");
				return m_dictionaryVolumeFunctionTankSectionType_Exponent;
			}
		}

		/// <summary>
		/// Backs WaterQuality_ApplyTreatment; the values must be boxed bool.
		/// </summary>
		private IDictionary WaterQuality_ApplyTreatmentDictionary
		{
			get
			{
				if (m_dictionaryWaterQuality_ApplyTreatment == null) m_dictionaryWaterQuality_ApplyTreatment =
					GetFieldValues("WaterQuality_ApplyTreatment");
				return m_dictionaryWaterQuality_ApplyTreatment;
			}
		}

		/// <summary>
		/// Released by WetWellDepthAreaCurveCountDispose, the only method that nulls this backing
		/// field apart from Dispose.
		/// </summary>
		private IDictionary TankDepthAreaCurveCountDictionary
		{
			get
			{
				if (m_dictionaryTankDepthAreaCurveCount == null) m_dictionaryTankDepthAreaCurveCount =
					GetFieldValues("TankDepthAreaCurveCount");
				return m_dictionaryTankDepthAreaCurveCount;
			}
		}
		#endregion
	}
}
