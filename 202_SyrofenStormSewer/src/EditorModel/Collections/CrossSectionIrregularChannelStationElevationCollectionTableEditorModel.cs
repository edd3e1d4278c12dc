/*
 * Builds the editable table for a cross-section's irregular-channel station/elevation collection,
 * with library lookup for roughness cells. InitializeFieldDefinitions registers station, elevation
 * and four roughness columns by name from the collection field list manager, each formatted by its
 * domain field type's numeric formatter. The four roughness columns get a SelectMaterial command.
 * A confirmed selection in the storm sewer engineering library dialog copies one coefficient into
 * the row at Position, raises ItemsChanged for that row, then commits. Station, elevation and
 * ManningsN field names reach the base class through property overrides.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

using Syrofen.CanvasLibrary.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Forms.EngineeringLibraries;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    /// <summary>
    /// Table editor model for the cross-section collection; the base class gets the station,
    /// elevation and ManningsN field names from the overrides further down.
    /// </summary>
    public class CrossSectionIrregularChannelStationElevationCollectionTableEditorModel : IrregularChannelStationElevationCollectionTableEditorModelBase
    {
        /// <summary>
        /// Keeps no state of its own; every argument, including the roughness-type binding field
        /// definition, is handed to the base constructor.
        /// </summary>
        public CrossSectionIrregularChannelStationElevationCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDomainApplicationModel domainApplicationModel, IBindingFieldDefinition abindingFieldDefinitionRoughnessType)
            : base(aicflm, stringName, anpm, domainApplicationModel, abindingFieldDefinitionRoughnessType)
        {
        }

        /// <summary>
        /// Entries are added in a fixed order: Station, Elevation, ManningsN, DarcyWeisbachE,
        /// HazenWilliamsC, KuttersN; that order is the order of FieldDefinitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField ief = null;
            IFieldDefinition ifdef = null;

            // The lookup is by literal name and the result is cast to IEditField, so a field of
            // another type throws InvalidCastException.
            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_Station");
            // The numeric formatter is picked by the formatter name on the field's domain type,
            // and the edit field's own name and default value become the definition's name and
            // default.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]));

            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_Elevation");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]));

            // Roughness definitions are kept in ifdef until a localized SelectMaterial command,
            // wired to the matching handler below, has been added to ExtraEditCommands.
            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_ManningsN");
            ifdef = new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]);
            ifdef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(new CommandDelegate(this.SelectMaterialManningsN))));
            FieldDefinitions.Add(ifdef);

            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_DarcyWeisbachE");
            ifdef = new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]);
            ifdef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(new CommandDelegate(this.SelectMaterialDarcyE))));
            FieldDefinitions.Add(ifdef);

            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_HazenWilliamsC");
            ifdef = new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]);
            ifdef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(new CommandDelegate(this.SelectMaterialHazenC))));
            FieldDefinitions.Add(ifdef);

            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_KuttersN");
            ifdef = new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]);
            ifdef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(new CommandDelegate(this.SelectMaterialKuttersN))));
            FieldDefinitions.Add(ifdef);
        }

        protected override void InitializeRoughnessColumnDefinitions()
        {
            // A roughness column is added only when RoughnessType equals 3; for any other value
            // this method adds nothing.
            if (RoughnessType == 3)
            {
                // The field definition is found through the name RoughnessColumnName returns, with
                // 12 passed as the ColumnDefinition's second argument.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(RoughnessColumnName), 12));
            }
        }

        /// <summary>
        /// These name overrides return the same literal keys used in InitializeFieldDefinitions and
        /// the handlers, so a renamed field must be changed in every place.
        /// </summary>
        protected override string StationFieldName
        {
            get
            {
                return "IrregularChannelCollection_Station";
            }
        }

        protected override string ElevationFieldName
        {
            get
            {
                return "IrregularChannelCollection_Elevation";
            }
        }

        /// <summary>
        /// Also exposes the ManningsN key by name; it is the same key SelectMaterialManningsN
        /// writes to.
        /// </summary>
        protected override string ManningsNFieldName
        {
            get
            {
                return "IrregularChannelCollection_ManningsN";
            }
        }

        #region "Select from library" event handlers

        /// <summary>
        /// Handler for the ManningsN column's SelectMaterial command; it copies the chosen
        /// material's MaterialLibraryManningsCoefficient into the current row's ManningsN.
        /// </summary>
        private void SelectMaterialManningsN()
        {
            // Arguments as passed: the application model, true, the library key "MaterialLibrary",
            // an array with only the ReferenceElement node type, and false.
            EngineeringLibrariesForm libForm = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(
                DomainApplicationModel,
                true,
                "MaterialLibrary",
                new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ReferenceElement },
                false);

            // The owner is the application's owner window; libForm.DialogResult is read after this
            // call returns.
            FormLibrary.ShowDialog(libForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            // Cancel, or OK with nothing selected, leaves the row untouched; the form is disposed
            // in either case.
            if (libForm.DialogResult == DialogResult.OK && libForm.SelectedEngineeringElement != null)
            {
                // A selected element that is not an IEngineeringReference makes this cast throw
                // InvalidCastException.
                IEngineeringReference er = (IEngineeringReference)libForm.SelectedEngineeringElement;
                IBindingFieldDefinition ifdef = BindingFieldDefinitionNamed("IrregularChannelCollection_ManningsN");
                IField field = er.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
                // The value is read for the reference's Id and set on the binding field definition
                // first, so the change event that follows carries the updated coefficient.
                ifdef.Value = field.GetValue(er.Id);
                IList changedCollectionIndexes = new ArrayList(1); // for efficiency
                // Only Position goes into the list, so ItemsChanged reports one row with a Value
                // change.
                changedCollectionIndexes.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Value, changedCollectionIndexes));
                // Commit comes after the value is set and the change is raised.
                Commit();
            }

            // Runs after both the confirmed and the cancelled path, disposing the dialog form.
            libForm.Dispose();
        }

        /// <summary>
        /// Same steps as SelectMaterialManningsN, writing DarcyWeisbachE from the library's
        /// MaterialLibraryRoughnessHeight field.
        /// </summary>
        private void SelectMaterialDarcyE()
        {
            EngineeringLibrariesForm libForm = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(
                DomainApplicationModel,
                true,
                "MaterialLibrary",
                new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ReferenceElement },
                false);

            FormLibrary.ShowDialog(libForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            if (libForm.DialogResult == DialogResult.OK && libForm.SelectedEngineeringElement != null)
            {
                IEngineeringReference er = (IEngineeringReference)libForm.SelectedEngineeringElement;
                IBindingFieldDefinition ifdef = BindingFieldDefinitionNamed("IrregularChannelCollection_DarcyWeisbachE");
                IField field = er.EngineeringReferenceField("MaterialLibraryRoughnessHeight");
                ifdef.Value = field.GetValue(er.Id);
                IList changedCollectionIndexes = new ArrayList(1); // for efficiency
                changedCollectionIndexes.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Value, changedCollectionIndexes));
                Commit();
            }

            libForm.Dispose();
        }

        /// <summary>
        /// Same steps as SelectMaterialManningsN, writing HazenWilliamsC from the library's
        /// MaterialLibraryHazenWilliamsCCoefficient field.
        /// </summary>
        private void SelectMaterialHazenC()
        {
            EngineeringLibrariesForm libForm = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(
                DomainApplicationModel,
                true,
                "MaterialLibrary",
                new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ReferenceElement },
                false);

            FormLibrary.ShowDialog(libForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            if (libForm.DialogResult == DialogResult.OK && libForm.SelectedEngineeringElement != null)
            {
                IEngineeringReference er = (IEngineeringReference)libForm.SelectedEngineeringElement;
                IBindingFieldDefinition ifdef = BindingFieldDefinitionNamed("IrregularChannelCollection_HazenWilliamsC");
                IField field = er.EngineeringReferenceField("MaterialLibraryHazenWilliamsCCoefficient");
                ifdef.Value = field.GetValue(er.Id);
                IList changedCollectionIndexes = new ArrayList(1); // for efficiency
                changedCollectionIndexes.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Value, changedCollectionIndexes));
                Commit();
            }

            libForm.Dispose();
        }

        /// <summary>
        /// Same steps as SelectMaterialManningsN, writing KuttersN from the library's
        /// MaterialLibraryKuttersNCoefficient field.
        /// </summary>
        private void SelectMaterialKuttersN()
        {
            EngineeringLibrariesForm libForm = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(
                DomainApplicationModel,
                true,
                "MaterialLibrary",
                new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ReferenceElement },
                false);

            FormLibrary.ShowDialog(libForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            if (libForm.DialogResult == DialogResult.OK && libForm.SelectedEngineeringElement != null)
            {
                IEngineeringReference er = (IEngineeringReference)libForm.SelectedEngineeringElement;
                IBindingFieldDefinition ifdef = BindingFieldDefinitionNamed("IrregularChannelCollection_KuttersN");
                IField field = er.EngineeringReferenceField("MaterialLibraryKuttersNCoefficient");
                ifdef.Value = field.GetValue(er.Id);
                IList changedCollectionIndexes = new ArrayList(1); // for efficiency
                changedCollectionIndexes.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Value, changedCollectionIndexes));
                Commit();
            }

            libForm.Dispose();
        }
        #endregion
    }
}
