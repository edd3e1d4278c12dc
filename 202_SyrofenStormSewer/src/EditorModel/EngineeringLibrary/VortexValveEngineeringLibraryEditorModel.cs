/*
 * Editor model for one vortex valve entry in the engineering library. InitializeFieldDefinitions
 * builds, in order, the reference and source fields, read-only ElementID and Label, Notes with an
 * extra edit command, the manufacturer and website fields, the HeadFlowCurve collection with its
 * own edit command, and HeadFlowCurveCount. FilteredFieldDefinitions shows seven of them, leaving
 * out ElementID and HeadFlowCurveCount. The curve command opens a modal collection editor and
 * saves the library data when the dialog closes. The notes command opens a notes dialog and
 * commits nothing itself.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Dialogs;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    /// <summary>
    /// The attribute makes ElementEditorModelTypeConverter the converter for this type.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class VortexValveEngineeringLibraryEditorModel : StormSewerEngineeringLibraryEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// Both constructors only pass their arguments on; this one leaves editing allowed by
        /// default.
        /// </summary>
        public VortexValveEngineeringLibraryEditorModel(
            string astringName, int aintElementTypeId,
            IModelingElementManager amanager, NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager,
            IApplicationModel aapplicationmodel, int aintLibraryElementId)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId)
        {
        }

        public VortexValveEngineeringLibraryEditorModel(
            string astringName, int aintElementTypeId,
            IModelingElementManager amanager, NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager,
            IApplicationModel aapplicationmodel, int aintLibraryElementId, bool aboolAllowEdit)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns seven entries: the four shared fields, then manufacturer, website and the
        /// head–flow curve.
        /// </summary>
        public override IList FilteredFieldDefinitions()
        {
            IList filteredDefinitions = new ArrayList();
            // Always get the shared fields first. This makes all of the relevant properties appear
            //  at the same positions in the editor.
            filteredDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            filteredDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
            filteredDefinitions.Add(FieldDefinitionNamed("Label"));
            filteredDefinitions.Add(FieldDefinitionNamed("Notes"));

            // Append structure specific fields
            filteredDefinitions.Add(FieldDefinitionNamed("VortexValve_Manufacturer"));
            filteredDefinitions.Add(FieldDefinitionNamed("VortexValve_Website"));
            filteredDefinitions.Add(FieldDefinitionNamed("HeadFlowCurve"));
            return filteredDefinitions;
        }

        /// <summary>
        /// Each ReadOnly or ExtraEditCommands step targets FieldDefinitions[Count - 1], the entry
        /// just added, so every add must stay directly before its follow-up step.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField retVal;
            FieldDefinitions.Add(NewGuidFieldDefinition());
            FieldDefinitions.Add(NewSourceFieldDefinition());

            // ElementID, Label and Notes come from the modeling element manager through a direct
            // cast. The valve-specific fields further down come from the library through
            // EngineeringLibraryEditFieldNamed.
            retVal = (IEditField)Manager.ModelingElementField("ElementID");
            // All fields except the curve and its count get this same Category value.
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Label is made read-only here as well, so it cannot be edited through this grid.
            retVal = (IEditField)Manager.ModelingElementField("Label");
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, retVal.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Notes stays editable and also gets an edit command that opens the notes dialog.
            retVal = (IEditField)Manager.ModelingElementField("Notes");
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, retVal.DefaultValue));
            // Using part of the Windows code to make an edit dialog appear
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(this.EditNotes))));

            // Manufacturer and website are plain library fields with their own default values and
            // no extra commands.
            retVal = EngineeringLibraryEditFieldNamed("VortexValve_Manufacturer");
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, retVal.DefaultValue));
            retVal = EngineeringLibraryEditFieldNamed("VortexValve_Website");
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, retVal.DefaultValue));
            // The curve becomes a collection definition whose rows use
            // VortexValveLibraryTableEditorModel; no Category is set for it.
            retVal = EngineeringLibraryEditFieldNamed("HeadFlowCurve");
            FieldDefinitions.Add(
                new CollectionDomainFieldDefinition(
                    retVal.Name, typeof(VortexValveLibraryTableEditorModel), this,
                    NumericPresentationManager, retVal, retVal.Name, null));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(this.EditHeadFlowCurve))));
            // The count field defaults to 0 and is not in the filtered list.
            retVal = EngineeringLibraryEditFieldNamed("HeadFlowCurveCount");
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, 0));
        }

        /// <summary>
        /// Opens the notes editor modally; unlike EditHeadFlowCurve it calls no save afterwards.
        /// </summary>
        private void EditNotes()
        {
            NotesFieldEditorFormModel formModel = new NotesFieldEditorFormModel(ApplicationModel, this);
            NotesFieldEditorForm form = new NotesFieldEditorForm(formModel);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// The cast assumes the HeadFlowCurve definition is the collection definition built in
        /// InitializeFieldDefinitions.
        /// </summary>
        private void EditHeadFlowCurve()
        {
            CollectionDomainFieldDefinition fieldDefinition = (CollectionDomainFieldDefinition)
                FieldDefinitionNamed("HeadFlowCurve");
            GenericCollectionEditorFormModel formModel = new GenericCollectionEditorFormModel(
                "GenericCollectionEditorFormModel",
                this, fieldDefinition, null);
            formModel.SetHelpId("60065");
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(
                formModel, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
            // Runs after the dialog closes, whatever the dialog result, so the model and an
            // editable library are committed every time.
            SaveEngineeringLibraryData();
        }
        #endregion Methods
    }
}
