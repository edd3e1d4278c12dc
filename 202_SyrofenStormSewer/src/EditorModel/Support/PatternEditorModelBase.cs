/*
 * Defines the editor model base for pattern support elements. It registers the editable fields:
 * identity, label, notes, starting multiplier, start time, type, a curve collection and a
 * read-only curve count. It also names new elements, imports elements from a library reference and
 * builds an input report. InitializeFieldDefinitions registers the definitions that
 * NewReportGenerator later fetches by name, so a field renamed in one place must be renamed in the
 * other. ImportFromLibrary keeps IsSynchronizing set while it works, and IsBatchImport decides
 * whether each import moves the current position to the new row.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.StormSewer.EditorModel.Support
{
    #region Classes

    public abstract class PatternEditorModelBase : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
    {
        #region Constructors

        /// <summary>
        /// Fixes the model name "Pattern" and the pattern element manager type; the other arguments
        /// pass to the base unchanged.
        /// </summary>
        public PatternEditorModelBase(IModelingElementManager amanager,
                                            Syrofen.Framework.Manager.NumericPresentationManager anpm,
                                            SupportElementEventChannel achannel,
                                            UndoManager aundoManager,
                                            IApplicationModel aapplicationModel)
            : base("Pattern",
                   (int)SupportElementType.PatternElementManager,
                   amanager,
                   anpm,
                   achannel,
                   aundoManager,
                   aapplicationModel)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises the change event only; no element data is read or written.
        /// </summary>
        public void FullRefresh()
        {
            // An empty position list with the ItemsReset change type tells listeners to reload
            // everything rather than specific rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Imports the element from the library and notifies all decendants
        /// overriding this method of the event.
        /// </summary>
        /// <param name="aengineeringreference">The <see cref="IEngineeringReference"/>
        /// to use during the import.</param>
        public override void ImportFromLibrary(IEngineeringReference aengineeringreference)
        {
            // IsSynchronizing stays true from row creation until the change notification has been
            // raised, and is cleared before the position moves; if SynchronizeFrom throws, it is
            // not reset.
            IsSynchronizing = true;

            // AddNew returns the list position of the new row; the element ID is resolved from
            // that position and the domain element is then filled from the library reference.
            int position = AddNew();
            int id = ElementIdAt(position);
            ISupportElement newelement = (ISupportElement)Manager.Element(id);
            newelement.SynchronizeFrom(aengineeringreference);

            // EndEdit commits the new row with its synchronized values, and BeginEdit then reopens
            // editing on the model.
            EndEdit();
            BeginEdit();

            // Only the one new position is reported, as a modification, so listeners can refresh
            // that row rather than the whole list.
            IList affectedpositions = new ArrayList(1);
            affectedpositions.Add(position);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, affectedpositions));
            IsSynchronizing = false;

            // During a batch import the position is left alone, so the imported elements do not
            // each become current in turn.
            if (!IsBatchImport)
            {
                // Setting -1 first means the next assignment comes from a different value even
                // when Position already held the new row.
                this.Position = -1; 
                this.Position = position; 
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="IReportGenerator"/> that may be
        /// used to produce a comprehensive report about this element.
        /// </summary>
        /// <param name="elementId">
        /// The external ID of the element to report on.
        /// </param>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The title is the localized ReportTitle text filled with the localized element type
            // name and the element label; the report is marked as an input report for the given
            // element ID.
            IReportGenerator generator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(this.Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)], ElementLabel], (int)Syrofen.Framework.Support.Report.ReportType.Input, elementId);

            IReportSection elementDetailsSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(
                    "ElementDetailsSection",
                    TextManager.Current["ElementDetailsSection"],
                    generator);
            // Each name must match a definition added in InitializeFieldDefinitions; these six
            // make up the details section in this order.
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Pattern_StartingMultiplier"));
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Pattern_StartTime"));
            elementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("PatternType"));

            generator.ReportSections.Add(elementDetailsSection);

            // The cast requires PatternCurve to be registered as a
            // CollectionDomainFieldDefinition, which InitializeFieldDefinitions does; the section
            // prints the curve rows as a table.
            ITableReportSection curveSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
                    "PatternCurve",
                    TextManager.Current["PatternCurve"],
                    generator,
                    (CollectionDomainFieldDefinition)FieldDefinitionNamed("PatternCurve"));

            // Table layout: no page break before the section, a group header shown, bordered
            // cells, column widths in characters and no row wrapping.
            curveSection.AddPageBreak = false;
            curveSection.DisplayGroupHeader = true;
            curveSection.UseBorders = true;
            curveSection.UseColumnWidthInCharacters = true;
            curveSection.UseGroupHeader = true;
            curveSection.WrapTable = false;

            generator.ReportSections.Add(curveSection);

            return generator;
        }

        /// <summary>
        /// Pattern elements produce no results report sections; callers get null.
        /// </summary>
        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by callers that import several elements; only ImportFromLibrary reads it.
        /// </summary>
        public bool IsBatchImport
        {
            get
            {
                return this.m_boolIsBatchImport;
            }
            set
            {
                this.m_boolIsBatchImport = value;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Provides the list of the field definitions used by this editor model.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The base implementation is not called here; every definition that NewReportGenerator
            // looks up by name is added below, in the order of the Add calls.
            IField field = null;

            // ElementID
            field = this.ModelingElementField("ElementID");
            // ElementID defaults to 0, and the definition just added, the last in the list, is
            // then marked read-only.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            // Label
            field = this.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            // Notes
            field = this.ModelingElementField("Notes");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            // Pattern_StartingMultiplier
            field = SupportElementField("Pattern_StartingMultiplier");
            // Unitized fields get the numeric formatter named by the field type, looked up in the
            // numeric presentation manager.
            this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // Pattern_StartTime
            field = this.SupportElementField("Pattern_StartTime");
            this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(
                this,
                field,
                field.Name,
                ((IEditField)field).DefaultValue,
                this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            // PatternType
            field = this.SupportElementField("PatternType");
            // The choice definition is built from the field's enumerated values by the factory.
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field));

            // PatternCurve
            field = this.SupportElementField("PatternCurve");
            // The curve is a collection field edited through a
            // PatternCurveCollectionTableEditorModel table, starting from the field's default
            // value.
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(
                        field.Name,
                        typeof(PatternCurveCollectionTableEditorModel),
                        this,
                        this.NumericPresentationManager,
                        field,
                        field.Name,
                        ((IEditField)field).DefaultValue));

            //PatternCurve count
            field = this.SupportElementField("PatternCurveCount");
            // The curve count is shown read-only with a default of 0, using the same last-entry
            // cast as ElementID.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        /// <summary>
        /// Each new element gets a generated label built by UntitledNameLibrary from the localized
        /// "Pattern" text and the element manager.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {   
            IEditField labelfld = this.EditableModelingElementField("Label");
            labelfld.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current["Pattern"], Manager));
        }

        #endregion

        #region Fields

        /// <summary>
        /// False by default, so a single import moves the position to the new element.
        /// </summary>
        private bool m_boolIsBatchImport;

        #endregion
    }

    #endregion
}
