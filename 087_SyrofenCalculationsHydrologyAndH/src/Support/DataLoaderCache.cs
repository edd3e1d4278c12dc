/*
 * Serves per-catchment model values by element ID. Each accessor fills its own dictionary on the
 * first call and answers later calls from it. Labels come straight from the engine input. Every
 * other field is read through one of five record readers, and each reader is opened only when a
 * field that needs it is first asked for. Dispose drops every cached dictionary, then closes and
 * disposes only the readers that were opened. Both are null again afterwards, so a later call
 * reloads and reopens them.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support
{
	/// <summary>
	/// One instance implements all four cache interfaces, so any holder of this object shares the
	/// same loaded dictionaries and open readers.
	/// </summary>
	public class DataLoaderCache : IDataLoaderCache, IDisposable, ICatchmentDataLoaderCache, ICatchmentRainfallDataLoaderCache
	{
		/// <summary>
		/// Only stores the engine input; nothing is read until an accessor is first called.
		/// </summary>
		public DataLoaderCache(INumericalEngineInput engineInput)
		{
			EngineInput = engineInput;
		}

		/// <summary>
		/// Dictionaries are only released; readers are closed before being disposed, and each
		/// backing field is reset to null so a later access opens a fresh reader.
		/// </summary>
		public virtual void Dispose()
		{
			Labels = null;

			RunoffMethodTypes = null;
			LossMethodTypes = null;
			CNInputTypes = null;
			TcComputeTypes = null;
			TimeOfConcentrations = null;
			UseScaledAreas = null;
			Areas = null;
			OutflowNodeIDs = null;

			ScaledAreas = null;

			UnitHydrographMethodTypes = null;
			ScsUnitHydrographMethodTypes = null;

			AreaDefinitionTypes = null;

			CNs = null;

			UseLocalRainfalls = null;
			StormEventIDs = null;

			// The test uses the backing field rather than the property, because the property
			// getter would open a reader just to close it.
			if (m_catchmentHydrologicDataReader != null)
			{
				CatchmentHydrologicDataReader.Close();
				CatchmentHydrologicDataReader.Dispose();
			}
			m_catchmentHydrologicDataReader = null;

			if (m_catchmentGeometryDataReader != null)
			{
				CatchmentGeometryDataReader.Close();
				CatchmentGeometryDataReader.Dispose();
			}
			m_catchmentGeometryDataReader = null;

			if (m_catchmentPondPackDataReader != null)
			{
				CatchmentPondPackDataReader.Close();
				CatchmentPondPackDataReader.Dispose();
			}
			m_catchmentPondPackDataReader = null;

			if (m_catchmentRainfallDataReader != null)
			{
				CatchmentRainfallDataReader.Close();
				CatchmentRainfallDataReader.Dispose();
			}
			m_catchmentRainfallDataReader = null;

			if (m_catchmentStormSewerDataReader != null)
			{
				CatchmentStormSewerDataReader.Close();
				CatchmentStormSewerDataReader.Dispose();
			}
			m_catchmentStormSewerDataReader = null;
		}

		/// <summary>
		/// ID 0 short-circuits to an empty string without loading anything. The label dictionary
		/// covers all modeling element types, not just catchments. An ID it lacks also yields an
		/// empty string.
		/// </summary>
		public string GetLabel(int id)
		{
			if (id == 0)
			{
				return string.Empty;
			}
			if (Labels == null)
			{
				Labels = (IHmIDToObjectDictionary)EngineInput.GetModelingElementFieldValues("Label", ModelingElementType.All, 0);
			}
			if (!Labels.Contains(id))
			{
				return string.Empty;
			}
			return (string)Labels[id];
		}

		/// <summary>
		/// There is no Contains check here. The unboxing cast needs the stored value to be a boxed
		/// RunoffMethodTypeEnum or its underlying integer type; otherwise it throws
		/// InvalidCastException, and a null value throws NullReferenceException. The same holds for
		/// the other enum and bool accessors below.
		/// </summary>
		public RunoffMethodTypeEnum GetRunoffMethodType(int id)
		{
			if (RunoffMethodTypes == null)
			{
				RunoffMethodTypes = (IHmIDToObjectDictionary)CatchmentHydrologicDataReader.GetValues("RunoffMethodType");
			}
			return (RunoffMethodTypeEnum)RunoffMethodTypes[id];
		}

		public LossMethodTypeEnum LossMethodType(int id)
		{
			if (LossMethodTypes == null)
			{
				LossMethodTypes = (IHmIDToObjectDictionary)CatchmentHydrologicDataReader.GetValues("LossMethodType");
			}
			return (LossMethodTypeEnum)LossMethodTypes[id];
		}

		/// <summary>
		/// The GetUniqueValues result is discarded. The returned values come from the pond-pack
		/// reader, which requests only CNInputType from the Hydrologic catchment table.
		/// </summary>
		public CNInputTypeEnum CNInputType(int id)
		{
			if (CNInputTypes == null)
			{
				((EngineInput.DomainDataSet.FieldManager.DomainElementField("CNInputType", "Hydrologic", "Catchment") as IDomainField)).GetUniqueValues();
				CNInputTypes = (IHmIDToObjectDictionary)CatchmentPondPackDataReader.GetValues("CNInputType");
			}
			return (CNInputTypeEnum)CNInputTypes[id];
		}

		public TCInputTypeEnum TcComputeType(int id)
		{
			if (TcComputeTypes == null)
			{
				TcComputeTypes = (IHmIDToObjectDictionary)CatchmentHydrologicDataReader.GetValues("TcComputeType");
			}
			return (TCInputTypeEnum)TcComputeTypes[id];
		}

		/// <summary>
		/// The unit is applied only when the dictionary is first filled. A later call passing a
		/// different unit still gets values in the first caller's unit; Area and ScaledArea behave
		/// the same way.
		/// </summary>
		public double TimeOfConcentration(int id, UnitConversionManager.UnitIndex unit)
		{
			if (TimeOfConcentrations == null)
			{
				TimeOfConcentrations = (IHmIDToDoubleDictionary)CatchmentHydrologicDataReader.GetValues("Hydrologic_TimeOfConcentration", unit);
			}
			return TimeOfConcentrations[id];
		}

		public bool UseScaledArea(int id)
		{
			if (UseScaledAreas == null)
			{
				UseScaledAreas = (IHmIDToObjectDictionary)CatchmentHydrologicDataReader.GetValues("Hydrologic_UseScaledArea");
			}
			return (bool)UseScaledAreas[id];
		}

		public double Area(int id, UnitConversionManager.UnitIndex unit)
		{
			if (Areas == null)
			{
				Areas = (IHmIDToDoubleDictionary)CatchmentHydrologicDataReader.GetValues("Hydrologic_Area", unit);
			}
			return Areas[id];
		}

		/// <summary>
		/// A missing or non-int entry gives 0 instead of throwing. For example, a boxed 42 returns
		/// 42, while null or a boxed string returns 0.
		/// </summary>
		public int OutflowNodeID(int id)
		{
			if (OutflowNodeIDs == null)
			{
				OutflowNodeIDs = (IHmIDToObjectDictionary)CatchmentHydrologicDataReader.GetValues("Hydrologic_OutflowNode");
			}

			int result = 0;
			object outflowNodeID = OutflowNodeIDs[id];
			if (outflowNodeID != null && outflowNodeID is int)
			{
				result = (int)outflowNodeID;
			}

			return result;
		}

		public double ScaledArea(int id, UnitConversionManager.UnitIndex unit)
		{
			if (ScaledAreas == null)
			{
				ScaledAreas = (IHmIDToDoubleDictionary)CatchmentGeometryDataReader.GetValues("HMIGeometryScaledArea", unit);
			}
			return ScaledAreas[id];
		}

		/// <summary>
		/// The helper always yields a dictionary, so an ID without a stored value maps to
		/// UnitHydrographMethodTypeEnum.None.
		/// </summary>
		public UnitHydrographMethodTypeEnum UnitHydrographMethodType(int id)
		{
			if (UnitHydrographMethodTypes == null)
			{
				UnitHydrographMethodTypes = GetDictionaryForField("UnitHydrographMethodType");
			}
			if (!UnitHydrographMethodTypes.Contains(id))
			{
				return UnitHydrographMethodTypeEnum.None;
			}
			return (UnitHydrographMethodTypeEnum)UnitHydrographMethodTypes[id];
		}

		/// <summary>
		/// The as-cast turns a null result or a non-object dictionary into the fallback
		/// HmIDToObjectHashtable(0), so callers can call Contains without a null check.
		/// </summary>
		private IHmIDToObjectDictionary GetDictionaryForField(string fieldName)
		{
			IHmIDToObjectDictionary result;
			if ((result = (CatchmentHydrologicDataReader.GetValues(fieldName) as IHmIDToObjectDictionary)) != null)
			{
				return result;
			}
			return new HmIDToObjectHashtable(0);
		}

		/// <summary>
		/// Like CNInputType, this calls GetUniqueValues on the domain field first and ignores the
		/// result. Unlike UnitHydrographMethodType, it has no fallback for an unknown ID.
		/// </summary>
		public ScsUnitHydrographMethodTypeEnum ScsUnitHydrographMethodType(int id)
		{
			if (ScsUnitHydrographMethodTypes == null)
			{
				((EngineInput.DomainDataSet.FieldManager.DomainElementField("ScsUnitHydrographMethodType", "Hydrologic", "Catchment") as IDomainField)).GetUniqueValues();
				ScsUnitHydrographMethodTypes = (IHmIDToObjectDictionary)CatchmentHydrologicDataReader.GetValues("ScsUnitHydrographMethodType");
			}
			return (ScsUnitHydrographMethodTypeEnum)ScsUnitHydrographMethodTypes[id];
		}

		public AreaDefinitionTypeEnum AreaDefinitionType(int id)
		{
			if (AreaDefinitionTypes == null)
			{
				AreaDefinitionTypes = (IHmIDToObjectDictionary)CatchmentStormSewerDataReader.GetValues("AreaDefinitionType");
			}
			return (AreaDefinitionTypeEnum)AreaDefinitionTypes[id];
		}

		/// <summary>
		/// UnitIndex.None reads the curve number with no unit conversion.
		/// </summary>
		public double CN(int id)
		{
			if (CNs == null)
			{
				CNs = (IHmIDToDoubleDictionary)CatchmentHydrologicDataReader.GetValues("ScsCnType_CN", UnitConversionManager.UnitIndex.None);
			}
			return CNs[id];
		}

		/// <summary>
		/// This and StormEventID share the rainfall reader, so whichever is called first opens it
		/// for both.
		/// </summary>
		public bool UseLocalRainfall(int id)
		{
			if (UseLocalRainfalls == null)
			{
				UseLocalRainfalls = (IHmIDToObjectDictionary)CatchmentRainfallDataReader.GetValues("RainfallRunoff_UseLocalRainfall");
			}
			return (bool)UseLocalRainfalls[id];
		}

		public string StormEventID(int id)
		{
			if (StormEventIDs == null)
			{
				StormEventIDs = (IHmIDToObjectDictionary)CatchmentRainfallDataReader.GetValues("RainfallRunoff_StormEventID");
			}
			return (string)StormEventIDs[id];
		}

		/// <summary>
		/// Set once by the constructor; subclasses use it to reach the engine's data.
		/// </summary>
		protected INumericalEngineInput EngineInput { get; private set; }

		/// <summary>
		/// Each reader property creates its reader on first access and reuses it until Dispose. The
		/// Get* method it calls fixes which table and fields the reader covers.
		/// </summary>
		protected IAlternativeRecordDataReader CatchmentHydrologicDataReader
		{
			get
			{
				if (m_catchmentHydrologicDataReader == null)
				{
					m_catchmentHydrologicDataReader = GetCatchmentHydrologicDataReader();
				}
				return m_catchmentHydrologicDataReader;
			}
		}

		protected IAlternativeRecordDataReader CatchmentGeometryDataReader
		{
			get
			{
				if (m_catchmentGeometryDataReader == null)
				{
					m_catchmentGeometryDataReader = GetGeometryCatchmentDataReader();
				}
				return m_catchmentGeometryDataReader;
			}
		}

		protected IAlternativeRecordDataReader CatchmentPondPackDataReader
		{
			get
			{
				if (m_catchmentPondPackDataReader == null)
				{
					m_catchmentPondPackDataReader = GetCatchmentPondPackDataReader();
				}
				return m_catchmentPondPackDataReader;
			}
		}

		protected IAlternativeRecordDataReader CatchmentRainfallDataReader
		{
			get
			{
				if (m_catchmentRainfallDataReader == null)
				{
					m_catchmentRainfallDataReader = GetCatchmentRainfallDataReader();
				}
				return m_catchmentRainfallDataReader;
			}
		}

		protected IAlternativeRecordDataReader CatchmentStormSewerDataReader
		{
			get
			{
				if (m_catchmentStormSewerDataReader == null)
				{
					m_catchmentStormSewerDataReader = GetCatchmentStormSewerDataReader();
				}
				return m_catchmentStormSewerDataReader;
			}
		}

		/// <summary>
		/// Lists the ten fields read through the hydrologic reader: every accessor using
		/// CatchmentHydrologicDataReader reads one of these names.
		/// </summary>
		private IAlternativeRecordDataReader GetCatchmentHydrologicDataReader()
		{
			return EngineInput.GetDomainElementDataReader(
				"Hydrologic",
				"Catchment",
				new string[] { "RunoffMethodType", "LossMethodType", "TcComputeType", "Hydrologic_TimeOfConcentration", "Hydrologic_UseScaledArea", "Hydrologic_Area", "Hydrologic_OutflowNode", "UnitHydrographMethodType", "ScsUnitHydrographMethodType", "ScsCnType_CN" }
			);
		}

		/// <summary>
		/// This and the pond-pack reader target the same Hydrologic catchment table. Each is a
		/// separate reader limited to a single field.
		/// </summary>
		private IAlternativeRecordDataReader GetCatchmentStormSewerDataReader()
		{
			return EngineInput.GetDomainElementDataReader(
				"Hydrologic",
				"Catchment",
				new string[] { "AreaDefinitionType" }
			);
		}

		/// <summary>
		/// This is the only reader on the geometry data set; it supplies ScaledArea.
		/// </summary>
		private IAlternativeRecordDataReader GetGeometryCatchmentDataReader()
		{
			return EngineInput.GetDomainElementDataReader(
				"HmiDataSetGeometry",
				"Catchment",
				new string[] { "HMIGeometryScaledArea" }
			);
		}

		private IAlternativeRecordDataReader GetCatchmentPondPackDataReader()
		{
			return EngineInput.GetDomainElementDataReader(
				"Hydrologic",
				"Catchment",
				new string[] { "CNInputType" }
			);
		}

		private IAlternativeRecordDataReader GetCatchmentRainfallDataReader()
		{
			return EngineInput.GetDomainElementDataReader(
				"RainfallRunoff",
				"Catchment",
				new string[] { "RainfallRunoff_UseLocalRainfall", "RainfallRunoff_StormEventID" }
			);
		}

		/// <summary>
		/// A null value means the field has not been loaded yet; Dispose resets each one to null.
		/// Object dictionaries hold boxed values that the accessors cast.
		/// </summary>
		private IHmIDToObjectDictionary Labels { get; set; }

		private IHmIDToObjectDictionary RunoffMethodTypes { get; set; }
		private IHmIDToObjectDictionary LossMethodTypes { get; set; }
		private IHmIDToObjectDictionary CNInputTypes { get; set; }
		private IHmIDToObjectDictionary TcComputeTypes { get; set; }
		/// <summary>
		/// Double dictionaries hold values already converted to the unit passed when they were
		/// loaded.
		/// </summary>
		private IHmIDToDoubleDictionary TimeOfConcentrations { get; set; }
		private IHmIDToObjectDictionary UseScaledAreas { get; set; }
		private IHmIDToDoubleDictionary Areas { get; set; }
		private IHmIDToObjectDictionary OutflowNodeIDs { get; set; }

		private IHmIDToDoubleDictionary ScaledAreas { get; set; }

		private IHmIDToObjectDictionary UnitHydrographMethodTypes { get; set; }
		private IHmIDToObjectDictionary ScsUnitHydrographMethodTypes { get; set; }

		private IHmIDToObjectDictionary AreaDefinitionTypes { get; set; }

		private IHmIDToDoubleDictionary CNs { get; set; }

		private IHmIDToObjectDictionary UseLocalRainfalls { get; set; }
		private IHmIDToObjectDictionary StormEventIDs { get; set; }

		/// <summary>
		/// Null until the matching property is first read, and again after Dispose.
		/// </summary>
		private IAlternativeRecordDataReader m_catchmentHydrologicDataReader;
		private IAlternativeRecordDataReader m_catchmentGeometryDataReader;
		private IAlternativeRecordDataReader m_catchmentPondPackDataReader;
		private IAlternativeRecordDataReader m_catchmentRainfallDataReader;
		private IAlternativeRecordDataReader m_catchmentStormSewerDataReader;
	}
}
