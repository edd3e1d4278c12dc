/*
 * Gives per-element read access to pond outlet structure input values for the active scenario,
 * keyed by element id. Initialize finds each alternative type supported by element type 8 and gets
 * the data reader for the alternative the active scenario selects. It also records which
 * alternative type owns each field name and that field's default value. Each typed accessor loads
 * a whole field's id-to-value table through GetFieldValues on first use and caches it. It falls
 * back to the field default when an id is missing or holds null. Initialize must run before any
 * accessor, and after Dispose the instance needs Initialize again.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PondOutletStructureElementInput : IDisposable
	{
		#region private data members

		/// <summary>
		/// Maps a field name to the name of the alternative type that supplies it; GetFieldValues
		/// uses this to pick the data reader.
		/// </summary>
		IDictionary m_dictionaryAlternativeType = new Hashtable();
        /// <summary>
        /// Maps an alternative type name to the data reader for the active scenario's alternative;
        /// Dispose disposes every reader held here.
        /// </summary>
        IDictionary m_dictionaryDataReaders = new Hashtable();
        /// <summary>
        /// Cached id-to-geometry-point table behind X and Y, loaded on first access.
        /// </summary>
        IDictionary m_dictionaryHMIGeometry;

        /// <summary>
        /// Maps a field name to that field's default value, filled by Initialize; the scalar
        /// accessors read from here when an element has no stored value.
        /// </summary>
        IDictionary m_dictionaryNameToIEditField;

        /// <summary>
        /// Cached id-to-value tables for the three scalar fields; null means not loaded, so the
        /// next read fetches the whole table again from its reader.
        /// </summary>
        IDictionary m_dictionaryPhysical_UpstreamPondID;
        IDictionary m_dictionaryPondCompositeOutletType_CompositeOutletStrucuteID;
        IDictionary m_dictionaryPondOutletDataType;
        /// <summary>
        /// Maps a field name to the Unit its values are converted into when loaded; fields with no
        /// entry are read without a unit index.
        /// </summary>
        IDictionary m_dictionaryUnits;
        bool m_boolIsDisposed = false;

		#endregion


		#region constructors and destructors

		public PondOutletStructureElementInput()
		{
		}

		#endregion constructors and destructors


		#region public methods

        /// <summary>
        /// A unit only takes effect when the field's table is next loaded, so one added after a
        /// cache was filled is ignored until that field's Dispose method clears the cache; a second
        /// call for the same field replaces the earlier unit.
        /// </summary>
        public void AddUnit(string astringFieldName, Unit aunit)
        {
            if (m_dictionaryUnits == null) m_dictionaryUnits = new Hashtable();
            FieldUnits[astringFieldName] = aunit;
        }

		public void Dispose()
		{
		    m_dictionaryPondCompositeOutletType_CompositeOutletStrucuteID = null;
		    
		    m_dictionaryPondOutletDataType = null;
		    
		    m_dictionaryPhysical_UpstreamPondID = null;
		    
		    m_dictionaryHMIGeometry = null;
		    
		    m_dictionaryAlternativeType = null;
		    
		    m_dictionaryUnits = null;
		    
		    m_dictionaryNameToIEditField = null;
		    
		    
		    // Readers are disposed from a copied list, so the loop never enumerates the live table
		    // while disposing.
		    if (DataReaders != null)
		    {
		        IList colDataReaders = new ArrayList(DataReaders.Values);

				for(int i = 0; i < colDataReaders.Count; i++)
				{
					((IAlternativeRecordDataReader)colDataReaders[i]).Dispose();
				}
		    }
		    

		    m_dictionaryDataReaders = null;
		    
		    m_boolIsDisposed = true;
		}

        /// <summary>
        /// Drops only the geometry cache, so the next X or Y call reloads it from the reader, for
        /// example after the data changed or a unit was added.
        /// </summary>
        public void HMIGeometryDispose()
        {
            m_dictionaryHMIGeometry = null;
        }

		public void Initialize(IDomainDataSet adomainDataSet)
		{
			// item of important note: this must be re-initialized if the DomainDataSet is told to reInitialize 
			// because it might be different when the DomainDataSet is re-intialized
			
			m_boolIsDisposed = false;
			// The same element type id goes to DomainElementType, AlternativeRecord and
			// FieldTypes, so all three lookups must refer to one element type.
			int aintModelElementTypeID = 8;
			IScenario ascenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);
			HmIDCollection colAlternativeTypeIDs = adomainDataSet.DomainDataSetType().DomainElementType(aintModelElementTypeID).SupportedAlternativeTypeIDs();

			// Every table is rebuilt from scratch here, so field mappings and defaults from an
			// earlier dataset do not carry over; the sizes passed in are only capacity hints.
			m_dictionaryNameToIEditField = new Hashtable(((DynamicDomainDataSet)adomainDataSet).PondOutletStructureElementManager.SupportedFields().Count);
			m_dictionaryAlternativeType = new Hashtable(150);
			m_dictionaryDataReaders = new Hashtable(colAlternativeTypeIDs.Count);
			for(int i = 0; i < colAlternativeTypeIDs.Count; i++)
			{
				IAlternativeType aalternativeType = adomainDataSet.DomainDataSetType().AlternativeType(colAlternativeTypeIDs[i]);
				// The active scenario selects one alternative per alternative type, and that
				// alternative's record for this element type supplies the reader.
				int aintAlternativeID = ascenario.AlternativeID(aalternativeType.Id);
				IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(aalternativeType.Id);
				IAlternative aalternative = (IAlternative)alternativeManager.Element(aintAlternativeID);
				IAlternativeRecord aalternativeRecord = aalternative.AlternativeRecord(aintModelElementTypeID);
				IAlternativeRecordDataReader adataReader = aalternativeRecord.GetDataReader();
				DataReaders[aalternativeType.Name] = adataReader;
				FieldTypeCollection colFields = aalternativeType.FieldTypes( aintModelElementTypeID );
				for(int i2 = 0; i2 < colFields.Count; i2++)
				{
					// If two alternative types list the same field name, the later one in the
					// supported id order overwrites the earlier mapping and default.
					FieldToAlternativeType[colFields[i2].Name] = aalternativeType.Name;
					// Collection-typed fields get 0 as their fallback instead of their declared
					// default value.
					if(colFields[i2].FieldDataType() != FieldDataType.Collection)
					{
						NameToField[colFields[i2].Name] = colFields[i2].DefaultValue();
					}
					else
					{
						NameToField[colFields[i2].Name] = 0;
					}
				}
			}
		}

        /// <summary>
        /// Returns the stored value for aintId, or the Initialize default when the id is absent or
        /// holds null. For example, an id missing from the table returns the
        /// Physical_UpstreamPondID default, and the first call loads the whole table.
        /// </summary>
        public int Physical_UpstreamPondID(int aintId)
        {
            if (Physical_UpstreamPondIDDictionary.Contains(aintId) && Physical_UpstreamPondIDDictionary[aintId] != null)
            {
                return (int)Physical_UpstreamPondIDDictionary[aintId];
            }
            return (int)NameToField["Physical_UpstreamPondID"];
        }

        public void Physical_UpstreamPondIDDispose()
        {
            m_dictionaryPhysical_UpstreamPondID = null;
        }

        public int PondCompositeOutletType_CompositeOutletStrucuteID(int aintId)
        {
            if (PondCompositeOutletType_CompositeOutletStrucuteIDDictionary.Contains(aintId) && PondCompositeOutletType_CompositeOutletStrucuteIDDictionary[aintId] != null)
            {
                return (int)PondCompositeOutletType_CompositeOutletStrucuteIDDictionary[aintId];
            }
            return (int)NameToField["PondCompositeOutletType_CompositeOutletStrucuteID"];
        }

        public void PondCompositeOutletType_CompositeOutletStrucuteIDDispose()
        {
            m_dictionaryPondCompositeOutletType_CompositeOutletStrucuteID = null;
        }

        public PondOutletDataTypeEnum PondOutletDataType(int aintId)
        {
            if (PondOutletDataTypeDictionary.Contains(aintId) && PondOutletDataTypeDictionary[aintId] != null)
            {
                return (PondOutletDataTypeEnum)PondOutletDataTypeDictionary[aintId];
            }
            return (PondOutletDataTypeEnum)NameToField["PondOutletDataType"];
        }

        public void PondOutletDataTypeDispose()
        {
            m_dictionaryPondOutletDataType = null;
        }

        /// <summary>
        /// There is no default here, unlike the scalar accessors: an id missing from the geometry
        /// table throws InvalidOperationException.
        /// </summary>
        public double X(int aintId)
        {
            if (HMIGeometryDictionary.Contains(aintId))
            {
                return ((GeometryPoint)HMIGeometryDictionary[aintId]).X;
            }
            throw new InvalidOperationException("Id (" + aintId + ") + not found.");
        }

        public double Y(int aintId)
        {
            if (HMIGeometryDictionary.Contains(aintId))
            {
                return ((GeometryPoint)HMIGeometryDictionary[aintId]).Y;
            }
            throw new InvalidOperationException("Id (" + aintId + ") + not found.");
        }

        #endregion public methods


        #region public properties

        public bool IsDisposed
        {
            get { return m_boolIsDisposed; }
        }

        #endregion public properties


        #region private methods

        /// <summary>
        /// Looks up the alternative type that owns the field and takes its reader, then asks for
        /// the field's whole id-to-value table. When AddUnit registered a unit for the field, the
        /// request also passes that unit's index from the current UnitConversionManager.
        /// </summary>
        private IDictionary GetFieldValues(string astringFieldName)
        {
            if (FieldUnits.Contains(astringFieldName))
            {
                return ((IFieldCollectionDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]));
            }
            return ((IFieldCollectionDataReader)DataReaders[FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
		}

		#endregion private methods

		#region properties

        IDictionary DataReaders
        {
            get { return m_dictionaryDataReaders; }
        }

        IDictionary FieldToAlternativeType
        {
            get { return m_dictionaryAlternativeType; }
        }

        IDictionary FieldUnits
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

        IDictionary HMIGeometryDictionary
        {
            get
            {
                if (m_dictionaryHMIGeometry == null)
                {
                    m_dictionaryHMIGeometry = GetFieldValues("HMIGeometry");
                }
                return m_dictionaryHMIGeometry;
            }
        }

        IDictionary Physical_UpstreamPondIDDictionary
        {
            get
            {
                if (m_dictionaryPhysical_UpstreamPondID == null)
                {
                    m_dictionaryPhysical_UpstreamPondID = GetFieldValues("Physical_UpstreamPondID");
                }
                return m_dictionaryPhysical_UpstreamPondID;
            }
        }

        IDictionary PondCompositeOutletType_CompositeOutletStrucuteIDDictionary
        {
            get
            {
                if (m_dictionaryPondCompositeOutletType_CompositeOutletStrucuteID == null)
                {
                    m_dictionaryPondCompositeOutletType_CompositeOutletStrucuteID = GetFieldValues("PondCompositeOutletType_CompositeOutletStrucuteID");
                }
                return m_dictionaryPondCompositeOutletType_CompositeOutletStrucuteID;
            }
        }

        IDictionary PondOutletDataTypeDictionary
        {
            get
            {
                if (m_dictionaryPondOutletDataType == null)
                {
                    m_dictionaryPondOutletDataType = GetFieldValues("PondOutletDataType");
                }
                return m_dictionaryPondOutletDataType;
            }
        }

        IDictionary NameToField
        {
            get { return m_dictionaryNameToIEditField; }
        }

		#endregion properties
	}
}
