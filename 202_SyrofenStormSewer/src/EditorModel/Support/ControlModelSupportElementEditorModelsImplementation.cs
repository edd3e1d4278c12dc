/*
 * Editor models for storm sewer support elements: dimensionless unit hydrograph curves, vortex
 * valves, weir depth coefficient tables, weir submergence tables, and an abstract base for minor
 * loss coefficients. Each model registers field definitions that wrap modeling element fields and
 * support element fields, shows a single Label column in its list, and gives each new element a
 * generated default label. Collection fields are edited through a table editor model type named in
 * their field definition, and the report builders read that table model back to draw a line chart
 * section. The minor loss base can also import an element from an engineering library, bracketing
 * the work with IsSynchronizing and letting IsBatchImport suppress the move to the new row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.StormSewer.EditorModel.Support
{
	#region DimensionlessUnitHydrographListViewEditorModel

    /// <summary>
    /// List editor model for dimensionless unit hydrograph support elements; each element carries
    /// one curve collection besides its ID, label and notes.
    /// </summary>
    public class DimensionlessUnitHydrographListViewEditorModel : StormSewerComponentElementEditorModelBase
    {
        #region CtorDtor

        /// <summary>
        /// Unlike the other constructors in this file, this one takes the model name and element
        /// type ID from the caller and passes no project to the base.
        /// </summary>
        public DimensionlessUnitHydrographListViewEditorModel(int id, string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, aapplicationmodel)
        {
            // Runs after the base constructor so the position is set on a fully built model.
            this.Position = InitializePositionFromID(id);
        }

        #endregion

        /// <summary>
        /// Builds the whole report itself rather than extending a base report; sections appear in
        /// the order they are added: details, an empty section, the curve table, then the curve
        /// graph.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The title comes from the localized "ReportTitle" text filled with the localized
            // element type name and the current element label, so it follows the selected element.
            IReportGenerator engReport = new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabel], 0, elementId);

            //Element Details
            IReportSection reportSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], engReport);
            // These names must match definitions registered in InitializeFieldDefinitions, since
            // FieldDefinitionNamed looks them up by name.
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            engReport.ReportSections.Add(reportSection);

            // An empty section object placed between the details and the curve table in the
            // section order.
            engReport.ReportSections.Add(new NullReportSection());

            //Unit Hydrograph
            ITableReportSection collectionSection = new XtraReportCollectionSection("DimensionlessUnitHydrographCurve", TextManager.Current["DimensionlessUnitHydrographCurve"], engReport, (ICollectionFieldDefinition)this.FieldDefinitionNamed("DimensionlessUnitHydrographCurve"));
            // Table layout for the curve rows: bordered, widths in characters, with a group header
            // that is shown.
            collectionSection.UseBorders = true;
            collectionSection.UseColumnWidthInCharacters = true;
            collectionSection.UseGroupHeader = true;
            collectionSection.DisplayGroupHeader = true;
            collectionSection.UseMultipleColumns = false;
            // Column count is set to 3 while UseMultipleColumns stays false.
            collectionSection.Columns = 3;
            engReport.ReportSections.Add(collectionSection);

            //Unit Hydrograph Graph
            CollectionDomainFieldDefinition unitHydrographFD = (CollectionDomainFieldDefinition)FieldDefinitionNamed("DimensionlessUnitHydrographCurve");
            // The field value for this element id is the table editor model created from the type
            // given in InitializeFieldDefinitions; the explicit cast throws InvalidCastException
            // if that type does not derive from CollectionElementTableEditorModelBase.
            CollectionElementTableEditorModelBase unitHydrographModel = (CollectionElementTableEditorModelBase)unitHydrographFD.GetValue(elementId);

            // The graph is drawn from the same table model that supplies the report rows, so the
            // chart and the table show the same curve data.
            IGraphModel graphModel = unitHydrographModel.GraphModel();
            IGraphReportSection graphSection = new XtraReportGraphSection("HydrographCollection", TextManager.Current["DimensionlessUnitHydrographCurve"], engReport, ChartType.Line, graphModel, false);
            // 600 wide here, against 400 for the weir table graphs further down.
            graphSection.GraphWidth = 600;
            graphSection.Scale = true;
            graphSection.UseLegends = false;
            // Without this handler the chart header would not carry the element label; the weir
            // graph sections below do not subscribe to it.
            graphSection.GraphRefreshed += new GraphRefreshedEventHandler(UnitHydrograph_GraphRefreshed);
            engReport.ReportSections.Add(graphSection);

            return engReport;
        }

        #region Private Methods

        /// <summary>
        /// Registers every definition directly instead of calling the base, so ElementID, Label and
        /// Notes are added here in that order before the curve collection.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            #region ElementComponent

            //DomainFieldDefinition
            field = this.ModelingElementField("ElementID");
            // ElementID defaults to 0; the next line marks it read-only by taking the last entry,
            // which relies on Add appending to the end of the list.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            field = this.ModelingElementField("Label");
            // Requires the field to implement IEditField; otherwise the as-cast yields null and
            // reading DefaultValue throws a NullReferenceException.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = this.ModelingElementField("Notes");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = this.SupportElementField("DimensionlessUnitHydrographCurve");
            // The collection definition names DimensionlessUnitHydrographCurveTableEditorModel as
            // the model that edits the curve rows; NewReportGenerator later casts the value it
            // produces.
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(DimensionlessUnitHydrographCurveTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as IEditField).DefaultValue));
            #endregion
            //Done.
        }
        protected override void InitializeColumnDefinitions()
        {
            // The list view shows only the Label column, 20 wide.
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 20));
        }
        /// <summary>
        /// Gives a new element its default label as soon as it is created, keyed by element id.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            //Default label
            IEditField nameField = Manager.ModelingElementField("Label") as IEditField;
            // The label is built from the localized element type name, with the manager passed in
            // alongside.
            nameField.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], Manager));
        }

        /// <summary>
        /// Called each time the report graph refreshes; receives the chart control as a plain
        /// object.
        /// </summary>
        private void UnitHydrograph_GraphRefreshed(object chartControl)
        {
            // Direct cast: the control must be a LineChartControl, matching the ChartType.Line
            // section that raises this event.
            LineChartControl chart = (LineChartControl)chartControl;
            // Reads ElementLabel at refresh time, so the header shows whichever element is current
            // then.
            chart.Chart.Header.Text = this.ElementLabel;
        }
        #endregion
    }
	#endregion

    #region VortexValveListViewEditorModel

    /// <summary>
    /// List editor model for vortex valve support elements: a head-flow curve collection plus
    /// website and manufacturer text fields added on top of the base definitions.
    /// </summary>
    public class VortexValveListViewEditorModel : StormSewerComponentElementEditorModelBase
    {
        #region CtorDtor

        /// <summary>
        /// Name and element type ID 125 are fixed here; the project is passed to the base.
        /// </summary>
        public VortexValveListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("VortexValveListViewEditorModel", 125, manager, npm, channel, undomanager, aapplicationmodel, project)
        { }
        /// <summary>
        /// Chains to the fixed-name constructor, then moves to the given element.
        /// </summary>
        public VortexValveListViewEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : this(manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            // Set last so the position is applied after the base constructor has finished.
            this.Position = InitializePositionFromID(id);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns image index 0 for every position, whatever the argument.
        /// </summary>
        public override int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }
        #endregion

        #region Private Methods

        protected override void InitializeFieldDefinitions()
        {
            // Base definitions are registered first, so the entries below follow them in the list.
            base.InitializeFieldDefinitions();

            IField field = null;

            field = this.SupportElementField("HeadFlowCurve");
            // The head-flow curve is edited through VortexValveTableEditorModel rows.
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(VortexValveTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as IEditField).DefaultValue));

            #region Part Number
            // Website and manufacturer are plain domain fields using the field's own default
            // value.
            field = this.SupportElementField("VortexValve_Website");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = this.SupportElementField("VortexValve_Manufacturer");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
            #endregion

            //Done.
        }
        /// <summary>
        /// The Label definition is looked up by name, so it must already be registered when columns
        /// are built.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 20));
        }
        /// <summary>
        /// Same default-label scheme as the other models: localized type name turned into a new
        /// label.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            //Add a label for the item.
            string name = UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], Manager);
            // The label is written through the manager's modeling element field for the new id.
            IEditField undoField = Manager.ModelingElementField("Label") as IEditField;
            undoField.SetValue(id, name);
        }
        #endregion
    }
	#endregion

    #region WeirDepthCoefficientListViewEditorModel

    /// <summary>
    /// List editor model for weir depth coefficient tables, element type ID 111; adds a graph of
    /// the table to the base report.
    /// </summary>
    public class WeirDepthCoefficientListViewEditorModel : StormSewerComponentElementEditorModelBase
    {
        #region CtorDtor

        /// <summary>
        /// Name and element type ID 111 are fixed here; the project is passed to the base.
        /// </summary>
        public WeirDepthCoefficientListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("WeirDepthCoefficientListViewEditorModel", 111, manager, npm, channel, undomanager, aapplicationmodel, project)
        { }
        /// <summary>
        /// Chains to the fixed-name constructor, then positions on the given element.
        /// </summary>
        public WeirDepthCoefficientListViewEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : this(manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            this.Position = InitializePositionFromID(id);
        }

        #endregion

        /// <summary>
        /// Extends the base report rather than rebuilding it, so the graph section is appended
        /// after whatever sections the base adds.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            IReportGenerator report = base.NewReportGenerator(elementId);

            //Add the custom report section for WeirDepthCoefficientTable 
            CollectionDomainFieldDefinition weirDepthTableFD = (CollectionDomainFieldDefinition)FieldDefinitionNamed("WeirDepthCoefficientTable");
            // The cast requires the table model created for this field,
            // WeirDepthCoefficientTableEditorModel, to derive from
            // StormSewerCollectionElementTableEditorModelBase.
            StormSewerCollectionElementTableEditorModelBase weirDepthTableModel = (StormSewerCollectionElementTableEditorModelBase)weirDepthTableFD.GetValue(elementId);

            IGraphModel graphModel = weirDepthTableModel.GraphModel();
            // Section id and title come from the field definition's Name and Label.
            IGraphReportSection graphSection = new XtraReportGraphSection(weirDepthTableFD.Name, weirDepthTableFD.Label, report, ChartType.Line, graphModel, false);
            // Narrower than the 600 used for the unit hydrograph graph; no GraphRefreshed handler
            // is attached here, so the chart header is left untouched.
            graphSection.GraphWidth = 400;
            graphSection.Scale = true;
            graphSection.UseLegends = false;
            report.ReportSections.Add(graphSection);

            return report;
        }

        #region Private Methods

        /// <summary>
        /// Calls the base first, then appends the coefficient table collection.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            IField field = null;

            field = this.SupportElementField("WeirDepthCoefficientTable");
            // The coefficient table is edited through WeirDepthCoefficientTableEditorModel rows,
            // and NewReportGenerator reads its graph from that model.
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(WeirDepthCoefficientTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as IEditField).DefaultValue));

            //Done.
        }
        /// <summary>
        /// Only the Label column is shown in the list, 20 wide.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 20));
        }
        /// <summary>
        /// Writes the generated default label onto the new element through the manager's Label
        /// field.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            //Add a label for the item.
            string name = UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], Manager);
            IEditField undoField = Manager.ModelingElementField("Label") as IEditField;
            undoField.SetValue(id, name);
        }
        #endregion
    }
    #endregion

    #region WeirSubmergenceListViewEditorModel

    /// <summary>
    /// List editor model for weir submergence tables, element type ID 112; it mirrors the weir
    /// depth model but uses the submergence table field.
    /// </summary>
    public class WeirSubmergenceListViewEditorModel : StormSewerComponentElementEditorModelBase
    {
        #region CtorDtor

        /// <summary>
        /// Name and element type ID 112 are fixed here; the project is passed to the base.
        /// </summary>
        public WeirSubmergenceListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("WeirSubmergenceListViewEditorModel", 112, manager, npm, channel, undomanager, aapplicationmodel, project)
        { }
        /// <summary>
        /// Chains to the fixed-name constructor, then positions on the given element.
        /// </summary>
        public WeirSubmergenceListViewEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : this(manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            this.Position = InitializePositionFromID(id);
        }

        #endregion

        /// <summary>
        /// Appends a line graph of the submergence table after the base report sections.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            IReportGenerator report = base.NewReportGenerator(elementId);

            //Add the custom report section for WeirSubmergenceTable 
            CollectionDomainFieldDefinition weirDepthTableFD = (CollectionDomainFieldDefinition)FieldDefinitionNamed("WeirSubmergenceTable");
            // The variable names say weir depth, but the value read here is the
            // WeirSubmergenceTable field for this element.
            StormSewerCollectionElementTableEditorModelBase weirDepthTableModel = (StormSewerCollectionElementTableEditorModelBase)weirDepthTableFD.GetValue(elementId);

            IGraphModel graphModel = weirDepthTableModel.GraphModel();
            // Section id and title are taken from the submergence field definition.
            IGraphReportSection graphSection = new XtraReportGraphSection(weirDepthTableFD.Name, weirDepthTableFD.Label, report, ChartType.Line, graphModel, false);
            // 400 wide, scaled, no legend, matching the weir depth graph.
            graphSection.GraphWidth = 400;
            graphSection.Scale = true;
            graphSection.UseLegends = false;
            report.ReportSections.Add(graphSection);

            return report;
        }

        #region Private Methods

        /// <summary>
        /// Base definitions come first; the submergence table collection is appended after them.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            IField field = null;

            field = this.SupportElementField("WeirSubmergenceTable");
            // The submergence table is edited through WeirSubmergenceTableEditorModel rows.
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(WeirSubmergenceTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as IEditField).DefaultValue));

            //Done.
        }
        /// <summary>
        /// Single Label column, 20 wide.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 20));
        }
        /// <summary>
        /// Assigns the generated default label to the new element id.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            //Add a label for the item.
            string name = UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], Manager);
            IEditField undoField = Manager.ModelingElementField("Label") as IEditField;
            undoField.SetValue(id, name);
        }
        #endregion
    }
    #endregion

    #region MinorLossCoefficientEditorModelBase

    /// <summary>
    /// Abstract base for minor loss coefficient editor models, fixed to name "MinorLossCoefficient"
    /// and element type ID 101, with support for importing elements from an engineering library.
    /// </summary>
    public abstract class MinorLossCoefficientEditorModelBase : GraphicalSupportElementEditorModelBase
    {
        // *** RUNTIME FIELDS

        bool m_boolIsBatchImport = false;

        // *** CONSTRUCTOR

        public MinorLossCoefficientEditorModelBase(IModelingElementManager amanager, NumericPresentationManager anpm,
            SupportElementEventChannel achannel, UndoManager aundoManager, IApplicationModel aapplicationModel)
            : base("MinorLossCoefficient", 101, amanager,
            anpm, achannel, aundoManager, aapplicationModel)
        {
        }

        // *** Methods

        public void FullRefresh()
        {
            // Raises an items-modified change with an empty position list rather than naming
            // particular rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        /// <summary>
        /// Adds a new element, fills it from the library reference, commits it and announces it,
        /// all while IsSynchronizing is set.
        /// </summary>
        public override void ImportFromLibrary(IEngineeringReference aengineeringreference)
        {
            // While synchronizing, don't allow other updates.
            IsSynchronizing = true;

            // AddNew returns a list position; the element id is looked up from that position
            // because the manager works by id.
            int iposition = AddNew();
            int ielementid = ElementIdAt(iposition);
            ISupportElement element = (ISupportElement)Manager.Element(ielementid);
            // Copies the library data onto the newly created element.
            element.SynchronizeFrom(aengineeringreference);

            // Ends the current edit and starts a new one right away, leaving the model in edit
            // mode after the import.
            EndEdit();
            BeginEdit();

            IList changedpositions = new ArrayList(1);
            changedpositions.Add(iposition);
            // Announces exactly one added item, at the new position.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, changedpositions));

            // Cleared before the position change below, so that change happens outside the
            // synchronizing state.
            IsSynchronizing = false;

            // Change the position to move to the item.
            if (!this.IsBatchImport)
            {
                // Assigning -1 first guarantees the following assignment differs from the current
                // value, even when the new item already sits at iposition.
                this.Position = -1;
                this.Position = iposition;
            }
        }

        /// <summary>
        /// Builds the full report: element details, a section with the loss type and coefficient,
        /// then the library import status.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            IReportGenerator engReport = new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabel], 0, elementId);

            //Element Details
            IReportSection reportSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], engReport);
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            engReport.ReportSections.Add(reportSection);

            // This section's id is the model Name, and its title is the localized text keyed by
            // that name.
            IReportSection reportSection2 = new XtraReportSection(this.Name, TextManager.Current[this.Name], engReport);
            reportSection2.FieldDefinitions.Add(FieldDefinitionNamed("HmiMinorLossType"));
            reportSection2.FieldDefinitions.Add(FieldDefinitionNamed("HmiMinorLossCoefficient"));
            engReport.ReportSections.Add(reportSection2);

            //Last Import Details
            IReportSection importReportSection = new XtraReportCollectionSection("LibraryStatusSection", TextManager.Current["LibraryStatusSection"], engReport, (SynchronizationDetails));
            ((ITableReportSection)importReportSection).DisplayGroupHeader = true;
            ((ITableReportSection)importReportSection).UseColumnWidthInCharacters = true;
            // The library status table is filled from SynchronizationDetails and shows its group
            // header.
            engReport.ReportSections.Add(importReportSection);

            return engReport;
        }

        /// <summary>
        /// Element result sections are not supported here; any call throws
        /// InvalidOperationException.
        /// </summary>
        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            throw new InvalidOperationException("No need to use this method in this context.");
        }

        // *** PROTECTED MEMBERS

        protected override void InitializeNewElement(int id)
        {
            // Uses the editable modeling element Label field rather than reading it through the
            // manager as the other models do.
            IEditField field = EditableModelingElementField("Label");
            // The default label is derived from the localized text keyed by the model Name, not
            // from the element type name.
            field.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current[this.Name], Manager));
        }

        /// <summary>
        /// Registers all definitions directly without calling the base: ElementID, Label, Notes,
        /// then the two minor loss fields.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            #region Element Component

            // Modeling element fields.
            field = ModelingElementField("ElementID");
            // ElementID defaults to 0 and is made read-only through the last-added entry on the
            // next line.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            field = ModelingElementField("Label");
            // The field must implement IEditField, or the as-cast gives null and DefaultValue
            // throws.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = ModelingElementField("Notes");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            // Element component fields specific to this model.
            field = SupportElementField("HmiMinorLossType");
            // Loss type is a choice built from the enumerated field; the field must implement
            // IEnumeratedField for the factory to receive a non-null value.
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (field as IEnumeratedField), true));

            field = SupportElementField("HmiMinorLossCoefficient");
            // The coefficient is unitized, using the numeric formatter named by the domain field
            // type and looked up in the NumericPresentationManager.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            #endregion
        }

        /// <summary>
        /// When true, ImportFromLibrary leaves the current position unchanged, so repeated imports
        /// do not move to each new row.
        /// </summary>
        public bool IsBatchImport
        {
            get
            {
                return m_boolIsBatchImport;
            }

            set
            {
                m_boolIsBatchImport = value;
            }
        }

    }
    #endregion
}
