/*
 * Serves the values of named fields for cross-section node elements, looked up by element id for
 * the active scenario: trapezoidal dimensions, roughness settings, transition settings,
 * irregular-channel settings, material and point geometry. Initialize walks every alternative type
 * that element type 9 supports, opens a data reader on the active alternative's record, and
 * records which alternative type owns each field and what its default value is. A field's values
 * are read lazily: the first accessor call pulls an id-keyed dictionary from the owning reader,
 * converted to any unit registered through AddUnit, and caches it. Ids missing from that
 * dictionary fall back to the field's default. Dispose drops every cache and disposes the readers,
 * so Initialize must run again before further reads.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Holds no data until Initialize has run. Each public accessor takes an element id and depends
	/// on the field maps and readers that Initialize builds.
	/// </summary>
	public class CrossSectionNodeElementInput : IDisposable
	{
		/// <summary>
		/// One lazily filled cache per field, keyed by element id. A null entry means "not loaded
		/// yet", so nulling one (through its XxxDispose method or Dispose) makes the next read
		/// reload it from the data reader. Double-valued fields use IHmIDToDoubleDictionary and the
		/// rest use IHmIDToObjectDictionary.
		/// </summary>
		private IHmIDToDoubleDictionary           m_dictionaryGradualType_TransitionLength;
		private IHmIDToObjectDictionary           m_dictionaryCxDataType;
		private IHmIDToDoubleDictionary           m_dictionaryCxPhys_BankChannelType_CxPhys_ChanMannsN;
		private IHmIDToDoubleDictionary           m_dictionaryCxPhys_BankChannelType_CxPhys_LeftMannN;
		private IHmIDToDoubleDictionary           m_dictionaryCxPhys_BankChannelType_CxPhys_RightMannN;
		private IHmIDToObjectDictionary           m_dictionaryCxPhys_ManningsNDepthListCount;
		private IHmIDToObjectDictionary           m_dictionaryCxPhys_ManningsNFlowListCount;
		private IHmIDToObjectDictionary           m_dictionaryCxPhys_RoughnessType;
		private IHmIDToDoubleDictionary           m_dictionaryCxPhys_SingleNType_CxPhys_ManningsN;
		private IHmIDToObjectDictionary           m_dictionaryGenericCxListCount;
		private IHmIDToDoubleDictionary           m_dictionaryGenericCxType_CxElevationsModifier;
		private IHmIDToDoubleDictionary           m_dictionaryGenericCxType_CxLeftBankStation;
		private IHmIDToDoubleDictionary           m_dictionaryGenericCxType_CxRightBankStation;
		private IHmIDToDoubleDictionary           m_dictionaryGenericCxType_CxStationsModifier;
		private IHmIDToObjectDictionary           m_dictionaryHMIGeometry;
		private IHmIDToObjectDictionary           m_dictionaryPhysical_CxMaterial;
		private IHmIDToObjectDictionary           m_dictionaryTransitionType;
		private IHmIDToDoubleDictionary           m_dictionaryTrapizoidalCxType_CxBottomWidth;
		private IHmIDToDoubleDictionary           m_dictionaryTrapizoidalCxType_CxChannelDepth;
		private IHmIDToDoubleDictionary           m_dictionaryTrapizoidalCxType_CxInvertElevation;
		private IHmIDToDoubleDictionary           m_dictionaryTrapizoidalCxType_CxLeftSideSlope;
		private IHmIDToDoubleDictionary           m_dictionaryTrapizoidalCxType_CxRightSideSlope;
		/// <summary>
		/// Field name to Unit, filled by AddUnit. It is consulted only when a field's cache is
		/// loaded, so a unit must be registered before that field's first read, or its cache
		/// dropped afterwards, for the conversion to take effect.
		/// </summary>
		private IDictionary                       m_dictionaryUnits;
		/// <summary>
		/// Field name to the name of the alternative type that defines it. GetFieldValues uses it
		/// to pick the right data reader.
		/// </summary>
		private IDictionary                       m_dictionaryAlternativeType  = new Hashtable();
		/// <summary>
		/// Alternative type name to the open data reader for that type's record in the active
		/// alternative. Dispose disposes these readers.
		/// </summary>
		private IDictionary                       m_dictionaryDataReaders      = new Hashtable();
		/// <summary>
		/// Field name to default value, set in Initialize. Accessors return this value when an id
		/// has no entry of its own.
		/// </summary>
		private IDictionary                       m_dictionaryNameToIEditField;
		/// <summary>
		/// Set false by Initialize and true by Dispose; exposed as IsDisposed.
		/// </summary>
		private Boolean                           m_boolIsDisposed;

      /// <summary>
      /// Leaves the field and reader maps empty or unset. Initialize must be called before any
      /// accessor is used.
      /// </summary>
      public CrossSectionNodeElementInput(){}

		/// <summary>
		/// Returns the cached value for the id, or the field's default when the id is absent.
		/// Example: if ids 5 and 7 have cached values and 9 is asked for, 9 gets the default that
		/// Initialize stored. The unboxing cast only succeeds if the stored default really is a
		/// boxed double.
		/// </summary>
		public double GradualType_TransitionLength(int aintId)
		{
			if (this.GradualType_TransitionLengthDictionary.Contains(aintId))
			{
				return (double)this.GradualType_TransitionLengthDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["GradualType_TransitionLength"];
			}
		}
		/// <summary>
		/// Drops only this field's cache. The next GradualType_TransitionLength call reloads it
		/// from the reader, picking up any unit added since the last load.
		/// </summary>
		public void GradualType_TransitionLengthDispose()
		{
			this.m_dictionaryGradualType_TransitionLength = null;
		}

		/// <summary>
		/// Registers the unit used to convert a field's values when its cache is loaded. Calling it
		/// again for the same field replaces the earlier unit.
		/// </summary>
		public void AddUnit(string astringFieldName, Unit aunit)
		{
			if (m_dictionaryUnits == null)
			{
				m_dictionaryUnits = new Hashtable();
			}
			this.FieldUnits[astringFieldName] = aunit;
		}

		/// <summary>
		/// Object-valued fields also test for a null entry, so an id whose stored value is null
		/// falls back to the default instead of failing the enum unbox.
		/// </summary>
		public CxDataTypeEnum CxDataType(int aintId)
		{
			if (this.CxDataTypeDictionary.Contains(aintId) && this.CxDataTypeDictionary[aintId] != null)
			{
				return (CxDataTypeEnum)this.CxDataTypeDictionary[aintId];
			}
			else
			{
				return (CxDataTypeEnum)this.NameToField["CxDataType"];
			}
		}
		public void CxDataTypeDispose()
		{
			this.m_dictionaryCxDataType = null;
		}

		public double CxPhys_BankChannelType_CxPhys_ChanMannsN(int aintId)
		{
			if (this.CxPhys_BankChannelType_CxPhys_ChanMannsNDictionary.Contains(aintId))
			{
				return (double)this.CxPhys_BankChannelType_CxPhys_ChanMannsNDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["BankChannelType_ChannelManningsN"];
			}
		}
		public void CxPhys_BankChannelType_CxPhys_ChanMannsNDispose()
		{
			this.m_dictionaryCxPhys_BankChannelType_CxPhys_ChanMannsN = null;
		}

		public double CxPhys_BankChannelType_CxPhys_LeftMannN(int aintId)
		{
			if (this.CxPhys_BankChannelType_CxPhys_LeftMannNDictionary.Contains(aintId))
			{
				return (double)this.CxPhys_BankChannelType_CxPhys_LeftMannNDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["BankChannelType_LeftManningsN"];
			}
		}
		public void CxPhys_BankChannelType_CxPhys_LeftMannNDispose()
		{
			this.m_dictionaryCxPhys_BankChannelType_CxPhys_LeftMannN = null;
		}

		public double CxPhys_BankChannelType_CxPhys_RightMannN(int aintId)
		{
			if (this.CxPhys_BankChannelType_CxPhys_RightMannNDictionary.Contains(aintId))
			{
				return (double)this.CxPhys_BankChannelType_CxPhys_RightMannNDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["BankChannelType_RightManningsN"];
			}
		}
		public void CxPhys_BankChannelType_CxPhys_RightMannNDispose()
		{
			this.m_dictionaryCxPhys_BankChannelType_CxPhys_RightMannN = null;
		}

		/// <summary>
		/// Returns a stored count, or the "RoughnessDepthCurveCount" default when the id is absent
		/// or its value is null. Both the stored value and the default must be boxed ints for the
		/// cast to succeed.
		/// </summary>
		public int CxPhys_ManningsNDepthListCount(int aintId)
		{
			if (this.CxPhys_ManningsNDepthListCountDictionary.Contains(aintId) && this.CxPhys_ManningsNDepthListCountDictionary[aintId] != null)
			{
				return (int)this.CxPhys_ManningsNDepthListCountDictionary[aintId];
			}
			else
			{
				return (int)this.NameToField["RoughnessDepthCurveCount"];
			}
		}
		public void CxPhys_ManningsNDepthListCountDispose()
		{
			this.m_dictionaryCxPhys_ManningsNDepthListCount = null;
		}

		public int CxPhys_ManningsNFlowListCount(int aintId)
		{
			if (this.CxPhys_ManningsNFlowListCountDictionary.Contains(aintId) && this.CxPhys_ManningsNFlowListCountDictionary[aintId] != null)
			{
				return (int)this.CxPhys_ManningsNFlowListCountDictionary[aintId];
			}
			else
			{
				return (int)this.NameToField["RoughnessFlowCurveCount"];
			}
		}
		public void CxPhys_ManningsNFlowListCountDispose()
		{
			this.m_dictionaryCxPhys_ManningsNFlowListCount = null;
		}

		public RoughnessTypeEnum CxPhys_RoughnessType(int aintId)
		{
			if (this.CxPhys_RoughnessTypeDictionary.Contains(aintId) && this.CxPhys_RoughnessTypeDictionary[aintId] != null)
			{
				return (RoughnessTypeEnum)this.CxPhys_RoughnessTypeDictionary[aintId];
			}
			else
			{
				return (RoughnessTypeEnum)this.NameToField["RoughnessType"];
			}
		}
		public void CxPhys_RoughnessTypeDispose()
		{
			this.m_dictionaryCxPhys_RoughnessType = null;
		}

		public double CxPhys_SingleNType_CxPhys_ManningsN(int aintId)
		{
			if (this.CxPhys_SingleNType_CxPhys_ManningsNDictionary.Contains(aintId))
			{
				return (double)this.CxPhys_SingleNType_CxPhys_ManningsNDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["Physical_ManningsN"];
			}
		}
		public void CxPhys_SingleNType_CxPhys_ManningsNDispose()
		{
			this.m_dictionaryCxPhys_SingleNType_CxPhys_ManningsN = null;
		}

		/// <summary>
		/// Clears every field cache, the unit and field maps, and the alternative-type map. It then
		/// disposes each data reader and marks the instance disposed. Registered units are lost as
		/// well, so AddUnit calls must be repeated after a later Initialize.
		/// </summary>
		public void Dispose()
		{
			this.m_dictionaryTrapizoidalCxType_CxLeftSideSlope = null;
			this.m_dictionaryTrapizoidalCxType_CxRightSideSlope = null;
			this.m_dictionaryTrapizoidalCxType_CxChannelDepth = null;
			this.m_dictionaryCxDataType = null;
			this.m_dictionaryPhysical_CxMaterial = null;
			this.m_dictionaryCxPhys_BankChannelType_CxPhys_ChanMannsN = null;
			this.m_dictionaryCxPhys_BankChannelType_CxPhys_RightMannN = null;
			this.m_dictionaryCxPhys_BankChannelType_CxPhys_LeftMannN = null;
			this.m_dictionaryCxPhys_ManningsNFlowListCount = null;
			this.m_dictionaryCxPhys_ManningsNDepthListCount = null;
			this.m_dictionaryCxPhys_SingleNType_CxPhys_ManningsN = null;
			this.m_dictionaryCxPhys_RoughnessType = null;
			this.m_dictionaryGradualType_TransitionLength = null;
			this.m_dictionaryTransitionType = null;
			this.m_dictionaryGenericCxListCount = null;
			this.m_dictionaryGenericCxType_CxElevationsModifier = null;
			this.m_dictionaryGenericCxType_CxStationsModifier = null;
			this.m_dictionaryGenericCxType_CxRightBankStation = null;
			this.m_dictionaryGenericCxType_CxLeftBankStation = null;
			this.m_dictionaryTrapizoidalCxType_CxBottomWidth = null;
			this.m_dictionaryTrapizoidalCxType_CxInvertElevation = null;
			this.m_dictionaryHMIGeometry = null;
			this.m_dictionaryAlternativeType = null;
			this.m_dictionaryUnits = null;
			this.m_dictionaryNameToIEditField = null;

			// Null when Initialize never ran or Dispose already ran, so repeated Dispose calls
			// skip the reader loop.
			if (this.DataReaders != null)
			{
				// Iterates a copied list of the readers rather than the dictionary's live value
				// collection.
				IList dataReaders = new ArrayList(this.DataReaders.Values);
				for (int i=0; i < dataReaders.Count; i++)
				{
					((IAlternativeRecordDataReader)dataReaders[i]).Dispose();
				}
			}
			this.m_dictionaryDataReaders = null;

			// Accessors after this point need a fresh Initialize, because GetFieldValues relies on
			// the reader and field maps that were just cleared.
			this.m_boolIsDisposed = true;
		}

		/// <summary>
		/// Follows the same lookup as the other object-valued accessors. The
		/// "IrregularChannelCollectionCount" default must be a boxed int.
		/// </summary>
		public int GenericCxListCount(int aintId)
		{
			if (this.GenericCxListCountDictionary.Contains(aintId) && this.GenericCxListCountDictionary[aintId] != null)
			{
				return (int)this.GenericCxListCountDictionary[aintId];
			}
			else
			{
				return (int)this.NameToField["IrregularChannelCollectionCount"];
			}
		}
		public void GenericCxListCountDispose()
		{
			this.m_dictionaryGenericCxListCount = null;
		}

		public double GenericCxType_CxElevationsModifier(int aintId)
		{
			if (this.GenericCxType_CxElevationsModifierDictionary.Contains(aintId))
			{
				return (double)this.GenericCxType_CxElevationsModifierDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["IrregularChannelType_ElevationsModifier"];
			}
		}
		public void GenericCxType_CxElevationsModifierDispose()
		{
			this.m_dictionaryGenericCxType_CxElevationsModifier = null;
		}

		public double GenericCxType_CxLeftBankStation(int aintId)
		{
			if (this.GenericCxType_CxLeftBankStationDictionary.Contains(aintId))
			{
				return (double)this.GenericCxType_CxLeftBankStationDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["IrregularChannelType_LeftBankStation"];
			}
		}
		public void GenericCxType_CxLeftBankStationDispose()
		{
			this.m_dictionaryGenericCxType_CxLeftBankStation = null;
		}

		public double GenericCxType_CxRightBankStation(int aintId)
		{
			if (this.GenericCxType_CxRightBankStationDictionary.Contains(aintId))
			{
				return (double)this.GenericCxType_CxRightBankStationDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["IrregularChannelType_RightBankStation"];
			}
		}
		public void GenericCxType_CxRightBankStationDispose()
		{
			this.m_dictionaryGenericCxType_CxRightBankStation = null;
		}

		public double GenericCxType_CxStationsModifier(int aintId)
		{
			if (this.GenericCxType_CxStationsModifierDictionary.Contains(aintId))
			{
				return (double)this.GenericCxType_CxStationsModifierDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["IrregularChannelType_StationsModifier"];
			}
		}
		public void GenericCxType_CxStationsModifierDispose()
		{
			this.m_dictionaryGenericCxType_CxStationsModifier = null;
		}

		/// <summary>
		/// Drops the cached geometry, so the next X or Y call reloads the points from the data
		/// reader.
		/// </summary>
		public void HMIGeometryDispose()
		{
			this.m_dictionaryHMIGeometry = null;
		}

		/// <summary>
		/// Builds the field-to-type map, the default values and one data reader per supported
		/// alternative type. It must run before any accessor and again after Dispose. The dataset
		/// is expected to be a DynamicDomainDataSet, because of the cast used to size the
		/// default-value map.
		/// </summary>
		public void Initialize(IDomainDataSet adomainDataSet)
		{
			// Saves the current product filter, then clears it while the alternative types and
			// their fields are enumerated.
			string activeProductFilter = adomainDataSet.DomainDataSetType().ActiveProductFilter;

			// Clearing the filter makes the alternative types and field types read below
			// unfiltered by it.
			adomainDataSet.DomainDataSetType().ActiveProductFilter = null;
			try
			{
				this.m_boolIsDisposed = false;

				// Passed to DomainElementType, AlternativeRecord and FieldTypes, so all three
				// calls refer to the same element type.
				int                 intCrossSectionId = 9;
				// The active scenario decides which alternative of each type is read.
				IScenario           iscenario         = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);
				HmIDCollection      hmIDCollection    = adomainDataSet.DomainDataSetType().DomainElementType(intCrossSectionId).SupportedAlternativeTypeIDs();			

				// Sized from the element manager's supported field count. The alternative-type map
				// gets a fixed initial capacity, and the reader map gets one slot per alternative
				// type.
				this.m_dictionaryNameToIEditField = new Hashtable(((DynamicDomainDataSet)adomainDataSet).CrossSectionNodeElementManager.SupportedFields().Count);
				this.m_dictionaryAlternativeType = new Hashtable(150);
				this.m_dictionaryDataReaders = new Hashtable(hmIDCollection.Count);
				for (int i=0; i < hmIDCollection.Count; i++)
				{
					IAlternativeType ialternativetype = adomainDataSet.DomainDataSetType().AlternativeType(hmIDCollection[i]);
					// Looks up the alternative id that the scenario uses for this type. That
					// alternative's record for the element type supplies the data reader.
					int              intAlternativeID = iscenario.AlternativeID(ialternativetype.Id);
					IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(ialternativetype.Id);
					IAlternative     ialternative     = (IAlternative)alternativeManager.Element(intAlternativeID);
					IAlternativeRecord ialternativerecord = ialternative.AlternativeRecord(intCrossSectionId);
					IAlternativeRecordDataReader dataReader = ialternativerecord.GetDataReader();
					// Readers are keyed by type name, so a repeated name would replace the earlier
					// reader.
					this.DataReaders[ialternativetype.Name] = dataReader;
					FieldTypeCollection fieldtypecollection = ialternativetype.FieldTypes(intCrossSectionId);
					for (int j=0; j < fieldtypecollection.Count; j++)
					{
						// If two alternative types define a field with the same name, the type
						// processed last owns it, both here and for its default.
						this.FieldToAlternativeType[fieldtypecollection[j].Name] = ialternativetype.Name;
						if (fieldtypecollection[j].FieldDataType() != FieldDataType.Referenced)
						{
							this.NameToField[fieldtypecollection[j].Name] = fieldtypecollection[j].DefaultValue();
						}
						else
						{
							// Referenced fields get a default of boxed int 0 rather than the field
							// type's DefaultValue.
							this.NameToField[fieldtypecollection[j].Name] = 0;
						}
					}
				}
			}
			finally
			{
			
				// Restores the saved filter even when setup throws. A filter that was null
				// beforehand is left null, which matches its state before the call.
				if (activeProductFilter != null) 
				{
					adomainDataSet.DomainDataSetType().ActiveProductFilter = activeProductFilter;
				}
			}
		}

		/// <summary>
		/// Returns the material string for the id, or the "Physical_Material" default when the id
		/// is absent or its value is null.
		/// </summary>
		public string Physical_CxMaterial(int aintId)
		{
			if (this.Physical_CxMaterialDictionary.Contains(aintId) && this.Physical_CxMaterialDictionary[aintId] != null)
			{
				return (string)this.Physical_CxMaterialDictionary[aintId];
			}
			else
			{
				return (string)this.NameToField["Physical_Material"];
			}
		}
		public void Physical_CxMaterialDispose()
		{
			this.m_dictionaryPhysical_CxMaterial = null;
		}

		/// <summary>
		/// Same null-aware lookup as CxDataType. The "TransitionType" default must unbox to
		/// TransitionTypeEnum.
		/// </summary>
		public TransitionTypeEnum TransitionType(int aintId)
		{
			if (this.TransitionTypeDictionary.Contains(aintId) && this.TransitionTypeDictionary[aintId] != null)
			{
				return (TransitionTypeEnum)this.TransitionTypeDictionary[aintId];
			}
			else
			{
				return (TransitionTypeEnum)this.NameToField["TransitionType"];
			}
		}
		public void TransitionTypeDispose()
		{
			this.m_dictionaryTransitionType = null;
		}

		/// <summary>
		/// The field name used in the fallback must match the one used in
		/// TrapizoidalCxType_CxBottomWidthDictionary. Otherwise the default would come from a
		/// different field, or be null and fail the cast.
		/// </summary>
		public double TrapizoidalCxType_CxBottomWidth(int aintId)
		{
			if (this.TrapizoidalCxType_CxBottomWidthDictionary.Contains(aintId))
			{
				return (double)this.TrapizoidalCxType_CxBottomWidthDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["TrapizoidalCxType_CxBottomWidth"];
			}
		}
		public void TrapizoidalCxType_CxBottomWidthDispose()
		{
			this.m_dictionaryTrapizoidalCxType_CxBottomWidth = null;
		}

		public double TrapizoidalCxType_CxChannelDepth(int aintId)
		{
			if (this.TrapizoidalCxType_CxChannelDepthDictionary.Contains(aintId))
			{
				return (double)this.TrapizoidalCxType_CxChannelDepthDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["TrapizoidalCxType_CxChannelDepth"];
			}
		}
		public void TrapizoidalCxType_CxChannelDepthDispose()
		{
			this.m_dictionaryTrapizoidalCxType_CxChannelDepth = null;
		}

		/// <summary>
		/// Reads the "Physical_InvertElevation" field, both for its cached values and for its
		/// default, rather than a field named after this accessor.
		/// </summary>
		public double TrapizoidalCxType_CxInvertElevation(int aintId)
		{
			if (this.TrapizoidalCxType_CxInvertElevationDictionary.Contains(aintId))
			{
				return (double)this.TrapizoidalCxType_CxInvertElevationDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["Physical_InvertElevation"];
			}
		}
		public void TrapizoidalCxType_CxInvertElevationDispose()
		{
			this.m_dictionaryTrapizoidalCxType_CxInvertElevation = null;
		}

		public double TrapizoidalCxType_CxLeftSideSlope(int aintId)
		{
			if (this.TrapizoidalCxType_CxLeftSideSlopeDictionary.Contains(aintId))
			{
				return (double)this.TrapizoidalCxType_CxLeftSideSlopeDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["TrapizoidalCxType_CxLeftSideSlope"];
			}
		}
		public void TrapizoidalCxType_CxLeftSideSlopeDispose()
		{
			this.m_dictionaryTrapizoidalCxType_CxLeftSideSlope = null;
		}

		/// <summary>
		/// Like the other trapezoidal accessors, it checks only whether the key exists. A default
		/// that is not a boxed double makes the cast throw.
		/// </summary>
		public double TrapizoidalCxType_CxRightSideSlope(int aintId)
		{
			if (this.TrapizoidalCxType_CxRightSideSlopeDictionary.Contains(aintId))
			{
				return (double)this.TrapizoidalCxType_CxRightSideSlopeDictionary[aintId];
			}
			else
			{
				return (double)this.NameToField["TrapizoidalCxType_CxRightSideSlope"];
			}
		}
		public void TrapizoidalCxType_CxRightSideSlopeDispose()
		{
			this.m_dictionaryTrapizoidalCxType_CxRightSideSlope = null;
		}

		/// <summary>
		/// Geometry has no default to fall back on. An unknown id throws InvalidOperationException
		/// instead of returning a value. Each stored value must be a GeometryPoint.
		/// </summary>
		public double X(int aintId)
		{
			if (this.HMIGeometryDictionary.Contains(aintId))
			{
				return ((GeometryPoint)this.HMIGeometryDictionary[aintId]).X;
			}
			else
			{
				throw(new System.InvalidOperationException("Id (" + aintId.ToString() + ") + not found."));
			}
		}

		/// <summary>
		/// Reads the same cached geometry as X, so one load serves both coordinates of every id.
		/// </summary>
		public double Y(int aintId)
		{
			if (this.HMIGeometryDictionary.Contains(aintId))
			{
				return ((GeometryPoint)this.HMIGeometryDictionary[aintId]).Y;
			}
			else
			{
				throw(new System.InvalidOperationException("Id (" + aintId.ToString() + ") + not found."));
			}
		}

		/// <summary>
		/// True after Dispose and false after Initialize. A new instance reports false because the
		/// field starts unset.
		/// </summary>
		public Boolean IsDisposed
		{
			get
			{
				return this.m_boolIsDisposed;
			}
		}

		/// <summary>
		/// Finds the owning alternative type for the field, then that type's reader, and asks it
		/// for all values of the field keyed by element id. The field name must be one that
		/// Initialize registered, or no reader is found.
		/// </summary>
		private IDictionary GetFieldValues(string astringFieldName)
		{
			// When a unit is registered for the field, it is turned into a unit index and passed
			// to GetValues, so the values come back in that unit. Otherwise GetValues is called
			// without one.
			if (this.FieldUnits.Contains(astringFieldName))
			{		

				return ((IFieldCollectionDataReader)this.DataReaders[(string)this.FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, UnitConversionManager.Current.UnitIndexFor((Unit)this.FieldUnits[astringFieldName]));
			}
			else
			{
				return ((IFieldCollectionDataReader)this.DataReaders[(string)this.FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
			}
		}

		/// <summary>
		/// This getter and the others below share one pattern: load on the first read, then return
		/// the cached dictionary until something sets the field back to null.
		/// </summary>
		private IHmIDToDoubleDictionary GradualType_TransitionLengthDictionary
		{
			get
			{
				if(this.m_dictionaryGradualType_TransitionLength == null)
				{
					this.m_dictionaryGradualType_TransitionLength = (IHmIDToDoubleDictionary)this.GetFieldValues("GradualType_TransitionLength");
				}
				return this.m_dictionaryGradualType_TransitionLength;
			}
		}

		private IHmIDToObjectDictionary CxDataTypeDictionary
		{
			get
			{
				if(this.m_dictionaryCxDataType == null)
				{
					this.m_dictionaryCxDataType = (IHmIDToObjectDictionary)this.GetFieldValues("CxDataType");
				}
				return this.m_dictionaryCxDataType;
			}
		}

		private IHmIDToDoubleDictionary CxPhys_BankChannelType_CxPhys_ChanMannsNDictionary
		{
			get
			{
				if(this.m_dictionaryCxPhys_BankChannelType_CxPhys_ChanMannsN == null)
				{
					this.m_dictionaryCxPhys_BankChannelType_CxPhys_ChanMannsN = (IHmIDToDoubleDictionary)this.GetFieldValues("BankChannelType_ChannelManningsN");
				}
				return this.m_dictionaryCxPhys_BankChannelType_CxPhys_ChanMannsN;
			}
		}

		private IHmIDToDoubleDictionary CxPhys_BankChannelType_CxPhys_LeftMannNDictionary
		{
			get
			{
				if(this.m_dictionaryCxPhys_BankChannelType_CxPhys_LeftMannN == null)
				{
					this.m_dictionaryCxPhys_BankChannelType_CxPhys_LeftMannN = (IHmIDToDoubleDictionary)this.GetFieldValues("BankChannelType_LeftManningsN");
				}
				return this.m_dictionaryCxPhys_BankChannelType_CxPhys_LeftMannN;
			}
		}

		private IHmIDToDoubleDictionary CxPhys_BankChannelType_CxPhys_RightMannNDictionary
		{
			get
			{
				if(this.m_dictionaryCxPhys_BankChannelType_CxPhys_RightMannN == null)
				{
					this.m_dictionaryCxPhys_BankChannelType_CxPhys_RightMannN = (IHmIDToDoubleDictionary)this.GetFieldValues("BankChannelType_RightManningsN");
				}
				return this.m_dictionaryCxPhys_BankChannelType_CxPhys_RightMannN;
			}
		}

		private IHmIDToObjectDictionary CxPhys_ManningsNDepthListCountDictionary
		{
			get
			{
				if(this.m_dictionaryCxPhys_ManningsNDepthListCount == null)
				{
					this.m_dictionaryCxPhys_ManningsNDepthListCount = (IHmIDToObjectDictionary)this.GetFieldValues("RoughnessDepthCurveCount");
				}
				return this.m_dictionaryCxPhys_ManningsNDepthListCount;
			}
		}

		private IHmIDToObjectDictionary CxPhys_ManningsNFlowListCountDictionary
		{
			get
			{
				if(this.m_dictionaryCxPhys_ManningsNFlowListCount == null)
				{
					this.m_dictionaryCxPhys_ManningsNFlowListCount = (IHmIDToObjectDictionary)this.GetFieldValues("RoughnessFlowCurveCount");
				}
				return this.m_dictionaryCxPhys_ManningsNFlowListCount;
			}
		}

		private IHmIDToObjectDictionary CxPhys_RoughnessTypeDictionary
		{
			get
			{
				if(this.m_dictionaryCxPhys_RoughnessType == null)
				{
					this.m_dictionaryCxPhys_RoughnessType = (IHmIDToObjectDictionary)this.GetFieldValues("RoughnessType");
				}
				return this.m_dictionaryCxPhys_RoughnessType;
			}
		}

		private IHmIDToDoubleDictionary CxPhys_SingleNType_CxPhys_ManningsNDictionary
		{
			get
			{
				if(this.m_dictionaryCxPhys_SingleNType_CxPhys_ManningsN == null)
				{
					this.m_dictionaryCxPhys_SingleNType_CxPhys_ManningsN = (IHmIDToDoubleDictionary)this.GetFieldValues("Physical_ManningsN");
				}
				return this.m_dictionaryCxPhys_SingleNType_CxPhys_ManningsN;
			}
		}

		/// <summary>
		/// Returns the reader map without creating one, so it is null after Dispose.
		/// </summary>
		private IDictionary DataReaders
		{
			get
			{
				return this.m_dictionaryDataReaders;
			}
		}

		/// <summary>
		/// Unlike FieldUnits, this map is never created on demand. It is replaced in Initialize and
		/// cleared by Dispose.
		/// </summary>
		private IDictionary FieldToAlternativeType
		{
			get
			{
				return this.m_dictionaryAlternativeType;
			}
		}

		/// <summary>
		/// Creates an empty unit map on demand, so lookups work before any AddUnit call and after
		/// Dispose.
		/// </summary>
		private IDictionary FieldUnits
		{
			get
			{
				if (this.m_dictionaryUnits == null)
				{
					m_dictionaryUnits = new Hashtable();
				}
				return this.m_dictionaryUnits;
			}
		}

		private IHmIDToObjectDictionary GenericCxListCountDictionary
		{
			get
			{
				if(this.m_dictionaryGenericCxListCount == null)
				{
					this.m_dictionaryGenericCxListCount = (IHmIDToObjectDictionary)this.GetFieldValues("IrregularChannelCollectionCount");
				}
				return this.m_dictionaryGenericCxListCount;
			}
		}

		private IHmIDToDoubleDictionary GenericCxType_CxElevationsModifierDictionary
		{
			get
			{
				if(this.m_dictionaryGenericCxType_CxElevationsModifier == null)
				{
					this.m_dictionaryGenericCxType_CxElevationsModifier = (IHmIDToDoubleDictionary)this.GetFieldValues("IrregularChannelType_ElevationsModifier");
				}
				return this.m_dictionaryGenericCxType_CxElevationsModifier;
			}
		}

		private IHmIDToDoubleDictionary GenericCxType_CxLeftBankStationDictionary
		{
			get
			{
				if(this.m_dictionaryGenericCxType_CxLeftBankStation == null)
				{
					this.m_dictionaryGenericCxType_CxLeftBankStation = (IHmIDToDoubleDictionary)this.GetFieldValues("IrregularChannelType_LeftBankStation");
				}
				return this.m_dictionaryGenericCxType_CxLeftBankStation;
			}
		}

		private IHmIDToDoubleDictionary GenericCxType_CxRightBankStationDictionary
		{
			get
			{
				if(this.m_dictionaryGenericCxType_CxRightBankStation == null)
				{
					this.m_dictionaryGenericCxType_CxRightBankStation = (IHmIDToDoubleDictionary)this.GetFieldValues("IrregularChannelType_RightBankStation");
				}
				return this.m_dictionaryGenericCxType_CxRightBankStation;
			}
		}

		private IHmIDToDoubleDictionary GenericCxType_CxStationsModifierDictionary
		{
			get
			{
				if(this.m_dictionaryGenericCxType_CxStationsModifier == null)
				{
					this.m_dictionaryGenericCxType_CxStationsModifier = (IHmIDToDoubleDictionary)this.GetFieldValues("IrregularChannelType_StationsModifier");
				}
				return this.m_dictionaryGenericCxType_CxStationsModifier;
			}
		}

		/// <summary>
		/// Loaded from the "HMIGeometry" field. Its entries are cast to GeometryPoint by X and Y.
		/// </summary>
		private IHmIDToObjectDictionary HMIGeometryDictionary
		{
			get
			{
				if(this.m_dictionaryHMIGeometry == null)
				{
					this.m_dictionaryHMIGeometry = (IHmIDToObjectDictionary)this.GetFieldValues("HMIGeometry");
				}
				return this.m_dictionaryHMIGeometry;
			}
		}

		private IHmIDToObjectDictionary Physical_CxMaterialDictionary
		{
			get
			{
				if(this.m_dictionaryPhysical_CxMaterial == null)
				{
					this.m_dictionaryPhysical_CxMaterial = (IHmIDToObjectDictionary)this.GetFieldValues("Physical_Material");
				}
				return this.m_dictionaryPhysical_CxMaterial;
			}
		}

		private IHmIDToObjectDictionary TransitionTypeDictionary
		{
			get
			{
				if(this.m_dictionaryTransitionType == null)
				{
					this.m_dictionaryTransitionType = (IHmIDToObjectDictionary)this.GetFieldValues("TransitionType");
				}
				return this.m_dictionaryTransitionType;
			}
		}

		private IHmIDToDoubleDictionary TrapizoidalCxType_CxBottomWidthDictionary
		{
			get
			{
				if(this.m_dictionaryTrapizoidalCxType_CxBottomWidth == null)
				{
					this.m_dictionaryTrapizoidalCxType_CxBottomWidth = (IHmIDToDoubleDictionary)this.GetFieldValues("TrapizoidalCxType_CxBottomWidth");
				}
				return this.m_dictionaryTrapizoidalCxType_CxBottomWidth;
			}
		}

		private IHmIDToDoubleDictionary TrapizoidalCxType_CxChannelDepthDictionary
		{
			get
			{
				if(this.m_dictionaryTrapizoidalCxType_CxChannelDepth == null)
				{
					this.m_dictionaryTrapizoidalCxType_CxChannelDepth = (IHmIDToDoubleDictionary)this.GetFieldValues("TrapizoidalCxType_CxChannelDepth");
				}
				return this.m_dictionaryTrapizoidalCxType_CxChannelDepth;
			}
		}

		private IHmIDToDoubleDictionary TrapizoidalCxType_CxInvertElevationDictionary
		{
			get
			{
				if(this.m_dictionaryTrapizoidalCxType_CxInvertElevation == null)
				{
					// The key "Physical_InvertElevation" must stay the same as the fallback key in
					// TrapizoidalCxType_CxInvertElevation.
					this.m_dictionaryTrapizoidalCxType_CxInvertElevation = (IHmIDToDoubleDictionary)this.GetFieldValues("Physical_InvertElevation");
				}
				return this.m_dictionaryTrapizoidalCxType_CxInvertElevation;
			}
		}

		private IHmIDToDoubleDictionary TrapizoidalCxType_CxLeftSideSlopeDictionary
		{
			get
			{
				if(this.m_dictionaryTrapizoidalCxType_CxLeftSideSlope == null)
				{
					this.m_dictionaryTrapizoidalCxType_CxLeftSideSlope = (IHmIDToDoubleDictionary)this.GetFieldValues("TrapizoidalCxType_CxLeftSideSlope");
				}
				return this.m_dictionaryTrapizoidalCxType_CxLeftSideSlope;
			}
		}

		private IHmIDToDoubleDictionary TrapizoidalCxType_CxRightSideSlopeDictionary
		{
			get
			{
				if(this.m_dictionaryTrapizoidalCxType_CxRightSideSlope == null)
				{
					this.m_dictionaryTrapizoidalCxType_CxRightSideSlope = (IHmIDToDoubleDictionary)this.GetFieldValues("TrapizoidalCxType_CxRightSideSlope");
				}
				return this.m_dictionaryTrapizoidalCxType_CxRightSideSlope;
			}
		}

		/// <summary>
		/// Null before Initialize and after Dispose, so any fallback lookup at those times would
		/// fail.
		/// </summary>
		private IDictionary NameToField
		{
			get
			{
				return this.m_dictionaryNameToIEditField;
			}
		}
	}
}
