/*
 * Builds the table editor for a pollutograph collection, which shows a single pollutograph ID
 * column. That column's field definition comes from the current project and carries element
 * reference commands tied to the element being edited. The project is reached by casting the
 * collection's application model to IDomainApplicationModel, so field setup depends on that cast
 * succeeding. Two private handlers open modal pollutograph and pollutant manager dialogs, using
 * form models from the storm sewer editor form model factory.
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
    public class PollutographCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public PollutographCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {}

        protected override void InitializeFieldDefinitions()
        {
            // The field is looked up by name, and the IEditField cast throws if the manager
            // returns another kind of field.
            IEditField fieldPollutantId = (IEditField)CollectionFieldListManager.Field("PollutographCollection_PollutographID");
            // The ElementId delegate is evaluated when the reference commands run, so they act on
            // the element current at that time rather than the one present during setup.
            FieldDefinitions.Add(
                 GenericFieldDefinitionFactory.NewDomainFieldDefinition(this,
                     NumericPresentationManager,
                     (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject,
                    fieldPollutantId as IDomainField,
                    GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(fieldPollutantId, CollectionArguments.ApplicationModel, delegate { return ElementId; }, this)
                    )
                 );
       }
       protected override void InitializeColumnDefinitions()
       {
            // FieldDefinitionNamed finds the definition added in InitializeFieldDefinitions, so
            // that method must have run first; 40 is the column width.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PollutographCollection_PollutographID"), 40));
        }

        /// <summary>
        /// Casts the application model to GraphicalApplicationModel and its factory to
        /// StormSewerEditorFormModelFactory; either cast throws if the application is of another
        /// kind.
        /// </summary>
        private void HandleEditPollutograph()
        {
            IApplicationModel hootersApplicationModel = CollectionArguments.ApplicationModel;
            StormSewerEditorFormModelFactory editorFormModelFactory = 
                (StormSewerEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)hootersApplicationModel).EditorFormModelFactory;

            SyrofenFormModel formModel = editorFormModelFactory.NewPollutographEditorFormModel();
            Forms.SWMM.PollutographEditorForm form = new Forms.SWMM.PollutographEditorForm(formModel);
            FormLibrary.ShowDialog(form, hootersApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// Pairs the localized "Edit" text with a command that runs HandleEditPollutant.
        /// </summary>
        private Framework.Support.ICommandItem NewPollutantCommandItem()
        {
            return new CommandItem(TextManager.Current["Edit"], new SimpleCommand(HandleEditPollutant));
        }

        /// <summary>
        /// Follows the same path as HandleEditPollutograph, but builds the pollutant manager form
        /// model and form.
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
