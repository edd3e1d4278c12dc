/*
 * Serves as the editor model for a single operational system alternative record. The constructor
 * narrows the element list to the alternative's own id at position 0. InitializeFieldDefinitions
 * builds one choice field that picks a logical control set for the record. Its choices are every
 * control set plus an extra entry with value 0. Two extra edit commands hang off that field. One
 * opens the control set manager dialog. The other opens the control sets view, first offering to
 * create a control set when none exists. Records can be edited but never added or removed. Every
 * field definition gets a read-only delegate that answers false.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.Water.Forms.EditorModel.Alternatives
{
    public class OperationalSystemAlternativeEditorModel : SystemAlternativeRecordEditorModelBase
    {
        public OperationalSystemAlternativeEditorModel(IModelingElementManager amanagerModeling, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IAlternative aalternative, 
                                        IApplicationModel aapplicationmodel, int aintPosition)
            : base("OperationalSystemAlternativeEditorModel", amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
        {
            // Clearing and re-adding leaves ElementIds holding only the alternative's id, so
            // Position 0 always selects that single row whatever aintPosition the base received.
            ElementIds.Clear();
            ElementIds.Add(aalternative.Id);
            Position = 0;
        }

        #region IEditorModel Members

        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The report has one section, and that section carries the same field definitions as
            // this editor, so the report columns follow the editor's columns.
            IReportGenerator rg = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(this.Name, ElementLabel, 0, elementId);
            IReportSection rs = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name, ElementLabel, rg);
            foreach (object fieldDefinition in FieldDefinitions) rs.FieldDefinitions.Add(fieldDefinition);
            rg.ReportSections.Add(rs);
            return rg;
        }

        /// <summary>
        /// With AllowNew and AllowRemove false and AllowEdit true, the row set is fixed and only
        /// values can change.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return false;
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
                return false;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // With no alternative, no field definition is added here and RegisterReadOnlyDelegate
            // is not called.
            if (Alternative != null)
            {
                // Operational control set.
                IEditField fieldIdahoControlSetId = null;
                IEditField fieldIdahoControlSetIdRef = (IEditField)(Alternative.SystemRecordField("Operational_IdahoControlSetID"));
                // The alternative's raw record field is wrapped in a ReferenceField, and the
                // choice definition is bound to that wrapper rather than to the raw field.
                fieldIdahoControlSetId = new Syrofen.Domain.ModelingObjects.ReferenceField(fieldIdahoControlSetIdRef);
                // The wrapper lists the control-set support elements and adds one extra entry with
                // value 0, whose text comes from the AllOperationalControls resource. Labels use
                // the project's element identifier format.
                ModelingElementManagerWrapper emwIdahoControlSetIdRef = new ModelingElementManagerWrapper(Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager), true, new DictionaryEntryEx(TextManager.Current["AllOperationalControls"], 0), Project.Options.ElementIdentifierFormat);
                // The lines below cast FieldDefinitions[Count - 1], so they must directly follow
                // this Add to configure the choice definition just created, with DBNull.Value as
                // its default.
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldIdahoControlSetId.Name, this, fieldIdahoControlSetId, emwIdahoControlSetIdRef.NewChoicesDelegate(), true, System.DBNull.Value));
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditControlSets"], new SimpleCommand(new CommandDelegate(EditControlSets))));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["toolStripMenuItemAddRemoveControlSets"], new SimpleCommand(new CommandDelegate(EditLogicalControlSet))));

                // Runs after all definitions are added, because it only sets the delegate on
                // definitions already in the list.
                RegisterReadOnlyDelegate();
            }
        }

        /// <summary>
        /// Answers false for every field and id, so no field of this editor is made read-only
        /// through the delegate.
        /// </summary>
        protected bool HandleFieldDefinitionIsReadOnly(IFieldDefinition afd, int aintId)
        {
            return false;
        }
        #endregion
        /// <summary>
        /// Registers read only delegate.
        /// </summary>
        private void RegisterReadOnlyDelegate()
        {
            // The foreach casts each entry to FieldDefinitionBase, so a definition of any other
            // type would throw InvalidCastException here.
            foreach (FieldDefinitionBase fd_Item in FieldDefinitions)
            {
                fd_Item.ReadOnlyDelegate = HandleFieldDefinitionIsReadOnly;
            }
        }

        /// <summary>
        /// Create default control set label
        /// </summary>
        /// <returns></returns>
        private string DefaultControlSetLabel()
        {
            // Builds the suggested default label for the input box from the "ControlSet" prefix
            // and the control-set manager.
            ISupportElementManager sem = Project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
            return UntitledNameLibrary.NewElementLabel("ControlSet", sem);
        }

        private void AddControlSet(string label)
        {
            ISupportElementManager sem = Project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
            // The control set is added through an undoable action run against the editor's
            // UndoManager, so the addition can be undone.
            UndoableDomainElementAddAction undoAction = new UndoableDomainElementAddAction((int)SupportElementType.IdahoLogicalControlSetElementManager, sem, ((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel, Project, label);
            undoAction.DoAction(UndoManager);
        }

        private bool ControlSetsAvailable()
        {
            ISupportElementManager sem = Project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
            // True when at least one control set exists.
            return (sem.Count > 0);
        }

        private void EditLogicalControlSet()
        {
            // Both casts must hold (GraphicalApplicationModel and WaterEditorFormModelFactory),
            // otherwise InvalidCastException. The manager form is shown modally.
            GraphicalApplicationModel gam = (GraphicalApplicationModel)ApplicationModel;

            WaterEditorFormModelFactory waterEditorFactory = (WaterEditorFormModelFactory)gam.EditorFormModelFactory;
            SyrofenFormModel controlManagerModel = waterEditorFactory.NewLogicalControlSetManagerFormModel();
            LogicalControlSetManagerEditorForm controlManagerFrom = new LogicalControlSetManagerEditorForm(controlManagerModel);
            FormLibrary.ShowDialog(controlManagerFrom, ApplicationModel.UserInterface.OwnerWindow, true);
        }

        private void EditControlSets()
        {
            // With no control sets, the user is asked whether to create one. Yes shows an input
            // box prefilled by DefaultControlSetLabel. OK adds a set with the entered text and
            // then opens the control sets view. Any other answer does nothing. When sets exist,
            // the view opens directly.
            if (!ControlSetsAvailable())
            {
                DialogResult result;

                result = MessageBoxLibrary.ShowQuestion(Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["NoControlsAvailableEditThem"], TextManager.Current["NoControlsAvailableTitle"]);
                if (result == DialogResult.Yes)
                {
                    Syrofen.Framework.Windows.Forms.Forms.InputBoxForm inputBox = new Syrofen.Framework.Windows.Forms.Forms.InputBoxForm(TextManager.Current["ControlSetInputBoxLabel"], TextManager.Current["ControlSetInputBoxGroup"], DefaultControlSetLabel(), 256, null);
                    if (FormLibrary.ShowDialog(inputBox, this, false) == DialogResult.OK)
                    {
                        AddControlSet(inputBox.InputText);
                        Project.ProjectManager.ApplicationModel.GetActionFactory<WaterActionFactory>().OpenControlSetsAction().Execute();
                    }
                }
            }
            else
            {
                Project.ProjectManager.ApplicationModel.GetActionFactory<WaterActionFactory>().OpenControlSetsAction().Execute();
            }
        }


    }
}
