/*
 * Editor model for one weir depth-coefficient entry in the engineering library.
 * InitializeFieldDefinitions builds the reference and source fields, read-only ElementID and
 * Label, Notes, the table's count, and the table as a collection definition with an edit command.
 * FilteredFieldDefinitions shows four of them, leaving out ElementID, Notes and the count field.
 * The edit command opens a modal collection editor and saves the library data once it closes.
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

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
    /// <summary>
    /// The attribute makes ElementEditorModelTypeConverter the converter for this type.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class WeirDepthCoefficientEngineeringLibraryEditorModel : StormSewerEngineeringLibraryEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// Both constructors only pass their arguments on; this one leaves editing allowed by
        /// default.
        /// </summary>
        public WeirDepthCoefficientEngineeringLibraryEditorModel(
            string astringName, int aintElementTypeId,
            IModelingElementManager amanager, NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager,
            IApplicationModel aapplicationmodel, int aintLibraryElementId)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId)
        {
        }

        public WeirDepthCoefficientEngineeringLibraryEditorModel(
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
        /// Unlike the vortex valve model, Notes is not in this list, so the grid shows only
        /// reference, source, label and the table.
        /// </summary>
        public override IList FilteredFieldDefinitions()
        {
            IList filteredDefinitions = new ArrayList();
            // Always get the shared fields first. This makes all of the relevant properties appear
            //  at the same positions in the editor.
            filteredDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            filteredDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
            filteredDefinitions.Add(FieldDefinitionNamed("Label"));

            // Append structure specific fields
            filteredDefinitions.Add(FieldDefinitionNamed("WeirDepthCoefficientTable"));
            return filteredDefinitions;
        }

        /// <summary>
        /// As in the other library models, each ReadOnly or ExtraEditCommands step targets the
        /// entry just added, so the order of adds matters.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField retVal;
            FieldDefinitions.Add(NewGuidFieldDefinition());
            FieldDefinitions.Add(NewSourceFieldDefinition());

            // ElementID is defined with a default of 0 and made read-only, but it is never shown
            // in the filtered list.
            retVal = (IEditField)Manager.ModelingElementField("ElementID");
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Label is read-only here too.
            retVal = (IEditField)Manager.ModelingElementField("Label");
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, retVal.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            // Notes is defined without an edit command and does not appear in the filtered list.
            retVal = (IEditField)Manager.ModelingElementField("Notes");
            retVal.Category = "GeneralCategory";
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, retVal.DefaultValue));

            // Here the count field is added before the table, the reverse of the vortex valve
            // order; it defaults to 0 and is not shown.
            retVal = EngineeringLibraryEditFieldNamed("WeirDepthCoefficientTableCount");
            FieldDefinitions.Add(
                new DomainFieldDefinition(
                    this, retVal, retVal.Name, 0));
            // The table rows use WeirDepthCoefficientLibraryTableEditorModel; the edit command
            // that follows attaches to this definition because it is the last one added.
            retVal = EngineeringLibraryEditFieldNamed("WeirDepthCoefficientTable");
            FieldDefinitions.Add(
                new CollectionDomainFieldDefinition(
                    retVal.Name, typeof(WeirDepthCoefficientLibraryTableEditorModel), this,
                    NumericPresentationManager, retVal, retVal.Name, null));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(this.EditWeirDepth))));
        }

        /// <summary>
        /// The cast assumes the WeirDepthCoefficientTable definition is the collection definition
        /// built in InitializeFieldDefinitions.
        /// </summary>
        private void EditWeirDepth()
        {
            CollectionDomainFieldDefinition fieldDefinition = (CollectionDomainFieldDefinition)
                FieldDefinitionNamed("WeirDepthCoefficientTable");
            GenericCollectionEditorFormModel formModel = new GenericCollectionEditorFormModel(
                "GenericCollectionEditorFormModel",
                this, fieldDefinition, null);
            // The form model gets its help id before the form is created from it.
            formModel.SetHelpId("60066");
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(
                formModel, false, false);
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
            // Commits after the dialog closes, whatever its result, so table edits made in the
            // dialog reach the model and an editable library.
            SaveEngineeringLibraryData();
        }

        #endregion Methods
    }
}
