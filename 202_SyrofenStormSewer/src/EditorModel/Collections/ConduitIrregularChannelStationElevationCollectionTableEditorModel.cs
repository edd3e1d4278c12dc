/*
 * Builds the editable table for a conduit's irregular-channel station/elevation collection and
 * lets the user fill roughness cells from the material library. InitializeFieldDefinitions
 * registers six unitized columns fetched by name from the collection field list manager. Each is
 * formatted by the numeric formatter its domain field type names, and the four roughness columns
 * get a SelectMaterial command. That command opens the storm sewer engineering library dialog. On
 * OK with a selection, it copies one library coefficient into the row at Position, raises
 * ItemsChanged for that row and commits. InitializeRoughnessColumnDefinitions adds a roughness
 * column depending on RoughnessType.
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

namespace Syrofen.StormSewer.EditorModel.Collections
{
    /// <summary>
    /// The base class receives the station and elevation field names through the two property
    /// overrides further down.
    /// </summary>
    public class ConduitIrregularChannelStationElevationCollectionTableEditorModel : IrregularChannelStationElevationCollectionTableEditorModelBase
    {
        /// <summary>
        /// Adds no state of its own; all five arguments, including the roughness-type binding field
        /// definition, go to the base constructor unchanged.
        /// </summary>
        public ConduitIrregularChannelStationElevationCollectionTableEditorModel( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDomainApplicationModel domainApplicationModel, IBindingFieldDefinition abindingFieldDefinitionRoughnessType)
            : base(aicflm, stringName, anpm, domainApplicationModel, abindingFieldDefinitionRoughnessType)
        {
        }

        /// <summary>
        /// The order of the Add calls fixes the order of entries in FieldDefinitions: Station,
        /// Elevation, ManningsN, DarcyWeisbachE, HazenWilliamsC, KuttersN.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField ief = null;
            IFieldDefinition ifdef = null;

            // The field is looked up by name and cast to IEditField, so a field of another type
            // throws InvalidCastException here.
            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_Station");
            // The formatter comes from indexing NumericPresentationManager with the formatter name
            // of the field's domain type, so display formatting follows the field's type; the edit
            // field's name and default value are reused for the definition.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]));

            ief = (IEditField)CollectionFieldListManager.Field("IrregularChannelCollection_Elevation");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]));

            // From here on each roughness definition is held in ifdef before being added, so an
            // extra edit command can be attached; its label is the localized SelectMaterial text
            // and its action is the matching handler below.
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

        /// <summary>
        /// Only when RoughnessType equals 3 is a column added here; any other value adds nothing.
        /// </summary>
        protected override void InitializeRoughnessColumnDefinitions()
        {
            if (RoughnessType == 3)
            {
                // The column's field definition is found by the name RoughnessColumnName returns,
                // and 12 is passed as the ColumnDefinition's second argument.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(RoughnessColumnName), 12));
            }
        }

        /// <summary>
        /// This key and the one in ElevationFieldName are the same literals used in
        /// InitializeFieldDefinitions and have to be kept in step with them.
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

        #region "Select from library" event handlers

        /// <summary>
        /// Handler for the ManningsN column's SelectMaterial command; it fills the current row's
        /// ManningsN from the chosen material's MaterialLibraryManningsCoefficient field.
        /// </summary>
        private void SelectMaterialManningsN()
        {
            // Arguments as passed: the application model, true, the library key "MaterialLibrary",
            // a node-type array holding only ReferenceElement, and false.
            EngineeringLibrariesForm libForm = new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(
                DomainApplicationModel,
                true,
                "MaterialLibrary",
                new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.ReferenceElement },
                false);

            // The owner is the application's owner window; the outcome is read from
            // libForm.DialogResult once this call returns.
            FormLibrary.ShowDialog(libForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            // Nothing is changed on Cancel, or on OK with no element selected; in both cases the
            // form is still disposed below.
            if (libForm.DialogResult == DialogResult.OK && libForm.SelectedEngineeringElement != null)
            {
                // The selection is cast to IEngineeringReference, so a selected element of another
                // kind throws InvalidCastException.
                IEngineeringReference er = (IEngineeringReference)libForm.SelectedEngineeringElement;
                IBindingFieldDefinition ifdef = BindingFieldDefinitionNamed("IrregularChannelCollection_ManningsN");
                IField field = er.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
                // The library value is read for the reference's Id and written to the binding
                // field definition before any notification, so handlers of the change event see
                // the new coefficient.
                ifdef.Value = field.GetValue(er.Id);
                IList changedCollectionIndexes = new ArrayList(1); // for efficiency
                // Position is the only index reported, so the event names a single row with a
                // Value change.
                changedCollectionIndexes.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Value, changedCollectionIndexes));
                // Commit runs last, after the value is set and the change has been announced.
                Commit();
            }

            // Reached after both the confirmed and the cancelled path, so the form is disposed
            // either way.
            libForm.Dispose();
        }

        /// <summary>
        /// Same flow as SelectMaterialManningsN, but it writes DarcyWeisbachE from the library's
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
        /// Same flow as SelectMaterialManningsN, but it writes HazenWilliamsC from the library's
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
        /// Same flow as SelectMaterialManningsN, but it writes KuttersN from the library's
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
