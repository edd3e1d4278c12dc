/*
 * Serves per-id field values for channel elements in the active scenario, falling back to each
 * field's default value when an id has none. Initialize walks every alternative type supported by
 * domain element type 4. For each one it keeps a data reader, records which alternative type owns
 * each field, and stores the field's default value. Each public accessor loads its field's
 * id-to-value dictionary from the owning reader on first use and caches it until the matching
 * *Dispose method clears it. Initialize must run before any accessor, and units must be added
 * before a field is first read.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ChannelElementInput : System.IDisposable
	{
		/// <summary>
		/// Per-field caches, each null until its property getter first loads it through
		/// GetFieldValues and null again after the field's *Dispose method or Dispose.
		/// </summary>
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryHMIGeometry;
		private Syrofen.Support.Support.IHmIDToDoubleDictionary m_dictionaryHMIGeometryScaledLength;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryHMITopologyStartNodeID;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryHMITopologyStopNodeID;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryOutputOptionsType;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryPhysical_HasFlapGate;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryPhysical_HasStartControlStructure;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryPhysical_HasStopControlStructure;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryPhysical_StartControlStructureID;
		private Syrofen.Support.Support.IHmIDToObjectDictionary m_dictionaryPhysical_StopControlStructure;

		/// <summary>
		/// Maps a field name to the Unit its values should be converted to when they are loaded; it
		/// is created lazily by AddUnit or FieldUnits.
		/// </summary>
		private System.Collections.IDictionary m_dictionaryUnits;		
		private System.Collections.IDictionary m_dictionaryAlternativeType = 
			new System.Collections.Hashtable();
		/// <summary>
		/// Maps each field name to its default value (0 for Referenced fields) and is filled by
		/// Initialize; accessors fall back to it when an id is missing.
		/// </summary>
		private System.Collections.IDictionary m_dictionaryNameToIEditField;

		/// <summary>
		/// Set by Dispose and cleared again by Initialize, so one instance can be disposed and
		/// initialized again.
		/// </summary>
		private bool m_boolIsDisposed;
		private System.Collections.IDictionary m_dictionaryDataReaders = 
			new System.Collections.Hashtable();

		public ChannelElementInput()
		{}

		/// <summary>
		/// Registers or replaces the unit for a field; it only affects values loaded afterwards, so
		/// a field already cached keeps its old units until its *Dispose method is called.
		/// </summary>
		public void AddUnit(System.String astringFieldName, Syrofen.Support.Units.Unit aunit)
		{
			if (m_dictionaryUnits == null)
			{
				m_dictionaryUnits = 
					new System.Collections.Hashtable();
			}
			this.FieldUnits[astringFieldName] = aunit;
		}
		/// <summary>
		/// Drops every cached dictionary and disposes every data reader; Initialize must run again
		/// before accessors are used, because the readers and lookup tables are gone.
		/// </summary>
		public void Dispose()
		{
			m_dictionaryOutputOptionsType = null;
			m_dictionaryPhysical_StopControlStructure = null;
			m_dictionaryPhysical_HasStopControlStructure = null;
			m_dictionaryPhysical_StartControlStructureID = null;
			m_dictionaryPhysical_HasStartControlStructure = null;
			m_dictionaryPhysical_HasFlapGate = null;
			m_dictionaryHMITopologyStopNodeID = null;
			m_dictionaryHMITopologyStartNodeID = null;
			m_dictionaryHMIGeometry = null;
			m_dictionaryHMIGeometryScaledLength = null;
			m_dictionaryAlternativeType = null;
			m_dictionaryUnits = null;
			m_dictionaryNameToIEditField = null;

			// DataReaders can already be null after an earlier Dispose, so a second call skips the
			// reader loop.
			if (DataReaders != null)
			{
				// Copies the reader values into a list so the loop runs by index over a fixed
				// snapshot instead of the Hashtable's live value collection.
				System.Collections.IList recordDatas = 
					new System.Collections.ArrayList(DataReaders.Values);
				for (System.Int32 i = 0; i < recordDatas.Count; i++)
				{
					((Syrofen.Domain.IAlternativeRecordDataReader) recordDatas[i]).Dispose();
				}
			}
			m_dictionaryDataReaders = null;
			m_boolIsDisposed = true;
		}
		/// <summary>
		/// Unlike the other accessors, this checks only that the id is present, not that its stored
		/// value is non-null, before unboxing it as a double.
		/// </summary>
		public double HMIGeometryScaledLength(int aintId)
		{
			if (HMIGeometryScaledLengthDictionary.Contains(aintId))
			{
				return (double) HMIGeometryScaledLengthDictionary[aintId];
			}
			// Ids absent from the loaded values get the field's default from Initialize; the
			// unboxing cast needs that default to be a boxed double.
			return (double) NameToField["HMIGeometryScaledLength"];
		}
		/// <summary>
		/// Clears only this field's cache, so the next HMIGeometryScaledLength call reloads the
		/// values, picking up any unit added since.
		/// </summary>
		public void HMIGeometryScaledLengthDispose()
		{
			m_dictionaryHMIGeometryScaledLength = null;
		}
		/// <summary>
		/// For example, on the first call with id 7 the getter loads the field's values; if 7 maps
		/// to a boxed 12 the result is 12, and if 7 is absent or maps to null the default stored by
		/// Initialize is returned.
		/// </summary>
		public int HMITopologyStartNodeID(int aintId)
		{
			if (HMITopologyStartNodeIDDictionary.Contains(aintId) && (HMITopologyStartNodeIDDictionary[aintId] != null))
			{
				return (int) HMITopologyStartNodeIDDictionary[aintId];
			}
			return (int) NameToField["HMITopologyStartNodeID"];
		}
		public void HMITopologyStartNodeIDDispose()
		{
			m_dictionaryHMITopologyStartNodeID = null;
		}
		public int HMITopologyStopNodeID(int aintId)
		{
			if (HMITopologyStopNodeIDDictionary.Contains(aintId) && (HMITopologyStopNodeIDDictionary[aintId] != null))
			{
				return (int) HMITopologyStopNodeIDDictionary[aintId];
			}
			return (int) NameToField["HMITopologyStopNodeID"];
		}
		public void HMITopologyStopNodeIDDispose()
		{
			m_dictionaryHMITopologyStopNodeID = null;
		}
		/// <summary>
		/// Builds the reader and field tables for the scenario that is currently active; the cast
		/// further down requires adomainDataSet to be a DynamicDomainDataSet.
		/// </summary>
		public void Initialize(Syrofen.Domain.IDomainDataSet adomainDataSet)
		{
			// Resets the flag so a previously disposed instance reads as live again.
			this.m_boolIsDisposed = false;
			// The same id selects the domain element type, each alternative's record and the field
			// types below, so all three describe the same element type.
			System.Int32 intChannelElementId = 4;

			Syrofen.Domain.IScenario scenario = 
				(Syrofen.Domain.IScenario) adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);

			Syrofen.Support.Support.HmIDCollection channelElementAlternativeTypeIds = 
				adomainDataSet.DomainDataSetType().DomainElementType(intChannelElementId).SupportedAlternativeTypeIDs();

			// The size taken from the manager's supported fields is only an initial capacity;
			// Hashtable grows past it.
			m_dictionaryNameToIEditField = 
				new System.Collections.Hashtable(
				((DynamicDomainDataSet) adomainDataSet).ChannelElementManager.SupportedFields().Count);

			// Replacing these tables discards any mappings and readers from an earlier Initialize;
			// 150 is only an initial capacity.
			m_dictionaryAlternativeType = 
				new System.Collections.Hashtable(150);
			m_dictionaryDataReaders = 
				new System.Collections.Hashtable(channelElementAlternativeTypeIds.Count);

			for (System.Int32 i = 0; i < channelElementAlternativeTypeIds.Count; i++)
			{
				Syrofen.Domain.IAlternativeType alternativeType =
					adomainDataSet.DomainDataSetType().AlternativeType(channelElementAlternativeTypeIds[i]);

				// The active scenario picks which alternative of this type is read, so readers
				// reflect that scenario only.
				System.Int32 alternativeID = 
					scenario.AlternativeID(alternativeType.Id);

				Syrofen.Domain.IAlternativeManager alternativeManager = 
					adomainDataSet.AlternativeManager(alternativeType.Id);

				Syrofen.Domain.IAlternative alternative = 
					(Syrofen.Domain.IAlternative) alternativeManager.Element(alternativeID);

				Syrofen.Domain.IAlternativeRecord alternativeRecord = 
					alternative.AlternativeRecord(intChannelElementId);

				Syrofen.Domain.IAlternativeRecordDataReader alternativeRecordDataReader = 
					alternativeRecord.GetDataReader();

				// Readers are keyed by alternative type name; if two types share a name, the later
				// one replaces the earlier reader.
				this.DataReaders[alternativeType.Name] = 
					alternativeRecordDataReader;
				Syrofen.Domain.FieldTypeCollection fieldTypeCollection = alternativeType.FieldTypes(intChannelElementId);
				for (System.Int32 j = 0; j < fieldTypeCollection.Count; j++)
				{
					// A field name listed under several alternative types ends up mapped to the
					// last one in the loop, and GetFieldValues reads it from that type's reader.
					this.FieldToAlternativeType[fieldTypeCollection[j].Name] = alternativeType.Name;
					// Referenced fields get 0 as their default instead of the field type's
					// DefaultValue.
					if (fieldTypeCollection[j].FieldDataType() != (Syrofen.Support.Support.FieldDataType.Referenced)) 
						NameToField[fieldTypeCollection[j].Name] = fieldTypeCollection[j].DefaultValue();
					else
						NameToField[fieldTypeCollection[j].Name] = 0;			}
			}
		}
		/// <summary>
		/// The stored value or default is unboxed to OutputOptionsTypeEnum, so it must hold that
		/// enum or its matching underlying integer type.
		/// </summary>
		public global::OutputOptionsTypeEnum OutputOptionsType(int aintId)
		{
			if (OutputOptionsTypeDictionary.Contains(aintId) && (OutputOptionsTypeDictionary[aintId] != null))
			{
				return (global::OutputOptionsTypeEnum) OutputOptionsTypeDictionary[aintId];
			}
			return (global::OutputOptionsTypeEnum) NameToField["OutputOptionsType"];
		}
		public void OutputOptionsTypeDispose()
		{
			m_dictionaryOutputOptionsType = null;
		}
		/// <summary>
		/// Follows the same lazy-load-then-default pattern; a missing or null entry returns the
		/// boxed default, which must be a bool.
		/// </summary>
		public bool Physical_HasFlapGate(int aintId)
		{
			if (Physical_HasFlapGateDictionary.Contains(aintId) && (Physical_HasFlapGateDictionary[aintId] != null))
			{
				return (bool) Physical_HasFlapGateDictionary[aintId];
			}
			return (bool) NameToField["Physical_HasFlapGate"];
		}
		public void Physical_HasFlapGateDispose()
		{
			m_dictionaryPhysical_HasFlapGate = null;
		}
		public bool Physical_HasStartControlStructure(int aintId)
		{
			if (Physical_HasStartControlStructureDictionary.Contains(aintId) && (Physical_HasStartControlStructureDictionary[aintId] != null))
			{
				return (bool) Physical_HasStartControlStructureDictionary[aintId];
			}
			return (bool) NameToField["Physical_HasStartControlStructure"];
		}
		public void Physical_HasStartControlStructureDispose()
		{
			m_dictionaryPhysical_HasStartControlStructure = null;
		}
		public bool Physical_HasStopControlStructure(int aintId)
		{
			if (Physical_HasStopControlStructureDictionary.Contains(aintId) && (Physical_HasStopControlStructureDictionary[aintId] != null))
			{
				return (bool) Physical_HasStopControlStructureDictionary[aintId];
			}
			return (bool) NameToField["Physical_HasStopControlStructure"];
		}
		public void Physical_HasStopControlStructureDispose()
		{
			m_dictionaryPhysical_HasStopControlStructure = null;
		}
		public int Physical_StartControlStructureID(int aintId)
		{
			if (Physical_StartControlStructureIDDictionary.Contains(aintId) && (Physical_StartControlStructureIDDictionary[aintId] != null))
			{
				return (int) Physical_StartControlStructureIDDictionary[aintId];
			}
			return (int) NameToField["Physical_StartControlStructureID"];
		}
		public void Physical_StartControlStructureIDDispose()
		{
			m_dictionaryPhysical_StartControlStructureID = null;
		}
		/// <summary>
		/// Returns an int despite the name lacking "ID"; missing or null entries fall back to the
		/// default stored under the same name.
		/// </summary>
		public int Physical_StopControlStructure(int aintId)
		{
			if (Physical_StopControlStructureDictionary.Contains(aintId) && (Physical_StopControlStructureDictionary[aintId] != null))
			{
				return (int) Physical_StopControlStructureDictionary[aintId];
			}
			return (int) NameToField["Physical_StopControlStructure"];
		}
		public void Physical_StopControlStructureDispose()
		{
			m_dictionaryPhysical_StopControlStructure = null;
		}
		/// <summary>
		/// Reports only whether Dispose ran after the last Initialize; no accessor checks it.
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				return this.m_boolIsDisposed;
			}
		}
		/// <summary>
		/// Finds the alternative type that owns the field, takes that type's reader and asks it for
		/// all values of the field keyed by id. A name that Initialize never recorded yields a null
		/// type name, which Hashtable rejects as a key.
		/// </summary>
		private System.Collections.IDictionary GetFieldValues(
			System.String astringFieldName)
		{
			// When a unit was registered, the reader gets the unit index that
			// UnitConversionManager.Current reports for it, so values come back in that unit;
			// otherwise the reader's own unit is used.
			if (FieldUnits.Contains(astringFieldName))
			{
				return 
					((Syrofen.Domain.IAlternativeRecordDataReader) DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, 
					Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor((Syrofen.Support.Units.Unit) FieldUnits[astringFieldName]));
			}
			else
			{
				return 
					((Syrofen.Domain.IAlternativeRecordDataReader) DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
			}
		}
		private System.Collections.IDictionary DataReaders
		{
			get
			{
				return this.m_dictionaryDataReaders;
			}
		}
		private System.Collections.IDictionary FieldToAlternativeType
		{
			get
			{
				return this.m_dictionaryAlternativeType;
			}
		}
		/// <summary>
		/// Creates the table on first use so GetFieldValues can test it even when AddUnit was never
		/// called.
		/// </summary>
		private System.Collections.IDictionary FieldUnits
		{
			get
			{
				if (m_dictionaryUnits == null)
				{
					m_dictionaryUnits = new System.Collections.Hashtable();
				}
				return this.m_dictionaryUnits;
			}
		}
		/// <summary>
		/// Follows the same pattern as the other cache getters, loading from the reader only while
		/// its field is null.
		/// </summary>
		private Syrofen.Support.Support.IHmIDToObjectDictionary HMIGeometryDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometry == null)
				{
					m_dictionaryHMIGeometry = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("HMIGeometry");
				}
				return m_dictionaryHMIGeometry;
			}
		}
		private Syrofen.Support.Support.IHmIDToDoubleDictionary HMIGeometryScaledLengthDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometryScaledLength == null)
				{
					m_dictionaryHMIGeometryScaledLength = (Syrofen.Support.Support.IHmIDToDoubleDictionary) GetFieldValues("HMIGeometryScaledLength");
				}
				return m_dictionaryHMIGeometryScaledLength;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary HMITopologyStartNodeIDDictionary
		{
			get
			{
				if (m_dictionaryHMITopologyStartNodeID == null)
				{
					m_dictionaryHMITopologyStartNodeID = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("HMITopologyStartNodeID");
				}
				return m_dictionaryHMITopologyStartNodeID;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary HMITopologyStopNodeIDDictionary
		{
			get
			{
				if (m_dictionaryHMITopologyStopNodeID == null)
				{
					m_dictionaryHMITopologyStopNodeID = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("HMITopologyStopNodeID");
				}
				return m_dictionaryHMITopologyStopNodeID;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary OutputOptionsTypeDictionary
		{
			get
			{
				if (m_dictionaryOutputOptionsType == null)
				{
					m_dictionaryOutputOptionsType = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("OutputOptionsType");
				}
				return m_dictionaryOutputOptionsType;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary Physical_HasFlapGateDictionary
		{
			get
			{
				if (m_dictionaryPhysical_HasFlapGate == null)
				{
					m_dictionaryPhysical_HasFlapGate = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("Physical_HasFlapGate");
				}
				return m_dictionaryPhysical_HasFlapGate;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary Physical_HasStartControlStructureDictionary
		{
			get
			{
				if (m_dictionaryPhysical_HasStartControlStructure == null)
				{
					m_dictionaryPhysical_HasStartControlStructure = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("Physical_HasStartControlStructure");
				}
				return m_dictionaryPhysical_HasStartControlStructure;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary Physical_HasStopControlStructureDictionary
		{
			get
			{
				if (m_dictionaryPhysical_HasStopControlStructure == null)
				{
					m_dictionaryPhysical_HasStopControlStructure = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("Physical_HasStopControlStructure");
				}
				return m_dictionaryPhysical_HasStopControlStructure;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary Physical_StartControlStructureIDDictionary
		{
			get
			{
				if (m_dictionaryPhysical_StartControlStructureID == null)
				{
					m_dictionaryPhysical_StartControlStructureID = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("Physical_StartControlStructureID");
				}
				return m_dictionaryPhysical_StartControlStructureID;
			}
		}
		private Syrofen.Support.Support.IHmIDToObjectDictionary Physical_StopControlStructureDictionary
		{
			get
			{
				if (m_dictionaryPhysical_StopControlStructure == null)
				{
					m_dictionaryPhysical_StopControlStructure = (Syrofen.Support.Support.IHmIDToObjectDictionary) GetFieldValues("Physical_StopControlStructure");
				}
				return m_dictionaryPhysical_StopControlStructure;
			}
		}
		/// <summary>
		/// Null until Initialize runs, so any accessor that falls back to a default before that
		/// fails.
		/// </summary>
		private System.Collections.IDictionary NameToField
		{
			get
			{
				return this.m_dictionaryNameToIEditField;
			}
		}
	}
}
