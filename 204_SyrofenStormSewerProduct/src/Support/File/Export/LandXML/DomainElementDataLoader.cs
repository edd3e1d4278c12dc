/*
 * Builds one id-to-value dictionary per field for one kind of domain element and keeps them in a
 * table keyed by field name, so LandXML exporters can read any registered field of any element
 * with GetValue(fieldName, id). The constructor stores the data set, units, results flag and
 * engine name, then calls the abstract InitializeFieldsAndReaders, where a subclass fills the
 * table through the AddDictionary overloads. Values come from the alternatives used by the active
 * scenario and can be converted to a working unit. A field that the alternative type lacks can
 * instead be backed by a NullDictionary, which gives one default value for every id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	public abstract class DomainElementDataLoader
	{
		#region constructor

		public DomainElementDataLoader( IDomainDataSet dataSet, UnitsLandXmlElement units,
			bool hasResults, string calcEngine )
		{
			m_DomainDataSet = dataSet;
			m_Units = units;			
			m_boolHasResults = hasResults;
			m_stringCalcEngine = calcEngine;
			
			// The fields above are assigned first because overrides read them through
			// DomainDataSet and Units. A subclass's own constructor body has not run yet at this
			// point, so an override cannot depend on state that body would set.
			InitializeFieldsAndReaders();
		}
		
		#endregion
		#region Field variable
		IDomainDataSet m_DomainDataSet;
		protected UnitsLandXmlElement m_Units;
		bool m_boolHasResults;
		string m_stringCalcEngine;
		/// <summary>
		/// Maps a field name to an IDictionary of element id to value. Its initializer runs before
		/// the constructor body, so the table already exists when InitializeFieldsAndReaders adds
		/// to it.
		/// </summary>
		Hashtable m_FieldDictionary = new Hashtable();
		#endregion Field variable

		#region Methods
		protected abstract void InitializeFieldsAndReaders();

		/// <summary>
		/// Does two lookups: the field's dictionary by name, then the value by element id. If the
		/// name was never registered, the Hashtable returns null and the indexer call throws a
		/// NullReferenceException.
		/// </summary>
		public object GetValue(string fieldName, int id)
		{
			IDictionary idictionaryReader = (IDictionary)m_FieldDictionary[fieldName];
			return idictionaryReader[id];
		}

		/// <summary>
		/// Finds the alternative with the given id in the manager for that alternative type, then
		/// opens a reader over the named fields of that alternative's record for the domain element
		/// type.
		/// </summary>
		protected IAlternativeRecordDataReader GetDomainElementDataReader(AlternativeType altType,
				DomainElementType domType, string[] fieldNames, int altID)
		{
			IAlternativeManager altManager = m_DomainDataSet.AlternativeManager( (int)altType );
			IAlternative alt = (IAlternative)altManager.Element( altID );
			return alt.AlternativeRecord( (int)domType ).GetDataReader( fieldNames );
		}

		/// <summary>
		/// The active scenario decides which alternative of the requested type is used, so loaded
		/// values follow whichever scenario is active when the loader is built.
		/// </summary>
		protected int GetAlternativeID( AlternativeType alttype )
		{
			int activeScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element( activeScenarioID );
			return scenario.AlternativeID( (int)alttype );
		}
		
		/// <summary>
		/// Lets a subclass drop a registration, for example before adding the same name again,
		/// because Hashtable.Add throws ArgumentException on a duplicate key.
		/// </summary>
		protected void RemoveFromDictionary( string fieldName )
		{
			m_FieldDictionary.Remove( fieldName );
		}

		protected void AddDictionary( string fieldName, IDictionary dict )
		{
			m_FieldDictionary.Add( fieldName, dict );
		}

		protected void AddDictionary(string fieldName, IAlternativeRecordDataReader reader)
		{
			AddDictionary(fieldName, reader.GetValues(fieldName));
		}

		protected void AddDictionary( string fieldName, IAlternativeRecordDataReader reader, UnitConversionManager.UnitIndex unit )
		{
			AddDictionary( fieldName, reader.GetValues( fieldName, unit ) );
		}

		/// <summary>
		/// Reads the whole field for the alternative from the field manager. Passing the default
		/// UnitIndex leaves the field's working unit unchanged. Any other index is set on the field
		/// before GetValues, so values come back in that unit; the field must then be an
		/// IUnitizedField, or the cast throws.
		/// </summary>
		protected void AddDictionary( DomainElementType domType, AlternativeType altType,
															string fieldName, int altID, UnitConversionManager.UnitIndex unitIndex = default( UnitConversionManager.UnitIndex ) )
		{
			IField field = DomainDataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, altID);
			if (default( UnitConversionManager.UnitIndex ) != unitIndex)
				((IUnitizedField)field).WorkingUnitIndex = unitIndex;
			AddDictionary(fieldName, field.GetValues());
		}

		/// <summary>
		/// This method will check if the field exists, and if so simply add the field and values (like checking if
		/// a field's type exists).  If the field does not exist, then the default value will be returned for every id  
		/// </summary>
		protected void AddDictionaryCheckingIfExists<T>( DomainElementType domType, AlternativeType altType,
																		 string fieldName, T defaultValue )
		{
			// Existence is checked against the alternative type's field types, not against the
			// values. The alternative id comes from the active scenario, not from the caller.
			if ( this.AlternativeFieldExists( altType, fieldName ) )
			{
				int altID = GetAlternativeID( altType );
				AddDictionary( domType, altType, fieldName, altID, default( UnitConversionManager.UnitIndex ) );
			}
			else
				AddNullDictionary<T>( fieldName, defaultValue );
		}

		protected void AddNullDictionary<T>( string fieldName, T defaultValue )
		{
			AddDictionary( fieldName, new NullDictionary<T>( defaultValue ) );
		}

		private bool AlternativeFieldExists( AlternativeType altType, string fieldLabel )
		{
			IDomainDataSetType dsetType = this.DomainDataSet.DomainDataSetType();
			if ( dsetType.AlternativeTypeExists( (int)altType ) )
			{
				IAlternativeType altTyp = dsetType.AlternativeType( (int)altType );
				return altTyp.FieldTypeExists( fieldLabel );
			}

			return false;
		}

		/// <summary>
		/// Returns the constructor's default for every key read through the indexer. Every other
		/// member throws NotImplementedException, so AppendToDictionary, which calls Contains and
		/// Add, cannot be used on a field backed by this class.
		/// </summary>
		private class NullDictionary<T> : IDictionary
		{
			public NullDictionary( T defaultValue )
			{
				_defaultValue = defaultValue;
			}

			#region IDictionary Members

			public void Add( object key, object value )
			{
				throw new NotImplementedException();
			}

			public void Clear()
			{
				throw new NotImplementedException();
			}

			public bool Contains( object key )
			{
				throw new NotImplementedException();
			}

			public IDictionaryEnumerator GetEnumerator()
			{
				throw new NotImplementedException();
			}

			public bool IsFixedSize
			{
				get { throw new NotImplementedException(); }
			}

			public bool IsReadOnly
			{
				get { throw new NotImplementedException(); }
			}

			public ICollection Keys
			{
				get { throw new NotImplementedException(); }
			}

			public void Remove( object key )
			{
				throw new NotImplementedException();
			}

			public ICollection Values
			{
				get { throw new NotImplementedException(); }
			}

			public object this[object key]
			{
				get
				{
					return _defaultValue;
				}
				set
				{
					throw new NotImplementedException();
				}
			}

			#endregion

			#region ICollection Members

			public void CopyTo( Array array, int index )
			{
				throw new NotImplementedException();
			}

			public int Count
			{
				get { throw new NotImplementedException(); }
			}

			public bool IsSynchronized
			{
				get { throw new NotImplementedException(); }
			}

			public object SyncRoot
			{
				get { throw new NotImplementedException(); }
			}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator()
			{
				throw new NotImplementedException();
			}

			#endregion

			private T _defaultValue;
		}

		/// <summary>
		/// Merges values from another source into a field that is already registered. Only the ids
		/// in ids are visited, and vals is indexed by each of them, so vals must hold every listed
		/// id. If the field was never registered, the lookup yields null and the loop throws on its
		/// first id.
		/// </summary>
		protected void AppendToDictionary(string fieldName, HmIDCollection ids, IDictionary vals)
		{
			IDictionary idictRezOfField = (IDictionary)m_FieldDictionary[fieldName];
			for (int ii = 0; ii < ids.Count; ii++)
			{
				int nID = ids[ii];
				// An element held already keeps its value: a storm-sewer model's pump (139) is a base
				// node, whose values the node loader read with the other nodes'.
				if (!idictRezOfField.Contains(nID))
					idictRezOfField.Add(nID, vals[nID]);
			}
		}
		#endregion Methods




		protected IDomainDataSet DomainDataSet
		{
			get { return m_DomainDataSet; }
		}

		protected UnitsLandXmlElement Units
		{
			get { return m_Units; }
		}

		protected bool HasResults
		{
			get { return m_boolHasResults; }
		}

		protected string CalcEngine
		{
			get { return m_stringCalcEngine; }
		}

		/// <summary>
		/// Gets the composite engine registered as IxsalioProductEngine and asks which engine it
		/// has active for the current scenario. Subclasses compare this name with fixed engine
		/// names to decide which result fields to register.
		/// </summary>
		protected string NumericalEngineTypeName
		{
			get
			{
				int activeScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
				Syrofen.Domain.ModelingObjects.CompositeNumericalEngineBase compositeEngine
						= (Syrofen.Domain.ModelingObjects.CompositeNumericalEngineBase)DomainDataSet.NumericalEngine("IxsalioProductEngine");

				return compositeEngine.GetActiveNumericalEngine( activeScenarioID ).NumericalEngineTypeName;
			}
		}


	}
}
