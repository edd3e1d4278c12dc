using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    /// <summary>
    /// Base for loaders that read one domain or support element into an engine element; holds the
    /// data set, engine input and label cache shared by all of them.
    /// </summary>
    public abstract class HHDomainElementLoaderBase : HHElementLoaderBase, IDataInitializer, IDataInput
    {
        protected const int NULLID = 0;
        protected const double MINIMUM = 0.0;
        protected const int MINIMUMINT = 0;
        protected const double TOLERANCE = 0.000000000001;
        protected const string PreCalculationSource = "PreCalculationSource";
        protected const string PreCalculationSourceString = PreCalculationSource;
        protected const string HydraulicsValidationSource = "HydraulicsValidationSource";

        private IField m_fieldLabel;

        /// <summary>
        /// The data type passed to the base is always NulType; subclasses report their kind through
        /// GetCalculationType instead.
        /// </summary>
        public HHDomainElementLoaderBase(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            :
            base(DataType.FRMNONE, ownerId, id)
        {
            DomainDataSet = domainDataSet;
            EngineInput = engineInput;
            DataLoaderCache = dataLoaderCache;
        }

        /// <summary>
        /// Domain element loaders produce no headers of their own, so an empty list is returned
        /// rather than null.
        /// </summary>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            return new List<IDataHeader>();
        }

        /// <summary>
        /// Subclasses that run a calculation override this; NullCalc marks a loader that adds
        /// nothing to the calculation queue.
        /// </summary>
        public virtual CalculationType GetCalculationType()
        {
            return CalculationType.Unassigned;
        }

        public virtual void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
        }

        public virtual bool GetTableOutput()
        {
            return false;
        }

        /// <summary>
        /// The label always comes from the loader cache by ID; the setter discards assigned values
        /// so the cache stays the single source.
        /// </summary>
        public override string Label
        {
            get
            {
                return DataLoaderCache.GetLabel(ID);
            }
            set
            { }
        }

        /// <summary>
        /// A null notification is ignored. Only Error goes to the fatal list; every other level,
        /// Info included, lands in the warning list.
        /// </summary>
        protected void AddUserNotification(IUserNotification un)
        {
            if (un == null)
            {
                return;
            }

            if (un.Level == NotificationLevel.Error)
            {
                FatalErrorMessages.Add(un);
            }
            else
            {
                WarningMessages.Add(un);
            }
        }

        /// <summary>
        /// Adds a CalculationUserNotification to the appropriate element messages list
        /// </summary>
        /// <param name="elementTypeID">elementTypeID of the element owning the notification</param>
        /// <param name="notificationLevel">The level of the notification</param>
        /// <param name="messageKey">A key that can be translated into the appropriate message</param>
        /// <param name="sourceKey">The primary source key that the message came from</param>
        /// <param name="elementId">The id of the element</param>
        /// <param name="scenarioID">The scenario id of the element/param>
        /// <param name="parameters">Arguments that will be used to fill in the string defined by the message and possibly the source keys</param>
        protected void AddUserNotification(int elementTypeID, NotificationLevel notificationLevel, string messageKey, string sourceKey, int elementId, int scenarioID, params object[] parameters)
        {
            // Errors and non-errors are split here so that a later fatal check sees only
            // Error-level items.
            if (notificationLevel == NotificationLevel.Error)
            {
                FatalErrorMessages.Add(new CalculationUserNotification(elementTypeID, notificationLevel, messageKey, sourceKey, elementId, string.Empty, scenarioID, parameters));
            }
            else
            {
                WarningMessages.Add(new CalculationUserNotification(elementTypeID, notificationLevel, messageKey, sourceKey, elementId, string.Empty, scenarioID, parameters));
            }
        }

        /// <summary>
        /// Adds a CalculationUserNotification to the appropriate element messages list. This method includes aditional paramters for
        /// unit conversion. It's particularly useful when your message contains a quantity that should display in different units 
        /// depending on the magnitude.
        /// <param name="elementTypeID">elementTypeID of the element owning the notification</param>
        /// <param name="notificationLevel">The level of the notification</param>
        /// <param name="messageKey">A key that can be translated into the appropriate message</param>
        /// <param name="sourceKey">The primary source key that the message came from</param>
        /// <param name="elementId">The id of the element</param>
        /// <param name="scenarioID">The scenario id of the element/param>
        /// <param name="parameters">Arguments that will be used to fill in the string defined by the message and possibly the source keys</param>
        /// <param name="units">The Unit of an argument that is being passed in.</param>
        /// <param name="formatters">The formatter of the unit argument to use during formatting the unit</param>
        /// <param name="timestepIndex">The index inside the timeSeries in question that we want to display in a message.</param>
        /// </summary>
        protected void AddUserNotification(int elementTypeID, NotificationLevel notificationLevel, string messageKey, string sourceKey, int elementId, int scenarioID, object[] parameters, Unit[] units, string[] formatters, int timeStepIndex)
        {
            if (notificationLevel == NotificationLevel.Error)
            {
                FatalErrorMessages.Add(new CalculationUserNotification(elementTypeID, notificationLevel, messageKey, sourceKey, elementId, string.Empty, scenarioID, parameters, units, formatters, timeStepIndex));
            }
            else
            {
                WarningMessages.Add(new CalculationUserNotification(elementTypeID, notificationLevel, messageKey, sourceKey, elementId, string.Empty, scenarioID, parameters, units, formatters, timeStepIndex));
            }
        }

        /// <summary>
        /// Adds a notification raised before the calculation (the worksheet loaders' form), for the
        /// whole element rather than one of its time steps.
        /// </summary>
        protected void AddUserNotification(int elementTypeID, NotificationLevel notificationLevel, object messageKey, int displayID, int scenarioID, object[] args = null, Unit[] arg_units = null, string[] arg_caliber = null)
        {
            AddUserNotification(elementTypeID, notificationLevel, messageKey.ToString(), PreCalculationSource, displayID, scenarioID,
                args ?? new object[0], arg_units ?? new Unit[0], arg_caliber ?? new string[0], -1);
        }

        protected virtual IField GetLabelField()
        {
            // Looked up at most once per loader through LabelField, which caches the result.
            return DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
        }

        protected object GetSupportElementValue(string elementTypeName, string fieldName, int id)
        {
            return EngineInput.GetSupportElementValue(elementTypeName, fieldName, id);
        }

        protected double GetSupportElementDoubleValue(string elementTypeName, string fieldName, int id, UnitConversionManager.UnitIndex unitIndex)
        {
            // The cast unboxes directly, so the stored value must already be a boxed double; a
            // null or other type throws.
            return (double)EngineInput.GetSupportElementValue(elementTypeName, fieldName, id, unitIndex);
        }

        protected object GetDomainElementValue(string elementTypeName, string alternativeTypeName, string fieldName, int id)
        {
            // The engine call takes the alternative type first and the element type second, the
            // reverse of this method's parameter order.
            return EngineInput.GetDomainElementValue(alternativeTypeName, elementTypeName, fieldName, id);
        }

        protected double GetDomainElementDoubleValue(string elementTypeName, string alternativeTypeName, string fieldName, int id, UnitConversionManager.UnitIndex unitIndex)
        {
            return (double)EngineInput.GetDomainElementValue(alternativeTypeName, elementTypeName, fieldName, id, unitIndex);
        }

        /// <summary>
        /// Returns 0 when no reference is stored, matching NULLID; a non-null value must be a boxed
        /// int.
        /// </summary>
        protected int GetDomainElementReferencedID(string elementTypeName, string alternativeTypeName, string fieldName, int id)
        {
            object o = EngineInput.GetDomainElementValue(alternativeTypeName, elementTypeName, fieldName, id);
            if (o == null) { return 0; }

            return (int)o;
        }

        protected int GetSupportElementReferencedID(string elementTypeName, string fieldName, int id)
        {
            object o = EngineInput.GetSupportElementValue(elementTypeName, fieldName, id);
            if (o == null) { return 0; }

            return (int)o;
        }

        protected ModelingElementType ModelingElementTypeID(int id)
        {
            return DomainDataSet.ModelingElementType(id);
        }

        protected SupportElementType SupportElementTypeID(int id)
        {
            return (SupportElementType)DomainDataSet.SupportElementTypeID(id);
        }

        protected bool IsValidElementID(ModelingElementType elementType, int id)
        {
            return EngineInput.IsValidElementID(elementType, id);
        }

        protected IDomainDataSet DomainDataSet { get; private set; }

        /// <summary>
        /// Lazily fetched; a null result is fetched again on the next access.
        /// </summary>
        protected IField LabelField
        {
            get
            {
                if (m_fieldLabel == null)
                {
                    m_fieldLabel = GetLabelField();
                }

                return m_fieldLabel;
            }
        }

        protected INumericalEngineInput EngineInput { get; private set; }

        protected IDataLoaderCache DataLoaderCache { get; private set; }
    }
}
