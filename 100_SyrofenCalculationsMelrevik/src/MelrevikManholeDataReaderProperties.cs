/*
 * Exposes per-element input data to the storm sewer calculation as dictionaries keyed by element
 * ID, each read from the domain data set on first access and cached in a backing field. Most
 * getters fetch one field for a field name, alternative type and element type, set the field's
 * working unit when the values are measures, then store the field's values. The wet well methods
 * combine several of these maps, switching between a stored absolute elevation and base elevation
 * plus a level when the operating range type is Dynamic. Other getters delegate to shared loaders
 * that fill several backing fields at once, and each such getter tests only its own field. A
 * filled cache is returned as-is on later calls, so the unit chosen at first load stays in effect.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Melrevik
{
	public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase,
		Syrofen.Calculations.StormSewer.IGravitySurfaceStructureDataReader,
		Syrofen.Calculations.StormSewer.IGravityStructureDataReader,
		Syrofen.Calculations.StormSewer.IGravityNodeDataReader,
		Syrofen.Calculations.StormSewer.INodeDataReader,
		Syrofen.Calculations.StormSewer.IElementDataReader,
		IDisposable,
		Syrofen.Calculations.StormSewer.ICrossSectionDataReader,
		Syrofen.Calculations.StormSewer.IHeadwallCrossSectionDataReader
	{
		#region CrossSection Properties
		#region MelrevikCrossSectionDataReader MemberFieldMaps

		/// <summary>
		/// Darcy-Weisbach values for cross-section nodes from the physical alternative. No working
		/// unit is set before reading. The cast requires the field's values to be an
		/// IHmIDToDoubleDictionary, or it throws InvalidCastException on first access.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionPhysical_DarcyWeisbachEMap
		{
			get
			{
				if (m_crossSectionPhysical_DarcyWeisbachEMap == null)
				{
					IField @field = GetAlternativeField("Physical_DarcyWeisbachE", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_DarcyWeisbachEMap = 
						(IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionPhysical_DarcyWeisbachEMap;
			}
		}

		/// <summary>
		/// Reads the same field name as the cross-section map above but for the Headwall element
		/// type, into its own cache, so the two maps stay separate.
		/// </summary>
		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_DarcyWeisbachEMap
		{
			get
			{
				if (m_headwallCrossSectionPhysical_DarcyWeisbachEMap == null)
				{
					IField @field = GetAlternativeField("Physical_DarcyWeisbachE", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_DarcyWeisbachEMap = 
						(IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionPhysical_DarcyWeisbachEMap;
			}
		}

		/// <summary>
		/// Hazen-Williams values for cross-section nodes, loaded and cached like the Darcy-Weisbach
		/// map.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionPhysical_HazenWilliamsCMap
		{
			get
			{
				if (m_crossSectionPhysical_HazenWilliamsCMap == null)
				{
					IField @field = GetAlternativeField("Physical_HazenWilliamsC", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_HazenWilliamsCMap = 
						(IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionPhysical_HazenWilliamsCMap;
			}
		}

		/// <summary>
		/// Headwall counterpart of the Hazen-Williams map, read for the Headwall element type.
		/// </summary>
		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_HazenWilliamsCMap
		{
			get
			{
				if (m_headwallCrossSectionPhysical_HazenWilliamsCMap == null)
				{
					IField @field = GetAlternativeField("Physical_HazenWilliamsC", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_HazenWilliamsCMap = 
						(IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionPhysical_HazenWilliamsCMap;
			}
		}

		/// <summary>
		/// Kutter's values for cross-section nodes, loaded once and cached.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionPhysical_KuttersNMap
		{
			get
			{
				if (m_crossSectionPhysical_KuttersNMap == null)
				{
					IField @field = GetAlternativeField("Physical_KuttersN", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_KuttersNMap = 
						(IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionPhysical_KuttersNMap;
			}
		}

		/// <summary>
		/// Headwall counterpart of the Kutter's map.
		/// </summary>
		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_KuttersNMap
		{
			get
			{
				if (m_headwallCrossSectionPhysical_KuttersNMap == null)
				{
					IField @field = GetAlternativeField("Physical_KuttersN", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_KuttersNMap = 
						(IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionPhysical_KuttersNMap;
			}
		}

		/// <summary>
		/// Returned as a plain IDictionary with no cast, so the value type is whatever the field
		/// yields.
		/// </summary>
		public IDictionary CrossSectionPhysical_MaterialMap
		{
			get
			{
				if (m_crossSectionPhysical_MaterialMap == null)
				{
					IField @field = GetAlternativeField("Physical_Material", AlternativeType.PhysicalAlternative, DomainElementType.CrossSectionNodeElementManager);
					m_crossSectionPhysical_MaterialMap = @field.GetValues();
				}
				return m_crossSectionPhysical_MaterialMap;
			}
		}

		/// <summary>
		/// Headwall counterpart of the material map, also uncast.
		/// </summary>
		public IDictionary HeadwallCrossSectionPhysical_MaterialMap
		{
			get
			{
				if (m_headwallCrossSectionPhysical_MaterialMap == null)
				{
					IField @field = GetAlternativeField("Physical_Material", AlternativeType.PhysicalAlternative, DomainElementType.Headwall);
					m_headwallCrossSectionPhysical_MaterialMap = @field.GetValues();
				}
				return m_headwallCrossSectionPhysical_MaterialMap;
			}
		}

		#endregion MelrevikCrossSectionDataReader MemberFieldMaps
		#endregion CrossSection Properties

		#region Properties

		#region Fields

		/// <summary>
		/// Property connection invert elevations in feet.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionInvertMap
		{
			get
			{
				if (m_propConnectionInvertMap == null)
				{
					// The field must implement IUnitizedField; otherwise the as-cast gives null
					// and setting the unit throws NullReferenceException. The unit is set before
					// GetValues so the returned numbers are already in feet.
					IField @field = GetAlternativeField(
						"Physical_InvertElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.PropertyConnectionElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_propConnectionInvertMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_propConnectionInvertMap;
			}
		}

		/// <summary>
		/// Base flow for property connections, read from the sanitary loading alternative and
		/// converted to cubic feet per second.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionSanBaseLoadMap
		{
			get
			{
				if (m_propConnectionSanBaseLoadMap == null)
				{
					IField @field = GetAlternativeField(
						"PropertyConnectionSanitaryPatternLoadType_BaseFlow",
						AlternativeType.SanitaryLoadingAlternative, 
						DomainElementType.PropertyConnectionElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
					m_propConnectionSanBaseLoadMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_propConnectionSanBaseLoadMap;
			}
		}

		/// <summary>
		/// Loading unit counts for property connections, read with a unitless working unit so no
		/// conversion is applied.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionSanUnitCountMap
		{
			get
			{
				if (m_propConnectionSanUnitCountMap == null)
				{
					IField @field = GetAlternativeField(
						"PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber",
						AlternativeType.SanitaryLoadingAlternative, 
						DomainElementType.PropertyConnectionElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
					m_propConnectionSanUnitCountMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_propConnectionSanUnitCountMap;
			}
		}

		/// <summary>
		/// Hydrograph counts per property connection, left as an uncast IDictionary with no working
		/// unit set.
		/// </summary>
		public IDictionary PropConnectionSanHydrographCountMap
		{
			get
			{
				if (m_propConnectionSanHydrographCountMap == null)
				{
					IField @field = GetAlternativeField(
						"PropertyConnectionSanitaryHydrographType_HydrographCount",
						AlternativeType.SanitaryLoadingAlternative, 
						DomainElementType.PropertyConnectionElementManager);
					m_propConnectionSanHydrographCountMap = @field.GetValues();
				}
				return m_propConnectionSanHydrographCountMap;
			}
		}
		
		/// <summary>
		/// Property connection ground elevations in feet, read from the same field name that the
		/// air valve ground map reads for its own element type.
		/// </summary>
		public IHmIDToDoubleDictionary PropConnectionGroundMap
		{
			get
			{
				if (m_propConnectionGroundMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_GroundElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.PropertyConnectionElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_propConnectionGroundMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_propConnectionGroundMap;
			}
		}
		
		/// <summary>
		/// Pressure junction elevations in feet, kept as a plain IDictionary rather than the typed
		/// double map.
		/// </summary>
		public IDictionary PressureJunctionInvertMap
		{
			get
			{
				if (m_pressureJunctionInvertMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_PressureJunctionElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.PressureJunctionElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_pressureJunctionInvertMap = @field.GetValues();
				}
				return m_pressureJunctionInvertMap;
			}
		}

		/// <summary>
		/// Pressure pipe diameters, converted to feet before reading.
		/// </summary>
		public IDictionary PressurePipeDiameterMap
		{
			get
			{
				if (m_pressurePipeDiameterMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_PipeDiameter",
						AlternativeType.PhysicalAlternative,
						DomainElementType.PressurePipeElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_pressurePipeDiameterMap = @field.GetValues();
				}
				return m_pressurePipeDiameterMap;
			}
		}

		/// <summary>
		/// Absolute maximum elevation of each wet well in feet, used by GetWetWellMaximumElevation
		/// when the range type is not Dynamic.
		/// </summary>
		public IHmIDToDoubleDictionary WetWellMaxElevationMap
		{
			get
			{
				if (m_wetWellMaxElevationMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_TankMaximumElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.WetWellElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_wetWellMaxElevationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_wetWellMaxElevationMap;
			}
		}
		/// <summary>
		/// Maximum level of each wet well in feet, which GetWetWellMaximumElevation adds to the
		/// base elevation in the Dynamic case.
		/// </summary>
		public IHmIDToDoubleDictionary WetWellMaxLevelMap
		{
			get
			{
				if (m_wetWellMaxLevelMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_TankMaximumLevel",
						AlternativeType.PhysicalAlternative,
						DomainElementType.WetWellElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_wetWellMaxLevelMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_wetWellMaxLevelMap;
			}
		}
		
		/// <summary>
		/// Sump elevation for a wet well. Base and minimum elevation are read first, which loads
		/// both maps even when only one is used. Example: base 100, stored minimum 102 and a
		/// non-Dynamic type gives 102; Dynamic with minimum level -1 gives max(100, 99) = 100;
		/// Dynamic with level 3 gives 103.
		/// </summary>
		public double GetDerivedWetWellSumpElevation(int nodeID)
		{
			double baseElevation = WetWellBaseElevationMap[nodeID];
			double minElevation = WetWellMinElevationMap[nodeID];
			// The stored range type is an object and must unbox to EOperatingRangeType for this
			// cast to succeed.
			if ((EOperatingRangeType)WetWellOperationRangeTypeMap[nodeID] == EOperatingRangeType.Dynamic)
			{
				double minLevel = WetWellMinLevelMap[nodeID];
				minElevation = baseElevation + minLevel;

				// Clamps the Dynamic result so the sump is not placed below the wet well base.
				return Math.Max(baseElevation, minElevation);
			}

			// Outside the Dynamic case the stored minimum elevation is returned without being
			// clamped to the base.
			return minElevation;
		}


		/// <summary>
		/// Same selection as the sump method but without the clamp to the base. Example: base 100
		/// and Dynamic minimum level -1 returns 99, while a non-Dynamic type returns the stored
		/// minimum elevation as-is.
		/// </summary>
		public double GetWetWellMinimumElevation(int nodeID)
		{
			double minElevation = WetWellMinElevationMap[nodeID];
			if ((EOperatingRangeType)WetWellOperationRangeTypeMap[nodeID] == EOperatingRangeType.Dynamic)
			{
				double baseElevation = WetWellBaseElevationMap[nodeID];
				double minLevel = WetWellMinLevelMap[nodeID];
				minElevation = baseElevation + minLevel;
			}

			return minElevation;
		}

		/// <summary>
		/// Dynamic wet wells use base elevation plus maximum level, for example 100 + 12 = 112; all
		/// other types return the stored maximum elevation.
		/// </summary>
		public double GetWetWellMaximumElevation(int nodeID)
		{
			double maxElevation = WetWellMaxElevationMap[nodeID];
			if ((EOperatingRangeType)WetWellOperationRangeTypeMap[nodeID] == EOperatingRangeType.Dynamic)
			{
				double baseElevation = WetWellBaseElevationMap[nodeID];
				double maxLevel = WetWellMaxLevelMap[nodeID];
				maxElevation = baseElevation + maxLevel;
			}

			return maxElevation;
		}
		

		/// <summary>
		/// Base elevation in feet, the reference that the Dynamic levels in the methods around it
		/// are added to.
		/// </summary>
		public double GetWetWellBaseElevation(int nodeID)
		{
			return WetWellBaseElevationMap[nodeID];
		}

		/// <summary>
		/// Initial water surface from the initial settings alternative. Example: base 100, stored
		/// initial elevation 104 and a non-Dynamic type gives 104; Dynamic with initial level 3
		/// gives 103. No clamp is applied.
		/// </summary>
		public double GetDerivedWetWellInitialElevation(int nodeID)
		{
			double baseElevation = WetWellBaseElevationMap[nodeID];
			double initialElevation = WetWellInitialElevationMap[nodeID];
			if ((EOperatingRangeType)WetWellOperationRangeTypeMap[nodeID] == EOperatingRangeType.Dynamic)
			{
				double initialLevel = WetWellInitialLevelMap[nodeID];
				initialElevation = baseElevation + initialLevel;
			}

			return initialElevation;
		}
		/// <summary>
		/// Operating range type per wet well, stored as objects and read by all four derived
		/// elevation methods. The backing field's name differs from the property name.
		/// </summary>
		public IHmIDToObjectDictionary WetWellOperationRangeTypeMap
		{
			get
			{
				if (m_wetWellOperatingRangeTypeMap == null)
				{
					IField @field = GetAlternativeField(
						"OperatingRangeType",
						AlternativeType.PhysicalAlternative,
						DomainElementType.WetWellElementManager);
					m_wetWellOperatingRangeTypeMap = (IHmIDToObjectDictionary)@field.GetValues();
				}
				return m_wetWellOperatingRangeTypeMap;
			}
		}
		/// <summary>
		/// Minimum level above the base in feet, used only on the Dynamic branch of the sump and
		/// minimum elevation methods.
		/// </summary>
		public IHmIDToDoubleDictionary WetWellMinLevelMap
		{
			get
			{
				if (m_wetWellMinLevelMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_TankMinimumLevel",
						AlternativeType.PhysicalAlternative,
						DomainElementType.WetWellElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_wetWellMinLevelMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_wetWellMinLevelMap;
			}
		}
		
		/// <summary>
		/// Initial level from the initial settings alternative, used only when the range type is
		/// Dynamic.
		/// </summary>
		public IHmIDToDoubleDictionary WetWellInitialLevelMap
		{
			get
			{
				if (m_wetWellInitialLevelMap == null)
				{
					IField @field = GetAlternativeField(
						"InitialSettings_TankInitialLevel",
						AlternativeType.InitialSettingsAlternative,
						DomainElementType.WetWellElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_wetWellInitialLevelMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_wetWellInitialLevelMap;
			}
		}
		
		/// <summary>
		/// Absolute minimum elevation in feet. The sump method reads it for every node, even on the
		/// Dynamic branch where it is overwritten.
		/// </summary>
		public IHmIDToDoubleDictionary WetWellMinElevationMap
		{
			get
			{
				if (m_wetWellMinElevationMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_TankMinimumElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.WetWellElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_wetWellMinElevationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_wetWellMinElevationMap;
			}
		}
		/// <summary>
		/// Base elevation in feet, shared by every derived wet well elevation method above.
		/// </summary>
		public IHmIDToDoubleDictionary WetWellBaseElevationMap
		{
			get
			{
				if (m_wetWellBaseElevationMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_TankBaseElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.WetWellElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_wetWellBaseElevationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_wetWellBaseElevationMap;
			}
		}
		
		/// <summary>
		/// Absolute initial elevation from the initial settings alternative, used when the range
		/// type is not Dynamic.
		/// </summary>
		public IHmIDToDoubleDictionary WetWellInitialElevationMap
		{
			get
			{
				if (m_wetWellInitialElevationMap == null)
				{
					IField @field = GetAlternativeField(
						"InitialSettings_TankInitialElevation",
						AlternativeType.InitialSettingsAlternative,
						DomainElementType.WetWellElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_wetWellInitialElevationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_wetWellInitialElevationMap;
			}
		}
		
		/// <summary>
		/// Pump invert elevations in feet from the physical alternative.
		/// </summary>
		public IHmIDToDoubleDictionary PumpInvertMap
		{
			get
			{
				if (m_pumpInvertMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_InvertElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.PumpElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_pumpInvertMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_pumpInvertMap;
			}
		}
		
		/// <summary>
		/// Air valve ground elevations in feet.
		/// </summary>
		public IHmIDToDoubleDictionary AirValveGroundElevationMap
		{
			get
			{
				if (m_airValveGroundElevationMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_GroundElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.AirValveElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_airValveGroundElevationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}

				return m_airValveGroundElevationMap;
			}
		}

		/// <summary>
		/// Air valve elevations in feet, read from a different field than the ground elevation map
		/// above.
		/// </summary>
		public IHmIDToDoubleDictionary AirValveInvertElevationMap
		{
			get
			{
				if (m_airValveInvertElevationMap == null)
				{
					IField @field = GetAlternativeField(
						"Physical_AirValveElevation",
						AlternativeType.PhysicalAlternative,
						DomainElementType.AirValveElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_airValveInvertElevationMap = (IHmIDToDoubleDictionary) @field.GetValues();
				}

				return m_airValveInvertElevationMap;
			}
		}

		
		/// <summary>
		/// Filled by ReadRimElevationsAndSetRimToGroundData, which also supplies the
		/// set-rim-to-ground map. The getter checks only its own field, so if the loader leaves it
		/// null the loader runs again on the next access.
		/// </summary>
		protected IDictionary GravityStructureRimElevationMap
		{
			get
			{
				if (m_rimElevationMap == null)
					ReadRimElevationsAndSetRimToGroundData();
				return m_rimElevationMap;
			}
		}
		/// <summary>
		/// Goes straight to the field manager with integer alternative and element ids instead of
		/// GetAlternativeField. It reads the topology alternative and requires the field to be an
		/// IReferenceField, or the cast throws.
		/// </summary>
		protected IDictionary HeadwallToRefCulvertIDMap
		{
			get
			{
				if (m_headwallToRefCulvertIDMap == null)
				{
					IReferenceField @field = (IReferenceField)EngineInput.DomainDataSet.FieldManager.DomainElementField(
						"HMIDataSetTopology_ReferencedCulvert",
						(int)AlternativeType.HMIDataSetTopologyAlternative,
						(int)DomainElementType.Headwall);
					m_headwallToRefCulvertIDMap = @field.GetValues();
				}
				return m_headwallToRefCulvertIDMap;
			}
		}

		/// <summary>
		/// Upstream headwall definition type per conduit, stored as objects from the physical
		/// alternative.
		/// </summary>
		protected IHmIDToObjectDictionary CulvertHeadwallDefTypeMap
		{
			get
			{
				if (m_CulvertHeadwallDefTypeMap == null)
				{
					IField @field = EngineInput.DomainDataSet.FieldManager.DomainElementField(
						"UpstreamHeadwallDefinitionType",
						(int)AlternativeType.PhysicalAlternative,
						(int)DomainElementType.ConduitElementManager);

					m_CulvertHeadwallDefTypeMap = (IHmIDToObjectDictionary)@field.GetValues();
				}
				return m_CulvertHeadwallDefTypeMap;
			}
		}

		/// <summary>
		/// Start node ID of each conduit from the topology alternative. Used with the stop node map
		/// to find the nodes at each end.
		/// </summary>
		protected IHmIDToObjectDictionary CulvertStartNodeIDMap
		{
			get
			{
				if (m_CulvertStartNodeIDMap == null)
				{
					IField @field = EngineInput.DomainDataSet.FieldManager.DomainElementField(
						"HMITopologyStartNodeID",
						(int)AlternativeType.HMIDataSetTopologyAlternative,
						(int)DomainElementType.ConduitElementManager);

					m_CulvertStartNodeIDMap = (IHmIDToObjectDictionary)@field.GetValues();
				}
				return m_CulvertStartNodeIDMap;
			}
		}

		/// <summary>
		/// Stop node ID of each conduit from the topology alternative.
		/// </summary>
		protected IHmIDToObjectDictionary CulvertStopNodeIDMap
		{
			get
			{
				if (m_CulvertStopNodeIDMap == null)
				{
					IField @field = EngineInput.DomainDataSet.FieldManager.DomainElementField(
						"HMITopologyStopNodeID",
						(int)AlternativeType.HMIDataSetTopologyAlternative,
						(int)DomainElementType.ConduitElementManager);

					m_CulvertStopNodeIDMap = (IHmIDToObjectDictionary)@field.GetValues();
				}
				return m_CulvertStopNodeIDMap;
			}
		}

		/// <summary>
		/// Per-conduit headwall ID from the physical alternative, read without setting a working
		/// unit.
		/// </summary>
		protected IHmIDToObjectDictionary CulvertToCatRefMap
		{
			get
			{
				if (m_CulvertToCatRefMap == null)
				{
					IField @field = EngineInput.DomainDataSet.FieldManager.DomainElementField(
						"CulvertHeadwallID",
						(int)AlternativeType.PhysicalAlternative,
						(int)DomainElementType.ConduitElementManager);
					m_CulvertToCatRefMap = (IHmIDToObjectDictionary)@field.GetValues();
				}

				return m_CulvertToCatRefMap;
			}
		}


		/// <summary>
		/// Per-headwall inlet description from the physical alternative, stored as objects.
		/// </summary>
		protected IHmIDToObjectDictionary HeadwallToCatRefMap
		{
			get
			{
				if (m_HeadwallToCatRefMap == null)
				{
					IField @field = EngineInput.DomainDataSet.FieldManager.DomainElementField(
						"Physical_InletDescription",
						(int)AlternativeType.PhysicalAlternative,
						(int)DomainElementType.Headwall);
					m_HeadwallToCatRefMap = (IHmIDToObjectDictionary)@field.GetValues();
				}
				
				return m_HeadwallToCatRefMap;
			}
		}

		/// <summary>
		/// Shares its loader with the rim elevation map. Whichever getter runs first fills both
		/// caches when the loader succeeds.
		/// </summary>
		protected IDictionary GravityStructureSetRimToGroundMap
		{
			get
			{
				if (m_setRimToGroundElevMap == null)
					ReadRimElevationsAndSetRimToGroundData();
				return m_setRimToGroundElevMap;
			}
		}

		/// <summary>
		/// Created once through NewManholeValidation and reused for every later access.
		/// </summary>
		protected Validation.ManholeValidation ManholeValidation
		{
			get
			{
				if (m_manholeValidation == null)
					m_manholeValidation = NewManholeValidation();
				return m_manholeValidation;
			}
		}

		/// <summary>
		/// Created once through NewPondValidation and reused afterward.
		/// </summary>
		protected Syrofen.Calculations.StormSewer.Validation.PondValidation PondValidation
		{
			get
			{
				if (m_pondValidation == null)
					m_pondValidation = NewPondValidation();
				return m_pondValidation;
			}
		}
		/// <summary>
		/// Picks the element manager by name: "Manhole" when running SewerGEMS, otherwise
		/// "GravityJunction". The choice is made on first access and cached, so later changes to
		/// the flag do not affect it.
		/// </summary>
		protected IDomainElementManager ManholeElementManager
		{
			get
			{
				if (m_manholeElementManager == null)
				{
					string elementType;
					if (EngineDataReader.IsRunningSewerGEMS)
						elementType = "Manhole";
					else
						elementType = "GravityJunction";
					m_manholeElementManager = EngineInput.DomainDataSet.DomainElementManager(elementType);
				}
				return m_manholeElementManager;
			}
		}

		/// <summary>
		/// Looked up once by the numeric property connection element type and cached. The junction
		/// chamber, pressure junction, pond, cross-section and headwall managers below follow the
		/// same pattern.
		/// </summary>
		protected IDomainElementManager PropConnectionManager
		{
			get
			{
				if (m_propConnectionManager == null)
					m_propConnectionManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager);
				return m_propConnectionManager;
			}
		}
		protected IDomainElementManager JunctionChamberManager
		{
			get
			{
				if (m_junctionChamberManager == null)
					m_junctionChamberManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.JunctionChamberElementManager);
				return m_junctionChamberManager;
			}
		}
		protected IDomainElementManager PressureJunctionManager
		{
			get
			{
				if (m_pressureJunctionManager == null)
					m_pressureJunctionManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager);
				return m_pressureJunctionManager;
			}
		}
		protected IDomainElementManager PondElementManager
		{
			get
			{
				if (m_pondElementManager == null)
					m_pondElementManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
				return m_pondElementManager;
			}
		}
		protected IDomainElementManager CrossSectionManager
		{
			get
			{
				if (m_crossSectionManager == null)
					m_crossSectionManager = EngineInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.CrossSectionNodeElementManager);
				return m_crossSectionManager;
			}
		}
		protected IDomainElementManager HeadwallNodeManager
		{
			get
			{
				if(m_headwallNodeManager==null)
				{
					m_headwallNodeManager = EngineInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.Headwall);
				}
				return m_headwallNodeManager;
			}
		}
		/// <summary>
		/// Returns false here. Being virtual, it can be overridden by a derived reader to switch
		/// its behaviour.
		/// </summary>
		protected virtual bool IsStormCADUK { get { return false; } }
		#endregion Fields
		#endregion Properties

		#region ICatchmentDataReader Members

		/// <summary>
		/// Filled by ReadCatchmentDataMaps, which loads the node and catchment maps below together.
		/// Each getter re-runs the loader only if its own field is still null.
		/// </summary>
		public IDictionary NodeIdCMap
		{
			get
			{
				if (m_nodeIdCMap == null)
					ReadCatchmentDataMaps();
				return m_nodeIdCMap;
			}
		}

		/// <summary>
		/// Gutter data for catch basins, built on first access by InitializeCatchBasinGutterData.
		/// </summary>
		GutterData CatchBasinGutterData
		{
			get
			{
				if (_CatchBasinGutterData == null)
					InitializeCatchBasinGutterData();
				return _CatchBasinGutterData;
			}
		}

		/// <summary>
		/// Opens one reader over the listed catch basin physical fields and then pulls each field
		/// by name. The names passed to GetValues must match those in the request list. Widths,
		/// depths and parabolic sizes are converted to feet, the curb cross slope to foot per foot,
		/// and the other slopes and type fields are read without a unit argument.
		/// </summary>
		void InitializeCatchBasinGutterData()
		{
			IFieldCollectionDataReader gutterData = EngineInput.GetDomainElementDataReader(
				"Physical", 
				"CatchBasin",
				new string[]
				{
					"Physical_DitchBottomWidth",
					"Physical_RoadCrossSlope",
					"Physical_DepressedGutter",
					"Physical_GutterCrossSlope",
					"Physical_GutterWidth",
					"Physical_MaximumGutterDepth",
					"CatalogGutterType_CatalogGutterID",
					"InletGutterType",
					"GutterShape",
					"GutterShapeType_RightSideSlope",
					"VShapedGutterType_CurbCrossSlope",
					"GutterShapeType_LeftSideSlope",
					"ParabolicGutterType_Height",
					"ParabolicGutterType_Width"
				});

			// The object is assigned before its dictionaries are filled, so if a later GetValues
			// throws, the getter sees a non-null, partly filled object and does not retry.
			_CatchBasinGutterData = new GutterData();
			_CatchBasinGutterData.DitchBottomWidthDic = gutterData.GetValues("Physical_DitchBottomWidth", UnitConversionManager.UnitIndex.Feet);
			_CatchBasinGutterData.RoadCrossSlopeDic = gutterData.GetValues("Physical_RoadCrossSlope");
			_CatchBasinGutterData.DepressdGutterDic = gutterData.GetValues("Physical_DepressedGutter");
			_CatchBasinGutterData.GutterCrossSlopeDic = gutterData.GetValues("Physical_GutterCrossSlope");
			_CatchBasinGutterData.GutterWidthDic = gutterData.GetValues("Physical_GutterWidth", UnitConversionManager.UnitIndex.Feet);
			_CatchBasinGutterData.MaxGutterDepthDic = gutterData.GetValues("Physical_MaximumGutterDepth", UnitConversionManager.UnitIndex.Feet);
			_CatchBasinGutterData.GutterCatalogIDDic = gutterData.GetValues("CatalogGutterType_CatalogGutterID");
			_CatchBasinGutterData.GutterDefinitionTypeDic = gutterData.GetValues("InletGutterType");
			_CatchBasinGutterData.GutterShapeTypeDic = gutterData.GetValues("GutterShape");
			_CatchBasinGutterData.RightSideSlopeDic = gutterData.GetValues("GutterShapeType_RightSideSlope");
			_CatchBasinGutterData.CurbCrossSlopeDic = gutterData.GetValues("VShapedGutterType_CurbCrossSlope", UnitConversionManager.UnitIndex.FootPerFoot);
			_CatchBasinGutterData.LeftSideSlopeDic = gutterData.GetValues("GutterShapeType_LeftSideSlope");
			_CatchBasinGutterData.ParabolicHeightDic = gutterData.GetValues("ParabolicGutterType_Height", UnitConversionManager.UnitIndex.Feet);
			_CatchBasinGutterData.ParabolicWidthDic = gutterData.GetValues("ParabolicGutterType_Width", UnitConversionManager.UnitIndex.Feet);
		}

		/// <summary>
		/// Runoff method type per node, loaded with the other catchment maps.
		/// </summary>
		IDictionary NodeIdRunoffMethodTypeMap
		{
			get
			{
				if (m_nodeIdRunoffMethodTypeMap == null)
					ReadCatchmentDataMaps();
				return m_nodeIdRunoffMethodTypeMap;
			}
		}

		/// <summary>
		/// Catchment area per node from the shared catchment loader.
		/// </summary>
		public IDictionary NodeIdAreaMap
		{
			get
			{
				if (m_nodeIdAreaMap == null)
					ReadCatchmentDataMaps();
				return m_nodeIdAreaMap;
			}
		}
		/// <summary>
		/// Time of concentration per node from the shared catchment loader.
		/// </summary>
		public IDictionary NodeIdTcMap
		{
			get
			{
				if (m_nodeIdTcMap == null)
					ReadCatchmentDataMaps();
				return m_nodeIdTcMap;
			}

		}
		/// <summary>
		/// For each node, the list of catchment IDs, filled by the same loader as the other
		/// catchment maps.
		/// </summary>
		public IDictionary NodeIdCatchmentIdListMap
		{
			get
			{
				if (m_nodeIdCatchmentIdListMap == null)
					ReadCatchmentDataMaps();
				return m_nodeIdCatchmentIdListMap;
			}
		}
		
		/// <summary>
		/// List of catchments built by ReadCatchmentDataMaps, returned as an ArrayList.
		/// </summary>
		public ArrayList CatchmentListMap
		{
			get
			{
				if (m_catchmentList == null)
					ReadCatchmentDataMaps();
				return m_catchmentList;
			}
		}
		
		#endregion ICatchmentDataReader Members

		/// <summary>
		/// Known flows in cubic feet per second, gathered from gravity surface structures and then
		/// headwalls into one dictionary.
		/// </summary>
		private IDictionary KnownFlowMap
		{
			get
			{
				if (m_knownFlowMap == null)
				{
					IField @field = GetAlternativeField(
						"SystemFlows_KnownFlow",
						AlternativeType.SystemFlowsAlternative,
						DomainElementType.GravitySurfaceStructureElementManager);
					(@field as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
					
					// This dictionary becomes the cache and also receives the headwall entries
					// added below.
					m_knownFlowMap = @field.GetValues();

					//And now Grab all of the catch basins as well.
					IField fieldCatchBasin = GetAlternativeField(
						"SystemFlows_KnownFlow",
						AlternativeType.SystemFlowsAlternative,
						DomainElementType.Headwall);
					(fieldCatchBasin as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

					// Headwall known flows are read in the same unit, so the merged values are
					// consistent.
					IDictionary catchBasinKnownFlowMap = fieldCatchBasin.GetValues();

					IDictionaryEnumerator enumerator = catchBasinKnownFlowMap.GetEnumerator();
					while (enumerator.MoveNext())
					{
						// Keys must unbox to int and values to double. Under the IDictionary Add
						// contract, an ID already present from the surface structure set causes an
						// ArgumentException.
						m_knownFlowMap.Add((int)enumerator.Key, (double)enumerator.Value);
					}
				}
				return m_knownFlowMap;
			}
		}

		#region IInletDesignDataReader Members
		/// <summary>
		/// Design-inlet setting per node from ReadInletDesignLocalConstraints, which also fills the
		/// local constraint maps below.
		/// </summary>
		private IDictionary DesignInletDesignMap
		{
			get
			{
				if (m_designInletDesignMap == null)
					ReadInletDesignLocalConstraints();
				return m_designInletDesignMap;
			}
		}

		/// <summary>
		/// Whether a node specifies its own inlet constraints, loaded together with the local
		/// limits that follow.
		/// </summary>
		private IDictionary SpecifyLocalInletConstraintMap
		{
			get
			{
				if (m_specifyLocalInletConstraintMap == null)
					ReadInletDesignLocalConstraints();
				return m_specifyLocalInletConstraintMap;
			}
		}
		/// <summary>
		/// Local maximum spread in sag per node, filled by the inlet constraint loader.
		/// </summary>
		private IDictionary LocalMaxSpreadInSagMap
		{
			get
			{
				if (m_localMaxSpreadInSagMap == null)
					ReadInletDesignLocalConstraints();
				return m_localMaxSpreadInSagMap;
			}
		}
		/// <summary>
		/// Local maximum depth in sag per node, from the same loader.
		/// </summary>
		private IDictionary LocalMaxDepthInSagMap
		{
			get
			{
				if (m_localMaxDepthInSagMap == null)
					ReadInletDesignLocalConstraints();
				return m_localMaxDepthInSagMap;
			}
		}
		/// <summary>
		/// Local minimum efficiency on grade per node, from the same loader.
		/// </summary>
		private IDictionary LocalMinEfficiencyOnGradeMap
		{
			get
			{
				if (m_localMinEfficiencyOnGradeMap == null)
					ReadInletDesignLocalConstraints();
				return m_localMinEfficiencyOnGradeMap;
			}
		}

		/// <summary>
		/// Filled by the catchment loader rather than the inlet constraint loader, although it
		/// appears among the inlet design members.
		/// </summary>
		private IDictionary NodeIdInletMaxRationalFlowMap
		{
			get
			{
				if (m_nodeIdInletMaxRationalFlowMap == null)
					ReadCatchmentDataMaps();
				return m_nodeIdInletMaxRationalFlowMap;
			}
		}
		#endregion IInletDesignDataReader Members
	}
}
