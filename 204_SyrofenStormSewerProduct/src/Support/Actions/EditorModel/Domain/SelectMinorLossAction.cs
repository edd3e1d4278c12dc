/*
 * Builds the editable definition for a minor loss field and adds an "edit" command that fills the
 * composite minor loss from the minor loss library. The command opens a library picker through
 * SelectCoefficients, which is separate from the roughness picker, on the "MinorLossDictionary"
 * library. On a selection, it copies the entry's minor loss coefficient into
 * "Physical_CompositeMinorLoss" and commits. No enable rule is attached here.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain
{
    public class SelectMinorLossAction : CreateStandardDomainFieldDefinitionActionBase
    {
        public SelectMinorLossAction(IQueryApplicationState queryApplicationState, Framework.Adapting.IDomainElementEditorModel editorModel, IDomainField field)
            : base(queryApplicationState, editorModel, field)
        { }

        /// <summary>
        /// Returns the definition with its command attached. The command delegate captures
        /// queryApplicationState and runs later, when the user invokes it.
        /// </summary>
        protected override IDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // Starts from the field's default value and formats numbers with the project formatter
            // named by the field type.
            IDomainFieldDefinition dfd = new UnitizedDomainFieldDefinition(base.DomainEditorModel, base.DomainField, base.DomainField.Name, ((IEditField) base.DomainField).DefaultValue, domainProject.NumericPresentationManager[base.DomainField.FieldType.NumericFormatterName]);
            dfd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(
                delegate()
                {                    
                    // show the form
                    IEngineeringReference engRef = SelectCoefficients(queryApplicationState);
                    //set the values
                    if (engRef != null)
                    {
                        // The coefficient goes into the editor's "Physical_CompositeMinorLoss"
                        // definition, looked up by that fixed name rather than by this
                        // definition's name.
                        IUnitizedField coefficientCopy = engRef.EngineeringReferenceField("HmiMinorLossCoefficient") as IUnitizedField;
                        DomainFieldDefinition normalField = base.DomainEditorModel.FieldDefinitionNamed("Physical_CompositeMinorLoss") as DomainFieldDefinition;

                        // Copies are driven by a list of source library field and destination
                        // definition pairs. It holds a single pair, and further pairs can be
                        // appended without changing the loop.
                        IList<KeyValuePair<IField, DomainFieldDefinition>> sourceDestinationList = new List<KeyValuePair<IField, DomainFieldDefinition>>();
                        sourceDestinationList.Add(new KeyValuePair<IField, DomainFieldDefinition>(coefficientCopy, normalField));

                        // For each pair, the value is read as an object for the picked entry's Id
                        // and assigned to the destination unchanged, with no conversion to double.
                        for (int i = 0; i < sourceDestinationList.Count; i++)
                        {
                            object result = sourceDestinationList[i].Key.GetValue(engRef.Id);
                            sourceDestinationList[i].Value.Value = result;
                        }
                        // Unlike the roughness actions, there is no commit before the writes, only
                        // this one after them.
                        base.DomainEditorModel.Commit();
                    }
                }
            )));

            return dfd;
        }


        /// <summary>
        /// Shows the engineering libraries dialog on "MinorLossDictionary", with library refresh,
        /// batch import and checkboxes turned off. Returns the selected element as an
        /// IEngineeringReference when the dialog ends with OK and something is selected, and null
        /// otherwise. The form is disposed in the finally block on every path.
        /// </summary>
        private IEngineeringReference SelectCoefficients(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(appModel, true, "MinorLossDictionary", new[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.Scenario }, false);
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
