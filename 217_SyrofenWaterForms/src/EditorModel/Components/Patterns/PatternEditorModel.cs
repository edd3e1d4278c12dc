/*
 * Provides the editor model for pattern elements. It registers field definitions for the identity
 * fields, start time, category, format, the curve collections, optional minimum and maximum
 * pressure, and the daily and monthly multipliers. The pattern category controls most behavior.
 * The category stored in NewPatternCategory decides a new element's label, format and start
 * settings. The category stored on an element decides which fields are read-only and which report
 * sections are built. Copy sets a flag that NextElementLabel reads. The daily and monthly
 * multiplier managers get a delegate instead of a fixed id, so they follow whichever element is
 * current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Support.Components.Patterns;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    /// <summary>
    /// Editor model for pattern support elements. Field definitions are built once in
    /// InitializeFieldDefinitions; reports are assembled on demand in NewReportGenerator from those
    /// same definitions and from the two multiplier table editor models.
    /// </summary>
    public class PatternEditorModel : DomainElementEditorModelBase, IReportEditorModelEx
    {
        /// <summary>
        /// Category applied to the next element that is created. NextElementLabel and
        /// InitializeNewElement read it, and it is set only through NewPatternCategory.
        /// </summary>
        Syrofen.Domain.LibraryObjects.PatternCategoryEnum m_typePatternCategory;

        /// <summary>
        /// Table editor model for the daily multipliers. It is the data source for the
        /// DailyMultipliers report section and is disposed in Dispose.
        /// </summary>
        DailyMultiplierTableEditorModel m_tableEditorModelDailyMultipliers;
        /// <summary>
        /// Element manager behind the daily multiplier table, built over the shared domain data
        /// set.
        /// </summary>
        DailyMultiplierElementManager m_managerDailyMultipliers;

        /// <summary>
        /// Table editor model for the monthly multipliers. It is the data source for the monthly
        /// report section and is disposed in Dispose.
        /// </summary>
        MonthlyMultiplierTableEditorModel m_tableEditorModelMonthlyMultipliers;
        /// <summary>
        /// Element manager behind the monthly multiplier table, built over the shared domain data
        /// set.
        /// </summary>
        MonthlyMultiplierElementManager m_managerMonthlyMultipliers;
        /// <summary>
        /// Set only for the span of Copy. While it is true, NextElementLabel returns an empty
        /// string, and Copy writes the new label itself.
        /// </summary>
        bool m_boolIsCopying;

        #region Constructors
        /// <summary>
        /// Passes the name "PatternEditorModel" and 50 to the base, then creates the two multiplier
        /// managers and their table editor models. The managers must exist before the table models,
        /// because the table models are built from the manager properties, and those properties
        /// just return these fields.
        /// </summary>
        public PatternEditorModel(Syrofen.Domain.IModelingElementManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm, 
            Syrofen.Framework.Support.DomainElementEventChannel achannel, Syrofen.Framework.Support.UndoManager aundomanager, 
            IDomainProject aprojectDomain)
            : base("PatternEditorModel", 50, amanager, anpm, achannel, aundomanager, aprojectDomain)
        {
            // GetElementId is passed as a delegate, not as a value, so the manager reads the
            // editor's ElementId each time it is called and follows the current element.
            m_managerDailyMultipliers = new DailyMultiplierElementManager(base.Manager.DomainDataSet, GetElementId);
            // Must come after the manager assignment above; otherwise DailyMultiplierManager would
            // still be null here.
            m_tableEditorModelDailyMultipliers = new DailyMultiplierTableEditorModel(DailyMultiplierManager, NumericPresentationManager);

            // Same delegate pattern as the daily manager: the monthly rows are tied to whichever
            // element is current when they are read.
            m_managerMonthlyMultipliers = new MonthlyMultiplierElementManager(base.Manager.DomainDataSet, GetElementId);
            // Must come after the monthly manager is assigned, for the same reason as the daily
            // table model.
            m_tableEditorModelMonthlyMultipliers = new MonthlyMultiplierTableEditorModel(MonthlyMultiplierManager, NumericPresentationManager);

            // Starts at -1, the same value SetPositionById produces for an id that is not in
            // ElementIds, so no element is current after construction.
            Position = -1;
        }
        #endregion Constructors

        #region Public Methods

        //Override the base Copy method in order to make a copy of the collections for the new element
        //We can't rely on data set inheritance because the new element is not maintained as a child element.
        public override int Copy(int aintOriginalId)
        {
            // Set before base.Copy so that any label the base asks for through NextElementLabel
            // comes back empty instead of a category-based untitled name.
            IsCopying = true;

            // need to commit grid so all original changes are
            // in a consistant state before performing a copy.
            Commit();

            // The original label and start time are read before the base copy and then written
            // back onto the new element, as the method header explains.
            IEditField fieldEdit = EditableModelingElementFieldNamed("Label");
            string strLabel = (string)fieldEdit.GetValue(aintOriginalId);
            IEditField fieldEditPatternStartTime = EditableSupportElementFieldNamed("IdahoPattern_PatternStartTime");
            // The cast requires the original element to hold a DateTime start time; any other
            // stored value makes this line throw.
            DateTime datePatternStart = (DateTime)(fieldEditPatternStartTime.GetValue(aintOriginalId));

            //Perform base class copy functionality
            int intNewId = base.Copy(aintOriginalId);

            // Builds the localized "CopyOf" text around the original label; the result can be
            // longer than the label field allows.
            string strNewLabel = TextManager.Current["CopyOf", strLabel];
            // Length is limited only when the label field is an IDomainField; for any other field
            // kind the full copy label is written.
            if (fieldEdit is IDomainField)
            {
                // The field type's TextLength gives the maximum number of characters the label can
                // hold.
                int maxLength = ((IDomainField)fieldEdit).FieldType.TextLength();
                if (strNewLabel.Length > maxLength)
                {
                    // For example, with a limit of 10 and a 14-character copy label, only the
                    // first 10 characters are kept.
                    strNewLabel = strNewLabel.Substring(0, maxLength);
                }
            }
            // The id returned by base.Copy is passed through ElementIdAt before it is written to,
            // while the unconverted value is what the event reports and the method returns.
            fieldEdit.SetValue(ElementIdAt(intNewId), strNewLabel);
            // The start time is written twice: once on the edit field, then again through the
            // field definition of the same name on the next line.
            fieldEditPatternStartTime.SetValue(ElementIdAt(intNewId), datePatternStart);
            ((IDomainFieldDefinition)FieldDefinitionNamed("IdahoPattern_PatternStartTime")).SetValue(ElementIdAt(intNewId), datePatternStart);

            // need to commit both the object adds and changes in a single action 
            // to make sure that undo of grids with domain objects field definitions behaves.
            Commit();

            // Listeners get one ItemsAdded notification whose list holds only the new id.
            IList changeArgs = new ArrayList();
            changeArgs.Add(intNewId);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, changeArgs));
            // Cleared only after the event is raised, so handlers that run during OnItemsChanged
            // still see the copy in progress.
            IsCopying = false;
            return intNewId;
        }

        /// <summary>
        /// List.IndexOf returns -1 for an id that is not present, which leaves no element current.
        /// </summary>
        public void SetPositionById(int aintElementId)
        {
            Position = ElementIds.IndexOf(aintElementId);
        }

        /// <summary>
        /// Disposes each table editor model through its property, which returns the same field,
        /// then clears the field. The base dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            // The null check makes a second Dispose call skip the table models that were already
            // released.
            if (m_tableEditorModelDailyMultipliers != null)
            {
                DailyMultiplierTableEditorModel.Dispose();
            }
            this.m_tableEditorModelDailyMultipliers = null;

            if (m_tableEditorModelMonthlyMultipliers != null)
            {
                MonthlyMultiplierTableEditorModel.Dispose();
            }
            this.m_tableEditorModelMonthlyMultipliers = null;
            
            // Base disposal runs after the child table models are released.
            base.Dispose();
        }

        /// <summary>
        /// Returns the live FieldDefinitions list filled by InitializeFieldDefinitions, including
        /// any test-only entries.
        /// </summary>
        public IList ReportFieldDefinitions()
        {
            return this.FieldDefinitions;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            //not used
            return null;
        }

        /// <summary>
        /// Builds a report for one element. The title comes from the localized element type name
        /// and ElementLabel, which reads the editor's current element. The category, and through it
        /// the choice of sections, is read for the elementId argument.
        /// </summary>
        public IReportGenerator NewReportGenerator(int elementId)
        {
            IReportGenerator report = new XtraReportGenerator(
    this.Name,
    Syrofen.Support.Support.TextManager.Current["ReportTitle",
    Syrofen.Support.Support.TextManager.Current[Syrofen.Domain.StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)],
    this.ElementLabel],
    0,
    elementId);
            // The first argument is the fixed, unlocalized section key; the second is its
            // localized caption. This section always lists ID, label and notes.
            IReportSection basicInfoSection = new XtraReportSection("ElementDetailsSection", //not localized
                Syrofen.Support.Support.TextManager.Current["ElementDetailsSection"],
                report);
            basicInfoSection.FieldDefinitions.Add(this.FieldDefinitionNamed("ElementID"));
            basicInfoSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Label"));
            basicInfoSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Notes"));
            report.ReportSections.Add(basicInfoSection);

            // The summary section has no caption of its own; it borrows the category of the start
            // time definition.
            IFieldDefinition basicInfofd = this.FieldDefinitionNamed("IdahoPattern_PatternStartTime");
            IReportSection patternSummarySection = new XtraReportSection("PatternSummary", //not localized
                basicInfofd.Category,
                report);
            // The stored category of elementId decides both the starting-value field in the
            // summary and which table sections follow.
            PatternCategoryEnum value = (PatternCategoryEnum)((IDomainFieldDefinition)FieldDefinitionNamed("PatternCategory")).GetValue(elementId);
            patternSummarySection.FieldDefinitions.Add(this.FieldDefinitionNamed("IdahoPattern_PatternStartTime"));
            // Picks the starting-value field. OperationalTurbine shows gate opening;
            // OperationalValve and ValveRelativeClosure show relative closure; every other
            // category, OperationalPump included, shows the starting multiplier.
            switch (value)
            {
                case PatternCategoryEnum.OperationalTurbine:
                    patternSummarySection.FieldDefinitions.Add(this.FieldDefinitionNamed("IdahoPattern_PatternStartingGateOpening"));
                    break;
                case PatternCategoryEnum.OperationalValve:
                case PatternCategoryEnum.ValveRelativeClosure:
                    patternSummarySection.FieldDefinitions.Add(this.FieldDefinitionNamed("IdahoPattern_PatternStartingRelativeClosure"));
                    break;
                default:
                    patternSummarySection.FieldDefinitions.Add(this.FieldDefinitionNamed("IdahoPattern_PatternStartingMultiplier"));
                    break;
            }
            // Category and format are listed after the starting value, whichever starting field
            // was chosen.
            patternSummarySection.FieldDefinitions.Add(this.FieldDefinitionNamed("PatternCategory"));
            patternSummarySection.FieldDefinitions.Add(this.FieldDefinitionNamed("PatternFormat"));
            report.ReportSections.Add(patternSummarySection);

            // Adds table sections. OperationalPump, OperationalTurbine and OperationalValve each
            // get only their own curve table. ValveRelativeClosure and every unnamed category get
            // a curve table plus daily and monthly multiplier tables; for example, a Hydraulic
            // pattern yields PatternCurve, DailyMultipliers and MonthlyMultiplirs.
            switch (value)
            {
                case PatternCategoryEnum.OperationalPump:
                    {
                        // The cast expects the definition registered under this name in
                        // InitializeFieldDefinitions to be a collection definition; the section
                        // reads its rows from it.
                        ITableReportSection tableSection = new XtraReportCollectionSection("TransientPumpCurve",
                            Syrofen.Support.Support.TextManager.Current["TransientPumpCurve"],
                            report,
                            (ICollectionFieldDefinition)FieldDefinitionNamed("TransientPumpCurve"));
                        // Every table section in this method gets the same layout: no page break,
                        // a visible group header, borders, column widths in characters, and
                        // wrapped tables.
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);
                    }
                    break;
                case PatternCategoryEnum.OperationalTurbine:
                    {
                        // The turbine curve table uses the collection definition registered as
                        // TransientTurbineCurve.
                        ITableReportSection tableSection = new XtraReportCollectionSection("TransientTurbineCurve",
                            Syrofen.Support.Support.TextManager.Current["TransientTurbineCurve"],
                            report,
                            (ICollectionFieldDefinition)FieldDefinitionNamed("TransientTurbineCurve"));
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);
                    }
                    break;
                case PatternCategoryEnum.OperationalValve:
                    {
                        // The valve curve table uses the collection definition registered as
                        // TransientValveCurve.
                        ITableReportSection tableSection = new XtraReportCollectionSection("TransientValveCurve",
                            Syrofen.Support.Support.TextManager.Current["TransientValveCurve"],
                            report,
                            (ICollectionFieldDefinition)FieldDefinitionNamed("TransientValveCurve"));
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);
                    }
                    break;
                case PatternCategoryEnum.ValveRelativeClosure:
                    {
                        // The relative closure curve table is followed by the daily and monthly
                        // tables, unlike the other operational categories.
                        ITableReportSection tableSection = new XtraReportCollectionSection("ValveRelativeClosureCurve",
                            Syrofen.Support.Support.TextManager.Current["ValveRelativeClosureCurve"],
                            report,
                            (ICollectionFieldDefinition)FieldDefinitionNamed("ValveRelativeClosureCurve"));
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);

                        // The daily section is fed by the table editor model instead of a field
                        // definition; its caption borrows the category of the Sunday multiplier
                        // definition.
                        tableSection = new XtraReportCollectionSection("DailyMultipliers",
                            this.FieldDefinitionNamed("IdahoPattern_SundayMultiplier").Category,
                            report,
                            DailyMultiplierTableEditorModel);
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);

                        // The monthly section is fed by the monthly table editor model; its
                        // caption borrows the category of the January multiplier definition.
                        tableSection = new XtraReportCollectionSection("MonthlyMultiplirs",
                            this.FieldDefinitionNamed("IdahoPattern_JanuaryMultiplier").Category,
                            report,
                            MonthlyMultiplierTableEditorModel);
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);
                    }
                    break;
                default:
                    {
                        // Reached by every category not named above, such as Hydraulic,
                        // Constituent or Pump; the main curve comes from the PatternCurve
                        // collection.
                        ITableReportSection tableSection = new XtraReportCollectionSection("PatternCurve",
                            Syrofen.Support.Support.TextManager.Current["PatternCurve"],
                            report,
                            (ICollectionFieldDefinition)FieldDefinitionNamed("PatternCurve"));
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);

                        // Same daily multiplier section as in the ValveRelativeClosure branch.
                        tableSection = new XtraReportCollectionSection("DailyMultipliers",
                            this.FieldDefinitionNamed("IdahoPattern_SundayMultiplier").Category,
                            report,
                            DailyMultiplierTableEditorModel);
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);

                        // Same monthly multiplier section as in the ValveRelativeClosure branch.
                        tableSection = new XtraReportCollectionSection("MonthlyMultiplirs",
                            this.FieldDefinitionNamed("IdahoPattern_JanuaryMultiplier").Category,
                            report,
                            MonthlyMultiplierTableEditorModel);
                        tableSection.AddPageBreak = false;
                        tableSection.DisplayGroupHeader = true;
                        tableSection.UseBorders = true;
                        tableSection.UseColumnWidthInCharacters = true;
                        tableSection.UseGroupHeader = true;
                        tableSection.WrapTable = true;
                        report.ReportSections.Add(tableSection);
                    }
                    break;
            }

            return report;
        }
        #endregion Public Methods

        #region Properties

        /// <summary>
        /// Adding, editing and removing are allowed unconditionally; per-field limits come only
        /// from the read-only delegates set in InitializeFieldDefinitions.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Must be set before a new element is created. It is not reset afterwards, so later
        /// additions keep the same category until it is changed.
        /// </summary>
        public PatternCategoryEnum NewPatternCategory
        {
            get { return m_typePatternCategory; }
            set { m_typePatternCategory = value; }
        }

        /// <summary>
        /// Returns null once Dispose has run.
        /// </summary>
        public DailyMultiplierTableEditorModel DailyMultiplierTableEditorModel
        {
            get { return this.m_tableEditorModelDailyMultipliers; }
        }


        /// <summary>
        /// Returns null once Dispose has run.
        /// </summary>
        public MonthlyMultiplierTableEditorModel MonthlyMultiplierTableEditorModel
        {
            get { return this.m_tableEditorModelMonthlyMultipliers; }
        }

        /// <summary>
        /// Reuses the editor's Name as the report type key.
        /// </summary>
        public string ReportTypeKey
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Returns an empty string when ElementId is 0 or negative. Otherwise it returns the Label
        /// of the current element, read through the manager's modeling field and not through a
        /// field definition.
        /// </summary>
        public string ElementLabel
        {
            get
            {
                if (ElementId > 0)
                {
                    IField fieldLabel = Manager.ModelingElementField("Label");
                    return (string)fieldLabel.GetValue(ElementId);
                }
                return "";
            }
        }

        #endregion Properties

        #region Protected Members

        /// <summary>
        /// Order matters here. Several definitions are adjusted right after being added through
        /// FieldDefinitions[Count - 1], so each adjustment must directly follow its Add.
        /// NewFieldDefinition picks the definition class from the field's data type.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            IEditField fieldEdit = null;

            // ElementID is fetched as a plain IField, not an edit field, and is wrapped directly
            // with a default value of 0.
            field = ModelingElementFieldNamed("ElementID");
            FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, field, field.Name, 0));

            fieldEdit = EditableModelingElementFieldNamed("Label");
            this.FieldDefinitions.Add(NewFieldDefinition(fieldEdit));

            fieldEdit = EditableModelingElementFieldNamed("Notes");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));

            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_PatternStartTime");
            // NewFieldDefinition returns a DomainDateTimeFieldDefinition only for DateTime fields,
            // which the casts below rely on. The custom format is the current culture's short time
            // pattern, so only the time of day is shown. Editability follows
            // HandleStartTimeReadOnly for each row's category.
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Custom;
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).
                CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleStartTimeReadOnly;

            // Real or Custom data types make this a unitized definition that uses the field type's
            // numeric formatter.
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_PatternStartingMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));

            // An enumerated field becomes a choice definition through
            // ChoiceFieldDefinitionFactory.
            fieldEdit = EditableSupportElementFieldNamed("PatternCategory");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("PatternFormat");
            this.FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandlePatternFormatReadOnly;

            //Add the field definition for the collection of type PatternCurveTableEditorModel and set it as a child of this editor model
            fieldEdit = EditableSupportElementFieldNamed("PatternCurve");
            // The collection definition names PatternCurveTableEditorModel as the table model type
            // for the curve rows and keeps the field's default value.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldEdit.Name, typeof(EditorModel.Collections.Components.Patterns.PatternCurveTableEditorModel), this, NumericPresentationManager, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue));

            // Only while a test unit is running, ElementID is added a second time along with the
            // five curve count fields, so FieldDefinitions has a different length in tests than in
            // normal use.
            if (TestUnitPermission.IsTestUnitRunning())
            {
                field = this.Manager.ModelingElementField("ElementID");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

                field = ((ISupportElementManager)(this.Manager)).SupportElementField("PatternCurveCount");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

                field = ((ISupportElementManager)(this.Manager)).SupportElementField("TransientPumpCurveCount");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

                field = ((ISupportElementManager)(this.Manager)).SupportElementField("TransientTurbineCurveCount");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

                field = ((ISupportElementManager)(this.Manager)).SupportElementField("TransientValveCurveCount");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

                field = ((ISupportElementManager)(this.Manager)).SupportElementField("ValveRelativeClosureCurveCount");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            }

            // The four operational and relative closure curves each get their own table model
            // type. Their names match the lookups in NewReportGenerator.
            fieldEdit = EditableSupportElementFieldNamed("TransientValveCurve");
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldEdit.Name, typeof(EditorModel.Collections.Components.Patterns.PatternOperationalValveCollectionTableEditorModel), this, NumericPresentationManager, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue));
            fieldEdit = EditableSupportElementFieldNamed("TransientPumpCurve");
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldEdit.Name, typeof(EditorModel.Collections.Components.Patterns.PatternOperationalPumpCollectionTableEditorModel), this, NumericPresentationManager, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue));
            fieldEdit = EditableSupportElementFieldNamed("TransientTurbineCurve");
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldEdit.Name, typeof(EditorModel.Collections.Components.Patterns.PatternOperationalTurbineCollectionTableEditorModel), this, NumericPresentationManager, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue));
            fieldEdit = EditableSupportElementFieldNamed("ValveRelativeClosureCurve");
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(fieldEdit.Name, typeof(EditorModel.Collections.Components.Patterns.PatternValveRelativeClosureCollectionTableEditorModel), this, NumericPresentationManager, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue));

            // Built directly as unitized definitions instead of through NewFieldDefinition. The
            // `as IDomainField` cast must succeed to reach the formatter name.
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_PatternStartingGateOpening");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue,
                                                                      NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));

            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_PatternStartingRelativeClosure");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue,
                                                                      NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));

            // The IdahoPattern support element type is checked because the pressure fields are
            // optional. When a field type is missing, its definition is left out.
            ISupportElementType sett = Manager.DomainDataSet.DomainDataSetType().SupportElementType("IdahoPattern");

            if (sett.FieldTypeExists("IdahoPattern_MinPressure"))
            {
                fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_MinPressure");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue,
                                                                          NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));
            }

            if (sett.FieldTypeExists("IdahoPattern_MaxPressure"))
            {
                fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_MaxPressure");
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue,
                                                                          NumericPresentationManager[(fieldEdit as IDomainField).FieldType.NumericFormatterName]));
            }

            // Seven daily multipliers, Sunday through Saturday, then twelve monthly multipliers.
            // Each is wrapped according to its data type. The Sunday and January definitions also
            // supply the report section captions.
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_SundayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_MondayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_TuesdayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_WednesdayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_ThursdayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_FridayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_SaturdayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_JanuaryMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_FeburaryMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_MarchMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_AprilMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_MayMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_JuneMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_JulyMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_AugustMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_SeptemberMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_OctoberMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_NovemberMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
            fieldEdit = EditableSupportElementFieldNamed("IdahoPattern_DecemberMultiplier");
            FieldDefinitions.Add(NewFieldDefinition(fieldEdit));
        }

        /// <summary>
        /// Supplies the default label for a new element. While copying, it returns an empty string.
        /// Otherwise the localized label for NewPatternCategory is passed, together with the
        /// manager, to UntitledNameLibrary.NewElementLabel. A category not listed falls through to
        /// an empty string.
        /// </summary>
        protected override string NextElementLabel()
        {

            if (!IsCopying)
            {
                switch (NewPatternCategory)
                {
                    case PatternCategoryEnum.Hydraulic:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_HydraulicTypeLabel"], Manager);
                    case PatternCategoryEnum.Constituent:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_ConstituentTypeLabel"], Manager);
                    case PatternCategoryEnum.Pump:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_PumpTypeLabel"], Manager);
                    case PatternCategoryEnum.Reservoir:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_ReservoirTypeLabel"], Manager);
                    case PatternCategoryEnum.OperationalValve:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_OperationalValveTypeLabel"], Manager);
                    case PatternCategoryEnum.OperationalPump:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_OperationalPumpTypeLabel"], Manager);
                    case PatternCategoryEnum.OperationalTurbine:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_OperationalTurbineTypeLabel"], Manager);
                    case PatternCategoryEnum.Valve:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_ValveTypeLabel"], Manager);
                    case PatternCategoryEnum.ValveRelativeClosure:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_ValveRelativeClosureTypeLabel"], Manager);
                    case PatternCategoryEnum.EnergyUse:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_EnergyUseTypeLabel"], Manager);
                    case PatternCategoryEnum.PressureSetting:
                        return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["PatternCategory_PressureSettingLabel"], Manager);
                    default:
                        return "";
                }
            }
            // Reached only while IsCopying is true.
            return "";
        }

        /// <summary>
        /// Initializes a new element from NewPatternCategory before the base initialization runs.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            IEditField fieldEdit = EditableSupportElementFieldNamed("PatternCategory");
            // Stores the category chosen through NewPatternCategory, which later drives the
            // read-only handlers and the report layout for this element.
            fieldEdit.SetValue(id, this.NewPatternCategory);

            IEditField fieldEditPatternStartTime = EditableSupportElementFieldNamed("IdahoPattern_PatternStartTime");
            // Keeps today's local date and sets the time to midnight; for example, an element
            // created at 14:35 gets a start time of 00:00 on the same day.
            fieldEditPatternStartTime.SetValue(id, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0));

            IEditField fieldEditPatternFormat = EditableSupportElementFieldNamed("PatternFormat");
            // The four categories given Stepwise here are the same four whose format
            // HandlePatternFormatReadOnly locks, so the value set here cannot be changed
            // afterwards. Every other category keeps the field's default format.
            switch (NewPatternCategory)
            {
                    //If this is a pattern type that relies upon specific discrete timing, then set it to a valid default value of 1 hour.
                case PatternCategoryEnum.OperationalPump:
                case PatternCategoryEnum.OperationalTurbine:
                case PatternCategoryEnum.OperationalValve:
                case PatternCategoryEnum.ValveRelativeClosure:
                    fieldEditPatternFormat.SetValue(id, PatternFormatEnum.Stepwise);
                    break;
                default: break;
            }
            base.InitializeNewElement(id);
        }

        #endregion Protected Members

        #region Private Methods

        /// <summary>
        /// Casts the manager to ISupportElementManager and the result to IEditField; either cast
        /// throws if the object is of a different kind.
        /// </summary>
        private IEditField EditableSupportElementFieldNamed(string name)
        {
            return (IEditField)((ISupportElementManager)(this.Manager)).SupportElementField(name);
        }

        /// <summary>
        /// Looks up a field that belongs to the modeling element itself, such as ElementID, Label
        /// and Notes, instead of the support element fields.
        /// </summary>
        private IField ModelingElementFieldNamed(string name)
        {
            return Manager.ModelingElementField(name);
        }

        /// <summary>
        /// Same lookup as ModelingElementFieldNamed, cast to IEditField for fields that need
        /// SetValue or a default value.
        /// </summary>
        private IEditField EditableModelingElementFieldNamed(string name)
        {
            return (IEditField)ModelingElementFieldNamed(name);
        }

        /// <summary>
        /// Chooses the definition class from the field's data type. Referenced fields are only
        /// traced, and unlisted types return early; in both cases the result is null.
        /// </summary>
        private IFieldDefinition NewFieldDefinition(IEditField afieldEdit, params object[] aobjectParams)
        {
            IFieldDefinition fieldDefinition = null;

            switch (afieldEdit.FieldDataType)
            {
                // Boolean, integer and text fields need no unit conversion and get a plain domain
                // definition with the field's default.
                case FieldDataType.Boolean:
                case FieldDataType.Integer:
                case FieldDataType.Text:
                case FieldDataType.LongText:
                    fieldDefinition = new DomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    break;

                // Custom and Real values are converted on get and set through the numeric
                // formatter named by the field type; this needs the field to be an IDomainField.
                case FieldDataType.Custom:
                case FieldDataType.Real:
                    {
                        //Convert value when getting/setting field value
                        IFieldType gft = ((IDomainField)afieldEdit).FieldType;
                        fieldDefinition = new UnitizedDomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue, NumericPresentationManager[gft.NumericFormatterName]);
                    }
                    break;
                case FieldDataType.Referenced:
                    // Leaves fieldDefinition null, so this method returns null for referenced
                    // fields.
                    TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "NewFieldDefinition", "Ignoring Referenced field type.");
                    break;
                case FieldDataType.Enumerated:
                    // The cast requires every Enumerated field to be an IEnumeratedField.
                    fieldDefinition = ChoiceFieldDefinitionFactory.New(afieldEdit.Name, this, (IEnumeratedField)afieldEdit);

                    break;

                case FieldDataType.DateTime:
                    {
                        // This is the definition type that InitializeFieldDefinitions casts to
                        // when it sets the custom start time format.
                        fieldDefinition = new DomainDateTimeFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    }
                    break;

                default:
                    return null;
            }

            return fieldDefinition;
        }

        /// <summary>
        /// Passed as a delegate to both multiplier managers. Each call returns ElementId at that
        /// moment, not the id at construction.
        /// </summary>
        private int GetElementId()
        {
            return ElementId;
        }

        #endregion

        #region Private Parameters

        /// <summary>
        /// Set and cleared only by Copy, and read by NextElementLabel.
        /// </summary>
        private bool IsCopying
        {
            get { return m_boolIsCopying; }
            set { m_boolIsCopying = value; }
        }

        #endregion

        #region Private Properties
        /// <summary>
        /// Read in the constructor to build the daily table editor model.
        /// </summary>
        DailyMultiplierElementManager DailyMultiplierManager
        {
            get { return m_managerDailyMultipliers; }
        }

        /// <summary>
        /// Read in the constructor to build the monthly table editor model.
        /// </summary>
        MonthlyMultiplierElementManager MonthlyMultiplierManager
        {
            get { return m_managerMonthlyMultipliers; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true for OperationalValve, OperationalPump and OperationalTurbine, read from the
        /// category stored for the row's id. ValveRelativeClosure stays editable here, unlike in
        /// the format handler. The fd argument is not used.
        /// </summary>
        private bool HandleStartTimeReadOnly(IFieldDefinition fd, int id)
        {
            //Operational patterns always have a read-only start time
            IDomainFieldDefinition patternCategoryfd = (FieldDefinitionNamed("PatternCategory") as IDomainFieldDefinition);

            // The cast requires the category definition to return a PatternCategoryEnum value for
            // this id.
            PatternCategoryEnum pce = (PatternCategoryEnum)patternCategoryfd.GetValue(id);
            switch (pce)
            {
                case PatternCategoryEnum.OperationalValve:
                case PatternCategoryEnum.OperationalPump:
                case PatternCategoryEnum.OperationalTurbine:
                    return true;
                default: break;
            }
            return false;
        }

        /// <summary>
        /// Locks the format for the same three operational categories plus ValveRelativeClosure.
        /// For example, a ValveRelativeClosure pattern has an editable start time but a fixed
        /// format.
        /// </summary>
        private bool HandlePatternFormatReadOnly(IFieldDefinition fd, int id)
        {
            //Check to see if this pattern is one of the types with a fixed pattern format, 
            //If it is, the pattern format is always forced to read only.
            IDomainFieldDefinition patternCategoryfd = (FieldDefinitionNamed("PatternCategory") as IDomainFieldDefinition);

            // The category is read again on every call, so a change in the category is reflected
            // right away.
            PatternCategoryEnum pce = (PatternCategoryEnum)patternCategoryfd.GetValue(id);
            switch (pce)
            {
                case PatternCategoryEnum.OperationalValve:
                case PatternCategoryEnum.OperationalTurbine:
                case PatternCategoryEnum.OperationalPump:
                case PatternCategoryEnum.ValveRelativeClosure:
                    return true;
                default: break;
            }
            return false;
        }

        #endregion
    }
}
