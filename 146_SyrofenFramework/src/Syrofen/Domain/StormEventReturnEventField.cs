using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
    /// <summary>
    /// This field basically yanks the Return Event information from the storm events in different model entities.
    /// </summary>
    /// <remarks>
    /// This field is used for display only purposes -- e.g. for display in the Summary
    /// window and various places where Return Event is needed to be displayed.
    /// This field assumes that StormEvent is the field ID.
    /// </remarks>
    public class StormEventReturnEventField : IUnitizedField
    {
        //*********************************************************************

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:StormEventReturnEventField"/> class.
        /// </summary>
        /// <param name="adataset">DomainDataSet that the field belongs to.</param>
        public StormEventReturnEventField(IDomainDataSet adataset)
        {
            m_dataset = adataset;
            // The return-event field is looked up once, here, so the support element manager for
            // storm events must already exist.
            InitializeReturnEvent();
        }

        #endregion

        /// <summary>
        /// Gets or sets the working unit index.
        /// </summary>
        /// <value>The working unit index.</value>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return ((IUnitizedField)ReturnEventField).WorkingUnitIndex; }
            set { ((IUnitizedField)ReturnEventField).WorkingUnitIndex = value; }
        }

        /// <summary>
        /// Gets the storage unit index.
        /// </summary>
        /// <value>The storage unit index.</value>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return ((IUnitizedField)ReturnEventField).StorageUnitIndex; }
        }

        /// <summary>
        /// Gets the double value for a provided element.
        /// </summary>
        /// <param name="id">The element ID.</param>
        /// <returns></returns>
        public double GetDoubleValue(int id)
        {
            return GetReturnEventFromId(id);
        }

        /// <summary>
        /// Gets the value for a provided element.
        /// </summary>
        /// <param name="id">The element ID.</param>
        /// <returns></returns>
        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get { return ReturnEventField.Id; }
        }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>The notes.</value>
        public string Notes
        {
            get { return ReturnEventField.Notes; }
            set { ReturnEventField.Notes = value; }
        }

        /// <summary>
        /// Gets the collection of values for the provided identifier collection.
        /// </summary>
        /// <param name="ids">The identifiers.</param>
        /// <returns></returns>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            return ReturnEventField.GetValues(ids);
        }

        /// <summary>
        /// Gets the collection of values.
        /// </summary>
        /// <returns></returns>
        public System.Collections.IDictionary GetValues()
        {
            return ReturnEventField.GetValues();
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return ReturnEventField.Name; }
        }

        /// <summary>
        /// Gets the type of data that is stored in this field.
        /// </summary>
        /// <value>The type of data that is stored in this field.</value>
        public FieldDataType FieldDataType
        {
            get { return ReturnEventField.FieldDataType; }
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label that is displayed to the user.</value>
        public string Label
        {
            get { return ReturnEventField.Label; }
            set { ReturnEventField.Label = value; }
        }

        /// <summary>
        /// Gets the cateogry name.
        /// </summary>
        /// <value>The category.</value>
        public string Category
        {
            get { return ReturnEventField.Category; }
            set { ReturnEventField.Category = value; }
        }

        #region Internal methods

        /// <summary>
        /// Initializes the associated return event.
        /// </summary>
        void InitializeReturnEvent()
        {
            ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager((int)SupportMethodsStormEventType.ThisType);
            m_fieldReturnEvent = supportElementManager.SupportElementField("StormEvent_ReturnEvent");
        }

        /// <summary>
        /// Gets the return event value from a provided element.
        /// </summary>
        /// <param name="aintId">The int id.</param>
        /// <returns></returns>
        double GetReturnEventFromId(int aintId)
        {
            // Id 0 means no element and gives 0.
            if (aintId == 0)
            {
                return 0;
            }

            IField fieldFM = null;
            // Only storm-event alternatives and subbasins, whether elements or prototypes, point
            // to a storm event. Every other kind gives 0.
            ModelingElementType type = DomainDataSet.ModelingElementType(aintId);
            switch (type)
            {
                case ModelingElementType.Alternative:
                    if (DomainDataSet.AlternativeTypeID(aintId) == (int)SupportMethodsAlternativeType.ThisType)
                    {
                        IAlternative atgAlt = (IAlternative)DomainDataSet.AlternativeManager((int)SupportMethodsAlternativeType.ThisType).Element(aintId);
                        fieldFM = atgAlt.SystemRecordField("SystemStormEventID");
                    }
                    else
                    {
                        fieldFM = null;
                    }
                    break;
                case ModelingElementType.DomainElement:
                    int domainElementTypeID = DomainDataSet.DomainElementTypeID(aintId);
                    if (domainElementTypeID == (int)SupportMethodsDomainElementType.Subbasin)
                    {
                        IDomainElementManager atgManager = DomainDataSet.DomainElementManager(domainElementTypeID);
                        fieldFM = atgManager.DomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff");
                    }
                    else
                    {
                        fieldFM = null;
                    }
                    break;
                case ModelingElementType.PrototypeElement:
                    // Reaching this case, fieldFM is still null from its declaration, so a
                    // non-subbasin prototype leaves it null.
                    int prototypeDomainElementTypeID = DomainDataSet.DomainElementTypeID(aintId);

                    if (prototypeDomainElementTypeID == (int)SupportMethodsDomainElementType.Subbasin)
                    {
                        IPrototypeDomainElementManager atgPrototypeManager = DomainDataSet.PrototypeDomainElementManager(prototypeDomainElementTypeID);
                        fieldFM = atgPrototypeManager.PrototypeDomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff");
                    }
                    break;
                default:
                    fieldFM = null;
                    break;
            }

            if (fieldFM != null)
            {
                int stormEventId;
                object o = fieldFM.GetValue(aintId);
                
                // Null or a non-positive storm event id both mean no storm, so the result is 0.
                if (o != null)
                {
                    stormEventId = (int) o;
                }
                else
                {
                    stormEventId = 0;
                }
                
                if (stormEventId > 0)
                {
                    // The storm event's stored value must be a boxed double, or the cast throws.
                    object o2 = ReturnEventField.GetValue(stormEventId);
                    return (double)o2;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region Properties

        private IDomainDataSet DomainDataSet
        {
            get { return m_dataset; }
        }

        private IField ReturnEventField
        {
            get { return m_fieldReturnEvent; }
        }
        #endregion

        #region Fields

        IDomainDataSet m_dataset;
        IField m_fieldReturnEvent;
        #endregion
    }
}
