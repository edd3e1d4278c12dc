/*
 * Serves pressure junction elevation and geometry values, keyed by element id, from the
 * alternatives active in the current scenario. Initialize reads only the alternative types listed
 * by GetAlternativeTypeIDsToRead. For each one it opens a data reader, restricted to particular
 * fields when GetFieldNamesToReadForAlternativeType returns names, and records which alternative
 * type owns each field along with the field's default value. Field dictionaries are fetched from
 * the owning reader on first access, optionally in a unit registered with AddUnit, and cached
 * until disposed. Elevation falls back to the default for unknown ids, while X and Y throw.
 * Dispose drops the caches and disposes the readers.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    public class PressureJunctionElementInput : IDisposable
    {
        #region Constructors
        public PressureJunctionElementInput()
        {
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// A unit applies only if it is registered before the field's dictionary is first loaded.
        /// Registering the same field again replaces the earlier unit.
        /// </summary>
        public void AddUnit(string astringFieldName, Unit aunit)
        {
            if (m_dictionaryUnits == null)
            {
                m_dictionaryUnits = new Hashtable();
            }
            FieldUnits[astringFieldName] = aunit;
        }

        /// <summary>
        /// Registered units are lost as well, so they must be added again after re-initialization.
        /// </summary>
        public void Dispose()
        {
            m_dictionaryHMIGeometry = null;
            m_dictionaryPhysical_PressureJunctionElevation = null;
            m_dictionaryAlternativeType = null;
            m_dictionaryUnits = null;
            m_dictionaryNameToIEditField = null;

            if (DataReaders != null)
            {
                // The readers are disposed from a copy of the values, so the loop runs over a
                // plain list.
                IList dataReaders = new ArrayList(DataReaders.Values);
                for (int i = 0; i < dataReaders.Count; i++)
                {
                    ((IAlternativeRecordDataReader)dataReaders[i]).Dispose();
                }
            }

            m_dictionaryDataReaders = null;
            m_boolIsDisposed = true;
        }

        public void HMIGeometryDispose()
        {
            m_dictionaryHMIGeometry = null;
        }

        /// <summary>
        /// Initialize does not clear the cached field dictionaries; only Dispose or the per-field
        /// Dispose methods do that.
        /// </summary>
        public void Initialize(IDomainDataSet adomainDataSet)
        {
            m_boolIsDisposed = false;

            int elementTypeId = (int)DomainElementType.PressureJunctionElementManager;
            IScenario activeScenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);

            // This comes from a virtual method instead of every supported type, so a subclass can
            // change which alternatives are read.
            HmIDCollection  applicableAlternativeTypeIDs = this.GetAlternativeTypeIDsToRead(adomainDataSet, elementTypeId);

            // The dataset must be an IxsalioDomainDataSet, or this cast throws. The count only
            // sizes the table.
            int numberOfFields = ((IxsalioDomainDataSet)adomainDataSet).PressureJunctionElementManager.SupportedFields().Count;
            m_dictionaryNameToIEditField = new Hashtable(numberOfFields);

            m_dictionaryAlternativeType = new Hashtable(4 * 50);
            m_dictionaryDataReaders = new Hashtable(applicableAlternativeTypeIDs.Count);
            for (int i = 0; i < applicableAlternativeTypeIDs.Count; i++)
            {
                IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(applicableAlternativeTypeIDs[i]);
                int alternativeID = activeScenario.AlternativeID(alternativeType.Id);
                IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
                IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);
                IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeId);
                // check if field-specific reader is to be used
                string[] fieldNamesToRead = this.GetFieldNamesToReadForAlternativeType(adomainDataSet, elementTypeId, applicableAlternativeTypeIDs[i]);
                IAlternativeRecordDataReader dataReader;
                if (fieldNamesToRead == null)
                {
                    dataReader = alternativeRecord.GetDataReader();
                }
                else
                {
                    dataReader = alternativeRecord.GetDataReader(fieldNamesToRead);
                }
                // Readers are keyed by alternative type name, which GetFieldValues reaches through
                // FieldToAlternativeType.
                DataReaders[alternativeType.Name] = dataReader;
                FieldTypeCollection alternativeFields = alternativeType.FieldTypes(elementTypeId);
                for (int j = 0; j < alternativeFields.Count; j++)
                {
                    // Field ownership follows loop order. With the default list 4 then 1, a field
                    // name declared by both types ends up mapped to type 1.
                    FieldToAlternativeType[alternativeFields[j].Name] = alternativeType.Name;
                    // Text fields get 0 as their default instead of their declared default value.
                    if (alternativeFields[j].FieldDataType() != FieldDataType.Text)
                    {
                        NameToField[alternativeFields[j].Name] = alternativeFields[j].DefaultValue();
                    }
                    else
                    {
                        NameToField[alternativeFields[j].Name] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The first call loads the whole elevation dictionary. An id with no entry returns the
        /// field default, which must be a boxed double for the cast to succeed.
        /// </summary>
        public double Physical_PressureJunctionElevation(int aintId)
        {
            if (this.Physical_PressureJunctionElevationDictionary.Contains(aintId))
            {
                return (double)Physical_PressureJunctionElevationDictionary[aintId];
            }
            else
            {
                return (double)NameToField["Physical_PressureJunctionElevation"];
            }
        }

        /// <summary>
        /// Clears only the elevation cache; the next lookup reloads it.
        /// </summary>
        public void Physical_PressureJunctionElevationDispose()
        {
            m_dictionaryPhysical_PressureJunctionElevation = null;
        }

        /// <summary>
        /// An id missing from the geometry dictionary throws instead of returning a default.
        /// </summary>
        public double X(int aintId)
        {
            if (this.HMIGeometryDictionary.Contains(aintId))
            {
                return ((GeometryPoint)this.HMIGeometryDictionary[aintId]).X;
            }
            else
            {
                throw new System.InvalidOperationException("Id (" + aintId + ") + not found.");
            }
        }

        public double Y(int aintId)
        {
            if (this.HMIGeometryDictionary.Contains(aintId))
            {
                return ((GeometryPoint)this.HMIGeometryDictionary[aintId]).Y;
            }
            else
            {
                throw new System.InvalidOperationException("Id (" + aintId + ") + not found.");
            }
        }
        #endregion Public Methods

        #region Properties
        public bool IsDisposed
        {
            get
            {
                return this.m_boolIsDisposed;
            }
        }
        #endregion Properties

        /// <summary>
        /// Returns a new list each call, holding the ids 4 and 1 in that order, which sets both the
        /// reader order and which type wins a shared field name.
        /// </summary>
        protected virtual HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
        {
            HmIDCollection alternativeTypeIDs = new HmIDCollection();
            alternativeTypeIDs.Add(4);
            alternativeTypeIDs.Add(1);
            return alternativeTypeIDs;
        }

        /// <summary>
        /// For alternative type 4 the reader is limited to the elevation field. Every other type
        /// gets null, meaning an unrestricted reader.
        /// </summary>
        protected virtual string[] GetFieldNamesToReadForAlternativeType(
            IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
        {
            string[] fields = null;

            if (alternativeType == 4)
            {
                fields = new string[]
                { 
                    "Physical_PressureJunctionElevation" 
                };

            }
            
            return fields;
        }

        /// <summary>
        /// Resolves the field name to its owning alternative type name, then to that type's reader,
        /// and requests all values, passing a unit index only when a unit is registered. A name
        /// Initialize never mapped gives a null key, which Hashtable rejects.
        /// </summary>
        private IDictionary GetFieldValues(string astringFieldName)
        {
            if (this.FieldUnits.Contains(astringFieldName))
            {
                return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues
                    (astringFieldName, UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]));
            }
            else
            {
                return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
            }
        }

        #region Properties for private fields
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
        /// Created on demand, because Dispose nulls it and GetFieldValues consults it on every
        /// call.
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
        /// Loaded once from the owning reader and kept until Dispose or HMIGeometryDispose.
        /// </summary>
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

        private IHmIDToDoubleDictionary Physical_PressureJunctionElevationDictionary
        {
            get
            {
                if (m_dictionaryPhysical_PressureJunctionElevation == null)
                {
                    m_dictionaryPhysical_PressureJunctionElevation =
                        (IHmIDToDoubleDictionary)GetFieldValues("Physical_PressureJunctionElevation");
                }
                return m_dictionaryPhysical_PressureJunctionElevation;
            }
        }

        /// <summary>
        /// Holds each field's default value, keyed by name, and is filled by Initialize.
        /// </summary>
        private IDictionary NameToField
        {
            get
            {
                return m_dictionaryNameToIEditField;
            }
        }
        #endregion Properties for private fields

        #region Fields
        /// <summary>
        /// Maps field name to the name of the alternative type that declares it.
        /// </summary>
        private IDictionary m_dictionaryAlternativeType = new Hashtable();
        /// <summary>
        /// Maps alternative type name to the data reader opened for it.
        /// </summary>
        private IDictionary m_dictionaryDataReaders = new Hashtable();
        private IHmIDToObjectDictionary m_dictionaryHMIGeometry;
        private IHmIDToDoubleDictionary m_dictionaryPhysical_PressureJunctionElevation;
        /// <summary>
        /// Dictionary that holds user-or-default designated output display units.
        /// </summary>
        private IDictionary m_dictionaryUnits;

        private IDictionary m_dictionaryNameToIEditField;

        /// <summary>
        /// False on construction and after Initialize; set only by Dispose.
        /// </summary>
        private bool m_boolIsDisposed;
        #endregion Fields
    }
}
