/*
 * Builds the collection field definition for an element's inflow hydrograph list and adds an
 * "edit" command that opens a modal inflow collection editor. When the command runs, it saves the
 * current values of the given domain field and of the "InflowHydrographList" field. It then shows
 * the form. OK commits the editor model; any other result writes both saved values back. An
 * enabled delegate allows or blocks the command by product and element type. The overridden
 * NewCollectionFieldDefinition is called once for the returned definition, and again inside the
 * command for a second definition that is handed to the form.
 */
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

namespace Syrofen.StormSewer.Support.Actions.Collections
{
    public class OpenInflowListCollectionEditorAction : CreateStandardCollectionFieldDefinitionActionBase
    {
        /// <summary>コンストラクタ</summary>
        public OpenInflowListCollectionEditorAction(IQueryApplicationState queryApplicationState,
            IDomainElementEditorModel editorModel, IDomainField domainField)
            : base("OpenInflowListCollectionEditorAction", queryApplicationState, editorModel, domainField)
        {
        }

        /// <summary>
        /// The returned definition is built straight away. The command's body runs only when the
        /// user invokes "edit", and it reads the editor model's state at that moment.
        /// </summary>
        protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            //Load Catchment InFlow Data 
            NumericPresentationManager npm = project.NumericPresentationManager;
            // A null table type is passed, but the override below ignores that parameter and
            // always uses InflowListCollectionTableEditorModel.
            CollectionDomainFieldDefinition cfdForm = NewCollectionFieldDefinition(applicationModel, npm, null);
            CommandItem edit = new CommandItem(TextManager.Current["edit"], new SimpleCommand(() =>
            {
                IElementEditorModel editorModel = base.DomainEditorModel;
                CollectionDomainFieldDefinition cfd = cfdForm;
                // This second definition is built fresh each time the command runs and goes to the
                // form next to the live one.
                CollectionDomainFieldDefinition cfdOriginal = NewCollectionFieldDefinition(applicationModel, npm, null);
                int elementTypeID = base.DomainEditorModel.ElementTypeID;
                // alternativeID holds the editor's ElementId. It is the key for every GetValue and
                // SetValue on both fields in this command.
                int alternativeID = base.DomainEditorModel.ElementId;
                int position = base.DomainEditorModel.Position;
                IModelingElementManager editorElementManager = project.DomainDataSet.DomainElementManager(base.DomainEditorModel.ElementTypeID);

                // The live definition's editor model is moved to the editor's current row before
                // the form opens.
                cfd.EditorModel.Position = position;
                IField stormField = DomainField;
                // This saved value of the domain field is written back if the dialog is not
                // confirmed.
                ICollectionFieldListManager stormCoding = (ICollectionFieldListManager)stormField.GetValue(alternativeID);

                IField inflowField = null;
                // Regular and prototype element managers expose the inflow field through different
                // methods, so the manager's type chooses the lookup.
                if (editorElementManager is IDomainElementManager)
                {
                    inflowField = ((IDomainElementManager)editorElementManager).DomainElementField("InflowHydrographList", "InfiltrationAndInflow");
                }
                else if (editorElementManager is IPrototypeDomainElementManager)
                {
                    inflowField = ((IPrototypeDomainElementManager)editorElementManager).PrototypeDomainElementField("InflowHydrographList", "InfiltrationAndInflow");
                }

                // This saved inflow list is the second value written back if the dialog is not
                // confirmed.
                ICollectionFieldListManager inflowCoding = (ICollectionFieldListManager)inflowField.GetValue(alternativeID);

                StormSewerCollectionEditorFormModel editorModelForm = new InflowCollectionEditorFormModel("InflowList",
                    editorModel, cfd, string.Empty, alternativeID, elementTypeID, cfdOriginal);
                InflowCollectionEditorForm form = new InflowCollectionEditorForm(editorModelForm);

                try
                {
                    // Only DialogResult.OK commits. Cancel or any other result restores the inflow
                    // field first and then the domain field, using the values saved above.
                    if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
                    {
                        base.DomainEditorModel.Commit();
                    }
                    else
                    {
                        ((IEditField)inflowField).SetValue(alternativeID, inflowCoding);
                        ((IEditField)stormField).SetValue(alternativeID, stormCoding);
                    }
                }
                finally
                {
                    // The finally block runs even if the dialog throws. It clears the form model's
                    // measuring delegate and disposes the form.
                    editorModelForm.MeasureStringDelegate = null;
                    if (form != null)
                    {
                        form.Dispose();
                    }
                }                    
            }));
            
            // The availability rule is checked each time the command's enabled state is asked for.
            // For example, SWMM with a Tee gives false, SWMM with any unlisted element type gives
            // true, StormCAD with a catchment gives true, and a product not listed gives false.
            edit.EnabledDelegate = () =>
            {
                switch ((HmiProductBeta)applicationModel.Description.HmiProduct)
                {
                    case HmiProductBeta.PondPackCivilD:
                    case HmiProductBeta.SewerCad:
                    case HmiProductBeta.PondPack:
                        return true;
                    case HmiProductBeta.SWMM:
                        switch ((DomainElementType)base.DomainEditorModel.ElementTypeID)
                        {
                            case DomainElementType.CrossSectionNodeElementManager:
                            case DomainElementType.Tee:
                                return false;
                        }
                        return true; //For all other Domain Element Type
                    case HmiProductBeta.StormCAD:
                    case HmiProductBeta.StormNETEngine:
                        switch ((DomainElementType)base.DomainEditorModel.ElementTypeID)
                        {
                            case DomainElementType.CatchmentElementManager:
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.PondElementManager:
                            case DomainElementType.OutfallElementManager:
                            case DomainElementType.WetWellElementManager:
                            case DomainElementType.SanitaryFlow:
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
        /// The collectionTableType argument is not used. Every definition built here is a
        /// SanitaryInflowCollectionFieldDefinition over the domain field, taking its project from
        /// the application model's project manager.
        /// </summary>
        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel, NumericPresentationManager npm, System.Type collectionTableType)
        {
            IDomainProject domainProject = ((IProjectApplicationModel)applicationModel).ProjectManager.CurrentProject as IDomainProject;
            CollectionDomainFieldDefinition cfd = null;
            cfd = new SanitaryInflowCollectionFieldDefinition(DomainField.Name, typeof(InflowListCollectionTableEditorModel), base.DomainEditorModel, npm, DomainField, DomainField.Name, domainProject, new CollectionEventArgs(domainProject.ProjectManager.ApplicationModel));
            return cfd;
        }
    }
}
