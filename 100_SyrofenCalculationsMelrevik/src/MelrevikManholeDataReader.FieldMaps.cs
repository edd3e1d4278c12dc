/*
 * Gives the manhole data reader lazily read, per-element value maps taken from model fields:
 * headloss settings and coefficients for gravity structures, elevations and sizes for nodes and
 * structures, cross-section data for cross-section nodes and headwalls, and design local
 * constraints. Most getters follow one path: if the backing field is null, they get an IField
 * through GetAlternativeField from a field name, an alternative and an element type, sometimes set
 * its working unit, call GetValues and store the result. The design constraint getters instead
 * call ReadNodeDesignLocalConstraints, which fills their fields. Each cached map is shared by
 * every caller of the same reader instance.
 */
using System;
using System.Collections;

using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Melrevik
{
	public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase,
		IGravitySurfaceStructureDataReader, IGravityStructureDataReader, IGravityNodeDataReader,
		INodeDataReader, IElementDataReader, IDisposable,
		ICrossSectionDataReader, IHeadwallCrossSectionDataReader
	{
		/// <summary>
		/// Each map below is read from the model once, on first access, and cached in its field. A
		/// null field means "not read yet". If GetValues returns null, the read is simply repeated
		/// on the next access.
		/// </summary>
		public System.Collections.IDictionary AbsoluteHeadlossMap
		{
			get
			{
				// Only the null check guards the read, so an empty dictionary returned by
				// GetValues still counts as read and is returned from then on without going back
				// to the model.
				if (m_absoluteHeadlossMap == null)
				{
					// This field is looked up by a literal name string instead of a
					// DomainDataSetDLL constant, so it must match the model's field name exactly.
					IField @field =
						GetAlternativeField(
							"AbsoluteType_AbsoluteHeadloss"
							, AlternativeType.HeadlossAlternative
							, DomainElementType.GravityStructureElementManager);
					// The dictionary returned here is cached as is and handed to every caller, so
					// changes a caller makes to it are seen by all later readers.
					m_absoluteHeadlossMap = @field.GetValues();
				}
				return m_absoluteHeadlossMap;
			}
		}

		/// <summary>
		/// The HEC-22 benching method is an enumerated setting for gravity structures, so it is
		/// read as raw values.
		/// </summary>
		public System.Collections.IDictionary Hec22BenchingMethodMap
		{
			get
			{
				if (m_hec22BenchingMethodMap == null)
				{
					// The benching method is read against the same HeadlossAlternative and
					// GravityStructureElementManager pair as the headloss coefficient maps, so it
					// comes from the same alternative and element type as the values it qualifies.
					IField @field =
						GetAlternativeField(StormStructureFieldNames.Hec22BenchingMethod
						, AlternativeType.HeadlossAlternative
						, DomainElementType.GravityStructureElementManager);
					// No working unit is set before this read, and the result is kept as an
					// untyped IDictionary with no cast.
					m_hec22BenchingMethodMap = @field.GetValues();
				}
				return m_hec22BenchingMethodMap;
			}
		}

		/// <summary>
		/// The downstream, upstream and standard coefficient maps differ only in the field name
		/// they read. Each has its own cache, so reading one of them never reads the others.
		/// </summary>
		public System.Collections.IDictionary DownstreamHeadlossCoeffMap
		{
			get
			{
				if (m_downstreamHeadlossCoeffMap == null)
				{
					IField @field = 
						GetAlternativeField(
							StormStructureFieldNames.GenericType_DownstreamHeadlossCoefficient
							, AlternativeType.HeadlossAlternative
							, DomainElementType.GravityStructureElementManager);
					m_downstreamHeadlossCoeffMap = @field.GetValues();
				}
				return m_downstreamHeadlossCoeffMap;
			}
		}

		public System.Collections.IDictionary UpstreamHeadlossCoeffMap
		{
			get
			{
				if (m_upstreamHeadlossCoeffMap == null)
				{
					// The upstream field name comes from the GenericType group, the same group as
					// the downstream coefficient above.
					IField @field = 
						GetAlternativeField(
							StormStructureFieldNames.GenericType_UpstreamHeadlossCoefficient
							, AlternativeType.HeadlossAlternative
							, DomainElementType.GravityStructureElementManager);
					m_upstreamHeadlossCoeffMap = @field.GetValues();
				}
				return m_upstreamHeadlossCoeffMap;
			}
		}

		public System.Collections.IDictionary StandardHeadlossCoeffMap
		{
			get
			{
				if (m_standardHeadlossCoeffMap == null)
				{
					// Unlike the upstream and downstream maps, this reads a StandardType field
					// name rather than a GenericType one.
					IField @field = 
						GetAlternativeField(
							StormStructureFieldNames.StandardType_StandardHeadlossCoefficient
							, AlternativeType.HeadlossAlternative
							, DomainElementType.GravityStructureElementManager);
					m_standardHeadlossCoeffMap = @field.GetValues();
				}
				return m_standardHeadlossCoeffMap;
			}
		}

		/// <summary>
		/// The AASHTO shaping method is an enumerated setting for gravity structures, so it is read
		/// as raw values.
		/// </summary>
		public System.Collections.IDictionary AashtoShapingMethodMap
		{
			get
			{
				if (m_aashtoShapingMethodMap == null)
				{
					IField @field =
						GetAlternativeField(StormStructureFieldNames.AashtoShapingMethod
											, AlternativeType.HeadlossAlternative
											, DomainElementType.GravityStructureElementManager);
					// Like the HEC-22 benching map, this enumerated setting is read from the
					// headloss alternative with no working unit set.
					m_aashtoShapingMethodMap = @field.GetValues();
				}
				return m_aashtoShapingMethodMap;
			}
		}

		/// <summary>
		/// This getter passes string-typed names, StandardAlternativeName.Physical and
		/// DomainElementTypeNames.GravityNode, where most getters here pass AlternativeType and
		/// DomainElementType values, so it uses a different argument form of GetAlternativeField.
		/// </summary>
		public System.Collections.IDictionary PhysicalNodeInvertElevationMap
		{
			get
			{
				if (m_physicalNodeInvertElevMap == null)
				{
					// This reads the Physical alternative for the GravityNode element type, which
					// is wider than the GravityStructure type the headloss maps use.
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.Physical_InvertElevation
											, StandardAlternativeName.Physical
											, DomainElementTypeNames.GravityNode);

					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// This is cached in meters for the lifetime of the reader, so a later change
					// to the field's working unit has no effect on it.
					m_physicalNodeInvertElevMap = @field.GetValues();
				}
				// The working unit set above is Feet and is set on the field before GetValues is
				// called. The cast to IUnitizedField throws InvalidCastException if the field does
				// not implement that interface.
				return m_physicalNodeInvertElevMap;
			}
		}

		public System.Collections.IDictionary HmiGeometryMap
		{
			get
			{
				if (m_hmiGeometryMap == null)
				{
					// The geometry is keyed from the BaseNode element type, so it covers every
					// node kind, not only structures.
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.HMIGeometry,
											DataSetName.HmiDataSetGeometry,
											DomainElementTypeNames.BaseNode);

					// No working unit is set and no cast is applied, so the type of each entry is
					// whatever this field's GetValues returns.
					m_hmiGeometryMap = @field.GetValues();
				}
				return m_hmiGeometryMap;
			}
		}

		public System.Collections.IDictionary GravityNodeGroundElevationMap
		{
			get
			{
				if (m_gravityNodeGroundElevMap == null)
				{
					// Read for all gravity nodes (catch basins and outfalls too), as the invert map.
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.Physical_GroundElevation
											, AlternativeType.PhysicalAlternative
											, DomainElementType.GravityNodeElementManager);
			
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// The working unit is set to Feet before the read, the same as for
					// PhysicalNodeInvertElevationMap, so both gravity node elevation maps are read
					// with one working unit.
					m_gravityNodeGroundElevMap = @field.GetValues();
				}
				return m_gravityNodeGroundElevMap;
			}
		}
		public System.Collections.IDictionary CrosssectionNodeGroundElevationMap
		{
			get
			{
				if (m_crosssectionNodeGroundElevationMap == null)
				{
					// This field comes from the cross section manager's domain element field, not
					// from GetAlternativeField. It is still switched to meters before it is read.
					IField @field =
						CrossSectionManager.DomainElementField
						(GarvivikStandardFieldName.Physical_GroundElevation
						 , StandardAlternativeName.Physical);
			
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// The unit set just above is Feet, the same as in the
					// GetAlternativeField-based ground elevation maps. The result stays an untyped
					// IDictionary, while CrossSectionGroundElevationMap reads ground elevation for
					// cross-section nodes through GetAlternativeField and casts to
					// IHmIDToDoubleDictionary.
					m_crosssectionNodeGroundElevationMap = @field.GetValues();
				}
				return m_crosssectionNodeGroundElevationMap;
			}
		}
		public IDomainElementManager GravityNodeManager
		{
			get
			{
				// The manager for the GravityStructure element type is looked up once and reused.
				// Its lifetime is tied to the engine input's domain data set.
				if (null == m_gravityNodeManager)
					m_gravityNodeManager = EngineInput.DomainDataSet.DomainElementManager(
						DomainElementTypeNames.GravityStructure);
				// As with the maps, if DomainElementManager returns null the field stays null and
				// the lookup runs again on the next access. EngineInput and its DomainDataSet must
				// already be set when this is first read.
				return m_gravityNodeManager;
			}
		}

		/// <summary>
		/// The structure type decides which size maps apply to a structure, whether the circular
		/// diameter or the box length and width.
		/// </summary>
		public System.Collections.IDictionary StructureTypeMap
		{
			get
			{
				if (m_structureTypeMap == null)
				{
					IField @field =
						GetAlternativeField
							(StormStructureFieldNames.GravityStructureType
							, AlternativeType.PhysicalAlternative
							, DomainElementType.GravityStructureElementManager);
					// No working unit is set for the type, unlike the diameter, length and width
					// maps that follow.
					m_structureTypeMap = @field.GetValues();
				}
				return m_structureTypeMap;		
			}
		}

		public System.Collections.IDictionary StructureDiameterMap
		{
			get
			{
				if (m_structureDiameterMap == null)
				{
					IField @field =
						GetAlternativeField
							(GarvivikStandardFieldName.CircularStructureType_Diameter
							, AlternativeType.PhysicalAlternative
							, DomainElementType.GravityStructureElementManager);

					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// Diameter, length and width are all read from the physical alternative for
					// gravity structures and all set to Feet before the read, so a box length and
					// width, or a circular diameter, share one working unit.
					m_structureDiameterMap = @field.GetValues();
				}
				return m_structureDiameterMap;		
			}
		}

		public System.Collections.IDictionary StructureLengthMap
		{
			get
			{
				if (m_structureLengthMap == null)
				{
					IField @field =
						GetAlternativeField
							(GarvivikStandardFieldName.BoxStructureType_Length
							, AlternativeType.PhysicalAlternative
							, DomainElementType.GravityStructureElementManager);
					
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// The length and width read box-structure fields and the diameter reads a
					// circular-structure field. Each is cached on its own, so an element missing
					// from one of them is never looked up in another.
					m_structureLengthMap = @field.GetValues();
				}
				return m_structureLengthMap;		
			}
		}
	
		public System.Collections.IDictionary StructureWidthMap
		{
			get
			{
				if (m_structureWidthMap == null)
				{
					IField @field =
						GetAlternativeField
							(GarvivikStandardFieldName.BoxStructureType_Width
							, AlternativeType.PhysicalAlternative
							, DomainElementType.GravityStructureElementManager);
					
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// Setting the unit on each field before GetValues matters, because the unit in
					// place when GetValues runs is the one this read uses.
					m_structureWidthMap = @field.GetValues();
				}
				return m_structureWidthMap;		
			}
		}

		/// <summary>
		/// All design local constraint maps below are filled by the same
		/// ReadNodeDesignLocalConstraints call. Reading any one of them may populate the others as
		/// well.
		/// </summary>
		public IHmIDToObjectDictionary LocalPipeMatchingConstraintsMap
		{
			get
			{
				if (null == m_localPipeMatchingConstraintsMap)
				{
					// If this call leaves this particular field null, every later access calls
					// ReadNodeDesignLocalConstraints again.
					ReadNodeDesignLocalConstraints();
				}
				// This can still return null if ReadNodeDesignLocalConstraints did not set this
				// field, so callers should not assume a non-null map.
				return m_localPipeMatchingConstraintsMap;
			}
		}

		/// <summary>
		/// This getter and the seven other constraint getters around it share one shape and differ
		/// only in the field they check and return, so a new constraint map has to be set inside
		/// ReadNodeDesignLocalConstraints to be filled.
		/// </summary>
		public System.Collections.IDictionary LocalMatchingOffsetMap
		{
			get
			{
				if (null == m_localMatchingOffsetMap)
				{
					// Only this field is checked, so ReadNodeDesignLocalConstraints runs again
					// even when the other constraint fields are already set.
					ReadNodeDesignLocalConstraints();
				}
				return m_localMatchingOffsetMap;
			}
		}

		public IHmIDToObjectDictionary AllowDropStructureMap
		{
			get
			{
				if (null == m_allowDropStructureMap)
				{
					// A map filled earlier by another constraint getter is returned here without
					// calling ReadNodeDesignLocalConstraints again.
					ReadNodeDesignLocalConstraints();
				}
				return m_allowDropStructureMap;
			}
		}

		public IHmIDToObjectDictionary UseDropStructureToMinimizeCoverMap
		{
			get
			{
				if (null == m_useDropStructureToMinimizeCoverMap)
				{
					ReadNodeDesignLocalConstraints();
				}
				return m_useDropStructureToMinimizeCoverMap;
			}
		}
	
		/// <summary>
		/// This map is typed as IHmIDToDoubleDictionary, while several sibling constraint maps are
		/// plain IDictionary or object dictionaries.
		/// </summary>
		public IHmIDToDoubleDictionary MinimumDropDepthMap
		{
			get
			{
				if (null == m_minimumDropDepthMap)
				{
					// The value comes straight from the field set by
					// ReadNodeDesignLocalConstraints, and this getter applies no cast or unit of
					// its own.
					ReadNodeDesignLocalConstraints();
				}
				return m_minimumDropDepthMap;
			}
		}
	
		public System.Collections.IDictionary DesignStructureElevationMap
		{
			get
			{
				if (null == m_designStructureElevationMap)
				{
					// Elevations here come only from ReadNodeDesignLocalConstraints. This getter
					// does not read the physical invert or ground elevation maps.
					ReadNodeDesignLocalConstraints();
				}
				return m_designStructureElevationMap;
			}
		}

		public System.Collections.IDictionary DesiredSumpDepthMap
		{
			get
			{
				if (null == m_desiredSumpDepthMap)
				{
					ReadNodeDesignLocalConstraints();
				}
				return m_desiredSumpDepthMap;
			}
		}

		public IHmIDToObjectDictionary LocalPipeMatchTypeMap
		{
			get
			{
				if (null == m_localPipeMatchTypeMap)
				{
					// LocalPipeMatchTypeMap and LocalPipeMatchingConstraintsMap are separate
					// fields, each with its own null check, though both are filled by the same
					// call.
					ReadNodeDesignLocalConstraints();
				}
				return m_localPipeMatchTypeMap;
			}
		}

		/// <summary>
		/// This map is never read from the model. It starts as an empty Hashtable and holds only
		/// the entries callers add to it.
		/// </summary>
		public System.Collections.IDictionary PondOutletStructureToPondMap
		{
			get
			{
				if (null == m_outletStructureToPondMap)
				{
					// A Hashtable allows any key and value types and is not sorted. A lookup on a
					// missing key returns null instead of throwing.
					m_outletStructureToPondMap = new System.Collections.Hashtable();				
				}
				// The table is owned by this reader, so entries one caller adds are seen by every
				// later caller of the same instance, and nothing here ever clears or replaces
				// them.
				return m_outletStructureToPondMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionInvertMap
		{
			get
			{
				if (null == m_crossSectionInvertMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.Physical_InvertElevation
											, AlternativeType.PhysicalAlternative
											, DomainElementType.CrossSectionNodeElementManager);
			
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// The cast throws InvalidCastException if the field does not return a double
					// dictionary. Only numeric fields are cast this way.
					m_crossSectionInvertMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				// After the first successful read the same typed dictionary is returned each time,
				// with no further cast.
				return m_crossSectionInvertMap;
			}
		}
		
		public IHmIDToDoubleDictionary HeadwallCrossSectionInvertMap
		{
			get
			{
				if (null == m_headwallInvertMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.Physical_InvertElevation
											, AlternativeType.PhysicalAlternative
											, DomainElementType.Headwall);
			
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// This is the same invert elevation read as CrossSectionInvertMap, but for the
					// Headwall element type and with its own cache. It is also set to Feet before
					// the read.
					m_headwallInvertMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallInvertMap;
			}
		}
		
		public IHmIDToDoubleDictionary HeadwallGroundElevationMap
		{
			get
			{
				if (null == m_headwallGroundElevationMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.Physical_GroundElevation
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.CrossSectionNodeElementManager);
			
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_headwallGroundElevationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallGroundElevationMap;
			}
		}
		
		public IHmIDToDoubleDictionary CrossSectionGroundElevationMap
		{
			get
			{
				if (null == m_crossSectionGroundElevationMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.Physical_GroundElevation
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.CrossSectionNodeElementManager);
			
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					// The cast to IHmIDToDoubleDictionary lets callers read doubles by element
					// without casting each entry.
					m_crossSectionGroundElevationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionGroundElevationMap;
			}
		}

		public System.Collections.IDictionary CrossSectionCxDataTypeMap
		{
			get
			{
				if (null == m_crossSectionCxDataTypeMap)
				{
					// The data type field is kept in its raw form with no unit conversion, because
					// it is an enumerated value and not a measurement.
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.CxDataType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.CrossSectionNodeElementManager);
			
					// No cast is applied, so entries are returned in the form the field gives.
					m_crossSectionCxDataTypeMap = @field.GetValues();
				}
				return m_crossSectionCxDataTypeMap;
			}
		}

		public System.Collections.IDictionary HeadwallHasCrossSectionMap
		{
			get
			{
				if (null == m_headwallHasCrossSectionMap)
				{
					IField @field =
						GetAlternativeField(StormStructureFieldNames.Physical_HeadwallHasCrossSection
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.Headwall);
			
					// Headwalls use their own field name, Physical_HeadwallHasCrossSection, while
					// cross-section nodes read Physical_CrossSectionHasCrossSection in
					// HasCrossSectionMap.
					m_headwallHasCrossSectionMap = @field.GetValues();
				}
				return m_headwallHasCrossSectionMap;
			}
		}
		
		public System.Collections.IDictionary HeadwallCrossSectionCxDataTypeMap
		{
			get
			{
				if (null == m_headwallCrossSectionCxDataTypeMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.CxDataType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.Headwall);
			
					// The same CxDataType field name is read here as for cross-section nodes, but
					// for the Headwall element type and with its own cache.
					m_headwallCrossSectionCxDataTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionCxDataTypeMap;
			}
		}

		public System.Collections.IDictionary CatalogCrossSectionType_CatalogConduitIDMap
		{
			get
			{
				if (null == m_CatalogCrossSectionType_CatalogConduitIDMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.CatalogCrossSectionType_CatalogConduitID
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
			
					// The same catalog conduit ID field name is read here for cross-section nodes
					// and in the next getter for headwalls. Only the element type and the cache
					// differ.
					m_CatalogCrossSectionType_CatalogConduitIDMap = @field.GetValues();
				}
				return m_CatalogCrossSectionType_CatalogConduitIDMap;
			}
		}

		public System.Collections.IDictionary HeadwallCatalogCrossSectionType_CatalogConduitIDMap
		{
			get
			{
				if (null == m_headwallCatalogCrossSectionType_CatalogConduitIDMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.CatalogCrossSectionType_CatalogConduitID
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
			
					m_headwallCatalogCrossSectionType_CatalogConduitIDMap = @field.GetValues();
				}
				return m_headwallCatalogCrossSectionType_CatalogConduitIDMap;
			}
		}

		public System.Collections.IDictionary HasCrossSectionMap
		{
			get
			{
				if (null == m_crossSectionHasCrossSectionMap)
				{
					IField @field =
						GetAlternativeField(StormStructureFieldNames.Physical_CrossSectionHasCrossSection
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.CrossSectionNodeElementManager);
			
					// The flag is kept as an untyped IDictionary with no cast and no unit.
					m_crossSectionHasCrossSectionMap = @field.GetValues();
				}
				return m_crossSectionHasCrossSectionMap;
			}
		}

		public System.Collections.IDictionary CrossSectionTypeMap
		{
			get
			{
				if (null == m_crossSectionTypeMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.CrossSectionType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.CrossSectionNodeElementManager);
			
					// CrossSectionDefinitionType reads this same field name into a separate cache.
					m_crossSectionTypeMap = @field.GetValues();
				}
				return m_crossSectionTypeMap;
			}
		}

		public System.Collections.IDictionary HeadwallCrossSectionTypeMap
		{
			get
			{
				if (null == m_headwallCrossSectionTypeMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.CrossSectionType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.Headwall);
			
					// This is the headwall version of CrossSectionTypeMap, read from the Headwall
					// element type.
					m_headwallCrossSectionTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionTypeMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxChannelDepthMap
		{
			get
			{
				if (null == m_crossSectionTrapizoidalCxType_CxChannelDepthMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxChannelDepth
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
			
					// The cast to IHmIDToDoubleDictionary throws InvalidCastException if GetValues
					// returns another dictionary type. No working unit is set before this read.
					m_crossSectionTrapizoidalCxType_CxChannelDepthMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxChannelDepthMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxChannelDepthMap
		{
			get
			{
				if (null == m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxChannelDepth
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
			
					// This is the same channel depth field read for the Headwall element type,
					// cached apart from the cross-section node map.
					m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxRightSideSlopeMap
		{
			get
			{
				if (null == m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxRightSideSlope
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
				
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					// FootPerFoot is a ratio of two lengths, so the slope is set to a
					// dimensionless working unit rather than a length unit before the read.
					m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap
		{
			get
			{
				if (null == m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxRightSideSlope
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
				
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					// This is the headwall version of the right side slope. It uses the same
					// FootPerFoot unit, so slopes from both element types share one working unit.
					m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxLeftSideSlopeMap
		{
			get
			{
				if (null == m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxLeftSideSlope
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
				
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					// The left and right slopes are separate fields with separate caches, so a
					// channel whose two sides differ keeps both values.
					m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap
		{
			get
			{
				if (null == m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxLeftSideSlope
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
				
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					// This is the headwall left side slope. It is cast and unit-set exactly like
					// the cross-section node version.
					m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
			}
		}

		public IHmIDToDoubleDictionary GenericCxType_CxLeftBankStationMap
		{
			get
			{
				if (null == m_crossSectionGenericCxType_CxLeftBankStationMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_LeftBankStation
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
			
					// The property and its cache are named GenericCxType, but the value is read
					// from the IrregularChannelType field name.
					m_crossSectionGenericCxType_CxLeftBankStationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionGenericCxType_CxLeftBankStationMap;
			}
		}
		
		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxLeftBankStationMap
		{
			get
			{
				if (null == m_headwallCrossSectionGenericCxType_CxLeftBankStationMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_LeftBankStation
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
			
					// This is the headwall version of the left bank station, read from the same
					// IrregularChannelType field name.
					m_headwallCrossSectionGenericCxType_CxLeftBankStationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxLeftBankStationMap;
			}
		}

		public IHmIDToDoubleDictionary GenericCxType_CxRightBankStationMap
		{
			get
			{
				if (null == m_crossSectionGenericCxType_CxRightBankStationMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_RightBankStation
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
			
					// The right bank station is read the same way as the left, with no working
					// unit set and a cast to a double dictionary.
					m_crossSectionGenericCxType_CxRightBankStationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionGenericCxType_CxRightBankStationMap;
			}
		}
		
		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxRightBankStationMap
		{
			get
			{
				if (null == m_headwallCrossSectionGenericCxType_CxRightBankStationMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_RightBankStation
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
			
					m_headwallCrossSectionGenericCxType_CxRightBankStationMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxRightBankStationMap;
			}
		}

		/// <summary>
		/// The station modifier is read as a plain double per element. No unit is applied to it
		/// here.
		/// </summary>
		public IHmIDToDoubleDictionary GenericCxType_CxStationsModifierMap
		{
			get
			{
				if (null == m_crossSectionGenericCxType_CxStationsModifierMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_StationsModifier
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
			
					// The cast to IHmIDToDoubleDictionary throws InvalidCastException if the
					// field's values are not returned as a double dictionary.
					m_crossSectionGenericCxType_CxStationsModifierMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionGenericCxType_CxStationsModifierMap;
			}
		}
		
		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxStationsModifierMap
		{
			get
			{
				if (null == m_headwallCrossSectionGenericCxType_CxStationsModifierMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_StationsModifier
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
			
					// This is the headwall version of the stations modifier, with its own cache.
					m_headwallCrossSectionGenericCxType_CxStationsModifierMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxStationsModifierMap;
			}
		}

		/// <summary>
		/// The elevation modifier is read as a plain double per element. No unit is applied to it
		/// here.
		/// </summary>
		public IHmIDToDoubleDictionary GenericCxType_CxElevationsModifierMap
		{
			get
			{
				if (null == m_crossSectionGenericCxType_CxElevationsModifierMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_ElevationsModifier
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
			
					// Like the stations modifier, this reads an IrregularChannelType field for
					// cross-section nodes and casts the result to a double dictionary.
					m_crossSectionGenericCxType_CxElevationsModifierMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionGenericCxType_CxElevationsModifierMap;
			}
		}
		
		public IHmIDToDoubleDictionary HeadwallGenericCxType_CxElevationsModifierMap
		{
			get
			{
				if (null == m_headwallCrossSectionGenericCxType_CxElevationsModifierMap)
				{
					IField @field =
						GetAlternativeField(
							StormStructureFieldNames.IrregularChannelType_ElevationsModifier
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
			
					// This is the headwall version of the elevations modifier, read from the
					// Headwall element type.
					m_headwallCrossSectionGenericCxType_CxElevationsModifierMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionGenericCxType_CxElevationsModifierMap;
			}
		}

		public IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxBottomWidthMap
		{
			get
			{
				if (null == m_crossSectionTrapizoidalCxType_CxBottomWidthMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxBottomWidth
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
			
					// No working unit is set before this read. The result is cast to a double
					// dictionary like the other trapezoidal maps.
					m_crossSectionTrapizoidalCxType_CxBottomWidthMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionTrapizoidalCxType_CxBottomWidthMap;
			}
		}

		public IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxBottomWidthMap
		{
			get
			{
				if (null == m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap)
				{
					IField @field =
						GetAlternativeField(
							GarvivikStandardFieldName.TrapizoidalCxType_CxBottomWidth
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
			
					// This is the headwall bottom width, read from the same trapezoidal field name
					// as the cross-section node version.
					m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap;
			}
		}
	
		/// <summary>
		/// This reads the same CrossSectionType field as CrossSectionTypeMap, but it is cached in
		/// its own separate field.
		/// </summary>
		public System.Collections.IDictionary CrossSectionDefinitionType
		{
			get
			{
				if (null == m_crossSectionDefinitionTypeMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.CrossSectionType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.CrossSectionNodeElementManager);
			
					// Because the cache is separate, the first access here makes its own GetValues
					// call even if CrossSectionTypeMap has already been read.
					m_crossSectionDefinitionTypeMap = @field.GetValues();
				}
				return m_crossSectionDefinitionTypeMap;
			}
		}

		/// <summary>
		/// This reads the same CrossSectionType field for headwalls as HeadwallCrossSectionTypeMap,
		/// and is cached separately.
		/// </summary>
		public System.Collections.IDictionary HeadwallCrossSectionDefinitionType
		{
			get
			{
				if (null == m_headwallCrossSectionDefinitionTypeMap)
				{
					IField @field =
						GetAlternativeField(GarvivikStandardFieldName.CrossSectionType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.Headwall);
			
					// The first access here makes its own GetValues call, whatever the state of
					// HeadwallCrossSectionTypeMap.
					m_headwallCrossSectionDefinitionTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionDefinitionTypeMap;
			}
		}
	
		/// <summary>
		/// The roughness type field is read as raw values, kept next to the Manning's n map.
		/// </summary>
		public System.Collections.IDictionary CrossSectionRoughnessTypeMap
		{
			get
			{
				if (null == m_crossSectionRoughnessTypeMap)
				{
					IField @field =
						GetAlternativeField(ConduitFieldEnum.RoughnessType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.CrossSectionNodeElementManager);
			
					// The field name comes from ConduitFieldEnum but is read here for
					// cross-section nodes, with no working unit and no cast.
					m_crossSectionRoughnessTypeMap = @field.GetValues();
				}
				return m_crossSectionRoughnessTypeMap;
			}
		}

		public System.Collections.IDictionary HeadwallCrossSectionRoughnessTypeMap
		{
			get
			{
				if (null == m_headwallCrossSectionRoughnessTypeMap)
				{
					IField @field =
						GetAlternativeField(ConduitFieldEnum.RoughnessType
						                    , AlternativeType.PhysicalAlternative
						                    , DomainElementType.Headwall);
			
					// This is the headwall version of the roughness type, read with the same
					// conduit field name from the Headwall element type.
					m_headwallCrossSectionRoughnessTypeMap = @field.GetValues();
				}
				return m_headwallCrossSectionRoughnessTypeMap;
			}
		}
		
		/// <summary>
		/// Manning's n has no unit, so no working unit is set before this read.
		/// </summary>
		public IHmIDToDoubleDictionary CrossSectionPhysical_ManningsNMap
		{
			get
			{
				if (null == m_crossSectionPhysical_ManningsNMap)
				{
				IField @field =
						GetAlternativeField(
							StormCADPhysicalFieldEnum.Physical_ManningsN
							, AlternativeType.PhysicalAlternative
							, DomainElementType.CrossSectionNodeElementManager);
				
					// The cast to IHmIDToDoubleDictionary throws InvalidCastException if GetValues
					// does not return a double dictionary for this field.
					m_crossSectionPhysical_ManningsNMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_crossSectionPhysical_ManningsNMap;
			}
		}
	
		public IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_ManningsNMap
		{
			get
			{
				if (null == m_headwallCrossSectionPhysical_ManningsNMap)
				{
				IField @field =
						GetAlternativeField(
							StormCADPhysicalFieldEnum.Physical_ManningsN
							, AlternativeType.PhysicalAlternative
							, DomainElementType.Headwall);
				
					// This is the headwall Manning's n, read from the same physical field name as
					// for cross-section nodes, with no working unit set and its own cache.
					m_headwallCrossSectionPhysical_ManningsNMap = (IHmIDToDoubleDictionary)@field.GetValues();
				}
				return m_headwallCrossSectionPhysical_ManningsNMap;
			}
		}		
	}
}
