/*
 * Backs an editable grid of design standard definitions, with each row one definition held by the
 * DesignStandardQueryBasedDefinitionsManager that serves as this model's element manager.
 * InitializeFieldDefinitions builds each row's fields and wires their choice lists and ValueSet
 * handlers, and InitializeColumnDefinitions picks which fields appear as columns. Editing cascades
 * within the row being edited (EditId): choosing an element type, criterion field or query string
 * clears or recomputes the dependent query, unit, operator and value cells. Element type IDs above
 * zero are real domain element types, while -1 and -2 are the node and link cases, whose fields
 * are looked up under IDs 13 and 14. Compute and Validate each pass the manager and project to a
 * new DesignStandardProjectRunner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.DesignStandards.Calculations;
using Syrofen.DesignStandards.Calculations.Definitions;
using Syrofen.DesignStandards.Forms.Application;
using Syrofen.DesignStandards.Forms.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;

namespace Syrofen.DesignStandards.Forms.EditorModel
{
    public partial class DesignStandardsEditorModel : SelectableDisconnectedObjectEditorModelBase, ITableEditorModel, ICommitModel
    {
        /// <summary>
        /// Optional factory behind the ProgressIndicator property, which calls it on every access.
        /// </summary>
        ProgressIndicatorDelegate m_progressIndicatorDelegate;

        #region Constants

        /// <summary>
        /// Element type IDs substituted for NodeDomainElementTypeId and LinkDomainElementTypeId
        /// when fields are looked up; Copy also uses the node value as an index into a definition's
        /// value array.
        /// </summary>
        public const int NodeDomainElementTypeIdWrapper = 13;
        public const int LinkDomainElementTypeIdWrapper = 14;
        /// <summary>
        /// Negative IDs stored in the ElementTypeID cell. GetFieldNames offers a fixed field list
        /// for each, HandleQueryBuilder opens no builder for them, and aqueryStringField_ValueSet
        /// resets any custom query text while the type is negative.
        /// </summary>
        public const int NodeDomainElementTypeId = -1;
        public const int LinkDomainElementTypeId = -2;

        /// <summary>
        /// Value stored in the ComparisonOperator cell for the Range choice: one more than the
        /// number of ComparisonOperator names, so with six names it is 7. GetComparisonOperators
        /// computes the same number for its Range entry, and IsRangeType and IsNotRangeType compare
        /// against it. It is an instance field, computed once per model.
        /// </summary>
        public int RangeComparisonOperatorInt = Enum.GetNames(typeof(ComparisonOperator)).Length + 1;

        #endregion

        /// <summary>
        /// Set while FieldName_ValueSet runs, so that a nested invocation during its
        /// EndEdit/BeginEdit cycle returns at once.
        /// </summary>
        private bool IsCommitting { get; set; }

        /// <summary>
        /// Taken from the project in the constructor and left null when no project is given; the
        /// dialog and query-lookup methods dereference it.
        /// </summary>
        private IApplicationModel ApplicationModel { get; set; }

        private IDomainProject Project { get; set; }

        #region Constructors

        /// <summary>
        /// Keeps the project for field lookups and runners; the application model is read through
        /// project.ProjectManager only when project is non-null.
        /// </summary>
        public DesignStandardsEditorModel(IObjectListManager amanager, NumericPresentationManager anpm, IDomainProject project)
            : base("DesignStandardsEditorModel", amanager, anpm)
        {
            if (project != null)
                ApplicationModel = project.ProjectManager.ApplicationModel;

            Project = project;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Typed view of the base ElementManager. The cast throws InvalidCastException if the model
        /// was built with any other manager type, and every field and definition lookup below goes
        /// through it.
        /// </summary>
        public DesignStandardQueryBasedDefinitionsManager DesignStandardQueryBasedDefinitionsManager
        {
            get { return (DesignStandardQueryBasedDefinitionsManager)ElementManager; }
        }

        /// <summary>
        /// Always reports true and ignores assignments, so adding rows cannot be switched off
        /// through this property.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Always reports true and ignores assignments, so removing rows cannot be switched off
        /// through this property.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return true;
            }
            set
            {
            }
        }


        public ProgressIndicatorDelegate ProgressIndicatorDelegate
        {
            get { return m_progressIndicatorDelegate; }
            set { m_progressIndicatorDelegate = value; }
        }

        /// <summary>
        /// Never returns null. Without a delegate, a new NullProgressIndicator is created on each
        /// access; otherwise the delegate is called each time. Compute reads it once and passes
        /// that single instance to the runner.
        /// </summary>
        public IProgressIndicator ProgressIndicator
        {
            get
            {
                if (ProgressIndicatorDelegate == null)
                    return new NullProgressIndicator();

                return ProgressIndicatorDelegate();
            }
        }

        public Point CurrentCellAddress { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Flattens the definition with ToArray into the value array that AddNewElement takes.
        /// </summary>
        public void Add(IDesignStandardDefinition element)
        {
            AddNewElement(element.ToArray());
        }

        public void Insert()
        {
            InsertNewCore();
        }

        /// <summary>
        /// Builds a fresh runner over the current definitions and project on each call and runs the
        /// definitions, reporting through one progress indicator instance.
        /// </summary>
        public void Compute()
        {
            var dsRunner = new DesignStandardProjectRunner(DesignStandardQueryBasedDefinitionsManager, Project);
            dsRunner.RunDefinitions(this.ProgressIndicator);
        }

        /// <summary>
        /// Uses its own runner instance. The returned list and the computable flag come straight
        /// from ValidateStandards, which can change computable through the ref parameter.
        /// </summary>
        public List<DesignStandardQueryBasedDefinition> Validate(ref bool computable)
        {
            var dsRunner = new DesignStandardProjectRunner(DesignStandardQueryBasedDefinitionsManager, Project);
            return dsRunner.ValidateStandards(ref computable);
        }

        /// <summary>
        /// Duplicates the definition at position. In its value array, the string at index 1 gets a
        /// prefix (for example "Span" becomes "Copy of Span"), and index
        /// NodeDomainElementTypeIdWrapper (13) gets a new Guid so the copy does not share the
        /// original's. The copy is then inserted, the position set, the model marked dirty and the
        /// add-new edit ended, before listeners are told about the change at position.
        /// </summary>
        public void Copy(int position)
        {
            var dstandard = ((IDesignStandardDefinition)((IObjectListManager)ElementManager).Elements()[position]).ToArray();
            var oldName = dstandard[1].ToString();
            dstandard[1] = "Copy of " + oldName;
            dstandard[NodeDomainElementTypeIdWrapper] = Guid.NewGuid();
            object newElement = InsertNewElement(dstandard);
            SetPosition(position, true, false);
            MakeDirty();
            AddNewEndEdit(newElement);
            NotifyAddNewItemsChanged(position);
        }

        /// <summary>
        /// Empties the manager's element list and, when present, the cached ElementIds. No change
        /// event is raised here; Refresh is what rebuilds ElementIds and raises a reset.
        /// </summary>
        public void Clear()
        {
            ((IObjectListManager)ElementManager).Elements().Clear();
            if (ElementIds != null)
                ElementIds.Clear();
        }

        /// <summary>
        /// Row headers are one-based: index 0 shows "1" and index 9 shows "10".
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            return (aindex + 1).ToString();
        }

        /// <summary>
        /// Rebuilds the element ID list before raising ItemsReset, so listeners that re-read rows
        /// see the current elements. The empty ArrayList carries no per-item detail.
        /// </summary>
        public void Refresh()
        {
            InitializeElementIds();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Fields are added in a fixed order, and each one is configured right after its Add
        /// through FieldDefinitions[Count - 1]. Putting another Add between a field's Add and its
        /// configuration lines would configure the wrong field.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field;

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.StandardLabel);
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.Enabled);
            this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.MessageLevel);
             // Choice fields show the DictionaryEntryEx Key text, store its Value, and accept only
             // listed choices (PickOnly).
             FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetNotificationLevels);

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.ElementTypeID);
             // Element type choice. Changing it runs elementTypeField_ValueSet, which drops a
             // stored query that belongs to a different type.
             this.FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetElementTypes);
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += this.elementTypeField_ValueSet;

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.CriterionField);
             // The criterion field choice stores a KeyValuePair of field name and alternative type
             // name. On change, FieldName_ValueSet updates the unit and targetField_ValueSet
             // clears the operator and value, subscribed in that order.
             this.FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetFieldNames);
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += this.FieldName_ValueSet;
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += this.targetField_ValueSet;

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.ComparisonOperator);
             // Operator choices depend on the row's element type and criterion field, so
             // GetComparisonOperators receives the row id.
             this.FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
             ((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetComparisonOperators);

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.CriterionValue);
            // Single criterion value, read-only while the operator is Range. Its "..." command
            // runs HandleValueSelection to pick a value gathered from the domain data set.
            FieldDefinitions.Add(new DesignStandardsCriterionValueStringUnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager));
            ((FieldDefinition)FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(IsNotRangeType);
            var customCommand = new CommandItem("...", new SimpleCommand(HandleValueSelection));
            ((FieldDefinition)FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(customCommand);

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.MinimumValue);
            // The minimum and maximum bounds are editable only when the operator is Range, the
            // reverse of CriterionValue.
            FieldDefinitions.Add(new DesignStandardsCriterionValueStringUnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager));
            ((FieldDefinition)FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(IsRangeType);
            
            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.MaximumValue);
            FieldDefinitions.Add(new DesignStandardsCriterionValueStringUnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager));
            ((FieldDefinition)FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(IsRangeType);

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.CriterionUnit);
            // The unit is not typed by the user; FieldName_ValueSet fills it from the selected
            // criterion field.
            FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
            ((FieldDefinition)FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.Query);
            // The query object and its SQL text live in two fields named with the
            // DesignStandardsFieldName constants, the names SetQuery and the handlers pass to
            // FieldDefinitionNamed. Neither returns a value while read-only.
            var idField = new FieldDefinition(this, field, DesignStandardsFieldName.Query);
            idField.ReturnNullValueWhenReadOnly = true;
            FieldDefinitions.Add(idField);

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.QueryString);
            var queryStringField = new FieldDefinition(this, field, DesignStandardsFieldName.QueryString);
            queryStringField.ReturnNullValueWhenReadOnly = true;
            // Typing SQL into the query string runs aqueryStringField_ValueSet; the "..." command
            // added below opens the query builder instead.
            queryStringField.ValueSet += aqueryStringField_ValueSet;
            FieldDefinitions.Add(queryStringField);

            var customQueryCommand = new CommandItem("...", new SimpleCommand(HandleQueryBuilder));
            queryStringField.ExtraEditCommands.Add(customQueryCommand);

            field = DesignStandardQueryBasedDefinitionsManager.Field(DesignStandardsFieldName.CriterionEnumValue);
            // Holds the integer value of an enumerated criterion, set by HandleValueSelection; it
            // has no column.
            FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
        }

        /// <summary>
        /// Ten columns in display order with their widths. Query, CriterionUnit and
        /// CriterionEnumValue have field definitions but no column.
        /// </summary>
        protected void InitializeColumnDefintions()
        {
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.Enabled), 8));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.StandardLabel), 20));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.MessageLevel), 15));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID), 25));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.QueryString), 25));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionField), 25));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.ComparisonOperator), 15));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionValue), 25));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.MinimumValue), 10));
            this.ColumnDefinitions.Add(new ColumnDefinition((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.MaximumValue), 10));
        }

        /// <summary>
        /// Framework hook that delegates to InitializeColumnDefintions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            InitializeColumnDefintions();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds criterion field choices from a field collection. It keeps only domain element
        /// fields outside the "&lt;Geometry&gt;" category whose type is Integer, Real, Boolean,
        /// Enumerated or DateTime, then sorts them by display label. Scanning stops at the first
        /// null entry, and that early return hands back the entries gathered so far without the
        /// sort.
        /// </summary>
        private IList GetFieldNames(Syrofen.Support.Support.FieldCollection fields)
        {
            IList<DictionaryEntryEx> strings = new List<DictionaryEntryEx>();
            for (int i = 0; i < fields.Count; i++)
            {
                IField field = fields[i];
                if (field == null)
                    return strings as IList;
                FieldDataType vdatatype = field.FieldDataType;

                if (!field.Category.Contains("<Geometry>")) //remove geometry
                {
                    if (field is IDomainElementField)
                    {
                        if (vdatatype == FieldDataType.Integer || vdatatype == FieldDataType.Real || vdatatype == FieldDataType.Boolean || vdatatype == FieldDataType.Enumerated || vdatatype == FieldDataType.DateTime)
                            strings.Add(GetFieldEntry(field));
                    }
                }
            }
            strings = strings.OrderBy(a => a.Key.ToString()).ToList();
            return strings as IList;
        }

        /// <summary>
        /// The entry's value pairs the field name with the alternative type name, and that pair is
        /// later passed to DesignStandardLibrary.GetField. Fields that are not domain element
        /// fields get an empty type name.
        /// </summary>
        private DictionaryEntryEx GetFieldEntry(IField field)
        {
            string label = GetLabelForFieldEntry(field);

            if (field is IDomainElementField)
                return new DictionaryEntryEx(label, new KeyValuePair<string, string>(field.Name, ((IDomainElementField)field).AlternativeType.Name), DictionaryEntryExStringType.Key);

            return new DictionaryEntryEx(label, new KeyValuePair<string, string>(field.Name, string.Empty), DictionaryEntryExStringType.Key);
        }

        /// <summary>
        /// Same value pair as the overload above, with the label built from customLabel;
        /// GetFieldNames uses it for the link height entry.
        /// </summary>
        private DictionaryEntryEx GetFieldEntry(IField field, string customLabel)
        {
            string label = GetLabelForFieldEntry(field, customLabel);

            if (field is IDomainElementField)
                return new DictionaryEntryEx(label, new KeyValuePair<string, string>(field.Name, ((IDomainElementField)field).AlternativeType.Name), DictionaryEntryExStringType.Key);

            return new DictionaryEntryEx(label, new KeyValuePair<string, string>(field.Name, string.Empty), DictionaryEntryExStringType.Key);
        }

        /// <summary>
        /// Stores query in the Query cell of the current edit. A null query also resets QueryString
        /// to AllElementsQueryString; a non-null query leaves QueryString for the caller to set.
        /// </summary>
        private void SetQuery(DomainQueryElement query)
        {
            IBindingFieldDefinition qBfd = (IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.Query);
            qBfd.Value = query;
            if (query == null)
            {
                ((IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.QueryString)).Value = DesignStandardDefinition.AllElementsQueryString;
            }
        }

        /// <summary>
        /// Collects query elements from the project, shared and predefined managers in that order
        /// and skips anything that is not a DomainQueryElement. Needs a non-null Project and an
        /// ApplicationModel that is an IDomainApplicationModel.
        /// </summary>
        private IList<DomainQueryElement> GetAvailableQueries()
        {
            QueryElementManager appMan = Project.ProjectQueryManager;
            QueryElementManager sharedMan = ((IDomainApplicationModel)ApplicationModel).SharedQueryManager;
            QueryElementManager predefinedMan = ((IDomainApplicationModel)ApplicationModel).PredefinedQueryManager;

            IList appQueries = appMan.Elements();
            IList sharedQueries = sharedMan.Elements();
            IList predefinedQueries = predefinedMan.Elements();
            var allQueries = new ArrayList();

            allQueries.AddRange(appQueries);
            allQueries.AddRange(sharedQueries);
            allQueries.AddRange(predefinedQueries);
            IList<DomainQueryElement> availableQueries = new List<DomainQueryElement>();
            foreach (object o in allQueries)
            {
                if (o is DomainQueryElement)
                {
                    availableQueries.Add((DomainQueryElement)o);
                }
            }

            return availableQueries;
        }

        /// <summary>
        /// Keeps only queries whose DomainElementTypeId equals elementTypeID exactly, so passing -1
        /// or -2 matches only queries stored with those values.
        /// </summary>
        private IList<DomainQueryElement> GetAvailableQueriesForElementType(int elementTypeID)
        {
            var queries = GetAvailableQueries();
            IList<DomainQueryElement> availableQueries = new List<DomainQueryElement>();

            foreach (DomainQueryElement q in queries)
            {
                if (q.DomainElementTypeId == elementTypeID)
                    availableQueries.Add(q);
            }

            return availableQueries;
        }

        /// <summary>
        /// Lists every NotificationLevel except the one named Status. GetValues and GetNames are
        /// paired by index; each label is the TextManager text keyed by the enum name, and each
        /// value is the enum value.
        /// </summary>
        private IList GetNotificationLevels(IFieldDefinition fd, int id)
        {
            IList list = new ArrayList();
            Array a = Enum.GetValues(typeof(NotificationLevel));
            string[] b = Enum.GetNames(typeof(NotificationLevel));
            for (int i = 0; i < a.Length; i++)
            {
                if (b[i].Equals("Status")) continue; //remove the status field from the list of selectable notification levels
                list.Add(new DictionaryEntryEx(TextManager.Current[b[i]], a.GetValue(i), DictionaryEntryExStringType.Key));
            }
            return list;
        }

        /// <summary>
        /// Builds the operator list for row id. The row's element type is mapped from -1/-2 to
        /// 13/14 before the criterion field is resolved, and a row with no field name resolves to
        /// null and gets the equality-only list.
        /// </summary>
        private IList GetComparisonOperators(IFieldDefinition fd, int id)
        {
            var elementFieldDef = this.FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID) as FieldDefinition;
            int elementTypeID = (int)elementFieldDef.GetValueAt(id);

            if (elementTypeID == DesignStandardsEditorModel.NodeDomainElementTypeId)
                elementTypeID = DesignStandardsEditorModel.NodeDomainElementTypeIdWrapper;
            if (elementTypeID == DesignStandardsEditorModel.LinkDomainElementTypeId)
                elementTypeID = DesignStandardsEditorModel.LinkDomainElementTypeIdWrapper;

            var entry = (KeyValuePair<string, string>)(this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionField) as FieldDefinition).GetValueAt(id);
            string fieldName = entry.Key;
            string elementTypeName = entry.Value;

            IField queryField = null;
            if (!string.IsNullOrEmpty(fieldName))
            {
                queryField = DesignStandardLibrary.GetField(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet, elementTypeID, fieldName, elementTypeName);
            }

            IList list = new ArrayList();

            Array a = Enum.GetValues(typeof(ComparisonOperator));
            string[] b = Enum.GetNames(typeof(ComparisonOperator));

            

            // If enumerated or string type set values to only == or !=
            if ((queryField != null) && !(queryField is IEnumeratedField) && !queryField.Label.Equals("Material"))
            {
                // For a resolved field that is not enumerated and not labelled "Material", names
                // containing "Than" or "Equal" are kept. A "Range" entry is then appended with
                // value names.Length + 1, equal to RangeComparisonOperatorInt (7 when there are
                // six names).
                for (int i = 0; i < a.Length; i++)
                {
                    if (!(b[i].Contains("Than") || b[i].Contains("Equal"))) 
                        continue;
                    list.Add(new DictionaryEntryEx(TextManager.Current[b[i]], (int)a.GetValue(i), DictionaryEntryExStringType.Key));
                }
                list.Add(new DictionaryEntryEx("Range", b.Length + 1, DictionaryEntryExStringType.Key));
            }
            else
            {
                // Otherwise only names containing "Equal" but not "Than" remain, so a name with
                // both words is dropped here though kept in the branch above.
                for (int i = 0; i < a.Length; i++)
                {
                    if (b[i].Contains("Than")) 
                        continue;

                    if (!b[i].Contains("Equal")) 
                        continue;

                    list.Add(new DictionaryEntryEx(TextManager.Current[b[i]], (int)a.GetValue(i), DictionaryEntryExStringType.Key));
                }
            }
            return list;
        }

        /// <summary>
        /// Offers only positive element type IDs, taken in the library's order and then re-sorted
        /// by translated label. Negative IDs such as -1 and -2 are not offered by this list.
        /// </summary>
        private IList GetElementTypes(IFieldDefinition fd, int id)
        {
            var elementTypeIDs = this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet.DomainElementTypeIDs();
            HmIDCollection orderedDomainElementTypeIDs = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet);
            IList<DictionaryEntryEx> strings = new List<DictionaryEntryEx>();

            for (int i = 0; i < orderedDomainElementTypeIDs.Count; i++)
            {
                string label = string.Empty;
                if (orderedDomainElementTypeIDs[i] > 0)
                {
                    // Types whose translated label is "SCADA Element" or "Spot Elevation" are
                    // skipped; the match is on translated text, so it depends on the current
                    // TextManager language.
                    label = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(Math.Abs(orderedDomainElementTypeIDs[i]))];
                    if(label.Equals("SCADA Element") || label.Equals("Spot Elevation"))
                    {
                        continue;
                    }

                    strings.Add(new DictionaryEntryEx(label, orderedDomainElementTypeIDs[i], DictionaryEntryExStringType.Key));
                }
            }

            strings = strings.OrderBy(a => a.Key.ToString()).ToList();
            return strings as IList;
        }

        /// <summary>
        /// Criterion field choices for row id, chosen by the row's element type. A negative id, or
        /// an element type of zero or any negative value other than -1 and -2, gives a single
        /// "none" entry whose value is an empty string rather than a field pair.
        /// </summary>
        private IList GetFieldNames(IFieldDefinition fd, int id)
        {
            IList list = new ArrayList();
            if (id < 0)
            {
                list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], string.Empty, DictionaryEntryExStringType.Key));
                return list;
            }
            
            var elementFd = this.FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID) as FieldDefinition;
            int elementTypeID = (int)elementFd.GetValueAt(id);
            // Positive types list their supported fields through the filtering overload above.
            if (elementTypeID > 0)
            {
                //General fields
                FieldCollection fieldCollection = this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet.DomainElementManager(elementTypeID).SupportedFields();
                list = GetFieldNames(fieldCollection);
            }
            else if (elementTypeID == -1) //Node
            {
                // Node rows offer three fixed physical elevation fields, looked up under type 13
                // instead of -1.
                IField groundElevationField = this.Project.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, NodeDomainElementTypeIdWrapper);
                IField invertElevationField = this.Project.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, NodeDomainElementTypeIdWrapper);
                IField rimElevationField = this.Project.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", (int)AlternativeType.PhysicalAlternative, NodeDomainElementTypeIdWrapper);
                list.Add(GetFieldEntry(groundElevationField));
                list.Add(GetFieldEntry(invertElevationField));
                list.Add(GetFieldEntry(rimElevationField));
            }
            else if (elementTypeID == -2) //Link
            {
                // Link rows offer two derived result fields and the pipe diameter, which is shown
                // under the LinkHeightFieldLabel text and looked up under type 14.
                IField derivedLengthField = this.Project.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults");
                IField pipeDiameterField = this.Project.DomainDataSet.FieldManager.DomainElementField("Physical_PipeDiameter", (int)AlternativeType.PhysicalAlternative, LinkDomainElementTypeIdWrapper);
                IField pipeSlopeField = this.Project.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_Slope", "GravityDerivedEngine", "DerivedLinkResults");
                list.Add(GetFieldEntry(derivedLengthField));
                list.Add(GetFieldEntry(pipeDiameterField, TextManager.Current["LinkHeightFieldLabel"]));
                list.Add(GetFieldEntry(pipeSlopeField));
            }
            else
            {
                list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], string.Empty, DictionaryEntryExStringType.Key));
            }
            
            return list;
        }

        /// <summary>
        /// Returns true when the operator is not Range. It is the read-only test for the minimum
        /// and maximum cells, so they lock unless Range is chosen. The cell value is unboxed
        /// directly to int.
        /// </summary>
        public bool IsRangeType(IFieldDefinition afielddef, int aid)
        {
            var comparisionOperator = (int)((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.ComparisonOperator)).GetValueAt(aid);
            return comparisionOperator != RangeComparisonOperatorInt;
        }

        /// <summary>
        /// Returns true when the operator is Range. It is the read-only test for CriterionValue,
        /// which locks while Range is chosen.
        /// </summary>
        public bool IsNotRangeType(IFieldDefinition afielddef, int aid)
        {
            var comparisionOperator = (int)((FieldDefinition)this.FieldDefinitionNamed(DesignStandardsFieldName.ComparisonOperator)).GetValueAt(aid);
            return comparisionOperator == RangeComparisonOperatorInt;
        }

        /// <summary>
        /// After a criterion field is chosen, sets the row's unit to the field's storage unit, or
        /// to unitless when the field has no units. It then ends and restarts the edit, committing
        /// the change while the row stays in edit mode. The finally block clears IsCommitting even
        /// if a lookup throws.
        /// </summary>
        private void FieldName_ValueSet(object sender, EventArgs e)
        {
            if (IsCommitting)
                return;

            try
            {
                IsCommitting = true;
                int aid = (((FieldDefinition)sender).EditorModel as DesignStandardsEditorModel).EditId;

                var cfield = this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionField) as FieldDefinition;
                var elementFc = this.FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID) as FieldDefinition;
                var unit = this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionUnit) as FieldDefinition;

                // The element type and field pair are read through Value, the current edit's
                // values, while the unit is written at EditId. A field that cannot be resolved
                // leaves the unit unchanged, but the edit is still committed.
                IField queryField = DesignStandardLibrary.GetField(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet, (int)elementFc.Value, ((KeyValuePair<string, string>)cfield.Value).Key, ((KeyValuePair<string, string>)cfield.Value).Value);

                if (queryField != null)
                {
                    FieldDataType fieldDataType = queryField.FieldDataType;

                    if (queryField is IUnitizedField)
                    {
                        UnitConversionManager.UnitIndex unitIndex = (queryField as IUnitizedField).StorageUnitIndex;
                        unit.SetValueAt(aid, UnitConversionManager.Current.UnitAt(unitIndex));
                    }
                    else
                    {
                        unit.SetValueAt(aid, Unit.UnitlessUnit);
                    }
                }

                EndEdit();
                BeginEdit();
            }
            finally
            {
                IsCommitting = false;
            }
        }

        /// <summary>
        /// Runs when the query string of the edited row changes. It does nothing when the text
        /// still matches the stored state (all-elements text with no query, or the stored query's
        /// own SQL). It resets to all elements for negative element types, and otherwise builds and
        /// executes a candidate query.
        /// </summary>
        private void aqueryStringField_ValueSet(object sender, EventArgs e)
        {
            var fieldDefinition = (FieldDefinition)sender;
            var editorModel = fieldDefinition.EditorModel as DesignStandardsEditorModel;
            int index = editorModel.EditId;
            var qsFd = this.FieldDefinitionNamed(DesignStandardsFieldName.QueryString) as FieldDefinition;
            var qBfd = this.FieldDefinitionNamed(DesignStandardsFieldName.Query) as FieldDefinition;
            var elementFc = this.FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID) as FieldDefinition;
            string qs = (string)qsFd.GetValueAt(index);

            var query = (DomainQueryElement)qBfd.GetValueAt(index);

            // if query is null and the query string is all elements, then no need to reevaluate the query
            if (query == null && qs.Equals(DesignStandardDefinition.AllElementsQueryString))
                return;

            if (query != null && qs.Equals(query.SQLStatement))
                return;

            var elementTypeID = (int)elementFc.GetValueAt(index);

            // For -1 and -2 rows only the all-elements text is allowed, and SetQuery(null) writes
            // it back over whatever was typed.
            if (elementTypeID < 0 && !(query == null && qs.Equals(DesignStandardDefinition.AllElementsQueryString)))
            {
                SetQuery(null);
                //Cannot set a query for these element types, the query must be AllElements and the new element type set on the FieldDefinition
                return;
            }

            // Whitespace-only text builds no query and leaves the Query cell as it was.
            if (!qs.Trim().Equals(string.Empty))
            {
                string message;
                // The candidate is a version 1 predefined domain query with ParentId -1, for the
                // row's element type. It is executed against the domain data set, and Execute
                // reports back through message.
                var newQuery = new DomainQueryElement();
                newQuery.Version = 1;
                newQuery.SQLStatement = qs;
                newQuery.QueryNodeType = QueryNodeType.DomainQuery;
                newQuery.QueryElementManagerType = QueryElementManagerType.Predefined;
                newQuery.ParentId = -1;
                newQuery.DomainElementTypeId = (int)elementFc.GetValueAt(index);

                newQuery.Execute(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet, this.NumericPresentationManager, new NullMessageHandler(), out message);

                // The candidate is stored only when Execute returns a non-empty message; with an
                // empty message nothing is assigned.
                if (!string.IsNullOrEmpty(message))
                {
                    SetQuery(newQuery);
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the query builder for the current row, starting from the stored query or a new
        /// one, after stamping the row's element type on it. Node and link rows (-1, -2) return
        /// without a dialog.
        /// </summary>
        private void HandleQueryBuilder()
        {
            IBindingFieldDefinition bfd = (IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.Query);
            DomainQueryElement currentElement;
            if (bfd.Value == null) //If there is no query
            {
                currentElement = new DomainQueryElement();
            }
            else //Existing query
            {
                currentElement = (DomainQueryElement)bfd.Value;
            }
            IBindingFieldDefinition elementFc = (IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID);
            int elementTypID = (int)elementFc.Value;
            currentElement.DomainElementTypeId = elementTypID;

            if (elementTypID == DesignStandardsEditorModel.NodeDomainElementTypeId || elementTypID == DesignStandardsEditorModel.LinkDomainElementTypeId)
            {
                return;
            }

            QueryBuilderFormModel queryBuilderModel;

            // For any other type below 1, a selector dialog first lets the user choose the element
            // type on currentElement.
            if (elementTypID < 1)
            {
                HmIDCollection orderedIDs = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet);
                var dialog = new QueryDomainElementTypeSelectorForm(new QueryDomainElementTypeSelectorEditorFormModel(ApplicationModel, currentElement, orderedIDs));

                FormLibrary.ShowDialog(dialog, ApplicationModel.UserInterface.OwnerWindow, true);
            }
            // The query's element type is written back to the ElementTypeID cell. When no selector
            // was shown, this is the same value just read.
            elementFc.Value = currentElement.DomainElementTypeId;

            queryBuilderModel = new QueryBuilderFormModel(currentElement, this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet);
            System.Windows.Forms.Form pform = new QueryBuilderForm(queryBuilderModel);
            FormLibrary.ShowDialog(pform, ApplicationModel.UserInterface.OwnerWindow, true);

            // Only an OK result changes the row. An empty SQL statement clears the query and
            // restores the all-elements text.
            if (pform.DialogResult == DialogResult.OK)
            {
                int queryID = currentElement.Id;
                DomainQueryElement query = queryBuilderModel.QueryElement;

                IBindingFieldDefinition qsBfd = (IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.QueryString);

                if (query.SQLStatement.Equals(string.Empty))
                {
                    SetQuery(null);
                }
                else
                {
                    // Query is set before QueryString. If the query-string handler runs on the
                    // second assignment, it finds the text equal to the query's SQLStatement and
                    // returns without building another query.
                    SetQuery(query);
                    qsBfd.Value = query.SQLStatement;
                }
            }
        }

        /// <summary>
        /// When the chosen criterion field resolves, clears the criterion value and sets the
        /// operator to -1, because the operator list depends on the field. A field that does not
        /// resolve leaves both unchanged.
        /// </summary>
        private void targetField_ValueSet(object sender, EventArgs e)
        {
            int aid = (((FieldDefinition)sender).EditorModel as DesignStandardsEditorModel).EditId;

            var cvfd = this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionValue) as FieldDefinition;
            var co = this.FieldDefinitionNamed(DesignStandardsFieldName.ComparisonOperator) as FieldDefinition;
            var elementFc = this.FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID) as FieldDefinition;

            var queryFieldNameAndElementType = (KeyValuePair<string, string>)(this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionField) as FieldDefinition).GetValueAt(aid);

            if (DesignStandardLibrary.GetField(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet, (int)(elementFc.GetValueAt(aid)), queryFieldNameAndElementType.Key, queryFieldNameAndElementType.Value) == null)
                return;

            cvfd.Value = "";
            co.Value = -1;
        }

        /// <summary>
        /// Runs after the element type changes. A stored query whose DomainElementTypeId differs
        /// from the new type is dropped, which resets the query string to all elements. The
        /// criterion field and value are then emptied, since field choices depend on the element
        /// type.
        /// </summary>
        private void elementTypeField_ValueSet(object sender, EventArgs e)
        {
           int aid = (((FieldDefinition)sender).EditorModel as DesignStandardsEditorModel).EditId;

           var elementFd = this.FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID) as FieldDefinition;

           var elementTypeID = (int)elementFd.GetValueAt(aid);

           var qbfd = this.FieldDefinitionNamed(DesignStandardsFieldName.Query) as FieldDefinition;

           var query = (DomainQueryElement)qbfd.GetValueAt(aid);

            // If query is null the old element type must be -1 or -2.  Anything else would require having a query assigned
           if (query == null)
               return;
            
            // Nothing to do when the query already belongs to the selected element type.
            if (query.DomainElementTypeId == elementTypeID)
               return;

           SetQuery(null);

           // The empty pair is the nothing-chosen case: GetComparisonOperators then gives equality
           // operators only, and HandleValueSelection returns early.
           var queryField = this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionField) as FieldDefinition;
           queryField.Value = new KeyValuePair<string, string>(string.Empty, string.Empty);
           var cvfd = this.FieldDefinitionNamed(DesignStandardsFieldName.CriterionValue) as FieldDefinition;
           cvfd.Value = ""; 
        }

        /// <summary>
        /// Shows a value picker for the row's criterion field and copies the chosen value into
        /// CriterionValue. It needs a field name, an alternative type name and a positive element
        /// type, so node and link rows and rows without a field return before any dialog.
        /// </summary>
        private void HandleValueSelection()
        {
            IBindingFieldDefinition queryField = (IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.CriterionField);
            IBindingFieldDefinition elementFc = (IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.ElementTypeID);
            IBindingFieldDefinition enumField = (IBindingFieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.CriterionEnumValue);
            FieldDefinition cvfd = (FieldDefinition)FieldDefinitionNamed(DesignStandardsFieldName.CriterionValue);
            if (string.IsNullOrEmpty(((KeyValuePair<string, string>)queryField.Value).Key)) return;
            if (string.IsNullOrEmpty(((KeyValuePair<string, string>)queryField.Value).Value)) return;
            if ((int)elementFc.Value <= 0) return;

            DesignStandardsValueSelectorFormModel valueSelectorFormModel = new DesignStandardsValueSelectorFormModel(this.ApplicationModel);
            DesignStandardsValueSelectorForm pform = new DesignStandardsValueSelectorForm(valueSelectorFormModel);
            DesignStandardValuesManager queryValuesManager = new DesignStandardValuesManager(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet);
            IField field = DesignStandardLibrary.GetField(this.DesignStandardQueryBasedDefinitionsManager.DomainDataSet, (int)elementFc.Value, ((KeyValuePair<string, string>)queryField.Value).Key, ((KeyValuePair<string, string>)queryField.Value).Value);

            // Fills the picker with the field's values before the dialog is shown, passing the
            // element type field definition along with the field.
            valueSelectorFormModel.ValueSelectorEditorModel.GetValues(field, elementFc);

            FormLibrary.ShowDialog(pform, this.ApplicationModel.UserInterface.OwnerWindow, true);
            // Resets the cursor once the modal dialog has closed.
            Cursor.Current = Cursors.Default;
            pform.Focus();
            // A null or empty selected name means nothing was picked, and the cells are left
            // unchanged.
            if (pform.SelectedDefinitionValue.Name != string.Empty && pform.SelectedDefinitionValue.Name != null)
            {
                cvfd.Value = pform.SelectedDefinitionValue.Value;
                // Enumerated fields keep the shown text in CriterionValue and store their integer
                // value in CriterionEnumValue.
                if (field.FieldDataType == FieldDataType.Enumerated) //Enumerated fields - query value is text, set it to the value
                {
                    enumField.Value = pform.SelectedDefinitionValue.EnumValue;  //Integer value of enum
                }
            }
        }
        #endregion
    }
}
