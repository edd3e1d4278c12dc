/*
 * Builds the Tc data list field definition for a domain field and attaches an Edit command that
 * opens the Tc data list editor. ExecuteImpl creates the definition through the overridden
 * NewCollectionFieldDefinition with the TcDataListCollectionTableEditorModel table type. It then
 * adds the command to the definition's extra edit commands. The command body runs only when Edit
 * is invoked. At that point it shows the editor modally and commits the element editor model on
 * OK.
 */
namespace Syrofen.StormSewer.Support.Actions.Collections
{
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Support.Actions;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.StormSewer.Application.Editors;
    using Syrofen.StormSewer.EditorModel.Collections.Common;
    using Syrofen.StormSewer.Forms.Editors;
    using Syrofen.Support.Support;

    /// <summary>
    /// Builds the field definition of a catchment's Tc data list and adds an Edit command that
    /// opens the Tc data list editor.
    /// </summary>
    public class OpenTcDataListEditorAction : CreateStandardCollectionFieldDefinitionActionBase
    {
        public OpenTcDataListEditorAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField)
            : base("OpenTcDataListEditorAction", queryApplicationState, editorModel, domainField)
        {
        }

        protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            NumericPresentationManager npm = project.NumericPresentationManager;

            // The overridden NewCollectionFieldDefinition below builds the definition, using the
            // Tc table editor model type.
            CollectionDomainFieldDefinition cfdForm = NewCollectionFieldDefinition(applicationModel, npm, typeof(TcDataListCollectionTableEditorModel));
            // The delegate captures cfdForm and applicationModel and runs on each Edit, not when
            // the definition is built.
            CommandItem edit = new CommandItem(TextManager.Current["edit"], new SimpleCommand(delegate() {
                // The collection editor is moved to the element editor's current position so the
                // dialog edits that element's list.
                cfdForm.EditorModel.Position = DomainEditorModel.Position;
                TcDataListEditorFormModel formModel = new TcDataListEditorFormModel(applicationModel, DomainEditorModel, cfdForm);
                TcDataListEditorForm form = new TcDataListEditorForm(formModel);
                try
                {
                    // Only OK commits. Any other result leaves the element editor model
                    // uncommitted.
                    if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
                    {
                        DomainEditorModel.Commit();
                    }
                }
                finally
                {
                    // The form is disposed in finally, so it is released even when the dialog or
                    // the commit throws.
                    form.Dispose();
                }
            }));
            cfdForm.ExtraEditCommands.Add(edit);
            return cfdForm;
        }

        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, System.Type collectionTableType)
        {
            // The domain field's Name fills both the first argument and the one after the field. A
            // new CollectionEventArgs carries the application model.
            return new CollectionDomainFieldDefinition(DomainField.Name, collectionTableType, DomainEditorModel, npm, DomainField, DomainField.Name, new CollectionEventArgs(applicationModel));
        }
    }
}
