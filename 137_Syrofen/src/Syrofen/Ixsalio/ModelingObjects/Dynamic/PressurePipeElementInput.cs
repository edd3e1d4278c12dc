/*
 * Reads pressure pipe input values in bulk from the active scenario's alternatives and serves them
 * by element Id. Initialize opens one data reader per alternative type and records which
 * alternative type supplies each field name, along with that field's default value. Each per-field
 * accessor loads that field's whole dictionary through GetFieldValues on first use, caches it, and
 * falls back to the stored default for ids not present. The matching ...Dispose methods drop one
 * cache so that the next call reads again. Initialize must run before any accessor, and Dispose
 * releases the readers, after which Initialize is needed again.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class PressurePipeElementInput : IDisposable
	{
		#region Dictionaries
		/// <summary>
		/// Per-field caches of values keyed by element Id; each starts null and is filled on first
		/// access.
		/// </summary>
		private IHmIDToObjectDictionary m_dictionaryHMIGeometry;
		private IHmIDToObjectDictionary m_dictionaryPhysical_SpecifyLocalMinorLoss;
		private IHmIDToDoubleDictionary m_dictionaryPhysical_CompositeMinorLoss;
		private IHmIDToDoubleDictionary m_dictionaryPhysical_CalculatedMinorLossCoefficient;
		private IHmIDToDoubleDictionary m_dictionaryHMIGeometryScaledLength;
		private IHmIDToObjectDictionary m_dictionaryHMITopologyStartNodeID;
		private IHmIDToObjectDictionary m_dictionaryHMITopologyStopNodeID;
		private IHmIDToDoubleDictionary m_dictionaryPhysical_PipeDiameter;
		#endregion

		#region Data
		/// <summary>
		/// Maps a field name to the name of the alternative type that supplies it, and is filled by
		/// Initialize.
		/// </summary>
		private IDictionary m_dictionaryAlternativeType = new Hashtable();
		
		/// <summary>
		/// Maps an alternative type name to its open data reader; Dispose disposes every reader in
		/// it.
		/// </summary>
		private IDictionary m_dictionaryDataReaders = new Hashtable();
		/// <summary>
		/// Optional map from field name to the Unit in which its values should be returned; it is
		/// filled only by AddUnit.
		/// </summary>
		private IDictionary m_dictionaryUnits;
		/// <summary>
		/// Despite its name, this maps each field name to its default value, or to 0 for collection
		/// fields, and is used as the fallback for missing ids.
		/// </summary>
		private IDictionary m_dictionaryNameToIEditField;
		private bool m_boolIsDisposed;
		#endregion

		#region Methods
		public PressurePipeElementInput()
		{
		}

		/// <summary>
		/// Has an effect only for a field whose dictionary has not been cached yet, because units
		/// are applied when GetFieldValues reads the field.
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
		/// Clears every cache and map and disposes the readers; after this call the accessors
		/// cannot work until Initialize runs again.
		/// </summary>
		public void Dispose()
		{
			m_dictionaryPhysical_PipeDiameter = null;
			m_dictionaryHMITopologyStopNodeID = null;
			m_dictionaryHMITopologyStartNodeID = null;
			m_dictionaryHMIGeometryScaledLength = null;
			m_dictionaryHMIGeometry = null;
			m_dictionaryPhysical_CalculatedMinorLossCoefficient = null;
			m_dictionaryPhysical_CompositeMinorLoss = null;
			m_dictionaryPhysical_SpecifyLocalMinorLoss = null;
			
			m_dictionaryAlternativeType = null;

			m_dictionaryUnits = null;
			m_dictionaryNameToIEditField = null;

			if (this.DataReaders != null)
			{
				// The reader values are copied into a list first and then each one is disposed.
				IList keys = new ArrayList(this.DataReaders.Values);
				for (int i = 0; i < keys.Count; i++)
				{
					((IAlternativeRecordDataReader)keys[i]).Dispose();
				}
			}
			m_dictionaryDataReaders = null;

			m_boolIsDisposed = true;
		}
		
		/// <summary>
		/// Returns the cached value for the id, or the field's default when the id is absent; for
		/// example, an id that has no entry returns the value Initialize stored under
		/// "HMIGeometryScaledLength".
		/// </summary>
		public double HMIGeometryScaledLength(int aintId)
		{
			if (HMIGeometryScaledLengthDictionary.Contains(aintId))
			{
				return (double)HMIGeometryScaledLengthDictionary[aintId];
			}
			
			return (double)NameToField["HMIGeometryScaledLength"];
		}
		/// <summary>
		/// Drops only this cache; the next HMIGeometryScaledLength call reads the whole field
		/// again.
		/// </summary>
		public void HMIGeometryScaledLengthDispose()
		{
			m_dictionaryHMIGeometryScaledLength = null;
		}
		public int HMITopologyStartNodeID(int aintId)
		{
			// Object-valued dictionaries can hold null, so a null entry also falls back to the
			// default, and the default itself is then cast to int.
			if (HMITopologyStartNodeIDDictionary.Contains(aintId) && HMITopologyStartNodeIDDictionary[aintId] != null)
			{
				return (int)HMITopologyStartNodeIDDictionary[aintId];
			}
			
			return (int)NameToField["HMITopologyStartNodeID"];
		}
		public void HMITopologyStartNodeIDDispose()
		{
			m_dictionaryHMITopologyStartNodeID = null;
		}
		public int HMITopologyStopNodeID(int aintId)
		{
			if (HMITopologyStopNodeIDDictionary.Contains(aintId) && HMITopologyStopNodeIDDictionary[aintId] != null)
			{
				return (int)HMITopologyStopNodeIDDictionary[aintId];
			}
			
			return (int)NameToField["HMITopologyStopNodeID"];
		}
		public void HMITopologyStopNodeIDDispose()
		{
			m_dictionaryHMITopologyStopNodeID = null;
		}

		/// <summary>
		/// Clears the product filter for the duration of the reads and sets m_boolIsDisposed back
		/// to false, so a disposed instance can be initialized again.
		/// </summary>
		public void Initialize(IDomainDataSet adomainDataSet)
		{
			m_boolIsDisposed = false;
			string activeProductFilter = adomainDataSet.DomainDataSetType().ActiveProductFilter;
			// The previous filter is restored in the finally block, but only when it was not null,
			// so a null filter stays null.
			adomainDataSet.DomainDataSetType().ActiveProductFilter = null;
			try
			{
				int elementTypeID = 14;
				IScenario scenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);
				// The IDs come back in the order 4, 2, 1, and that order decides which alternative
				// type wins when two types share a field name.
				HmIDCollection hmis = GetAlternativeTypeIDsToRead(adomainDataSet, elementTypeID);
				
				// The name map is sized from the number of fields that the pressure pipe manager
				// supports, which requires the data set to be an IxsalioDomainDataSet.
				this.m_dictionaryNameToIEditField = new Hashtable(((IxsalioDomainDataSet)adomainDataSet).PressurePipeElementManager.SupportedFields().Count);
				m_dictionaryAlternativeType = new Hashtable(150);
				m_dictionaryDataReaders = new Hashtable(hmis.Count);
				for (int h = 0; h < hmis.Count; h++)
				{
					IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(hmis[h]);
					int alternativeTypeId = scenario.AlternativeID(alternativeType.Id);
					IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
					IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeTypeId);
					IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeID);
				
					// A null result means that every field of the alternative type is read, and a
					// non-null array limits the reader to the named fields.
					string[] fieldNames = GetFieldNamesToReadForAlternativeType(adomainDataSet, elementTypeID, hmis[h]);
					IAlternativeRecordDataReader dataReader;
					if (fieldNames == null)
					{
						dataReader = alternativeRecord.GetDataReader();
					}
					else
					{
						dataReader = alternativeRecord.GetDataReader(fieldNames);
					}
					
					// Readers are keyed by alternative type name, which matches the values stored
					// in FieldToAlternativeType.
					DataReaders[alternativeType.Name] = dataReader;
					FieldTypeCollection fieldTypes = alternativeType.FieldTypes(elementTypeID);
					for (int i = 0; i < fieldTypes.Count; i++)
					{
						// A later alternative type overwrites an earlier mapping for the same
						// field name, so with the order 4, 2, 1 the type with ID 1 wins any
						// duplicate.
						FieldToAlternativeType[fieldTypes[i].Name] = alternativeType.Name;
						if (fieldTypes[i].FieldDataType() != FieldDataType.Collection)
						{
							// Scalar fields store their field type default, while collection
							// fields store 0 because they have no scalar default.
							NameToField[fieldTypes[i].Name] = fieldTypes[i].DefaultValue();
						}
						else
						{
							NameToField[fieldTypes[i].Name] = 0;
						}
					}
				}
			}
			finally
			{
				if (activeProductFilter != null)
				{
					adomainDataSet.DomainDataSetType().ActiveProductFilter = activeProductFilter;
				}
			}
		}
		/// <summary>
		/// Works like the other double accessors: it uses the cached value when the id is present,
		/// and otherwise returns the stored default for "Physical_PipeDiameter".
		/// </summary>
		public double Physical_PipeDiameter(int aintId)
		{
			if (Physical_PipeDiameterDictionary.Contains(aintId))
			{
				return (double)Physical_PipeDiameterDictionary[aintId];
			}
			
			return (double)NameToField["Physical_PipeDiameter"];
		}
		public void Physical_PipeDiameterDispose()
		{
			m_dictionaryPhysical_PipeDiameter = null;
		}
		
		public double Physical_CompositeMinorLoss(int aintId)
		{
			if (Physical_CompositeMinorLossDictionary.Contains(aintId))
			{
				return (double)Physical_CompositeMinorLossDictionary[aintId];
			}
			
			return (double)NameToField["Physical_CompositeMinorLoss"];
		}
		public void Physical_CompositeMinorLossDispose()
		{
			m_dictionaryPhysical_CompositeMinorLoss = null;
		}
		public double Physical_CalculatedMinorLossCoefficient(int aintId)
		{
			if (Physical_CalculatedMinorLossCoefficientDictionary.Contains(aintId))
			{
				return (double)Physical_CalculatedMinorLossCoefficientDictionary[aintId];
			}
			
			return (double)NameToField["Physical_CalculatedMinorLossCoefficient"];
		}
		public void Physical_CalculatedMinorLossCoefficientDispose()
		{
			m_dictionaryPhysical_CalculatedMinorLossCoefficient = null;
		}
		/// <summary>
		/// A missing id or a null entry returns the default for "Physical_SpecifyLocalMinorLoss"
		/// cast to bool.
		/// </summary>
		public bool Physical_SpecifyLocalMinorLoss(int aintId)
		{
			if (Physical_SpecifyLocalMinorLossDictionary.Contains(aintId) && Physical_SpecifyLocalMinorLossDictionary[aintId] != null)
			{
				return (bool)Physical_SpecifyLocalMinorLossDictionary[aintId];
			}
			
			return (bool)NameToField["Physical_SpecifyLocalMinorLoss"];
		}
		public void Physical_SpecifyLocalMinorLossDispose()
		{
			m_dictionaryPhysical_SpecifyLocalMinorLoss = null;
		}
		#endregion

		#region Support Methods
		/// <summary>
		/// Is Disposed
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				return m_boolIsDisposed;
			}
		}
		/// <summary>
		/// This method returns an HmIDCollection containing all of the hydraulic element alternative
		/// type IDs of alternatives that need to be read for this hydraulic element type.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="elementTypeId">The element type id.</param>
		protected virtual HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
		{
			HmIDCollection ids = new HmIDCollection();
			ids.Add(4);
			ids.Add(2);
			ids.Add(1);
			return ids;
		}
		/// <summary>
		/// This method returns the names of the fields to read from the alternative type with the specified id, 
		/// or null if all fields of this alternative type are to be read.
		/// </summary>
		protected virtual string[] GetFieldNamesToReadForAlternativeType(IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
		{
			// Only alternative type 4 is limited to the four listed physical fields; every other
			// type returns null, so all of its fields are read.
			if (alternativeType == 4)
			{
				return new string[] { "Physical_CompositeMinorLoss", "Physical_SpecifyLocalMinorLoss", "Physical_CalculatedMinorLossCoefficient", "Physical_PipeDiameter" };
			}
			return null;
		}

		#endregion

		#region Internal Methods and Properties
		/// <summary>
		/// Finds the alternative type for the field name, then that type's reader, and asks it for
		/// all values of the field, converted to the registered unit when AddUnit was called for
		/// that field.
		/// </summary>
		private IDictionary GetFieldValues(string astringFieldName)
		{
			if (this.FieldUnits.Contains(astringFieldName))
			{
				return ((IFieldCollectionDataReader)this.DataReaders[(string)this.FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, UnitConversionManager.Current.UnitIndexFor((Unit)this.FieldUnits[astringFieldName]));
			}
			else
			{
				return ((IFieldCollectionDataReader)this.DataReaders[(string)this.FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
			}
		}

		private IDictionary DataReaders
		{
			get
			{
				return m_dictionaryDataReaders;
			}
		}

		private IDictionary FieldToAlternativeType
		{
			get
			{
				return m_dictionaryAlternativeType;
			}
		}
		/// <summary>
		/// Creates the unit map on demand so that GetFieldValues can check it even when AddUnit was
		/// never called.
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
		private IHmIDToObjectDictionary HMIGeometryDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometry == null)
				{
					m_dictionaryHMIGeometry = (IHmIDToObjectDictionary)this.GetFieldValues("HMIGeometry");
				}
				return m_dictionaryHMIGeometry;
			}
		}
		/// <summary>
		/// Each lazy dictionary property casts the reader's result to the dictionary interface that
		/// its accessor expects, either double values or object values.
		/// </summary>
		private IHmIDToDoubleDictionary HMIGeometryScaledLengthDictionary
		{
			get
			{
				if (m_dictionaryHMIGeometryScaledLength == null)
				{
					m_dictionaryHMIGeometryScaledLength = (IHmIDToDoubleDictionary)this.GetFieldValues("HMIGeometryScaledLength");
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
					m_dictionaryHMITopologyStartNodeID = (IHmIDToObjectDictionary)this.GetFieldValues("HMITopologyStartNodeID");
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
					m_dictionaryHMITopologyStopNodeID = (IHmIDToObjectDictionary)this.GetFieldValues("HMITopologyStopNodeID");
				}
				return m_dictionaryHMITopologyStopNodeID;
			}
		}
		private IHmIDToDoubleDictionary Physical_PipeDiameterDictionary
		{
			get
			{
				if (m_dictionaryPhysical_PipeDiameter == null)
				{
					m_dictionaryPhysical_PipeDiameter = (IHmIDToDoubleDictionary)this.GetFieldValues("Physical_PipeDiameter");
				}
				return m_dictionaryPhysical_PipeDiameter;
			}
		}
		private IHmIDToObjectDictionary Physical_SpecifyLocalMinorLossDictionary
		{
			get
			{
				if (m_dictionaryPhysical_SpecifyLocalMinorLoss == null)
				{
					m_dictionaryPhysical_SpecifyLocalMinorLoss = (IHmIDToObjectDictionary)this.GetFieldValues("Physical_SpecifyLocalMinorLoss");
				}
				return m_dictionaryPhysical_SpecifyLocalMinorLoss;
			}
		}
		private IHmIDToDoubleDictionary Physical_CompositeMinorLossDictionary
		{
			get
			{
				if (m_dictionaryPhysical_CompositeMinorLoss == null)
				{
					m_dictionaryPhysical_CompositeMinorLoss = (IHmIDToDoubleDictionary)this.GetFieldValues("Physical_CompositeMinorLoss");
				}
				return m_dictionaryPhysical_CompositeMinorLoss;
			}
		}
		private IHmIDToDoubleDictionary Physical_CalculatedMinorLossCoefficientDictionary
		{
			get
			{
				if (m_dictionaryPhysical_CalculatedMinorLossCoefficient == null)
				{
					m_dictionaryPhysical_CalculatedMinorLossCoefficient = (IHmIDToDoubleDictionary)this.GetFieldValues("Physical_CalculatedMinorLossCoefficient");
				}
				return m_dictionaryPhysical_CalculatedMinorLossCoefficient;
			}
		}
		/// <summary>
		/// Returns the map filled by Initialize; it is null before Initialize runs and after
		/// Dispose.
		/// </summary>
		private IDictionary NameToField
		{
			get
			{
				return m_dictionaryNameToIEditField;
			}
		}
		#endregion
	}
}
