/*
 * Builds the editable definition for an SCS curve number field and adds an "edit" command that
 * fills it from the "CnLibrary" engineering library. SelectCN shows the picker. On a selection,
 * the command commits the editor, adds and selects a new row if none is current, copies the
 * entry's soil-type value into this field, and commits again. Whether the command is enabled
 * depends on field values, not on element type: it needs a valid row, the SCS curve number loss
 * method, and the Basic area definition type.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain
{
    public class SelectSCSCNAction : CreateStandardDomainFieldDefinitionActionBase
    {
        public SelectSCSCNAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field)
            : base(queryApplicationState, editorModel, field)
        { }

        /// <summary>
        /// Creates the definition once. The command and enable delegates capture ufd and
        /// queryApplicationState, and they execute later from the UI.
        /// </summary>
        protected override IDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // Bound to the current editor model and field, the definition starts at the field's
            // default value and uses the project's numeric formatter named by the field type.
            UnitizedDomainFieldDefinition ufd = new UnitizedDomainFieldDefinition(base.DomainEditorModel, base.DomainField, base.DomainField.Name, ((IEditField) base.DomainField).DefaultValue, domainProject.NumericPresentationManager[base.DomainField.FieldType.NumericFormatterName]);
            // Uses the localized "edit" caption. A null result from SelectCN (cancel or no
            // selection) leaves the field untouched.
            ufd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(
                delegate()
                {
                    // show the form
                    IEngineeringReference engRef = SelectCN(queryApplicationState);
                    //set the values
                    if (engRef != null)
                    {
                        // Commits the editor model before writing the library value. The closing
                        // Commit stores it. No material field is written for curve numbers.
                        base.DomainEditorModel.Commit();
                        //set the value
                        IUnitizedField roughnessCopy = engRef.EngineeringReferenceField("HmiCnLibrarySoilTypeValue") as IUnitizedField;
                        // When the editor has no current row (NO_POSITION), a new row is added and
                        // made current, so the value written below has a row to go into.
                        if (ufd.EditorModel.Position == ElementEditorModelBase.NO_POSITION)
                        {
                            int newRowPosition = ufd.EditorModel.AddNew();
                            ufd.EditorModel.Position = newRowPosition;
                        }
                        // The destination is this definition's name in the editor model. The
                        // source is the library entry's soil-type value, read as a double for the
                        // picked entry's Id.
                        UnitizedDomainFieldDefinition normalField = base.DomainEditorModel.FieldDefinitionNamed(ufd.Name) as UnitizedDomainFieldDefinition;
                        normalField.Value = roughnessCopy.GetDoubleValue(engRef.Id);
                        base.DomainEditorModel.Commit();
                    }
                }
            )));
            ((CommandItem)ufd.ExtraEditCommands[0]).EnabledDelegate = new SimpleBooleanDelegate(delegate
                                                                                                    {
                                                                                                        // The result starts false and becomes true only when
                                                                                                        // all the conditions below hold. A null editor model
                                                                                                        // returns false immediately.
                                                                                                        bool enabled = false;

                                                                                                        if (base.DomainEditorModel == null)
                                                                                                            return enabled;

                                                                                                        // A row must be current: Position in 0..Count-1.
                                                                                                        // With Count 4, positions 0 to 3 pass and -1 or 4
                                                                                                        // fail.
                                                                                                        if (base.DomainEditorModel.Position > -1 && base.DomainEditorModel.Position < base.DomainEditorModel.Count)
                                                                                                        {                                                                                                                                                                                                
                                                                                                            IBindingFieldDefinition lossMethod = base.DomainEditorModel.FieldDefinitionNamed("LossMethodType") as IBindingFieldDefinition;
                                                                                                            // The command is meaningful only when the
                                                                                                            // LossMethodType binding holds ScsCurveNumber. Any
                                                                                                            // other loss method keeps it disabled.
                                                                                                            if ((Syrofen.Domain.StormSewer.LossMethodTypeEnum)lossMethod.Value == Syrofen.Domain.StormSewer.LossMethodTypeEnum.ScsCurveNumber)
                                                                                                            {
                                                                                                                // The area definition must also be Basic. Any other
                                                                                                                // area definition type leaves the command disabled,
                                                                                                                // even under the SCS curve number loss method.
                                                                                                                IBindingFieldDefinition areaDefinition = base.DomainEditorModel.FieldDefinitionNamed("AreaDefinitionType") as IBindingFieldDefinition;
                                                                                                                if ((AreaDefinitionTypeEnum)areaDefinition.Value == AreaDefinitionTypeEnum.Basic)
                                                                                                                {
                                                                                                                    enabled = true;
                                                                                                                }
                                                                                                            }
                                                                                                        }

                                                                                                        return enabled;
                                                                                                    });

            return ufd;
        }

        /// <summary>
        /// Shows the engineering libraries dialog on "CnLibrary", with refresh, batch import and
        /// checkboxes off. It returns the selection as an IEngineeringReference for OK with a
        /// non-null element, and null otherwise. The form is disposed in finally whatever the
        /// outcome.
        /// </summary>
        private IEngineeringReference SelectCN(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(appModel, true, "CnLibrary", new[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.Scenario }, false);
            engineeringLibrariesForm.RefreshLibraries = false;
            engineeringLibrariesForm.SupportsBatchLibraryImport = false;
            engineeringLibrariesForm.UseCheckboxes = false;
            try
            {
                if (FormLibrary.ShowDialog(engineeringLibrariesForm, appModel.UserInterface.OwnerWindow, false) == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null)
                {
                    return (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
                }
            }
            finally
            {
                engineeringLibrariesForm.Dispose();
            }
            return null;
        }
    }
}
