/*
 * Defines a table of pollutant and treatment pairs in two 25-wide columns, and it allows new rows
 * and edits. The pollutant ID field is a reference field built from the current project, which is
 * reached by casting the application model to IDomainApplicationModel. Its reference commands read
 * ElementId when they run. The treatment field is a plain domain field. HandleEditPollutant opens
 * the pollutant manager as a modal dialog.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
    public class TreatmentCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public TreatmentCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {}

        /// <summary>
        /// Returns true regardless of the table's state, and AllowEdit below does the same.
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

        protected override void InitializeFieldDefinitions()
        {
            // The IEditField cast throws if the field is of another kind. The IDomainField
            // conversion uses "as", so it yields null rather than throwing.
            IEditField fieldPollutantId = (IEditField)CollectionFieldListManager.Field("TreatmentCollection_PollutantID");
            FieldDefinitions.Add(
                 GenericFieldDefinitionFactory.NewDomainFieldDefinition(this,
                     NumericPresentationManager,
                    (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject,
                    fieldPollutantId as IDomainField,
                    GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(fieldPollutantId, CollectionArguments.ApplicationModel, delegate { return ElementId; }, this)
                    )
                 );

            // Treatment is a plain DomainFieldDefinition, with no numeric formatter, and its
            // default value comes from the field.
            IEditField fieldTreatment = (IEditField)CollectionFieldListManager.Field("TreatmentCollection_Treatment");
            FieldDefinitions.Add(new DomainFieldDefinition(this, fieldTreatment,
                fieldTreatment.Name, fieldTreatment.DefaultValue));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Both columns look up the definitions added above by name, so field setup must run
            // first.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TreatmentCollection_PollutantID"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TreatmentCollection_Treatment"), 25));
        }

        /// <summary>
        /// Casts the application model to GraphicalApplicationModel and its factory to
        /// StormSewerEditorFormModelFactory; either cast throws for another application kind.
        /// </summary>
        private void HandleEditPollutant()
        {
            IApplicationModel hootersApplicationModel = CollectionArguments.ApplicationModel;
            StormSewerEditorFormModelFactory editorFormModelFactory =
                (StormSewerEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)hootersApplicationModel).EditorFormModelFactory;

            SyrofenFormModel formModel = editorFormModelFactory.NewPollutantManagerEditorFormModel();
            Forms.SWMM.PollutantManagerEditorForm form = new Forms.SWMM.PollutantManagerEditorForm(formModel);
            FormLibrary.ShowDialog(form, hootersApplicationModel.UserInterface.OwnerWindow, true);
        }
   }
}
