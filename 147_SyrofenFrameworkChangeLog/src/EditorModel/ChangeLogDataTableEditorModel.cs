/*
 * Shows the rows of a change-log data table as a read-only grid. The constructors turn off adding,
 * editing and removing, take a domain data set, and then build field definitions and a fixed
 * column layout from the fields the table manager supports. ApplySortFilter maps DomainSelectedIds
 * to row positions and stores them in the table's "SelectedIDs" extended property before the base
 * sort and filter run. SortAndFilterElementIdsImpl uses those selected ids when no other id filter
 * is given, and passes an optional WhereClause on as extra filter SQL. A nested field definition
 * resolves element labels against the domain data set and falls back to deleted-element text.
 */
using System;
using System.Data;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;



namespace Syrofen.Framework.ChangeLog.EditorModel
{
   /// <summary>
   /// Every cast of ElementManager to ChangeLogDataTableManager assumes that the manager given to
   /// the constructor is of that type.
   /// </summary>
   public class ChangeLogDataTableEditorModel : SelectableDisconnectedElementEditorModelBase, IChangeLogTableEditorModel, ITableEditorModel, IDomainElementEditorModel
    {
        /// <summary>
        /// The project must be an IDomainProject, because the data set comes from its
        /// DomainDataSet. The project is kept so that the NewValue definition can receive its
        /// Options. Fields and columns are built only after DomainDataSet is set, because both
        /// initializers return early while it is null.
        /// </summary>
        public ChangeLogDataTableEditorModel(IDataTableManager amanager, IProject project, NumericPresentationManager anpm)
            : base("ChangeLogDataTableEditorModel", amanager, anpm)
        {
            AllowNew = false;
            AllowEdit = false;
            AllowRemove = false;
            this.Project = project;
            DomainDataSet = ((IDomainProject)Project).DomainDataSet;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

         /// <summary>
         /// Project stays null here, so the NewValue definition receives null options.
         /// </summary>
         public ChangeLogDataTableEditorModel(IDataTableManager amanager, IDomainDataSet domainDataSet,
                                              NumericPresentationManager npm)
            : base("ChangeLogDataTableEditorModel", amanager, npm)
        {
            AllowNew = false;
            AllowEdit = false;
            AllowRemove = false;
            this.DomainDataSet = domainDataSet;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        /// <summary>
        /// SelectedIds is recomputed before base.ApplySortFilter because
        /// SortAndFilterElementIdsImpl falls back to it when the filter contexts carry no ids. The
        /// extended property on the table is kept equal to it, including when it is cleared.
        /// </summary>
        public override void ApplySortFilter()
        {
            if (DomainSelectedIds != null)
            {
                SelectedIds = (HmIDCollection)((ChangeLogDataTableManager)ElementManager).SelectDomainElementIDPositions(DomainSelectedIds);
                ((ChangeLogDataTableManager)ElementManager).DataTable.ExtendedProperties["SelectedIDs"] = SelectedIds;
            }
            else
            {
                SelectedIds = null;
                ((ChangeLogDataTableManager)ElementManager).DataTable.ExtendedProperties["SelectedIDs"] = null;
            }
            base.ApplySortFilter();
        }

        /// <summary>
        /// The NewValue column is never offered for selection. Every other field follows the base
        /// rule.
        /// </summary>
        public override bool IsSelectable(IFieldDefinition fd)
        {
            if (fd.Name == "NewValue")
            {
                return false;
            }
            return base.IsSelectable(fd);
        }

        /// <summary>
        /// NO_POSITION passes through unchanged. With UseDomainElementIDAt set, the base row id is
        /// translated through the ElementID column.
        /// </summary>
        public override int ElementIdAt(int position)
        {
            if (position == NO_POSITION)
            {
                return NO_POSITION;
            }

            if (UseDomainElementIDAt)
            {
                return DomainElementIDAt((base.ElementIdAt(position)));
            }

            return base.ElementIdAt(position);
        }

        /// <summary>
        /// The row label follows ElementIdAt, so turning on UseDomainElementIDAt switches the
        /// labels from row ids to domain element ids.
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            return ElementIdAt(aindex).ToString();
        }

        /// <summary>
        /// A rowID of zero or less gives NO_POSITION. A value that is not an int, such as DBNull,
        /// gives -1. For example, row 7 whose ElementID cell holds 42 returns 42.
        /// </summary>
        public int DomainElementIDAt(int rowID)
        {
            if (rowID <= 0)
            {
                return NO_POSITION;
            }

            IField elementIDField = ((ChangeLogDataTableManager)ElementManager).Field("ElementID");
            object obj = elementIDField.GetValue(rowID);
            if (obj is int)
            {
                return (int)obj;
            }
            return -1;
        }

        public Boolean UseDomainElementIDAt { get; set; }

        /// <summary>
        /// This is the manager's full row count, while Count reports the current ElementIds
        /// collection.
        /// </summary>
        public int OriginalCount { get { return ElementManager.Count; } }

        public IDataTableManager DataTableManager { get { return (IDataTableManager)ElementManager; } }

        public String WhereClause { get; set; }

        public Int32 ElementTypeID { get { return 0; } }

        /// <summary>
        /// The id at the current Position, which follows the UseDomainElementIDAt setting like
        /// ElementIdAt.
        /// </summary>
        public int ElementId { get { return ElementIdAt(Position); } }

        public override bool SupportsColumnReordering
        {
            get { return false; }
        }

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public HmIDCollection DomainSelectedIds { get; set; }

        /// <summary>
        /// Reports 0 until InitializeElementIds or a sort/filter has assigned ElementIds.
        /// </summary>
        public override int Count
        {
            get
            {
                if (ElementIds == null)
                {
                    return 0;
                }
                return ElementIds.Count;
            }
        }

        /// <summary>
        /// A null or empty WhereClause adds nothing. Otherwise every supported field is registered
        /// under its name in AdditionalFilterStringToFieldsMap, and the clause is set as
        /// AdditionalFilterSQL.
        /// </summary>
        protected override FilterContextCollection NewFilterContextCollection()
        {
            FilterContextCollection contextCollection = base.NewFilterContextCollection();

            if (!String.IsNullOrEmpty(WhereClause))
            {
                FieldCollection fields = ElementManager.SupportedFields();
                for (int i = 0; i < fields.Count; i++)
                {
                    contextCollection.AdditionalFilterStringToFieldsMap[fields[i].Name] = fields[i];
                }
                contextCollection.AdditionalFilterSQL = WhereClause;
            }
            return contextCollection;
        }

        /// <summary>
        /// Without a data set the existing definitions are left untouched. Clearing first keeps
        /// repeated calls from adding duplicates. Each supported field gets one definition;
        /// TimeStamp, the three label fields and NewValue get special types.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (DomainDataSet == null)
            {
                return;
            }

            FieldDefinitions.Clear();
            FieldCollection fields = ElementManager.SupportedFields();

            for (int i = 0; i < fields.Count; i++)
            {
                if (fields[i].Name == "TimeStamp")
                {
                    DateTimeFieldDefinition newDateTimeFieldDefinition =
                        new DateTimeFieldDefinition(this, fields[i], fields[i].Name);
                    // The custom format joins the culture's short date and short time patterns;
                    // under en-US this gives "M/d/yyyy h:mm tt".
                    newDateTimeFieldDefinition.Format = DateTimeFormat.Custom;
                    newDateTimeFieldDefinition.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                                                   CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                    FieldDefinitions.Add(newDateTimeFieldDefinition);
                }
                else if (fields[i].Name == "ElementLabel")
                {
                    // Each label field is paired with its id column: ElementLabel with ElementID,
                    // ScenarioLabel with ScenarioID, and AlternativeLabel with AlternativeID.
                    // Passing GetDomainDataSet lets the definition read this model's data set on
                    // every lookup.
                    IField idField = ((ChangeLogDataTableManager)ElementManager).Field("ElementID");
                    FieldDefinitions.Add(new ChangeLogElementLabelFieldDefinition(this, fields[i], fields[i].Name, idField, GetDomainDataSet));
                }
                else if (fields[i].Name == "ScenarioLabel")
                {
                    IField idField = ((ChangeLogDataTableManager)ElementManager).Field("ScenarioID");
                    FieldDefinitions.Add(new ChangeLogElementLabelFieldDefinition(this, fields[i], fields[i].Name, idField, GetDomainDataSet));
                }
                else if (fields[i].Name == "AlternativeLabel")
                {
                    IField idField = ((ChangeLogDataTableManager)ElementManager).Field("AlternativeID");
                    FieldDefinitions.Add(new ChangeLogElementLabelFieldDefinition(this, fields[i], fields[i].Name, idField, GetDomainDataSet));
                }
                else if (fields[i].Name == "NewValue")
                {
                    // The value definition receives the Field, AlternativeTypeID, ElementTypeID
                    // and ChangeType columns of the same row, plus the data set, the presentation
                    // manager, and the project options when a project exists.
                    IField nameField = ((ChangeLogDataTableManager)ElementManager).Field("Field");
                    IField alternativeTypeID = ((ChangeLogDataTableManager)ElementManager).Field("AlternativeTypeID");
                    IField elementTypeID = ((ChangeLogDataTableManager)ElementManager).Field("ElementTypeID");
                    IField changeType = ((ChangeLogDataTableManager)ElementManager).Field("ChangeType");

                    FieldDefinitions.Add(new ChangeLogValueFieldDefinition(this, fields[i], fields[i].Name, 
                                                nameField, alternativeTypeID, elementTypeID, changeType,
                                                DomainDataSet, NumericPresentationManager, Project != null ? Project.Options : null));
                                            
                }
                else
                {
                    FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fields[i], fields[i].Name));
                }
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            if (DomainDataSet == null)
            {
                return;
            }

            ColumnDefinitions.Clear();
            // Fixed order and widths. FieldDefinitionNamed looks up definitions created by
            // InitializeFieldDefinitions, so these names rely on the manager supporting fields
            // with the same names.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeStamp"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementTypeLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabel"), 30));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ChangeType"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ContextLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FieldLabel"), 35));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NewValue"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ScenarioLabel"), 30));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlternativeTypeLabel"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlternativeID"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("AlternativeLabel"), 30));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("User"), 25));
        }

        /// <summary>
        /// No element object is produced for a row; cell values come through the field definitions
        /// instead.
        /// </summary>
        protected override object ElementAt(int aiIndex)
        {
            return null;
        }

        protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            // When the caller supplies no id filter, the results are restricted to SelectedIds,
            // which may be null.
            if (filterContexts.IdsToFilter == null)
            {
                filterContexts.IdsToFilter = SelectedIds;
            }

            IHmIDDelayedCollection results = null;
            try
            {
                results = SelectableManager.SelectElementIDs(sortContexts, filterContexts);
            }
            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SortAndFilterEelementIdsImpl", e);
                ElementIds = new HmIDCollection();

                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                throw new InvalidWhereClauseException(e.Message, e);
            }

            return results;

        }
          

        protected override void InitializeElementIds()
        {
            // Loads all ids from the manager, clears the "FilteredIDs" property and writes the
            // current SelectedIds to the table.
            ElementIds = ((ChangeLogDataTableManager)ElementManager).ElementIDs();
            ((ChangeLogDataTableManager)ElementManager).DataTable.ExtendedProperties["FilteredIDs"] = null;
            ((ChangeLogDataTableManager)ElementManager).DataTable.ExtendedProperties["SelectedIDs"] = SelectedIds;
        }

        /// <summary>
        /// Matches the delegate handed to the label definitions, so they always see the current
        /// DomainDataSet.
        /// </summary>
        IDomainDataSet GetDomainDataSet()
        {
            return DomainDataSet;
        }

        private IProject Project { get; set; }
        private IDomainDataSet DomainDataSet { get; set; }
   }

   /// <summary>
   /// Turns a stored label plus an id column into display text, looking up current labels in the
   /// domain data set and producing deleted or prototype text for elements that no longer exist.
   /// </summary>
   public class ChangeLogElementLabelFieldDefinition : FieldDefinition
   {
       /// <summary>
       /// Cached on first use by LabelField.
       /// </summary>
       private IField labelField;

       public ChangeLogElementLabelFieldDefinition(IElementEditorModel deemb, IField aad, string asName,
                                                   IField elementIDField, GetDomainDataSetDelegate domainDataSetDelegate)
           : base(deemb, aad, asName)
       {
           DomainDataSetDelegate = domainDataSetDelegate;
           ElementIDField = elementIDField;
       }

       protected override object GetAttributeValue(int aposition)
       {
           // A missing or non-int id yields null. An id below 1 yields the "_deleted_" text
           // without arguments.
           object idValue = ElementIDField.GetValue(aposition);
           if (idValue == null || !(idValue is int))
           {
               return null;
           }

           int id = (int)idValue;
           if (id < 1)
           {
               return TextManager.Current["_deleted_", new string[0]];
           }

           object attributeValue = base.GetAttributeValue(aposition);
           string label;
           // A DBNull label becomes empty, so the label lookup below can fill it in.
           if (attributeValue == DBNull.Value)
           {
               label = String.Empty;
           }
           else
           {
               label = (string)attributeValue;
           }

           // Existence is checked once and reused by both tests below.
           bool exists = DomainDataSet.Exists(id);
           if (String.IsNullOrEmpty(label) & exists)
           {
               label = (string)LabelField.GetValue(id);
           }

           // For an existing element, the stored label is returned, or the current label when none
           // was stored.
           if (id > 0 & exists)
           {
               return label;
           }

           // The stored label is dropped for an element that no longer exists; only a label found
           // through IsElementAvailable is used.
           label = String.Empty;
           if (((IDomainDataSetGISIDLinks)DomainDataSet).IsElementAvailable(id))
           {
               label = (string)LabelField.GetValue(id);
           }

           // For example, id 12 is missing but available with label "Pump" and is not a prototype.
           // The result is "_deletedElement_" with "12" and "Pump". With no label found,
           // "_deleted_" is returned with "12".
           if (!String.IsNullOrEmpty(label))
           {
               if (DomainDataSet.ModelingElementType(id) != ModelingElementType.PrototypeDomainElement)
               {
                   return TextManager.Current["_deletedElement_", new string[] { id.ToString(), label }];
               }
               return TextManager.Current["PrototypeElementLabel", new string[] { label }];
           }

           return TextManager.Current["_deleted_", new string[] { id.ToString() }];
       }

       private GetDomainDataSetDelegate DomainDataSetDelegate { get; set; }

       private IDomainDataSet DomainDataSet
       {
           // Resolved through the delegate on each access rather than stored.
           get { return DomainDataSetDelegate(); }
       }

       private IField ElementIDField { get; set; }

       private IField LabelField
       {
           get
           {
               if (labelField == null)
               {
                   // This is the Label field of DomainElement type. It is fetched once and then
                   // kept, even if the delegate later returns another data set.
                   labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
               }
               return labelField;
           }
       }
   }



}
