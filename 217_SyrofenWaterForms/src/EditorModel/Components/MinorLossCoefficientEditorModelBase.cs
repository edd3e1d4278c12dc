/*
 * Defines the editor model for a minor-loss coefficient support element: it sets up the editable
 * fields, builds the element's report and supplies the undo action for edits.
 * InitializeFieldDefinitions registers five definitions: ElementID, Label and Notes from the
 * modeling element manager, and the coefficient and loss type from the support element manager.
 * NewReportGenerator then looks those definitions up by name to fill its detail sections. It also
 * adds a library-status section. Edits go through NewUndoableModifyAction, which wraps them in an
 * UndoableMinorLossModifyAction. Concrete subclasses supply the element ids the model works on.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Adapting;

using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Drawing.Control.Adapting;

using Syrofen.Framework.Windows.Forms.XtraReports.Support;

using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Components;

using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public abstract class MinorLossCoefficientEditorModelBase: GraphicalSupportElementEditorModelBase
    {
        /// <summary>
        /// Passes its own type name and the fixed id 101 to the base. This overload supplies no
        /// project; the one below also forwards an IDomainProject.
        /// </summary>
        public MinorLossCoefficientEditorModelBase(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, Syrofen.Framework.Support.UndoManager undomanager, IApplicationModel aapplicationmodel)
                 : base("MinorLossCoefficientEditorModelBase", 101, manager, npm, channel, undomanager, aapplicationmodel)
        {
        }

        public MinorLossCoefficientEditorModelBase(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, Syrofen.Framework.Support.UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base("MinorLossCoefficientEditorModelBase", 101, manager, npm, channel, undomanager, aapplicationmodel, project)
        {
        }

        // IReportEditorModelEx
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The title is one nested lookup: the "ReportTitle" text is filled with the localized
            // standard type name for ElementTypeID and with the element label.
            IReportGenerator generatorMain = new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabel], 0, elementId);

            IReportSection sectionElementDetails = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], generatorMain);
            // FieldDefinitionNamed finds the definitions added in InitializeFieldDefinitions, so
            // each name used here must match a field registered there.
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            sectionElementDetails.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            generatorMain.ReportSections.Add(sectionElementDetails);

            // This section is keyed by the model's Name rather than a fixed string, and it holds
            // the coefficient and its loss type.
            IReportSection sectionMinorLossCoefficient = new XtraReportSection(Name, TextManager.Current["MinorLossCoefficient"], generatorMain);
            sectionMinorLossCoefficient.FieldDefinitions.Add(FieldDefinitionNamed("HmiMinorLossCoefficient"));
            sectionMinorLossCoefficient.FieldDefinitions.Add(FieldDefinitionNamed("HmiMinorLossType"));
            generatorMain.ReportSections.Add(sectionMinorLossCoefficient);

            // The library-status section is a collection section over SynchronizationDetails. It
            // has to be cast to ITableReportSection to turn on the group header and to size
            // columns in characters.
            IReportSection sectionLibraryStatus =
                new XtraReportCollectionSection("LibraryStatusSection",
                TextManager.Current["LibraryStatusSection"],
                generatorMain,
                this.SynchronizationDetails);
            ((ITableReportSection)sectionLibraryStatus).DisplayGroupHeader = true;
            ((ITableReportSection)sectionLibraryStatus).UseColumnWidthInCharacters = true;
            generatorMain.ReportSections.Add(sectionLibraryStatus);

            return generatorMain;
        }
       
        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            // This element contributes no results section, so an empty collection is returned.
            return new ReportSectionCollection();
        }
        protected override IUndoableAction NewUndoableModifyAction()
        {
            // Every modification is recorded through this action, which captures the current
            // EditId together with the manager, event channel and project.
            return new UndoableMinorLossModifyAction(this, EditId, Manager, DomainElementEventChannel, Project);
        }

        protected override void InitializeFieldDefinitions()
        {
            Syrofen.Support.Support.IField field;

            // ElementID is given a fixed default of 0, while Label and Notes take the DefaultValue
            // declared on their own IEditField.
            field = Manager.ModelingElementField("ElementID");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            field = Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            field = Manager.ModelingElementField("Notes");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            // Minor Loss Coefficient
            field = ((ISupportElementManager)Manager).SupportElementField("HmiMinorLossCoefficient");
            // The coefficient is unitized. Its formatter is fetched from
            // NumericPresentationManager using the formatter name of the field's type. The
            // preceding cast requires Manager to be an ISupportElementManager.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            field = ((ISupportElementManager)Manager).SupportElementField("HmiMinorLossType");
            // The loss type is an enumerated field, so it is exposed as a choice definition built
            // by the factory rather than as a plain domain field.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field, true));
        }
    }
}
