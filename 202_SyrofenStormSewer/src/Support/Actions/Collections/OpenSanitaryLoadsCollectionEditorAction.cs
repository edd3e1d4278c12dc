/*
 * Builds the collection field definition for an element's sanitary loads and adds an "edit"
 * command that opens a modal sanitary loads editor. When the command runs, it saves the current
 * values of the given domain field and of the "SanitaryInflowHydrographCurve" field before showing
 * the form. OK commits the editor model; any other result writes both saved values back. The form
 * model is told whether the editor model is an alternative table editor and receives the domain
 * field's active alternative ID. An enabled delegate limits the command by product and element
 * type.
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
    using Syrofen.StormSewer.Application;
    using Syrofen.StormSewer.EditorModel.Collections;
    using Syrofen.StormSewer.Forms.Domain;
    using Syrofen.Support.Support;

    public class OpenSanitaryLoadsCollectionEditorAction : CreateStandardCollectionFieldDefinitionActionBase
    {
        /// <summary> Initializes a new instance of the "Syrofen.StormSewer.Support.Actions.Collections.OpenSanitaryLoadsCollectionEditorAction" class. </summary>
        public OpenSanitaryLoadsCollectionEditorAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField domainField) : base("OpenSanitaryLoadsCollectionEditorAction", queryApplicationState, editorModel, domainField)
        {
        }

        /// <summary>
        /// The returned definition is built now. Everything inside the command runs only when the
        /// user invokes "edit".
        /// </summary>
        protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            
            NumericPresentationManager npm = project.NumericPresentationManager;
            // The null table type reaches the SanitaryLoadsCollectionFieldDefinition constructor
            // unchanged through the override below.
            CollectionDomainFieldDefinition cfdForm = this.NewCollectionFieldDefinition(applicationModel, npm, null);
            CommandItem edit = new CommandItem(TextManager.Current["edit"], new SimpleCommand((CommandDelegate)delegate {
                IElementEditorModel editorModel = base.DomainEditorModel;
                CollectionDomainFieldDefinition cfd = cfdForm;
                // A fresh second definition is built each time the command runs and is given to
                // the form next to the live one.
                CollectionDomainFieldDefinition cfdOriginal = this.NewCollectionFieldDefinition(applicationModel, npm, null);
                int elementTypeID = base.DomainEditorModel.ElementTypeID;
                // alternativeID holds the editor's ElementId and is the key for every GetValue and
                // SetValue on both fields below.
                int alternativeID = base.DomainEditorModel.ElementId;
                int position = base.DomainEditorModel.Position;
                IModelingElementManager editorElementManager = project.DomainDataSet.DomainElementManager(base.DomainEditorModel.ElementTypeID);
                // A domain field that is not an alternative field gives 0 here.
                int activeAlternativeID = (base.DomainField is IAlternativeField) ? ((IAlternativeField) base.DomainField).ActiveAlternativeID : 0;

                // The live definition's editor model is moved to the editor's current row before
                // the form opens.
                cfd.EditorModel.Position = position;
                IField stormField = base.DomainField;
                // This saved value of the domain field is written back if the dialog is not
                // confirmed.
                ICollectionFieldListManager stormCoding = (ICollectionFieldListManager) stormField.GetValue(alternativeID);

                IField loadsField = null;
                // Regular and prototype element managers expose the loads field through different
                // methods, so the manager's type chooses the lookup.
                if (editorElementManager is IDomainElementManager)
                {
                    loadsField = ((IDomainElementManager) editorElementManager).DomainElementField("SanitaryInflowHydrographCurve", "SanitaryLoading");
                }
                else if (editorElementManager is IPrototypeDomainElementManager)
                {
                    loadsField = ((IPrototypeDomainElementManager) editorElementManager).PrototypeDomainElementField("SanitaryInflowHydrographCurve", "SanitaryLoading");
                }

                // This saved loads curve is the other value written back if the dialog is not
                // confirmed.
                ICollectionFieldListManager loadsCoding = (ICollectionFieldListManager) loadsField.GetValue(alternativeID);
                
                // The flag passed here is true only when the editor model is an
                // IAlternativeTableEditorModel.
                SanitaryLoadsCollectionEditorFormModel editorModelForm = new SanitaryLoadsCollectionEditorFormModel(editorModel, cfd, 
                    StandardHelpIDs.SanitaryLoads, alternativeID, elementTypeID, cfdOriginal, editorModel is IAlternativeTableEditorModel, activeAlternativeID);            
                editorModelForm.SetHelpId("50017");
                SanitaryLoadsCollectionEditorForm form = new SanitaryLoadsCollectionEditorForm(editorModelForm);

                try
                {
                    // Only DialogResult.OK commits. Any other result restores the loads field
                    // first and then the domain field.
                    if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
                    {
                        base.DomainEditorModel.Commit();
                    }
                    else
                    {
                        ((IEditField) loadsField).SetValue(alternativeID, loadsCoding);
                        ((IEditField) stormField).SetValue(alternativeID, stormCoding);
                    }
                }
                finally
                {
                    // The finally block runs even if the dialog throws. It clears the measuring
                    // delegate and disposes the form.
                    editorModelForm.MeasureStringDelegate = null;
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }
            }));

            // For example, SewerCad always gives true, SWMM with a catchment gives true, SWMM with
            // a pond gives false, and any product not listed gives false.
            edit.EnabledDelegate = delegate {
                switch ((HmiProductBeta) applicationModel.Description.HmiProduct)
                {
                    case HmiProductBeta.SewerCad:
                    case HmiProductBeta.PondPack:
                        return true;

                    case HmiProductBeta.SWMM:
                        switch ((DomainElementType) base.DomainEditorModel.ElementTypeID)
                        {
                            case DomainElementType.CatchmentElementManager:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.WetWellElementManager:
                            case DomainElementType.Hydrograph:
                                return true;
                        }
                        return false;

                    default:
                        return false;
                }
            };

            // Attaching the command makes "edit" one of the extra commands offered by the returned
            // definition.
            cfdForm.ExtraEditCommands.Add(edit);
            return cfdForm;
        }

        /// <summary>
        /// Passes the given table type through and takes the project from the application model's
        /// project manager.
        /// </summary>
        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, System.Type collectionTableType)
        {
            IDomainProject domainProject = ((IProjectApplicationModel)applicationModel).ProjectManager.CurrentProject as IDomainProject;
            return new SanitaryLoadsCollectionFieldDefinition(base.DomainField.Name, collectionTableType, base.DomainEditorModel, npm, base.DomainField, base.DomainField.Name, domainProject, new CollectionEventArgs(applicationModel));
        }
    }
}
