/*
 * Presents the user notifications held by a disconnected element manager as a table that can be
 * sorted and edited but never gains or loses rows, with no check boxes, row label editing,
 * reordering or resizing. The constructor stores the time-based flag and domain data set, sets the
 * initialized flag and only then builds the columns. The columns are picked from the field
 * definitions that InitializeFieldDefinitions reads from the manager's field list. Several members
 * turn a row position into an element id with ElementIdAt before reading the notification. Each
 * member casts the manager to the interface or class it needs. Refresh and the report members let
 * callers reload views and build reports from the same field set.
 */
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// Notification rows come from the element manager, and the columns depend on whether the data
	/// is time-based.
	/// </summary>
	public class UserNotificationEditorModel : SelectableDisconnectedElementEditorModelBase, ITableEditorModel, IListViewEditorModel
	{
		/// <summary>
		/// Created lazily by the ColumnDefinitions getter and filled by
		/// InitializeColumnDefinitions.
		/// </summary>
		private IList m_listColumnDefinitions;
        private IDomainDataSet m_datasetDomain;
        /// <summary>
        /// Starts as true, so any column build that runs before the constructor body assigns the
        /// real value treats the data as time-based.
        /// </summary>
        private bool m_boolIsTimeBased = true;
        private bool m_boolIsInitialized;

		public UserNotificationEditorModel(string astringName, IDisconnectedElementManager amanager, NumericPresentationManager anpm, IDomainDataSet adatasetDomain, bool isTimeBased) : 
			this(astringName, amanager, anpm, null, adatasetDomain, isTimeBased) {}

		public UserNotificationEditorModel(string astringName, IDisconnectedElementManager amanager, NumericPresentationManager anpm, 
            object aoMapping, IDomainDataSet adatasetDomain, bool isTimeBased) : base(astringName, amanager, anpm, aoMapping)
		{
		    m_boolIsTimeBased = isTimeBased;
		    m_datasetDomain = adatasetDomain;
            // The flag and the data set are assigned before the flag is raised, so the column
            // build below sees the final time-based setting. Any earlier call to
            // InitializeColumnDefinitions returns without touching the columns.
            IsInitialized = true;
            
            InitializeColumnDefinitions();
		}

        #region Class Properties
        private bool IsInitialized
        {
            get { return m_boolIsInitialized; }
            set { m_boolIsInitialized = value; }
        }
        #endregion

        #region Class public methods

        /// <summary>
        /// Uses aintIndex directly as a position in the manager's element list, with no ElementIdAt
        /// mapping. It fills the four placeholders of a localized pattern: invariant-culture
        /// message id and element id, the manager's message text, and the localized source key.
        /// </summary>
        public string MessageAt(int aintIndex)
        {
            IUserNotification message = (IUserNotification)((UserNotificationManager)ElementManager).Elements()[aintIndex];
            return TextManager.Current["hfe.UserNotificationEditorModelMessageAtMessageIdElementIdNotificationMessageSourceKey", 
                       message.MessageId.ToString(CultureInfo.InvariantCulture),                            // message id
                       message.ElementId.ToString(CultureInfo.InvariantCulture),                                 // element id
                       ((UserNotificationManager)ElementManager).GetMessageFor(message),  // notification message
                       TextManager.Current[message.SourceKey]                                                       // notification source
                       ];
        }

        /// <summary>
        /// The row position is first mapped to an element id, which is then used as an index into
        /// the manager's element list to read the notification's ElementId.
        /// </summary>
        public int MessageElementId(int aintIndex)
        {
            int index = ElementIdAt(aintIndex);
            IUserNotification message = (IUserNotification)((IUserNotificationManager)ElementManager).Elements()[index];
            return message.ElementId;
        }

        public IUserNotification UserNotificationAt(int aintIndex)
        {
            int index = ElementIdAt(aintIndex);
            // A negative mapped index yields null instead of an element lookup.
            if (index > -1)
            {
                return (IUserNotification) ((IUserNotificationManager)ElementManager).Elements()[index];
            }
            return null;
        }
#endregion

		#region Overridden properties

        /// <summary>
        /// The setter ignores assignments, so new rows are never allowed whatever callers set.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
            set
            { }
        }

        /// <summary>
        /// Editing is always reported as allowed, and the setter ignores assignments.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
            set
            {}
        }


        /// <summary>
        /// Removal is never allowed, and the setter ignores assignments.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
            set
            {}
        }

        /// <summary>
        /// A model without a manager reports zero rows instead of asking the base class.
        /// </summary>
        public override int Count
        {
            get
            {
                if (ElementManager != null) {
                    return base.Count;
                }
                return 0;
            }
        }

		#endregion
		#region Overridden methods
        /// <summary>
        /// Returns null when the manager does not expose an element list.
        /// </summary>
        protected override object ElementAt(int aiIndex)
        {
            if (ElementManager is IObjectListManager)
            {
                return ((IObjectListManager)ElementManager).Elements()[aiIndex];
            }

            return null;
        }


		/// <summary>
		/// Rebuilds the list from scratch in this fixed order, ending with HelpId.
		/// ReportFieldDefinitions relies on that order when it drops the last entry.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
		    FieldDefinitions.Clear();

		    IField field = null;
		    field = CollectionListManager.Field("MessageId");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("Label");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("ElementType");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("ElementId");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("MessageKey");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("SourceKey");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("ScenarioId");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("TimeStepIndex");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
            field = CollectionListManager.Field("HelpId");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
		}

        /// <summary>
        /// Builds seven columns, or eight when the data is time-based. The second number of each
        /// column is its width, from 8 for ElementId to 75 for MessageKey. The fields are found by
        /// name among the current field definitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if(!IsInitialized)
            {
                return;
            }

            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MessageId"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ScenarioId"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementType"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementId"), 8));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 10));
            // The time step column sits between Label and MessageKey only for time-based data.
            if (IsTimeBased)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeStepIndex"), 15));
            }
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MessageKey"), 75));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SourceKey"), 15));
        }


        protected ICollectionFieldListManager CollectionListManager
        {
            get
            {
                return (ICollectionFieldListManager)ElementManager;
            }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return m_datasetDomain; }
            set { m_datasetDomain = value; }
        }

        protected bool IsTimeBased
        {
            get { return m_boolIsTimeBased; }
        }

		#endregion

        #region ICheckBoxSupport Members

		/// <summary>
		/// Check boxes are not currently supported.
		/// </summary>
		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

        #endregion

        #region IRowLabelSupport Members

        public bool SupportsRowLabelEditing
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region ISetRowLabelAt Members

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            
            return false;
        }

        #endregion

        #region IImageSupport Members

        /// <summary>
        /// Looks up the notification through its mapped element id, and the image index is normally
        /// the numeric notification level. A calculation notification with ElementId below 1 and a
        /// TimeStepIndex of 0 or more, at Caution, Error or Warning level and with
        /// sub-notifications, is offset by 3. For such a notification whose level value is n, the
        /// result is n + 3.
        /// </summary>
        public virtual int GetIndexOfImageAt(int aposition)
        {
            IUserNotification notification = (IUserNotification) ElementAt(ElementIdAt(aposition));
            if (notification is ICalculationUserNotification)
            {
                ICalculationUserNotification calcMessage = (ICalculationUserNotification) notification;
                if (calcMessage.ElementId < 1 && calcMessage.TimeStepIndex > -1)
                {
                    switch (notification.Level)
                    {
                        case NotificationLevel.Caution:
                        case NotificationLevel.Error:
                        case NotificationLevel.Warning:
                                if (notification.HasSubUserNotifications)
                                {
                                    return (int)notification.Level + 3;
                                }
                            return (int) notification.Level;

                    }
                }
            }
            return (int) notification.Level;
        }

        #endregion

        #region ICheckBoxSupport Members


        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        #endregion

        #region ICollectionEditorModel Members to override

        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// Created on first access with an initial capacity of 5. The list grows as columns are
		/// added, so the eight-column case needs no special handling.
		/// </summary>
		public override IList ColumnDefinitions
		{
			get
			{
				if(null == m_listColumnDefinitions)
				{
					m_listColumnDefinitions = new ArrayList(5);
				}
				return m_listColumnDefinitions;
			}
		}


        /// <summary>
        /// The row label is the MessageId field value of the element that the row maps to,
        /// converted with ToString.
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            IField field = CollectionListManager.Field("MessageId");
            return field.GetValue(ElementIdAt(aindex)).ToString();
        }


        
        #endregion

        #region ITableEditorModel members
        #region IReportEditorModel Members

        public string ElementLabel
        {
            get
            {
                // The resource key for the label is the name with "All" appended
                return TextManager.Current[this.Name + "All"];
            }
        }

        /// <summary>
        /// Appends "Report" to the model name, so a model named
        /// "UserNotificationListViewEditorModel" yields
        /// "UserNotificationListViewEditorModelReport".
        /// </summary>
        public string ReportTypeKey
        {
            get
            {
                return this.Name + "Report";
            }
        }

        /// <summary>
        /// Copies the field definitions and drops the last one, so the model's own list is
        /// untouched. With the nine fields built by InitializeFieldDefinitions, the copy keeps
        /// eight and loses HelpId.
        /// </summary>
        public IList ReportFieldDefinitions()
        {
            // Clone the field definitions collection
            IList columns = new ArrayList(FieldDefinitions);
                
            // Remove the last field definition
            columns.RemoveAt(columns.Count - 1);
                    
            return columns;
        }

        #endregion

        /// <summary>
        /// Raises a reset with an empty item list, so listeners reload every row instead of
        /// updating individual items.
        /// </summary>
        public void Refresh()
        {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }
        #endregion
    }
}
