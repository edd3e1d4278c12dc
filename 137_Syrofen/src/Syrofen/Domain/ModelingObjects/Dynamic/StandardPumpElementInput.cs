/*
 * Gives per-element read access to standard pump input values for the active scenario, keyed by
 * element id. Initialize walks the alternative types supported by element type 68 and stores the
 * active scenario's data reader for each under the type's name. It also records which alternative
 * type owns each field. Each typed accessor loads a whole field's id-to-value table through
 * GetFieldValues on first use, caches it, and returns a fixed fallback when the id is missing or
 * holds null. The per-field Dispose methods drop one cache so it reloads on the next read, and
 * Dispose releases every reader.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class StandardPumpElementInput : IDisposable
	{
		#region private data members

		/// <summary>
		/// Maps a field name to the alternative type name whose reader supplies it; GetFieldValues
		/// relies on it to route each field to a reader.
		/// </summary>
		IDictionary m_dictionaryAlternativeType = new Hashtable();
        /// <summary>
        /// Maps an alternative type name to its data reader; it exists from construction so
        /// Initialize can look up the reader it is about to replace.
        /// </summary>
        IDictionary m_dictionaryDataReaders = new Hashtable();
        
        /// <summary>
        /// Cached id-to-value tables, one per field; null means not loaded, and the next accessor
        /// call fetches the whole table from the reader.
        /// </summary>
        IDictionary m_dictionaryHMIActiveTopologyIsActive;
        IDictionary m_dictionaryHMIGeometry;
        IDictionary m_dictionaryHMIGeometryOpenNumberModified;
        IDictionary m_dictionaryHMITopologyDownstreamLinkID;
        IDictionary m_dictionaryOperational_OffElevation;
        
        IDictionary m_dictionaryOperational_OnElevation;
        
        IDictionary m_dictionaryPhysical_PumpDefinitionID;
        IDictionary m_dictionaryPhysical_SuctionElementID;
        /// <summary>
        /// Maps a field name to the Unit its values are converted into when GetFieldValues loads
        /// them.
        /// </summary>
        IDictionary m_dictionaryUnits;
        bool m_IsDisposed = false;

		#endregion


		#region constructors and destructors

		public StandardPumpElementInput()
		{
		}

		#endregion constructors and destructors


		#region public methods

        /// <summary>
        /// A unit only affects tables loaded after this call; to apply it to a field already read,
        /// clear that field's cache with its Dispose method.
        /// </summary>
        public void AddUnit(string astringFieldName, Unit aunit)
        {
            if (m_dictionaryUnits == null) m_dictionaryUnits = new Hashtable();
            FieldUnits[astringFieldName] = aunit;
        }

		public void Dispose()
		{
		    m_dictionaryPhysical_SuctionElementID = null;
		    
		    m_dictionaryPhysical_PumpDefinitionID = null;
		    
		    m_dictionaryHMIActiveTopologyIsActive = null;
		    
		    m_dictionaryHMITopologyDownstreamLinkID = null;
		    
		    m_dictionaryHMIGeometryOpenNumberModified = null;
		    
		    m_dictionaryHMIGeometry = null;
		    
		    m_dictionaryOperational_OffElevation = null;
		    
		    m_dictionaryOperational_OnElevation = null;
		    
		    m_dictionaryAlternativeType = null;
		    
		    m_dictionaryUnits = null;
		    
		    
		    // Readers are disposed from a copied list so the table is not enumerated live, and the
		    // table itself is dropped only after every reader is disposed.
		    if (m_dictionaryDataReaders != null)
		    {
		        IList colDataReaders = new ArrayList(DataReaders.Values);

				for(int i = 0; i < colDataReaders.Count; i++)
				{
					((IAlternativeRecordDataReader)colDataReaders[i]).Dispose();
				}
		    }
		    
		    m_IsDisposed = true;
		    
		    m_dictionaryDataReaders = null;
		}

        /// <summary>
        /// The fallback is true, not false: an id absent from the table or holding null counts as
        /// active.
        /// </summary>
        public bool HMIActiveTopologyIsActive(int aintId)
        {
            if (HMIActiveTopologyIsActiveDictionary.Contains(aintId) && HMIActiveTopologyIsActiveDictionary[aintId] != null)
            {
                return (bool)HMIActiveTopologyIsActiveDictionary[aintId];
            }
            return true;
        }

        public void HMIActiveTopologyIsActiveDispose()
        {
            m_dictionaryHMIActiveTopologyIsActive = null;
        }

        public void HMIGeometryDispose()
        {
            m_dictionaryHMIGeometry = null;
        }

        /// <summary>
        /// A missing or null entry reads as 0, the same fallback the other integer and elevation
        /// accessors use.
        /// </summary>
        public int HMIGeometryOpenNumberModified(int aintId)
        {
            if (HMIGeometryOpenNumberModifiedDictionary.Contains(aintId) && HMIGeometryOpenNumberModifiedDictionary[aintId] != null)
            {
                return (int)HMIGeometryOpenNumberModifiedDictionary[aintId];
            }
            return 0;
        }

        public void HMIGeometryOpenNumberModifiedDispose()
        {
            m_dictionaryHMIGeometryOpenNumberModified = null;
        }

        /// <summary>
        /// The first call loads the table for every element at once, and later calls are plain hash
        /// lookups until the cache is cleared.
        /// </summary>
        public int HMITopologyDownstreamLinkID(int aintId)
        {
            if (HMITopologyDownstreamLinkIDDictionary.Contains(aintId) && HMITopologyDownstreamLinkIDDictionary[aintId] != null)
            {
                return (int)HMITopologyDownstreamLinkIDDictionary[aintId];
            }
            return 0;
        }

        public void HMITopologyDownstreamLinkIDDispose()
        {
            m_dictionaryHMITopologyDownstreamLinkID = null;
        }

		public void Initialize(IDomainDataSet adomainDataSet)
		{
			// item of important note: this must be re-initialized if the DomainDataSet is told to reInitialize 
			// because it might be different when the DomainDataSet is re-intialized
			
			int aintModelElementTypeID = 68;
			// The scenario is read as active at call time, so readers follow the scenario active
			// when Initialize ran; the same element type id feeds DomainElementType,
			// AlternativeRecord and FieldTypes.
			IScenario ascenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);
			HmIDCollection colAlternativeTypeIDs = adomainDataSet.DomainDataSetType().DomainElementType(aintModelElementTypeID).SupportedAlternativeTypeIDs();

			// Unlike the pond outlet reader, this loop adds to the tables it already has, so
			// running it again disposes and replaces the old readers but keeps stale field
			// entries.
			for(int i = 0; i < colAlternativeTypeIDs.Count; i++)
			{
				IAlternativeType aalternativeType = adomainDataSet.DomainDataSetType().AlternativeType(colAlternativeTypeIDs[i]);
				int aintAlternativeID = ascenario.AlternativeID(aalternativeType.Id);
				IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(aalternativeType.Id);
				IAlternative aalternative = (IAlternative)alternativeManager.Element(aintAlternativeID);
				IAlternativeRecord aalternativeRecord = aalternative.AlternativeRecord(aintModelElementTypeID);
				IAlternativeRecordDataReader adataReader = aalternativeRecord.GetDataReader();
				// The previous reader is disposed only when a different object comes back, so a
				// record that hands out the same reader again does not get it disposed and then
				// stored.
				IAlternativeRecordDataReader adataReaderOld = (IAlternativeRecordDataReader)DataReaders[aalternativeType.Name];
				if (adataReaderOld != null && adataReaderOld != adataReader)
				{
					adataReaderOld.Dispose();
				}
				DataReaders[aalternativeType.Name] = adataReader;
				FieldTypeCollection colFields = aalternativeType.FieldTypes( aintModelElementTypeID );
				for(int i2 = 0; i2 < colFields.Count; i2++)
				{
					// When two alternative types share a field name, the later one in the
					// supported id order takes the mapping.
					FieldToAlternativeType[colFields[i2].Name] = aalternativeType.Name;
				}
			}
		}

        /// <summary>
        /// Falls back to 0 when the element has no stored value; a unit registered through AddUnit
        /// before the first load sets the unit of the returned number.
        /// </summary>
        public double Operational_OffElevation(int aintId)
        {
            if (Operational_OffElevationDictionary.Contains(aintId) && Operational_OffElevationDictionary[aintId] != null)
            {
                return (double)Operational_OffElevationDictionary[aintId];
            }
            return 0;
        }

        public void Operational_OffElevationDispose()
        {
            m_dictionaryOperational_OffElevation = null;
        }

        public double Operational_OnElevation(int aintId)
        {
            if (Operational_OnElevationDictionary.Contains(aintId) && Operational_OnElevationDictionary[aintId] != null)
            {
                return (double)Operational_OnElevationDictionary[aintId];
            }
            return 0;
        }

        public void Operational_OnElevationDispose()
        {
            m_dictionaryOperational_OnElevation = null;
        }

        /// <summary>
        /// Missing or null ids return 0, so a caller sees no difference between an unset reference
        /// and a stored 0.
        /// </summary>
        public int Physical_PumpDefinitionID(int aintId)
        {
            if (Physical_PumpDefinitionIDDictionary.Contains(aintId) && Physical_PumpDefinitionIDDictionary[aintId] != null)
            {
                return (int)Physical_PumpDefinitionIDDictionary[aintId];
            }
            return 0;
        }

        public void Physical_PumpDefinitionIDDispose()
        {
            m_dictionaryPhysical_PumpDefinitionID = null;
        }

        public int Physical_SuctionElementID(int aintId)
        {
            if (Physical_SuctionElementIDDictionary.Contains(aintId) && Physical_SuctionElementIDDictionary[aintId] != null)
            {
                return (int)Physical_SuctionElementIDDictionary[aintId];
            }
            return 0;
        }

        public void Physical_SuctionElementIDDispose()
        {
            m_dictionaryPhysical_SuctionElementID = null;
        }

        /// <summary>
        /// X and Y have no fallback: an id missing from the geometry table throws
        /// InvalidOperationException, and a present id must hold a GeometryPoint.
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
            get { return m_IsDisposed; }
        }

        #endregion public properties


        #region private methods

        /// <summary>
        /// Routes the field to its owning alternative type's reader and loads the field's whole
        /// id-to-value table. It passes the registered unit's index from the current
        /// UnitConversionManager when AddUnit set one, and otherwise uses the reader's plain
        /// GetValues.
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

        /// <summary>
        /// Created on demand, so AddUnit and GetFieldValues still work before any unit is added and
        /// after Dispose has cleared the map.
        /// </summary>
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

        IDictionary HMIActiveTopologyIsActiveDictionary
        {
            get
            {
                if (m_dictionaryHMIActiveTopologyIsActive == null)
                {
                    m_dictionaryHMIActiveTopologyIsActive = GetFieldValues("HMIActiveTopologyIsActive");
                }
                return m_dictionaryHMIActiveTopologyIsActive;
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

        IDictionary HMIGeometryOpenNumberModifiedDictionary
        {
            get
            {
                if (m_dictionaryHMIGeometryOpenNumberModified == null)
                {
                    m_dictionaryHMIGeometryOpenNumberModified = GetFieldValues("HMIGeometryOpenNumberModified");
                }
                return m_dictionaryHMIGeometryOpenNumberModified;
            }
        }

        IDictionary HMITopologyDownstreamLinkIDDictionary
        {
            get
            {
                if (m_dictionaryHMITopologyDownstreamLinkID == null)
                {
                    m_dictionaryHMITopologyDownstreamLinkID = GetFieldValues("HMITopologyDownstreamLinkID");
                }
                return m_dictionaryHMITopologyDownstreamLinkID;
            }
        }

        IDictionary Operational_OffElevationDictionary
        {
            get
            {
                if (m_dictionaryOperational_OffElevation == null)
                {
                    m_dictionaryOperational_OffElevation = GetFieldValues("Operational_OffElevation");
                }
                return m_dictionaryOperational_OffElevation;
            }
        }

        IDictionary Operational_OnElevationDictionary
        {
            get
            {
                if (m_dictionaryOperational_OnElevation == null)
                {
                    m_dictionaryOperational_OnElevation = GetFieldValues("Operational_OnElevation");
                }
                return m_dictionaryOperational_OnElevation;
            }
        }

        IDictionary Physical_PumpDefinitionIDDictionary
        {
            get
            {
                if (m_dictionaryPhysical_PumpDefinitionID == null)
                {
                    m_dictionaryPhysical_PumpDefinitionID = GetFieldValues("Physical_PumpDefinitionID");
                }
                return m_dictionaryPhysical_PumpDefinitionID;
            }
        }

        IDictionary Physical_SuctionElementIDDictionary
        {
            get
            {
                if (m_dictionaryPhysical_SuctionElementID == null)
                {
                    m_dictionaryPhysical_SuctionElementID = GetFieldValues("Physical_SuctionElementID");
                }
                return m_dictionaryPhysical_SuctionElementID;
            }
        }

		#endregion properties
	}
}
