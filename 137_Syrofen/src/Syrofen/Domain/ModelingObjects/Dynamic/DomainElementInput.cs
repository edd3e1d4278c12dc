using System;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{	
	/// <summary>
	/// Base for per-element-type input readers. Call Initialize before reading values, and Dispose
	/// afterwards to release the data readers it opens.
	/// </summary>
	public abstract class DomainElementInput: IDisposable
	{
		#region Constructor

		private Syrofen.Domain.DomainElementType m_DomainElementType = 0;
		public DomainElementInput(Syrofen.Domain.DomainElementType domType)
		{
			m_DomainElementType = domType;
		}

		#endregion

		#region Initialize method

		/// <summary>
		/// Opens a data reader per alternative type of the active scenario and
		/// records the default value of every field of the element type
		/// </summary>
		public void Initialize(IDomainDataSet adomainDataSet)
		{
			// Alternative IDs, field types and the element manager are all looked up by the
			// integer ID of the element type.
			int elementTypeID = (int) m_DomainElementType;
			IScenario scenario = (IScenario) adomainDataSet.ScenarioManager.Element(
				adomainDataSet.ScenarioManager.ActiveScenarioID);		//active
			HmIDCollection AlternativeTypeIDs = GetAlternativeTypeIDsToRead(adomainDataSet, elementTypeID);

			// Sized by the element type's supported field count. NameToField is null until
			// Initialize runs, so default lookups before then throw.
			m_dictionaryNameToIEditField = new Hashtable(adomainDataSet.DomainElementManager(elementTypeID).SupportedFields().Count);

			for(int typeIndex = 0; typeIndex < AlternativeTypeIDs.Count; typeIndex++)
			{
				IAlternativeType type = adomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypeIDs[typeIndex]);
				// The active scenario decides which alternative of each type is read, so values
				// follow the scenario that is active when Initialize is called.
				int alternativeId = scenario.AlternativeID(type.Id);
				IAlternativeManager altManager = adomainDataSet.AlternativeManager(type.Id);
				IAlternative alt = (IAlternative) altManager.Element(alternativeId);

				IAlternativeRecord record = alt.AlternativeRecord(elementTypeID);
				string[] fieldNames = GetFieldNamesToReadForAlternativeType(adomainDataSet, elementTypeID, AlternativeTypeIDs[typeIndex]);
				IAlternativeRecordDataReader dataReader;
				// A null field list from the override means the reader is opened for every field
				// of the record.
				if(fieldNames == null)
				{
					dataReader = record.GetDataReader();
				}
				else
				{
					dataReader = record.GetDataReader(fieldNames);
				}

				// Keyed by alternative type name. Calling Initialize twice overwrites the earlier
				// reader without disposing it.
				DataReaders[type.Name] = dataReader;
							
				FieldTypeCollection fieldTypes = type.FieldTypes(elementTypeID);
				for(int fieldIndex = 0; fieldIndex < fieldTypes.Count; fieldIndex++)
				{
					// If a field name appears in more than one alternative type, the type
					// processed last wins, and GetFieldValues reads from that type's reader.
					FieldToAlternativeType[fieldTypes[fieldIndex].Name] = type.Name;
					// Boolean fields take 0 as their default instead of the field type's own
					// default value.
					if(fieldTypes[fieldIndex].FieldDataType() != FieldDataType.Boolean)
					{
						NameToField[fieldTypes[fieldIndex].Name] = fieldTypes[fieldIndex].DefaultValue();
					}
					else
					{
						NameToField[fieldTypes[fieldIndex].Name] = 0;
					}
				}
			}
		}

		#endregion

		#region Dispose Methods

		// IAlternativeRecordDataReader implements IDisposable, clean them up...
		public virtual void Dispose()
		{
			// Disposes every reader opened by Initialize. The readers are copied into a list
			// before the loop.
			if(DataReaders != null)
			{
				ArrayList dataReaderList = new ArrayList(this.DataReaders.Values);
				for(int i=0; i<dataReaderList.Count; ++i)
				{
					((IAlternativeRecordDataReader)dataReaderList[i]).Dispose();
				}
			}
			// Clearing the reader map means GetFieldValues throws after Dispose. The owning cache
			// checks IsDisposed and builds a new instance.
			m_dictionaryDataReaders = null;

			// DomainNetworkElementInput reads this flag to decide whether to rebuild the cached
			// input.
			m_isDisposed = true;
		}

		public bool IsDisposed
		{
			get
			{
				return m_isDisposed;
			}
		}
		#endregion

		#region protected methods

		/// <summary>
		/// Get the alternative types ids that may be used to deice which fields to pull back from ReadDataValues
		/// </summary>
		/// <param name="domainDataSet">ID of domain data set from which data are being pulled.</param>
		/// <param name="elementTypeId">ID of domain element type</param>
		/// <returns>IDs of alternative types for which data should be read</returns>
		protected virtual HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
		{
			// By default, every alternative type the element type supports is read. Subclasses can
			// narrow this to fewer readers.
			return domainDataSet.DomainDataSetType().DomainElementType(elementTypeId).SupportedAlternativeTypeIDs();
		}

		/// <summary>
		/// Gets the field values by their field names
		/// </summary>
		protected virtual string[] GetFieldNamesToReadForAlternativeType(IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
		{
			// Returning null asks for all fields. Overrides return a subset to limit what is read.
			return null;
		}

		/// <summary>
		/// For each specific input object, such as ManholeInput, ChannelInput, KinematicwaveInput, we get the field and store the map of ids to actual values 
		/// </summary>
		protected IDictionary GetFieldValues(string astringFieldName)
		{
			// A field listed in FieldUnits is returned in that unit's index. Any other field is
			// returned without a unit argument.
			if(FieldUnits.Contains(astringFieldName))
			{
				// Throws if the field name was never mapped by Initialize, because the reader
				// lookup then yields null.
				return ((IFieldCollectionDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(
					astringFieldName,
					UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]));
			}
			else
			{
				return ((IFieldCollectionDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
			}
		}

		#endregion

		#region Protected Properties

		private IDictionary m_dictionaryAlternativeType = new Hashtable();
		/// <summary>
		/// Name of the field and the alternative type in which it appears so that the
		/// DataReader can be retrieved. This is used normally only during initialization.
		/// </summary>
		protected IDictionary FieldToAlternativeType
		{
			get
			{
				return m_dictionaryAlternativeType;
			}
		}

		private IDictionary m_dictionaryUnits = null;
		/// <summary>
		/// To retrieve a value in a different unit (like we need to compare it with other fields),
		/// we need a dictionary of the unit in which to retrieveithe value of a given field to get all corresponding fields with these units.
		/// This is only used during initialization.
		/// </summary>
		protected IDictionary FieldUnits 
		{ 
			get 
			{
				// Created lazily so that subclasses needing no unit conversion allocate nothing.
				if(m_dictionaryUnits==null)
				{
					m_dictionaryUnits = new Hashtable();
				}
				return m_dictionaryUnits; 
			} 
		}

		private IDictionary m_dictionaryDataReaders = new Hashtable();
		/// <summary>
		/// A Dictionary keyed by AlternativeType having values of AlternativeRecordDataReader to retreive
		/// the values of a give type from its corresponding file
		/// </summary>
		protected IDictionary DataReaders
		{
			get
			{
				return m_dictionaryDataReaders;
			}
		}

		private IDictionary m_dictionaryNameToIEditField;
		/// <summary>
		/// A dictionary that maps the name of a field to its default value
		/// </summary>
		protected IDictionary NameToField
		{
			get
			{
				return m_dictionaryNameToIEditField;
			}
		}

		
		private bool m_isDisposed = false;



		#endregion
	}
}
