/*
 * Serves junction chamber field values, keyed by element id, from the alternatives active in the
 * current scenario. Initialize walks each alternative type supported for the element type, opens a
 * data reader on that alternative's record, records which alternative type owns each field name,
 * and stores a default value per field. Per-field dictionaries are fetched from the owning reader
 * on first access, converted to a unit if one was registered with AddUnit, and cached until
 * disposed. Value lookups fall back to the field default when an id has no entry, while X and Y
 * throw. Dispose drops the caches and disposes every reader, and IsDisposed tells the owner to
 * initialize a new instance.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    public class JunctionChamberElementInput 
        : IDisposable
    {
        #region Constructors
        public JunctionChamberElementInput()
        {
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// A unit takes effect only if it is registered before the field's dictionary is first
        /// loaded, because cached dictionaries are not re-read. Registering the same field again
        /// replaces the earlier unit.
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
        /// Registered units are cleared too, so they must be added again after re-initialization.
        /// </summary>
        public void Dispose()
        {
            m_dictionaryPhysical_TransitionLength = null;
            m_dictionaryPhysical_TopElevation = null;
            m_dictionaryHMIGeometry = null;
            m_dictionaryAlternativeType = null;
            m_dictionaryUnits = null;
            m_dictionaryNameToIEditField = null;
            
            if (DataReaders != null)
            {
                // The readers are disposed from a copy of the dictionary's values, so the loop
                // indexes a plain list instead of enumerating the Hashtable.
                IList dataReaders = new ArrayList(DataReaders.Values);
                for (int i = 0; i < dataReaders.Count; i++)
                {
                    ((IAlternativeRecordDataReader)dataReaders[i]).Dispose();
                }
            }

            m_dictionaryDataReaders = null;
            m_boolIsDisposed = true;
        }

        /// <summary>
        /// Drops only the cached geometry; the next X or Y call reloads it from the reader.
        /// </summary>
        public void HMIGeometryDispose()
        {
            m_dictionaryHMIGeometry = null;
        }

        public void Initialize(IDomainDataSet adomainDataSet)
        {
            // Initialize rebuilds the name, alternative-type and reader maps but leaves cached
            // field dictionaries alone; only Dispose or the per-field Dispose methods clear those.
            m_boolIsDisposed = false;

            int elementTypeId = (int)DomainElementType.JunctionChamberElementManager;
            // The active scenario decides which alternative of each type is read.
            IScenario activeScenario = (IScenario)adomainDataSet.ScenarioManager.Element(adomainDataSet.ScenarioManager.ActiveScenarioID);

            HmIDCollection applicableAlternativeTypeIDs = adomainDataSet.DomainDataSetType().DomainElementType(
                elementTypeId).SupportedAlternativeTypeIDs(); // applicable alt ids

            // The dataset must be an IxsalioDomainDataSet, or this cast throws. The count only
            // sizes the table.
            int numberOfFields = ((IxsalioDomainDataSet)adomainDataSet).JunctionChamberElementManager.SupportedFields().Count;
            m_dictionaryNameToIEditField = new Hashtable(numberOfFields);

            // Capacity hint only; the table grows as fields are added.
            m_dictionaryAlternativeType = new Hashtable(4 * 50);
            m_dictionaryDataReaders = new Hashtable(applicableAlternativeTypeIDs.Count);
            for (int i = 0; i < applicableAlternativeTypeIDs.Count; i++)
            {
                IAlternativeType alternativeType = adomainDataSet.DomainDataSetType().AlternativeType(applicableAlternativeTypeIDs[i]);
                int alternativeID = activeScenario.AlternativeID(alternativeType.Id);
                IAlternativeManager alternativeManager = adomainDataSet.AlternativeManager(alternativeType.Id);
                IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);
                IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(elementTypeId);
                IAlternativeRecordDataReader dataReader = alternativeRecord.GetDataReader();
                // Readers are keyed by alternative type name, which GetFieldValues reaches through
                // FieldToAlternativeType.
                DataReaders[alternativeType.Name] = dataReader;
                FieldTypeCollection alternativeFields = alternativeType.FieldTypes(elementTypeId);
                for (int j = 0; j < alternativeFields.Count; j++)
                {
                    // If two alternative types declare the same field name, the one processed
                    // later owns it.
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
        /// The first call loads the whole field dictionary. An id with no entry returns the field
        /// default, which must be a boxed double for the unboxing cast to succeed.
        /// </summary>
        public double Physical_TransitionLength(int aintId)
        {
            if (this.Physical_TransitionLengthDictionary.Contains(aintId))
            {
                return (double)Physical_TransitionLengthDictionary[aintId];
            }
            else
            {
                return (double)NameToField["Physical_TransitionLength"];
            }
        }

        /// <summary>
        /// Clears only this cache; the next lookup reloads it through GetFieldValues.
        /// </summary>
        public void Physical_TransitionLengthDispose()
        {
            m_dictionaryPhysical_TransitionLength = null;
        }

        public double Physical_TopElevation(int aintId)
        {
            if (this.Physical_TopElevationDictionary.Contains(aintId))
            {
                return (double)Physical_TopElevationDictionary[aintId];
            }
            else
            {
                return (double)NameToField["Physical_TopElevation"];
            }
        }

        public void Physical_TopElevationDispose()
        {
            m_dictionaryPhysical_TopElevation = null;
        }

        /// <summary>
        /// Geometry entries are stored as GeometryPoint objects. An id without one throws instead
        /// of falling back to a default.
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

        #region Private Methods
        /// <summary>
        /// Resolves the field name to its owning alternative type name, then to that type's reader,
        /// and asks it for all values. The unit index is passed only when AddUnit registered a
        /// unit. A name that Initialize never saw yields a null key, which Hashtable rejects.
        /// </summary>
        private IDictionary GetFieldValues(string astringFieldName)
        {
            if (this.FieldUnits.Contains(astringFieldName))
            {
                return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName, UnitConversionManager.Current.UnitIndexFor((Unit)FieldUnits[astringFieldName]));
            }
            else
            {
                return ((IFieldCollectionDataReader)DataReaders[(string)FieldToAlternativeType[astringFieldName]]).GetValues(astringFieldName);
            }
        }
        #endregion Private Methods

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
        /// Created on demand, because Dispose nulls it and GetFieldValues reads it on every call.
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
        /// Loaded once from the reader and kept until Dispose or HMIGeometryDispose.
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

        private IHmIDToDoubleDictionary Physical_TransitionLengthDictionary
        {
            get
            {
                if (m_dictionaryPhysical_TransitionLength == null)
                {
                    m_dictionaryPhysical_TransitionLength =
                        (IHmIDToDoubleDictionary)GetFieldValues("Physical_TransitionLength");
                }
                return m_dictionaryPhysical_TransitionLength;
            }
        }

        private IHmIDToDoubleDictionary Physical_TopElevationDictionary
        {
            get
            {
                if (m_dictionaryPhysical_TopElevation == null)
                {
                    m_dictionaryPhysical_TopElevation =
                        (IHmIDToDoubleDictionary)GetFieldValues("Physical_TopElevation");
                }
                return m_dictionaryPhysical_TopElevation;
            }
        }

        private IHmIDToObjectDictionary Physical_SetTopToGroundElevationDictionary
        {
            get
            {
                if (m_dictionaryPhysical_SetTopToGroundElevation == null)
                {
                    m_dictionaryPhysical_SetTopToGroundElevation =
                        (IHmIDToObjectDictionary)this.GetFieldValues("Physical_SetTopToGroundElevation");
                }
                return m_dictionaryPhysical_SetTopToGroundElevation;
            }
        }

        /// <summary>
        /// Holds each field's default value, keyed by field name, and is filled by Initialize.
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
        private IHmIDToDoubleDictionary m_dictionaryPhysical_TransitionLength;
        private IHmIDToDoubleDictionary m_dictionaryPhysical_TopElevation;
        private IHmIDToObjectDictionary m_dictionaryPhysical_SetTopToGroundElevation;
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
