/*
 * Editor model for one weir submergence entry in an engineering library.
 * InitializeFieldDefinitions builds the entry's fields: GUID, source, a read-only element ID, a
 * read-only label, notes, the submergence table as a collection field, and a table count.
 * FilteredFieldDefinitions then looks up five of these fields by name for display. The table field
 * carries an extra edit command that runs EditWeirDepth, which opens a collection editor dialog
 * and then saves the library data.
 */
using System.ComponentModel;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Forms;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary 
{
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class WeirSubmergenceEngineeringLibraryEditorModel : StormSewerEngineeringLibraryEditorModelBase
    {

        // Constructor
        public WeirSubmergenceEngineeringLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, 
            SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId)
        {
        }

        // Constructor
        public WeirSubmergenceEngineeringLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId, bool aboolAllowEdit)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit)
        {
        }

        // FilteredFieldDefinitions
        public override IList FilteredFieldDefinitions()
        {
            // A new list is built on each call, and the fields come back in the order they are
            // added here.
            IList filteredfielddefinitions = new ArrayList();

            filteredfielddefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            filteredfielddefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
            filteredfielddefinitions.Add(FieldDefinitionNamed("Label"));
            filteredfielddefinitions.Add(FieldDefinitionNamed("Notes"));
            // The element ID and the WeirSubmergenceTableCount fields are defined but left out of
            // this list.
            filteredfielddefinitions.Add(FieldDefinitionNamed("WeirSubmergenceTable"));

            return filteredfielddefinitions;
        }


        // InitializeFieldDefinitions
        protected override void InitializeFieldDefinitions()
        {
            // One local is reused for each field lookup below, so every lookup must finish its Add
            // before the next assignment.
            IEditField field = null;

            // The GUID and source definitions from base-class helpers come first, before any
            // domain field.
            FieldDefinitions.Add(NewGuidFieldDefinition());
            FieldDefinitions.Add(NewSourceFieldDefinition());

            // The element ID gets a default of 0. The read-only cast that follows targets the last
            // entry, so it must stay right after this Add.
            field = (IEditField)Manager.ModelingElementField(Syrofen.Water.Forms.Support.Components.LogicalControls.ModelingElementField.ElementID.ToString());
            field.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = (IEditField)Manager.ModelingElementField(Syrofen.Water.Forms.Support.Components.LogicalControls.ModelingElementField.Label.ToString());
            field.Category = "GeneralCategory";
            // Label takes the field's own default value and is made read-only the same way,
            // through the last-added entry.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = (IEditField)Manager.ModelingElementField(Syrofen.Water.Forms.Support.Components.LogicalControls.ModelingElementField.Notes.ToString());
            field.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));

            field = EngineeringLibraryEditFieldNamed("WeirSubmergenceTable");
            // Rows of the table are edited through WeirSubmergenceLibraryTableEditorModel. The
            // extra command shows the localized "edit" text, looked up with no format arguments,
            // and calls EditWeirDepth.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(Collections.EngineeringLibrary.WeirSubmergenceLibraryTableEditorModel), this, NumericPresentationManager, field, field.Name, null));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit", new string[0]], new SimpleCommand(EditWeirDepth)));

            // The count field defaults to 0.
            field = EngineeringLibraryEditFieldNamed("WeirSubmergenceTableCount");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
        }

        private void EditWeirDepth()
        {
            // This cast holds only while the field named "WeirSubmergenceTable" is the
            // CollectionDomainFieldDefinition added in InitializeFieldDefinitions.
            CollectionDomainFieldDefinition collfielddef = (CollectionDomainFieldDefinition)FieldDefinitionNamed("WeirSubmergenceTable");

            GenericCollectionEditorFormModel it = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, collfielddef, null);
            it.SetHelpId("60060");

            GenericCollectionEditorForm f1 = new GenericCollectionEditorForm(it, false, false);

            // The dialog is shown with the application's owner window as its parent.
            FormLibrary.ShowDialog(f1, ApplicationModel.UserInterface.OwnerWindow, true);

            // The save runs after the dialog call returns, and no dialog result is checked, so it
            // runs however the dialog was closed.
            SaveEngineeringLibraryData();

        }

    }
}
