using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// HydrographTimeUnitizedField.
    /// </summary>
    public class HydrographTimeUnitizedField : IResultTimeVariantField, IUnitizedField
    {
        #region Private Data Members...
        /// <summary>
        /// All field reads go through this one lock, so calls on a shared instance reach the
        /// wrapped time field one at a time.
        /// </summary>
        private object m_thisLock = new object();

        /// <summary>
        /// Every field member and most unit members delegate to this field; the wrapper adds
        /// locking and a fixed Double data type.
        /// </summary>
        private IResultTimeVariantField m_timeField;
        private IDomainDataSet m_domainDataSet;
        #endregion Private Data Members...

        #region Constructors...
        /// <summary>
        /// Creates an instance of HydrographTimeUnitizedField.
        /// </summary>
        public HydrographTimeUnitizedField(IDomainDataSet domainDataSet, IResultTimeVariantField timeFIeld)
        {
            // Neither argument is checked for null; a null time field fails only on the first
            // member call.
            m_domainDataSet = domainDataSet;
            m_timeField = timeFIeld;
        }
        #endregion Constructors...

        #region IField...

        /// <summary>
        /// Gets the value from the field.
        /// </summary>
        public object GetValue(int id)
        {
            lock (m_thisLock)
            {
                return TimeField.GetValue(id);
            }
        }

        /// <summary>
        /// Gets all the values from the Results field for the specified ids.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            lock (m_thisLock)
            {
                return TimeField.GetValues(ids);
            }
        }

        /// <summary>
        /// Gets all the values from the Results field.
        /// </summary>
        public System.Collections.IDictionary GetValues()
        {
            lock (m_thisLock)
            {
                return TimeField.GetValues();
            }
        }

        /// <summary>
        /// Gets all the values from the Results field for the specified element ids.
        /// </summary>
        public System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
        {
            lock (m_thisLock)
            {
                return TimeField.GetValuesForElementIDs(ids, scenarioID);
            }
        }
        public System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep)
        {
            lock (m_thisLock)
            {
                return TimeField.GetValuesForElementIDs(ids, scenarioID, timeStep);
            }
        }

        public bool HasResults(int scenarioId)
        {
            lock (m_thisLock)
            {
                return TimeField.HasResults(scenarioId);
            }
        }

        public bool IsActive(int scenarioId)
        {
            lock (m_thisLock)
            {
                return TimeField.IsActive(scenarioId);
            }
        }
        #endregion IField...

        #region IResultField...
        #region IResultField Property Accessors...
        /// <summary>
        /// Gets the time field attached to the numerical engine.
        /// </summary>
        private IResultTimeVariantField TimeField
        {
            get { return m_timeField; }
        }

        /// <summary>
        /// Gets the domain data set.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Looks up the engine by the name "GVFPressureEngine" on each access; the cast yields null
        /// if that engine's connection is not an ZendadexResultDataConnection.
        /// </summary>
        private ZendadexResultDataConnection ResultDataConnection
        {
            get
            {
                return DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection as ZendadexResultDataConnection;
            }
        }
        #endregion IResultField Property Accessors... 

        /// <summary>
        /// Gets a time variant value of the field for the specified element and scenario and time step.
        /// </summary>
        public object GetValue(int elementID, int scenarioID, int timeStep)
        {
            // Same lock as the IField members, so time-variant reads and plain reads never overlap
            // on this wrapper.
            lock (m_thisLock)
            {
                return TimeField.GetValue(elementID, scenarioID, timeStep);
            }
        }

        /// <summary>
        /// Gets a dictionary of values from the field for all elements in the specified scenario and time step.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            lock (m_thisLock)
            {
                return TimeField.GetValues(domainElementTypeIDs, scenarioID, timeStep);
            }
        }   
        
        /// <summary>
        /// Gets all of the time variant values over time for the element and scenario specified.
        /// </summary>
        public System.Array GetValuesOverTime(int elementID, int scenarioID)
        {
            lock (m_thisLock)
            {
                return TimeField.GetValuesOverTime(elementID, scenarioID);
            }
        }

        public System.Array GetUniqueValues(int scenarioID, int timeStep)
        {
            lock (m_thisLock)
            {
                return TimeField.GetUniqueValues(scenarioID, timeStep);
            }
        }
        public System.Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs)
        {
            lock (m_thisLock)
            {
                return TimeField.GetUniqueValues(scenarioID, timeStep, domainElementTypeIDs);
            }
        }
        #endregion IResultField...


        #region IUnitizedField Interface Implementation...
        /// <summary>
        /// The time field must also implement IUnitizedField; otherwise the cast yields null and
        /// this call throws a NullReferenceException.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            lock (m_thisLock)
            {
                return (this.TimeField as IUnitizedField).GetDoubleValue(id);
            }
        }
        #endregion

        #region IField Interface Implementation...
        /// <summary>
        /// Gets the Id.
        /// </summary>
        public int Id { get { return TimeField.Id; } }

        /// <summary>
        /// Gets or Sets Notes.
        /// </summary>
        public string Notes { get { return TimeField.Notes; } set { TimeField.Notes = value; } }

        /// <summary>
        /// Gets the Name.
        /// </summary>
        public string Name { get { return TimeField.Name; } }

        /// <summary>
        /// Gets a FieldDataType.
        /// </summary>
        public FieldDataType FieldDataType { get { return Syrofen.Support.Support.FieldDataType.Real; } }

        /// <summary>
        /// Gets the Label.
        /// </summary>
        public string Label { get { return TimeField.Label; } set { TimeField.Label = value; } }

        /// <summary>
        /// Gets the Category.
        /// </summary>
        public string Category { get { return TimeField.Category; } set { TimeField.Category = value; } }
        #endregion IField Interface Implementation...

        #region IResultField Interface Implementation...
        /// <summary>
        /// Gets the NumericalEngineType.
        /// </summary>
        public Syrofen.Domain.INumericalEngineType NumericalEngineType { get { return TimeField.NumericalEngineType; } }

        /// <summary>
        /// Gets the ResultRecordType.
        /// </summary>
        public Syrofen.Domain.IResultRecordType ResultRecordType { get { return TimeField.ResultRecordType; } }
        #endregion IResultField Interface Implementation...

        /// <summary>
        /// Unit indexes are read and written on the wrapped field without taking the lock, so a
        /// change here is shared with every other holder of that field.
        /// </summary>
        public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return (this.TimeField as IUnitizedField).WorkingUnitIndex;
            }
            set
            {
                (this.TimeField as IUnitizedField).WorkingUnitIndex = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return (this.TimeField as IUnitizedField).StorageUnitIndex; }
        }
    }
}
