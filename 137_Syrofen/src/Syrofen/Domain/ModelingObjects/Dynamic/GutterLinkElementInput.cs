using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	#region GutterLinkElementInput

	/// <summary>
	/// Read access to gutter link input values for the active scenario. Each field's values are
	/// loaded from its alternative's reader on first access, and any link with no stored value gets
	/// the field default.
	/// </summary>
	public class GutterLinkElementInput : IDisposable
	{

		#region Methods

		public GutterLinkElementInput()
		{
		}

		/// <summary>
		/// Registers the unit a field's values are returned in. Caches are filled on first read, so
		/// the unit applies to a field only if it is added before that field is first read, or
		/// after the field's Dispose method has cleared its cache.
		/// </summary>
		public void AddUnit(string astringFieldName, Unit aunit)
		{
			if (m_dictionaryUnits == null)
			{
				m_dictionaryUnits = new Hashtable();
			}

			FieldUnits[astringFieldName] = aunit;

		}

		/// <summary>Disposes and cleans up any resources used by this object.</summary>
		public void Dispose()
		{
			m_dictionaryIrregularGutterCrossSectionCount = null;
			m_dictionaryPhysical_MaximumGutterDepth = null;
			m_dictionaryGutterShapeType_LeftSideSlope = null;
			m_dictionaryGutterShapeType_RightSideSlope = null;
			m_dictionaryVShapedGutterType_CurbCrossSlope = null;
			m_dictionaryPhysical_DitchBottomWidth = null;
			m_dictionaryGutterShape = null;
			m_dictionaryPhysical_GutterMaterial = null;
			m_dictionaryPhysical_GutterManningsN = null;
			m_dictionaryIrregularGutterCrossSection = null;
			m_dictionaryGutterLinkGutterType = null;
			m_dictionaryPhysical_GutterWidth = null;
			m_dictionaryPhysical_RoadCrossSlope = null;
			m_dictionaryCatalogGutterType_CatalogGutterID = null;
			m_dictionaryPhysical_DepressedGutter = null;
			m_dictionaryPhysical_GutterCrossSlope = null;
			m_dictionaryParabolicGutterType_Height = null;
			m_dictionaryParabolicGutterType_Width = null;
      m_dictionaryHMITopologyStopNodeID = null;
      m_dictionaryHMITopologyStartNodeID = null;
      m_dictionaryHMIGeometry = null;
      m_dictionaryHMIGeometryScaledLength = null;
			m_dictionaryAlternativeType = null;
			m_dictionaryUnits = null;

			m_dictionaryNameToIEditField = null;

			// Readers exist only after Initialize has run.
			if (DataReaders != null)
			{
				// The readers are copied into a list first and then disposed from that list.
				ArrayList alistDataReader = new ArrayList(DataReaders.Values);
				for (int aintDataReader = 0; (aintDataReader < alistDataReader.Count); ++aintDataReader)
				{
					((IAlternativeRecordDataReader)(alistDataReader[aintDataReader])).Dispose();
				}
			}
			// The reader table is dropped only after each reader has been disposed, so none is
			// lost before its Dispose call.
			m_dictionaryDataReaders = null;
			m_boolIsDisposed = true;
		}
		#region User Setup

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public int IrregularGutterCrossSectionCount(int aintId)
		{

			// Object dictionaries can hold an entry with a null value. That case falls back to the
			// field default instead of failing on the unboxing cast.
			if ((IrregularGutterCrossSectionCountDictionary.Contains(aintId)) && (IrregularGutterCrossSectionCountDictionary[aintId] != null))
			{
				//return the object value for the id
				return (int)IrregularGutterCrossSectionCountDictionary[aintId];
			}

			//return the default value for the field
			return ((int)(NameToField["IrregularGutterCrossSectionCount"]));

		}

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public ICollectionFieldListManager IrregularGutterCrossSection(int aintId)
		{

			if ((IrregularGutterCrossSectionDictionary.Contains(aintId)) && (IrregularGutterCrossSectionDictionary[aintId] != null))
			{
				//return the object value for the id
				return (ICollectionFieldListManager)IrregularGutterCrossSectionDictionary[aintId];
			}

			//return the default value for the field
			return ((ICollectionFieldListManager)(NameToField["IrregularGutterCrossSection"]));

		}

    /// <summary>
    /// Dropping the cache makes the next read fetch values from the reader again, including any
    /// unit set through AddUnit since the last fetch.
    /// </summary>
    public void IrregularGutterCrossSectionCountDispose()
    {
      m_dictionaryIrregularGutterCrossSectionCount = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public GutterPhysical_GutterShapeTypeEnum GutterShape(int aintId)
		{

			if ((GutterShapeDictionary.Contains(aintId)) && (GutterShapeDictionary[aintId] != null))
			{
				//return the object value for the id
				return (GutterPhysical_GutterShapeTypeEnum)GutterShapeDictionary[aintId];
			}

			//return the default value for the field
			return ((GutterPhysical_GutterShapeTypeEnum)(NameToField["GutterShape"]));

		}

    public void GutterGutterShapeDispose()
    {
      m_dictionaryGutterShape = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double Physical_DitchBottomWidth(int aintId)
		{

			// Only presence is checked here because a double dictionary entry is a value, not a
			// possibly null object.
			if (Physical_DitchBottomWidthDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)Physical_DitchBottomWidthDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["Physical_DitchBottomWidth"]));

		}

    public void GutterPhysical_DitchBottomWidthDispose()
    {
      m_dictionaryPhysical_DitchBottomWidth = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double Physical_MaximumGutterDepth(int aintId)
		{

			if (Physical_MaximumGutterDepthDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)Physical_MaximumGutterDepthDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["Physical_MaximumGutterDepth"]));

		}

    public void Physical_MaximumGutterDepthDispose()
    {
      m_dictionaryPhysical_MaximumGutterDepth = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public GutterPhysical_GutterLinkGutterTypeEnum GutterLinkGutterType(int aintId)
		{

			if (GutterLinkGutterTypeDictionary.Contains(aintId))
			{
				//return the object value for the id
        return (GutterPhysical_GutterLinkGutterTypeEnum)GutterLinkGutterTypeDictionary[aintId];
			}

			//return the default value for the field
			return ((GutterPhysical_GutterLinkGutterTypeEnum)(NameToField["GutterLinkGutterType"]));

		}

    public void GutterLinkGutterTypeDispose()
    {
      m_dictionaryGutterLinkGutterType = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double GutterShapeType_LeftSideSlope(int aintId)
		{

			if (GutterShapeType_LeftSideSlopeDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)GutterShapeType_LeftSideSlopeDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["GutterShapeType_LeftSideSlope"]));

		}

    public void GutterShapeType_LeftSideSlopeDispose()
    {
      m_dictionaryGutterShapeType_LeftSideSlope = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double GutterShapeType_RightSideSlope(int aintId)
		{

			if (GutterShapeType_RightSideSlopeDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)GutterShapeType_RightSideSlopeDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["GutterShapeType_RightSideSlope"]));

		}

    public void GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlopeDispose()
    {
      m_dictionaryGutterShapeType_RightSideSlope = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double VShapedGutterType_CurbCrossSlope(int aintId)
		{

			if (VShapedGutterType_CurbCrossSlopeDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)VShapedGutterType_CurbCrossSlopeDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["VShapedGutterType_CurbCrossSlope"]));

		}

    public void VShapedGutterType_CurbCrossSlopeDispose()
    {
      m_dictionaryVShapedGutterType_CurbCrossSlope = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double Physical_GutterWidth(int aintId)
		{

			if (Physical_GutterWidthDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)Physical_GutterWidthDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["Physical_GutterWidth"]));

		}

    public void Physical_GutterWidthDispose()
    {
      m_dictionaryPhysical_GutterWidth = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double Physical_RoadCrossSlope(int aintId)
		{

			if (Physical_RoadCrossSlopeDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)Physical_RoadCrossSlopeDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["Physical_RoadCrossSlope"]));

		}

    public void Physical_RoadCrossSlopeDispose()
    {
      m_dictionaryPhysical_RoadCrossSlope = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public int CatalogGutterType_CatalogGutterID(int aintId)
		{

			// A null stored for a link yields 0, not the field default. The default is used only
			// when the id is absent.
			if (CatalogGutterType_CatalogGutterIDDictionary.Contains(aintId))
			{
				//return the object value for the id
        if (CatalogGutterType_CatalogGutterIDDictionary[aintId] == null)
        {
          return 0;
        }
				// A stored non-null value must be a boxed int for this cast to succeed.
				return (int)CatalogGutterType_CatalogGutterIDDictionary[aintId];
			}

			//return the default value for the field
			return ((int)(NameToField["CatalogGutterType_CatalogGutterID"]));

		}

    public void CatalogGutterType_CatalogGutterIDDispose()
    {
      m_dictionaryCatalogGutterType_CatalogGutterID = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public bool Physical_DepressedGutter(int aintId)
		{

			// This cast throws if a stored entry is null, because only presence is checked.
			if (Physical_DepressedGutterDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (bool)Physical_DepressedGutterDictionary[aintId];
			}

			//return the default value for the field
			return ((bool)(NameToField["Physical_DepressedGutter"]));

		}

    public void Physical_DepressedGutterDispose()
    {
      m_dictionaryPhysical_DepressedGutter = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double Physical_GutterCrossSlope(int aintId)
		{

			if (Physical_GutterCrossSlopeDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)Physical_GutterCrossSlopeDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["Physical_GutterCrossSlope"]));

		}

    public void Physical_GutterCrossSlopeDispose()
    {
      m_dictionaryPhysical_GutterCrossSlope = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double ParabolicGutterType_Height(int aintId)
		{

			if (ParabolicGutterType_HeightDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)ParabolicGutterType_HeightDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["ParabolicGutterType_Height"]));

		}

    public void ParabolicGutterType_HeightDispose()
    {
      m_dictionaryParabolicGutterType_Height = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double ParabolicGutterType_Width(int aintId)
		{

			if (ParabolicGutterType_WidthDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)ParabolicGutterType_WidthDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["ParabolicGutterType_Width"]));

		}

    public void ParabolicGutterType_WidthDispose()
    {
      m_dictionaryParabolicGutterType_Width = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double HMIGeometryScaledLength(int aintId)
		{

			if (HMIGeometryScaledLengthDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)HMIGeometryScaledLengthDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["HMIGeometryScaledLength"]));

		}

    public void HMIGeometryScaledLengthDispose()
    {
      m_dictionaryHMIGeometryScaledLength = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public int HMITopologyStartNodeID(int aintId)
		{

			if ((HMITopologyStartNodeIDDictionary.Contains(aintId)) && (HMITopologyStartNodeIDDictionary[aintId] != null))
			{
				//return the object value for the id
				return (int)HMITopologyStartNodeIDDictionary[aintId];
			}

			//return the default value for the field
			return ((int)(NameToField["HMITopologyStartNodeID"]));

		}

    public void HMITopologyStartNodeIDDispose()
    {
      m_dictionaryHMITopologyStartNodeID = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public int HMITopologyStopNodeID(int aintId)
		{

			if ((HMITopologyStopNodeIDDictionary.Contains(aintId)) && (HMITopologyStopNodeIDDictionary[aintId] != null))
			{
				//return the object value for the id
				return (int)HMITopologyStopNodeIDDictionary[aintId];
			}

			//return the default value for the field
			return ((int)(NameToField["HMITopologyStopNodeID"]));

		}

    public void HMITopologyStopNodeIDDispose()
    {
      m_dictionaryHMITopologyStopNodeID = null;
    }





		/// <summary>
		/// Builds the reader and default tables for the active scenario. It must run before any
		/// value getter, and each reader it opens is owned by this object until Dispose.
		/// </summary>
		public void Initialize(IDomainDataSet adomainDataSet)
		{

			// Clearing the flag lets an instance be set up again after Dispose. The field
			// dictionaries are rebuilt here, and the value caches fill again on the next read.
			m_boolIsDisposed = false;

      // The same element type id selects the supported alternative types, the record inside each
      // alternative and that record's field types, so all three lookups must agree on it.
      int intElementTypeId = 10;
			
			// Only the active scenario is read. For each alternative type it names the one
			// alternative whose values this object exposes, so switching scenarios needs a new
			// Initialize call.
			IScenario scenarioActive = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);

			HmIDCollection setIdAlternatives = adomainDataSet.DomainDataSetType().DomainElementType(intElementTypeId).SupportedAlternativeTypeIDs();

			// This is sized to the gutter link manager's supported field count. The capacity is
			// only a starting size, and later fields still fit.
			m_dictionaryNameToIEditField = new Hashtable(((DynamicDomainDataSet) adomainDataSet).GutterLinkElementManager.SupportedFields().Count);

			// 150 is an initial capacity only. The table grows as needed.
			m_dictionaryAlternativeType = new Hashtable(150);

			// Holds one reader for each supported alternative type.
			m_dictionaryDataReaders = new Hashtable(setIdAlternatives.Count);

			for (int intAlternatives = 0; (intAlternatives < setIdAlternatives.Count); ++intAlternatives)
			{

				// Each supported alternative type contributes one reader and the defaults for its
				// gutter link fields.
				IAlternativeType typeAlternative = adomainDataSet.DomainDataSetType().AlternativeType(setIdAlternatives[intAlternatives]);

				// This gives the id of the alternative that the active scenario uses for this
				// type.
				int intOutputAlternativeId = scenarioActive.AlternativeID(typeAlternative.Id);

				IAlternativeManager managerAlternative = adomainDataSet.AlternativeManager(typeAlternative.Id);

				IAlternative alternative = (IAlternative)managerAlternative.Element(intOutputAlternativeId);


				// Picks the gutter link record inside that alternative. Its data reader supplies
				// every value this object returns for fields of this type.
				IAlternativeRecord recordAlternative = alternative.AlternativeRecord(intElementTypeId);

				IAlternativeRecordDataReader dataReader = recordAlternative.GetDataReader();

				// Readers are keyed by alternative type name, and FieldToAlternativeType maps each
				// field name to that same key. GetFieldValues depends on both entries being
				// written in this loop.
				DataReaders[typeAlternative.Name] = dataReader;

				FieldTypeCollection setFieldTypes = typeAlternative.FieldTypes(intElementTypeId);

				for (int intFieldTypes = 0; (intFieldTypes < setFieldTypes.Count); ++intFieldTypes)
				{
					// If two alternative types declare a field with the same name, the later type
					// in the loop wins both the reader mapping and the default.
					FieldToAlternativeType[setFieldTypes[intFieldTypes].Name] = typeAlternative.Name;
					// Multi-choice list fields get 0 as their fallback instead of their declared
					// default. Every other field type stores its DefaultValue as given.
					if (setFieldTypes[intFieldTypes].FieldDataType() != FieldDataType.Referenced)
					{
						 // The getters unbox these defaults with a direct cast, so each boxed
						 // default must be exactly the getter's type. For example, a boxed int
						 // read by a double getter throws InvalidCastException.
						 NameToField[setFieldTypes[intFieldTypes].Name] = setFieldTypes[intFieldTypes].DefaultValue();
					}
					else
					{
						 NameToField[setFieldTypes[intFieldTypes].Name] = 0;
					}
				}


			}
		}

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public double Physical_GutterManningsN(int aintId)
		{

			if (Physical_GutterManningsNDictionary.Contains(aintId))
			{
				//return the object value for the id
				return (double)Physical_GutterManningsNDictionary[aintId];
			}

			//return the default value for the field
			return ((double)(NameToField["Physical_GutterManningsN"]));

		}

    public void Physical_GutterManningsNDispose()
    {
      m_dictionaryPhysical_GutterManningsN = null;
    }

		///<summary>Returns a specific alternative field type value for an element id.</summary>
		public string Physical_GutterMaterial(int aintId)
		{

			// A stored null and a missing id both give the field default, which may itself be
			// null.
			if ((Physical_GutterMaterialDictionary.Contains(aintId)) && (Physical_GutterMaterialDictionary[aintId] != null))
			{
				//return the object value for the id
				return (string)Physical_GutterMaterialDictionary[aintId];
			}

			//return the default value for the field
			return ((string)(NameToField["Physical_GutterMaterial"]));

		}

    public void Physical_GutterMaterialDispose()
    {
      m_dictionaryPhysical_GutterMaterial = null;
    }

		#endregion User Setup

		#endregion Methods

		#region Properties

		/// <summary>
		/// True after Dispose and false again once Initialize runs.
		/// </summary>
		public bool IsDisposed
		{
			get { return m_boolIsDisposed; }
		}

		#endregion Properties

		#region Private Methods

	  /// <summary>
	  /// Resolves the field to its alternative type, takes that type's reader, and returns the
	  /// values for every link that has one. An unknown field name leaves no reader to call.
	  /// </summary>
	  private IDictionary GetFieldValues(string astringFieldName)
	  {
	    // A field that has a unit registered is read converted to that unit's index. Otherwise
	    // values come back in whatever units the reader holds them.
	    return FieldUnits.Contains(astringFieldName)
	      ? ((IAlternativeRecordDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName,
	        UnitConversionManager.Current.UnitIndexFor((Unit) FieldUnits[astringFieldName]))
	      : ((IAlternativeRecordDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
	  }


    #endregion Private Methods

		#region Private Properties


    private IDictionary DataReaders
		{
			get { return m_dictionaryDataReaders; }
		}

		private IDictionary FieldToAlternativeType
		{
			get { return m_dictionaryAlternativeType; }
		}

		/// <summary>
		/// Created on demand, so AddUnit and unit lookups work whether or not Initialize has run.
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

    /// <summary>
    /// Each field dictionary is fetched from its reader on first use and then cached. Later reads
    /// never touch the reader until the matching Dispose method nulls the cache.
    /// </summary>
    private IHmIDToObjectDictionary IrregularGutterCrossSectionCountDictionary
		{
			get
			{
				if (m_dictionaryIrregularGutterCrossSectionCount == null)
				{
				    m_dictionaryIrregularGutterCrossSectionCount = (IHmIDToObjectDictionary)GetFieldValues("IrregularGutterCrossSectionCount");
				}
				return m_dictionaryIrregularGutterCrossSectionCount;
			}
		}

		private IHmIDToObjectDictionary IrregularGutterCrossSectionDictionary
		{
			get
			{
				if (m_dictionaryIrregularGutterCrossSection == null)
				{
				    m_dictionaryIrregularGutterCrossSection = (IHmIDToObjectDictionary)GetFieldValues("IrregularGutterCrossSection");
				}
				return m_dictionaryIrregularGutterCrossSection;
			}
		}

		private IHmIDToObjectDictionary GutterShapeDictionary
		{
			get
			{
				if (m_dictionaryGutterShape == null)
				{
				    m_dictionaryGutterShape = (IHmIDToObjectDictionary)GetFieldValues("GutterShape");
				}
				return m_dictionaryGutterShape;
			}
		}

		private IHmIDToDoubleDictionary Physical_DitchBottomWidthDictionary
		{
			get
			{
				if (m_dictionaryPhysical_DitchBottomWidth == null)
				{
				    m_dictionaryPhysical_DitchBottomWidth = (IHmIDToDoubleDictionary)GetFieldValues("Physical_DitchBottomWidth");
				}
				return m_dictionaryPhysical_DitchBottomWidth;
			}
		}

		private IHmIDToDoubleDictionary Physical_MaximumGutterDepthDictionary
		{
			get
			{
				if (m_dictionaryPhysical_MaximumGutterDepth == null)
				{
				    m_dictionaryPhysical_MaximumGutterDepth = (IHmIDToDoubleDictionary)GetFieldValues("Physical_MaximumGutterDepth");
				}
				return m_dictionaryPhysical_MaximumGutterDepth;
			}
		}

		private IHmIDToObjectDictionary GutterLinkGutterTypeDictionary
		{
			get
			{
				if (m_dictionaryGutterLinkGutterType == null)
				{
				    m_dictionaryGutterLinkGutterType = (IHmIDToObjectDictionary)GetFieldValues("GutterLinkGutterType");
				}
				return m_dictionaryGutterLinkGutterType;
			}
		}

		private IHmIDToDoubleDictionary GutterShapeType_LeftSideSlopeDictionary
		{
			get
			{
				if (m_dictionaryGutterShapeType_LeftSideSlope == null)
				{
				    m_dictionaryGutterShapeType_LeftSideSlope = (IHmIDToDoubleDictionary)GetFieldValues("GutterShapeType_LeftSideSlope");
				}
				return m_dictionaryGutterShapeType_LeftSideSlope;
			}
		}

		private IHmIDToDoubleDictionary GutterShapeType_RightSideSlopeDictionary
		{
			get
			{
				if (m_dictionaryGutterShapeType_RightSideSlope == null)
				{
				    m_dictionaryGutterShapeType_RightSideSlope = (IHmIDToDoubleDictionary)GetFieldValues("GutterShapeType_RightSideSlope");
				}
				return m_dictionaryGutterShapeType_RightSideSlope;
			}
		}

		private IHmIDToDoubleDictionary VShapedGutterType_CurbCrossSlopeDictionary
		{
			get
			{
				if (m_dictionaryVShapedGutterType_CurbCrossSlope == null)
				{
				    m_dictionaryVShapedGutterType_CurbCrossSlope = (IHmIDToDoubleDictionary)GetFieldValues("VShapedGutterType_CurbCrossSlope");
				}
				return m_dictionaryVShapedGutterType_CurbCrossSlope;
			}
		}

		private IHmIDToDoubleDictionary Physical_GutterWidthDictionary
		{
			get
			{
				if (m_dictionaryPhysical_GutterWidth == null)
				{
				    m_dictionaryPhysical_GutterWidth = (IHmIDToDoubleDictionary)GetFieldValues("Physical_GutterWidth");
				}
				return m_dictionaryPhysical_GutterWidth;
			}
		}

		private IHmIDToDoubleDictionary Physical_RoadCrossSlopeDictionary
		{
			get
			{
				if (m_dictionaryPhysical_RoadCrossSlope == null)
				{
				    m_dictionaryPhysical_RoadCrossSlope = (IHmIDToDoubleDictionary)GetFieldValues("Physical_RoadCrossSlope");
				}
				return m_dictionaryPhysical_RoadCrossSlope;
			}
		}

		private IHmIDToObjectDictionary CatalogGutterType_CatalogGutterIDDictionary
		{
			get
			{
				if (m_dictionaryCatalogGutterType_CatalogGutterID == null)
				{
				    m_dictionaryCatalogGutterType_CatalogGutterID = (IHmIDToObjectDictionary)GetFieldValues("CatalogGutterType_CatalogGutterID");
				}
				return m_dictionaryCatalogGutterType_CatalogGutterID;
			}
		}

		private IHmIDToObjectDictionary Physical_DepressedGutterDictionary
		{
			get
			{
				if (m_dictionaryPhysical_DepressedGutter == null)
				{
				    m_dictionaryPhysical_DepressedGutter = (IHmIDToObjectDictionary)GetFieldValues("Physical_DepressedGutter");
				}
				return m_dictionaryPhysical_DepressedGutter;
			}
		}

		private IHmIDToDoubleDictionary Physical_GutterCrossSlopeDictionary
		{
			get
			{
				if (m_dictionaryPhysical_GutterCrossSlope == null)
				{
				    m_dictionaryPhysical_GutterCrossSlope = (IHmIDToDoubleDictionary)GetFieldValues("Physical_GutterCrossSlope");
				}
				return m_dictionaryPhysical_GutterCrossSlope;
			}
		}

		private IHmIDToDoubleDictionary ParabolicGutterType_WidthDictionary
		{
			get
			{
				if (m_dictionaryParabolicGutterType_Width == null)
				{
				    m_dictionaryParabolicGutterType_Width = (IHmIDToDoubleDictionary)GetFieldValues("ParabolicGutterType_Width");
				}
				return m_dictionaryParabolicGutterType_Width;
			}
		}

		private IHmIDToDoubleDictionary ParabolicGutterType_HeightDictionary
		{
			get
			{
				if (m_dictionaryParabolicGutterType_Height == null)
				{
				    m_dictionaryParabolicGutterType_Height = (IHmIDToDoubleDictionary)GetFieldValues("ParabolicGutterType_Height");
				}
				return m_dictionaryParabolicGutterType_Height;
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

		private IHmIDToDoubleDictionary HMIGeometryScaledLengthDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometryScaledLength == null)
				{
				    m_dictionaryHMIGeometryScaledLength = (IHmIDToDoubleDictionary)GetFieldValues("HMIGeometryScaledLength");
				}
				return m_dictionaryHMIGeometryScaledLength;
			}
		}

		private IHmIDToObjectDictionary HMITopologyStartNodeIDDictionary
		{
			get
			{
				if (m_dictionaryHMITopologyStartNodeID == null)
				{
				    m_dictionaryHMITopologyStartNodeID = (IHmIDToObjectDictionary)GetFieldValues("HMITopologyStartNodeID");
				}
				return m_dictionaryHMITopologyStartNodeID;
			}
		}

		private IHmIDToObjectDictionary HMITopologyStopNodeIDDictionary
		{
			get
			{
				if (m_dictionaryHMITopologyStopNodeID == null)
				{
				    m_dictionaryHMITopologyStopNodeID = (IHmIDToObjectDictionary)GetFieldValues("HMITopologyStopNodeID");
				}
				return m_dictionaryHMITopologyStopNodeID;
			}
		}

		private IHmIDToDoubleDictionary Physical_GutterManningsNDictionary
		{
			get
			{
				if (m_dictionaryPhysical_GutterManningsN == null)
				{
				    m_dictionaryPhysical_GutterManningsN = (IHmIDToDoubleDictionary)GetFieldValues("Physical_GutterManningsN");
				}
				return m_dictionaryPhysical_GutterManningsN;
			}
		}

		private IHmIDToObjectDictionary Physical_GutterMaterialDictionary
		{
			get
			{
				if (m_dictionaryPhysical_GutterMaterial == null)
				{
				    m_dictionaryPhysical_GutterMaterial = (IHmIDToObjectDictionary)GetFieldValues("Physical_GutterMaterial");
				}
				return m_dictionaryPhysical_GutterMaterial;
			}
		}

		/// <summary>
		/// Maps each field name to its fallback value, filled only by Initialize.
		/// </summary>
		private IDictionary NameToField
		{
			get { return m_dictionaryNameToIEditField; }
		}

		#endregion Private Properties

		#region Class-wide Fields

    private IHmIDToObjectDictionary m_dictionaryIrregularGutterCrossSectionCount;
    private IHmIDToObjectDictionary m_dictionaryIrregularGutterCrossSection;
    private IHmIDToObjectDictionary m_dictionaryGutterShape;
    private IHmIDToDoubleDictionary m_dictionaryPhysical_DitchBottomWidth;
    private IHmIDToDoubleDictionary m_dictionaryPhysical_MaximumGutterDepth;
    private IHmIDToObjectDictionary m_dictionaryGutterLinkGutterType;
    private IHmIDToDoubleDictionary m_dictionaryGutterShapeType_LeftSideSlope;
    private IHmIDToDoubleDictionary m_dictionaryGutterShapeType_RightSideSlope;
    private IHmIDToDoubleDictionary m_dictionaryVShapedGutterType_CurbCrossSlope;
    private IHmIDToDoubleDictionary m_dictionaryPhysical_GutterWidth;
    private IHmIDToDoubleDictionary m_dictionaryPhysical_RoadCrossSlope;
    private IHmIDToObjectDictionary m_dictionaryCatalogGutterType_CatalogGutterID;
    private IHmIDToObjectDictionary m_dictionaryPhysical_DepressedGutter;
    private IHmIDToDoubleDictionary m_dictionaryPhysical_GutterCrossSlope;
    private IHmIDToDoubleDictionary m_dictionaryParabolicGutterType_Height;
    private IHmIDToDoubleDictionary m_dictionaryParabolicGutterType_Width;
    private IHmIDToObjectDictionary m_dictionaryHMIGeometry;
    private IHmIDToDoubleDictionary m_dictionaryHMIGeometryScaledLength;
    private IHmIDToObjectDictionary m_dictionaryHMITopologyStartNodeID;
    private IHmIDToObjectDictionary m_dictionaryHMITopologyStopNodeID;
    private IHmIDToDoubleDictionary m_dictionaryPhysical_GutterManningsN;
    private IHmIDToObjectDictionary m_dictionaryPhysical_GutterMaterial;

		/// <summary>
		/// Field name to alternative type name, used to find the reader that serves a field.
		/// </summary>
		private IDictionary m_dictionaryAlternativeType = new Hashtable();
		private IDictionary m_dictionaryDataReaders = new Hashtable();
		/// <summary>
		/// Field name to Unit. Stays null until AddUnit or FieldUnits first needs it.
		/// </summary>
		private IDictionary m_dictionaryUnits = null;

		private IDictionary m_dictionaryNameToIEditField = null;
		private bool m_boolIsDisposed = false;
		#endregion Class-wide Fields

	}

	#endregion GutterLinkElementInput
}
