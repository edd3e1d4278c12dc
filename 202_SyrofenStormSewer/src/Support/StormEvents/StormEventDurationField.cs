/*
 * Reports a duration for each storm return event alternative by wrapping that alternative's stored
 * duration system field. Names, labels, units, notes, bulk reads and edits are all passed straight
 * to the stored field. Single reads are computed. The stored event identifier string is mapped to
 * a storm event group. If the group's type is from database or from frequency, the duration comes
 * from the supplied delegate, which is given the event's Guid. Otherwise the stored value is
 * returned. IsReadOnly applies the same type test. The constructor must resolve every field and
 * the manager before any member is used.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Library.StormEvents;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventDurationField : IUnitizedField, IEditField
    {
        #region Fields

        /// <summary>
        /// Called with the storm event's Guid to compute the duration when the group type is from
        /// database or from frequency.
        /// </summary>
        private ComputeStormEventDurationDelegate m_delegate;
        private IDomainDataSet m_dataset;
        /// <summary>
        /// Stored duration field of the storm return event alternative. It also supplies every
        /// pass-through property and edit on this class.
        /// </summary>
        private IField m_fieldIDFDuration = null;

        private ISupportElementManager m_managerStormEvent = null;
        private IField m_fieldStormEventType = null;
        /// <summary>
        /// Holds, per alternative, the storm event identifier as a string. It is read both as a
        /// group id and as a Guid.
        /// </summary>
        private IField m_fieldStormEventId = null;

        #endregion
        #region Constructors

        /// <summary>
        /// The dataset is assigned before the two initializers run, because both of them read
        /// DomainDataSet.
        /// </summary>
        public StormEventDurationField(IDomainDataSet adataset, ComputeStormEventDurationDelegate adelegate)
        {
            m_delegate = adelegate;
            m_dataset = adataset;
            this.InitializeIDFDurationField();
            this.InitializeStormEventManager();
        }

        #endregion

        #region Methods

        public object GetValue(int id)
        {
            // Ids below 1 return a boxed 0.0 without touching any field.
            if (id < 1)
                return 0.0;
			
            return this.GetDuration(id);
        }

        public double GetDoubleValue(int id)
        {
            if(id < 1)
                return 0.0;

			return this.GetDuration(id);
        }

		/// <summary>
		/// Returns true when no group is found (id 0) and when the group type is from database or
		/// from frequency, because those durations come from the delegate. Every other type can be
		/// edited.
		/// </summary>
		public bool IsReadOnly(int aintId)
		{
            int nStormEventId = this.StormEventId(aintId);
            if(nStormEventId == 0)
                return true;// we have bigger problems if this happens

            return ((StormEventGroupTypeEnum)StormEventGroupTypeField.GetValue(nStormEventId) == StormEventGroupTypeEnum.StormFromDatabase ||
                (StormEventGroupTypeEnum)StormEventGroupTypeField.GetValue(nStormEventId) == StormEventGroupTypeEnum.StormFromFrequency);
		}
		
		/// <summary>
		/// Returns the stored values only; the delegate is not applied to bulk results.
		/// </summary>
		public IDictionary GetValues(HmIDCollection ids)
        {
            return this.IDFDurationField.GetValues(ids);
        }

        public IDictionary GetValues()
        {
            return this.IDFDurationField.GetValues();
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            this.EditIDFDurationField.SetValues(operation, value);
        }

        public void SetValue(int id, object value)
        {
            this.EditIDFDurationField.SetValue(id, value);
        }

        public int Id
        {
            get { return this.IDFDurationField.Id; }
        }

        public string Notes
        {
            get { return this.IDFDurationField.Notes; }
            set { this.IDFDurationField.Notes = value; }
        }

        public string Name
        {
            get { return this.IDFDurationField.Name; }
        }

        public FieldDataType FieldDataType
        {
            get { return this.IDFDurationField.FieldDataType; }
        }

        public string Label
        {
            get { return this.IDFDurationField.Label; }
            set { this.IDFDurationField.Label = value; }
        }

        public string Category
        {
            get { return this.IDFDurationField.Category; }
            set { this.IDFDurationField.Category = value; }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return this.UnitizedIDFDurationField.WorkingUnitIndex; }
            set { this.UnitizedIDFDurationField.WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return this.UnitizedIDFDurationField.StorageUnitIndex; }
        }

        public object DefaultValue
        {
            get { return this.EditIDFDurationField.DefaultValue; }
        }

        private void InitializeIDFDurationField()
        {
            // Both the duration field and the identifier field are system record fields of the
            // storm return event alternative manager.
            IAlternativeManager aManager = this.DomainDataSet.AlternativeManager(ElementID.StormReturnEvent);
            m_fieldIDFDuration = aManager.SystemRecordField("SystemIDFDuration");
            m_fieldStormEventId = aManager.SystemRecordField("SystemStormEventID");
        }

        private void InitializeStormEventManager()
        {
            m_managerStormEvent = this.DomainDataSet.SupportElementManager(ElementID.StormEventGroup);
            // The group type is later read per storm event group id, not per alternative id.
            m_fieldStormEventType = this.StormEventManager.SupportElementField(PropertyName.StormEventGroupType);
        }

        #endregion

        #region Properties

        private double GetDuration(int aintId)
        {
            // Alternatives of any other type give NaN.
            if (this.DomainDataSet.AlternativeTypeID(aintId) != ElementID.StormReturnEvent)
                return Double.NaN;

            int nStormEventId = StormEventId(aintId);
            // A group id of 0 or less means the identifier did not resolve, so the result falls
            // through to NaN.
            if(nStormEventId > 0)
            {
                StormEventGroupTypeEnum chosenStorm = (StormEventGroupTypeEnum)StormEventGroupTypeField.GetValue(nStormEventId);
                if (chosenStorm == StormEventGroupTypeEnum.StormFromDatabase || chosenStorm == StormEventGroupTypeEnum.StormFromFrequency)
                {
                    return this.DurationDelegate(this.StormEventGuid(aintId));
                }

                // For every other group type the stored value is cast, so it must be a boxed
                // double.
                return (double) IDFDurationField.GetValue(aintId);
            }

            return Double.NaN;//Don't care.
            
        }

        private ComputeStormEventDurationDelegate DurationDelegate
        {
            get { return m_delegate; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_dataset; }
        }

        private IField IDFDurationField
        {
            get { return m_fieldIDFDuration; }
        }

        private IUnitizedField UnitizedIDFDurationField
        {
            // Both casts require the stored field to implement the interface; otherwise
            // InvalidCastException is thrown when it is accessed.
            get { return (IUnitizedField)IDFDurationField; }
        }

        private IEditField EditIDFDurationField
        {
            get { return (IEditField)IDFDurationField; }
        }

        private ISupportElementManager StormEventManager
        {
            get { return this.m_managerStormEvent; }
        }

        private IField StormEventGroupTypeField
        {
            get { return this.m_fieldStormEventType; }
        }

        private IField StormEventIdField
        {
            get { return this.m_fieldStormEventId; }
        }

        /// <summary>
        /// Maps the stored identifier string to a storm event group element id through the library.
        /// Callers treat 0 or less as not found.
        /// </summary>
        private int StormEventId(int aintId)
        {
            string strStormEventId = (string)StormEventIdField.GetValue(aintId);

            return StormEventLibrary.GetStormEventIdForGuid(this.DomainDataSet, strStormEventId);
        }

        private Guid StormEventGuid(int id)
        {
            string strStormEventId = (string)this.StormEventIdField.GetValue(id);
            // An empty string gives Guid.Empty. Any other string must parse as a Guid.
            if (strStormEventId != string.Empty)
            {
                return new Guid(strStormEventId);
            }
            return Guid.Empty;
        }

        #endregion
    }
}
