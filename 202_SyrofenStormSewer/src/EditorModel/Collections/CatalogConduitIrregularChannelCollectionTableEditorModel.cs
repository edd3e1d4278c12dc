/*
 * Drives the editable table for a catalog conduit's irregular channel cross-section: station,
 * elevation and one column per roughness coefficient. InitializeFieldDefinitions registers six
 * unitized fields and gives the four coefficient fields a Select Material command. Each command
 * opens the material library dialog, copies the chosen material's coefficient into the current
 * row, reports that row as modified and commits. The friction method comes from the binding passed
 * in when one is set, otherwise from the base class. This override adds a roughness column to the
 * grid only for the Manning case.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Calculations.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Forms.EngineeringLibraries;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class CatalogConduitIrregularChannelCollectionTableEditorModel : IrregularChannelStationElevationCollectionTableEditorModelBase
    {
        /// <summary>
        /// Optional binding for the friction method. GetFrictionMethodValueForSelectedSolver falls
        /// back to the base class when the binding or its value is null.
        /// </summary>
        private IBindingFieldDefinition m_bindingFieldDefinitionFrictionMethodType;

        /// <summary>
        /// The roughness-type binding goes to the base class; only the friction-method binding is
        /// kept here.
        /// </summary>
        public CatalogConduitIrregularChannelCollectionTableEditorModel(ICollectionFieldListManager acollectionFieldListManager, string astrName, NumericPresentationManager anpm, IDomainApplicationModel adomainApplicationModel, IBindingFieldDefinition abindingFieldDefinitionRoughnessType, IBindingFieldDefinition abindingFieldDefinitionFrictionMethodType)
            : base(acollectionFieldListManager, astrName, anpm, adomainApplicationModel, abindingFieldDefinitionRoughnessType)
        {
            m_bindingFieldDefinitionFrictionMethodType = abindingFieldDefinitionFrictionMethodType;
        }

        #region ListManagerEditorModelBase Overrides

        protected override void InitializeFieldDefinitions()
        {
            // Each named field must exist in the collection and be an IEditField, because the
            // result of the as-cast is dereferenced straight away. Each definition formats its
            // values through the numeric formatter named by the field's type.
            IEditField field = null;

            field = CollectionFieldListManager.Field("IrregularChannelCollection_Station") as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("IrregularChannelCollection_Elevation") as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("IrregularChannelCollection_ManningsN") as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(SelectMaterialManningsN)));

            field = CollectionFieldListManager.Field("IrregularChannelCollection_DarcyWeisbachE") as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(SelectMaterialDarcyE)));

            field = CollectionFieldListManager.Field("IrregularChannelCollection_HazenWilliamsC") as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(SelectMaterialHazenC)));

            field = CollectionFieldListManager.Field("IrregularChannelCollection_KuttersN") as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectMaterial"], new SimpleCommand(SelectMaterialKuttersN)));
        }

        protected override void InitializeRoughnessColumnDefinitions()
        {
            // Adds the roughness column only when the roughness type equals the Manning value of
            // FrictionMethodTypeEnum. For any other value this override adds no column.
            if (RoughnessType == (int)Syrofen.Domain.StormSewer.FrictionMethodTypeEnum.Manning)
                ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(RoughnessColumnName), 12));
        }

        #endregion

        #region IrregularChannelStationElevationCollectionTableEditorModelBase Overrides

        protected override int GetFrictionMethodValueForSelectedSolver()
        {
            // The binding's value is unboxed as int, so it must hold an int. A missing binding or
            // a null value hands the choice back to the base class. For example, a table built
            // without a friction-method binding always uses the base result.
            if (m_bindingFieldDefinitionFrictionMethodType == null || m_bindingFieldDefinitionFrictionMethodType.Value == null)
                return base.GetFrictionMethodValueForSelectedSolver();
            else
                return (int)m_bindingFieldDefinitionFrictionMethodType.Value;
        }

        /// <summary>
        /// Return the same field names registered in InitializeFieldDefinitions, so the two places
        /// must be kept in step.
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
        #endregion

        #region Private event handler code

        /// <summary>
        /// Select Material handler for the Manning's n column. The dialog is modal and limited to
        /// element nodes of the material library. Nothing is written unless the user confirms with
        /// OK and an element is selected. The selected element must implement
        /// IEngineeringReference, because the result of the as-cast is used at once. Its
        /// MaterialLibraryManningsCoefficient value, read by the element's id, replaces the current
        /// row's Manning's n.
        /// </summary>
        private void SelectMaterialManningsN()
        {
            EngineeringLibrariesForm materialForm = new StormSewerEngineeringLibrariesForm(DomainApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Element }, false);
            FormLibrary.ShowDialog(materialForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            if (materialForm.DialogResult == DialogResult.OK && materialForm.SelectedEngineeringElement != null)
            {
                IEngineeringReference engineeringButton = materialForm.SelectedEngineeringElement as IEngineeringReference;

                IBindingFieldDefinition bindingFieldDefinitionManningsN = BindingFieldDefinitionNamed("IrregularChannelCollection_ManningsN");
                IField field = engineeringButton.EngineeringReferenceField("MaterialLibraryManningsCoefficient");
                bindingFieldDefinitionManningsN.Value = field.GetValue(engineeringButton.Id);

                // Reports only the row at Position as modified, then commits the edit.
                IList positions = new ArrayList(1);
                positions.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, positions));
                Commit();
            }
            // Disposal sits outside the if block, so the form is released on both the OK path and
            // the cancel path.
            materialForm.Dispose();
        }

        /// <summary>
        /// Same flow as SelectMaterialManningsN, but copies the material's roughness height into
        /// the Darcy-Weisbach column.
        /// </summary>
        private void SelectMaterialDarcyE()
        {
            EngineeringLibrariesForm materialForm = new StormSewerEngineeringLibrariesForm(DomainApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Element }, false);
            FormLibrary.ShowDialog(materialForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            if (materialForm.DialogResult == DialogResult.OK && materialForm.SelectedEngineeringElement != null)
            {
                IEngineeringReference engineeringButton = materialForm.SelectedEngineeringElement as IEngineeringReference;

                IBindingFieldDefinition bindingFieldDefinitionDarcyE = BindingFieldDefinitionNamed("IrregularChannelCollection_DarcyWeisbachE");
                IField field = engineeringButton.EngineeringReferenceField("MaterialLibraryRoughnessHeight");
                bindingFieldDefinitionDarcyE.Value = field.GetValue(engineeringButton.Id);

                IList positions = new ArrayList(1);
                positions.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, positions));
                Commit();
            }
            materialForm.Dispose();
        }

        /// <summary>
        /// Same flow, copying the material's Hazen-Williams C coefficient into the current row.
        /// </summary>
        private void SelectMaterialHazenC()
        {
            EngineeringLibrariesForm materialForm = new StormSewerEngineeringLibrariesForm(DomainApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Element }, false);
            FormLibrary.ShowDialog(materialForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            if (materialForm.DialogResult == DialogResult.OK && materialForm.SelectedEngineeringElement != null)
            {
                IEngineeringReference engineeringButton = materialForm.SelectedEngineeringElement as IEngineeringReference;

                IBindingFieldDefinition bindingFieldDefinitionHazenC = BindingFieldDefinitionNamed("IrregularChannelCollection_HazenWilliamsC");
                IField field = engineeringButton.EngineeringReferenceField("MaterialLibraryHazenWilliamsCCoefficient");
                bindingFieldDefinitionHazenC.Value = field.GetValue(engineeringButton.Id);

                IList positions = new ArrayList(1);
                positions.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, positions));
                Commit();
            }
            materialForm.Dispose();
        }

        /// <summary>
        /// Same flow, copying the material's Kutter's n coefficient into the current row.
        /// </summary>
        private void SelectMaterialKuttersN()
        {
            EngineeringLibrariesForm materialForm = new StormSewerEngineeringLibrariesForm(DomainApplicationModel, true, "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Element }, false);
            FormLibrary.ShowDialog(materialForm, DomainApplicationModel.UserInterface.OwnerWindow, false);
            if (materialForm.DialogResult == DialogResult.OK && materialForm.SelectedEngineeringElement != null)
            {
                IEngineeringReference engineeringButton = materialForm.SelectedEngineeringElement as IEngineeringReference;

                IBindingFieldDefinition bindingFieldDefinitionKuttersN = BindingFieldDefinitionNamed("IrregularChannelCollection_KuttersN");
                IField field = engineeringButton.EngineeringReferenceField("MaterialLibraryKuttersNCoefficient");
                bindingFieldDefinitionKuttersN.Value = field.GetValue(engineeringButton.Id);

                IList positions = new ArrayList(1);
                positions.Add(Position);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, positions));
                Commit();
            }
            materialForm.Dispose();
        }
        #endregion
    }
}
