/*
 * Holds unit sanitary load input for elements as dictionaries keyed by integer id, filled by
 * Initialize and read by one typed getter per dictionary. Four dictionaries are narrowed to
 * IHmIDToDoubleDictionary when stored, and their getters only check that the id is present before
 * unboxing a double. The others stay IDictionary, and their getters also treat a null value as
 * absent. A miss yields 0, 0.0, false or string.Empty according to the return type.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// Summary description for UnitSanitaryLoadElementInput.
	/// </summary>
	public class UnitSanitaryLoadElementInput
	{
		/// <summary>
		/// Fields typed IHmIDToDoubleDictionary hold the double-valued tables. The plain
		/// IDictionary fields hold int, bool or string values, matching the casts in their getters.
		/// </summary>
		IHmIDToDoubleDictionary	m_UnitSanitaryLoad_UnitLoadDictionary;
		IDictionary				m_AreaBasedType_AreaUnitDictionary;
		IHmIDToDoubleDictionary	m_AreaBasedType_AreaPopulationEquivalentDictionary;
		IDictionary				m_AreaBasedType_AreaReportPopEquivalentDictionary;
		IDictionary				m_CountBasedType_CountLoadUnitDictionary;
		IHmIDToDoubleDictionary	m_CountBasedType_CountPopEquivalentDictionary;
		IDictionary				m_CountBasedType_CountReportAdjustedEquivalentDictionary;
		IHmIDToDoubleDictionary	m_DischargeBasedType_DischargePopEquivalentDictionary;
		IDictionary				m_DischargeBasedType_DischargeReportAdjustedPopulationDictionary;
		IDictionary				m_PopulationBasedType_PopSanitaryUnitLoadUnitDictionary;
		IDictionary				m_UnitSanitaryLoadTypeDictionary;
		
		
		/// <summary>
		/// Leaves every table null; Initialize must run before any getter, or the Contains call
		/// throws NullReferenceException.
		/// </summary>
		public UnitSanitaryLoadElementInput()
		{
		}

		/// <summary>
		/// Takes eleven tables positionally, all typed IDictionary, so swapped arguments compile
		/// unnoticed. References are stored, not copied, so later caller changes are visible here.
		/// </summary>
		public void Initialize(IDictionary unitSanitaryLoad_UnitLoadDictionary, 
								IDictionary areaBasedType_AreaUnitDictionary, 
								IDictionary areaBasedType_AreaPopulationEquivalentDictionary, 
								IDictionary areaBasedType_AreaReportPopEquivalentDictionary, 
								IDictionary countBasedType_CountLoadUnitDictionary,
								IDictionary countBasedType_CountPopEquivalentDictionary, 
								IDictionary countBasedType_CountReportAdjustedEquivalentDictionary, 
								IDictionary dischargeBasedType_DischargePopEquivalentDictionary, 
								IDictionary dischargeBasedType_DischargeReportAdjustedPopulationDictionary, 
								IDictionary populationBasedType_PopSanitaryUnitLoadUnitDictionary, 
								IDictionary unitSanitaryLoadTypeDictionary)
		{
			// The cast throws InvalidCastException during Initialize if the passed dictionary does
			// not implement IHmIDToDoubleDictionary. A null argument passes the cast and stays
			// null.
			m_UnitSanitaryLoad_UnitLoadDictionary = (IHmIDToDoubleDictionary)unitSanitaryLoad_UnitLoadDictionary;
			m_AreaBasedType_AreaUnitDictionary = areaBasedType_AreaUnitDictionary;
			m_AreaBasedType_AreaPopulationEquivalentDictionary = (IHmIDToDoubleDictionary)areaBasedType_AreaPopulationEquivalentDictionary;
			m_AreaBasedType_AreaReportPopEquivalentDictionary = areaBasedType_AreaReportPopEquivalentDictionary;
			m_CountBasedType_CountLoadUnitDictionary = countBasedType_CountLoadUnitDictionary;
			m_CountBasedType_CountPopEquivalentDictionary = (IHmIDToDoubleDictionary)countBasedType_CountPopEquivalentDictionary;
			m_CountBasedType_CountReportAdjustedEquivalentDictionary = countBasedType_CountReportAdjustedEquivalentDictionary; 
			m_DischargeBasedType_DischargePopEquivalentDictionary = (IHmIDToDoubleDictionary)dischargeBasedType_DischargePopEquivalentDictionary;
			m_DischargeBasedType_DischargeReportAdjustedPopulationDictionary = dischargeBasedType_DischargeReportAdjustedPopulationDictionary;
			m_PopulationBasedType_PopSanitaryUnitLoadUnitDictionary = populationBasedType_PopSanitaryUnitLoadUnitDictionary;
			m_UnitSanitaryLoadTypeDictionary = unitSanitaryLoadTypeDictionary;

		}

		/// <summary>
		/// Only key presence is checked, so a present id must map to a boxed double. For example,
		/// {3: 2.5} gives 2.5 for id 3 and 0.0 for id 4.
		/// </summary>
		public double UnitSanitaryLoad_UnitLoad(int aintId)
		{
			if(m_UnitSanitaryLoad_UnitLoadDictionary.Contains(aintId))
				return (double)m_UnitSanitaryLoad_UnitLoadDictionary[aintId];
			return 0.0;
		}

		/// <summary>
		/// Area unit codes are unboxed as int; an absent or null entry gives 0.
		/// </summary>
		public int AreaBasedType_AreaUnit(int aintId)
		{
			if(m_AreaBasedType_AreaUnitDictionary.Contains(aintId)
				&&	m_AreaBasedType_AreaUnitDictionary[aintId] != null)
				return (int)m_AreaBasedType_AreaUnitDictionary[aintId];
			return 0;
		}

		/// <summary>
		/// Same presence-only check as UnitSanitaryLoad_UnitLoad, over the area
		/// population-equivalent table.
		/// </summary>
		public double AreaBasedType_AreaPopulationEquivalent(int aintId)
		{
			if(m_AreaBasedType_AreaPopulationEquivalentDictionary.Contains(aintId))
				return (double)m_AreaBasedType_AreaPopulationEquivalentDictionary[aintId];
			return 0.0;
		}

		/// <summary>
		/// The chain short-circuits, so the cast runs only when the id is present and its value is
		/// non-null. Absent, null and stored false all give false, and only a stored true gives
		/// true.
		/// </summary>
		public bool AreaBasedType_AreaReportPopEquivalent(int aintId)
		{
			return m_AreaBasedType_AreaReportPopEquivalentDictionary.Contains(aintId)
				&& m_AreaBasedType_AreaReportPopEquivalentDictionary[aintId] != null
				&& (bool)m_AreaBasedType_AreaReportPopEquivalentDictionary[aintId];
		}

		/// <summary>
		/// A null or absent unit name becomes string.Empty, so callers never receive null here.
		/// </summary>
		public string CountBasedType_CountLoadUnit(int aintId)
		{
			if(m_CountBasedType_CountLoadUnitDictionary.Contains(aintId)
				&&	m_CountBasedType_CountLoadUnitDictionary[aintId] != null)
				return (string)m_CountBasedType_CountLoadUnitDictionary[aintId];
			return string.Empty;
		}

		public double CountBasedType_CountPopEquivalent(int aintId)
		{
			if(m_CountBasedType_CountPopEquivalentDictionary.Contains(aintId))
				return (double)m_CountBasedType_CountPopEquivalentDictionary[aintId];
			return 0.0;
		}

		/// <summary>
		/// Same result as the chained form in AreaBasedType_AreaReportPopEquivalent, written as an
		/// if followed by a return.
		/// </summary>
		public bool CountBasedType_CountReportAdjustedEquivalent(int aintId)
		{
			if(m_CountBasedType_CountReportAdjustedEquivalentDictionary.Contains(aintId)
				&& m_CountBasedType_CountReportAdjustedEquivalentDictionary[aintId] != null)
				return (bool)m_CountBasedType_CountReportAdjustedEquivalentDictionary[aintId];
			return false;
		}

		public double DischargeBasedType_DischargePopEquivalent(int aintId)
		{
			if(m_DischargeBasedType_DischargePopEquivalentDictionary.Contains(aintId))
				return (double)m_DischargeBasedType_DischargePopEquivalentDictionary[aintId];
			return 0.0;
		}

		public bool DischargeBasedType_DischargeReportAdjustedPopulation(int aintId)
		{
			return m_DischargeBasedType_DischargeReportAdjustedPopulationDictionary.Contains(aintId)
				&& m_DischargeBasedType_DischargeReportAdjustedPopulationDictionary[aintId] != null
				&& (bool)m_DischargeBasedType_DischargeReportAdjustedPopulationDictionary[aintId];
		}

		/// <summary>
		/// Population-based unit code, unboxed as int, with 0 for an absent or null entry.
		/// </summary>
		public int PopulationBasedType_PopSanitaryUnitLoadUnit(int aintId)
		{
			if(m_PopulationBasedType_PopSanitaryUnitLoadUnitDictionary.Contains(aintId)&& m_PopulationBasedType_PopSanitaryUnitLoadUnitDictionary[aintId] != null)
				return (int)m_PopulationBasedType_PopSanitaryUnitLoadUnitDictionary[aintId];
			return 0;
		}

		/// <summary>
		/// The load type comes back as an int code; 0 stands both for a missing entry and for a
		/// stored 0.
		/// </summary>
		public int UnitSanitaryLoadType(int aintId)
		{
			if(m_UnitSanitaryLoadTypeDictionary.Contains(aintId)
				&&	m_UnitSanitaryLoadTypeDictionary[aintId] != null)
				return (int)m_UnitSanitaryLoadTypeDictionary[aintId];
			return 0;
		}
	}
}
