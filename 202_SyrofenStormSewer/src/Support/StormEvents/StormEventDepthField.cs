/*
 * Computes the storm event depth for alternative records and exposes it as a read-only unitized
 * field. For a record ID it reads the stored storm event Guid and resolves it to a storm event
 * group ID. It then checks that the group type is RainFile or Chicago and asks the supplied
 * delegate for the depth; any failed step yields NaN. Id, Name, labels and units are taken from
 * the StormEvent_StormEventDepth field of the storm events collection. Setting Notes, Label,
 * Category or WorkingUnitIndex here writes to that field.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventDepthField : IField, IUnitizedField
    {
        #region private memeber(s)

        private IDomainDataSet m_dataset;
        /// <summary>
        /// Does the actual depth computation, and is given only the storm event Guid.
        /// </summary>
        private ComputeStormEventDepthDelegate m_delegateDepth;
        private IField m_fieldStormEventType;
        private IField m_fieldStormEventId;
        private IField m_fieldStormEventDepth;

        #endregion

        #region Construtor(s)

        public StormEventDepthField(IDomainDataSet adataset, ComputeStormEventDepthDelegate adelegate)
        {
            m_dataset = adataset;
            m_delegateDepth = adelegate;
            InitializeManagerAndFields();
        }
        #endregion

        #region IField members

        public object GetValue(int id)
        {
            return GetStormEventDepth(id);
        }

        public double GetDoubleValue(int id)
        {
            return GetStormEventDepth(id);
        }

        /// <summary>
        /// Both GetValues overloads return a new empty table, so depths are read one ID at a time.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return new Hashtable();
        }

        public IDictionary GetValues()
        {
            return new Hashtable();
        }

        public int Id
        {
            get { return StormEventDepth.Id; }
        }

        public string Notes
        {
            get { return StormEventDepth.Notes; }
            set { StormEventDepth.Notes = value; }
        }
        public string Name
        {
            get { return StormEventDepth.Name; }
        }

        public FieldDataType FieldDataType
        {
            get { return StormEventDepth.FieldDataType; }
        }

        public string Label
        {
            get { return StormEventDepth.Label; }
            set { StormEventDepth.Label = value; }
        }

        public string Category
        {
            get { return StormEventDepth.Category; }
            set { StormEventDepth.Category = value; }
        }
        #endregion

        #region IUnitizedField Members

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return ((IUnitizedField)StormEventDepth).WorkingUnitIndex; }
            set { ((IUnitizedField)StormEventDepth).WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return ((IUnitizedField)StormEventDepth).StorageUnitIndex; }
        }

        #endregion

                #region Private Method(s)

        void InitializeManagerAndFields()
        {
            ISupportElementManager manager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            m_fieldStormEventType = manager.SupportElementField("StormEventGroupType");
            // The storm event Guid is read from a system record field of alternative manager 10,
            // the same alternative type that GetStormEventDepth accepts.
            IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager(10);
            m_fieldStormEventId = alternativeManager.SystemRecordField("SystemStormEventID");
            ICollectionField field = manager.SupportElementField("StormEventsCollection") as ICollectionField;
            // An empty collection field list manager is used only to reach the depth field
            // definition, not any stored depth values.
            ICollectionFieldListManager cflm = field.GetEmptyCollectionFieldListManager();
            m_fieldStormEventDepth = cflm.Field("StormEvent_StormEventDepth");
        }

        /// <summary>
        /// The checks run in order and stop at the first failure. ID 0, a record whose alternative
        /// type is not 10, a Guid that maps to no storm event (ID 0), or a group type other than
        /// RainFile or Chicago each return NaN.
        /// </summary>
        double GetStormEventDepth(int aintId)
        {
            if (aintId == 0)
            {
                return double.NaN;
            }

            if (DomainDataSet.AlternativeTypeID(aintId) != 10)
            {
                return double.NaN;
            }

            Guid stormEventGuid = StormEventGuid(aintId);

            int stormEventId = StormEventLibrary.GetStormEventIdForGuid(DomainDataSet, stormEventGuid.ToString());
            if (stormEventId == 0)
            {
                return double.NaN;
            }

            // The group type is read for the resolved storm event ID, not for the record ID passed
            // in.
            if ((StormEventGroupTypeEnum)StormEventTypeField.GetValue(stormEventId) != StormEventGroupTypeEnum.RainFile
                && (StormEventGroupTypeEnum)StormEventTypeField.GetValue(stormEventId) != StormEventGroupTypeEnum.Chicago)
            {
                return double.NaN;
            }

            // Only the Guid reaches the delegate; the resolved storm event ID serves only the type
            // check.
            return DepthDelegate(stormEventGuid);
        }

        /// <summary>
        /// An empty stored string gives Guid.Empty. A non-empty string must parse as a Guid, or the
        /// Guid constructor throws FormatException.
        /// </summary>
        private Guid StormEventGuid(int aintId)
        {
            string stormEventGuidAsString = (string)StormEventIdField.GetValue(aintId);
            if (stormEventGuidAsString != string.Empty)
            {
                return new Guid(stormEventGuidAsString);
            }

            return Guid.Empty;
        }

        #endregion

        #region Public Property(s)
        /// <summary>
        /// Domain Data Set
        /// </summary>
        IDomainDataSet DomainDataSet
        {
            get { return m_dataset; }
        }

        /// <summary>
        /// Delegate method that computes the stormEvent depth
        /// </summary>
        ComputeStormEventDepthDelegate DepthDelegate
        {
            get { return m_delegateDepth; }
        }


        IField StormEventIdField
        {
            get { return m_fieldStormEventId; }
        }
        IField StormEventTypeField
        {
            get { return m_fieldStormEventType; }
        }
        IField StormEventDepth
        {
            get { return m_fieldStormEventDepth; }
        }


        #endregion
    }
}
