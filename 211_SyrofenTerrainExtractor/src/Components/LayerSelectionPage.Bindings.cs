using System;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Components
{
    public partial class LayerSelectionPage
    {
        /// <summary>
        /// Binds each field control to the editor model's field of the same meaning; the file
        /// control takes the field that carries the browse button (FilenameProjectWise).
        /// The elevation fields are those of the data loaded so far (none before a file is chosen).
        /// </summary>
        protected override void InitializeBindings()
        {
            // The elevation field choices are listed before their control asks for them.
            this.LayerSelectionEditorModel.SetElevationFieldList(TRexClient.GetElevationFields(0));
            m_fieldDefinitionControlDataSourceType.FieldDefinition = Bound("DataSourceType");
            m_fieldDefinitionControlElevationFilename.FieldDefinition = Bound("FilenameProjectWise");
            m_fieldDefinitionControlElevationField.FieldDefinition = Bound("ElevationFieldName");
            m_fieldDefinitionControlSpatialReference.FieldDefinition = Bound("SpatialReference");
            m_fieldDefinitionControlModelSpatialReference.FieldDefinition = Bound("ModelSpatialReference");
            m_fieldDefinitionControlModelProcessInactiveElements.FieldDefinition = Bound("ProcessInactiveElements");
            m_fieldDefinitionControlXYUnits.FieldDefinition = Bound("XYUnit");
            m_fieldDefinitionControlZUnits.FieldDefinition = Bound("ZUnit");
            m_fieldDefinitionControlClipDataset.FieldDefinition = Bound("ClipDataBasedOnModel");
            m_fieldDefinitionControlBufferPercent.FieldDefinition = Bound("BufferPercent");
            m_fieldDefinitionControlSelectionSet.FieldDefinition = Bound("SelectionSet");
        }

        protected override void RefreshBoundControls()
        {
            foreach (Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl control in new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl[] {
                m_fieldDefinitionControlDataSourceType, m_fieldDefinitionControlElevationFilename, m_fieldDefinitionControlElevationField,
                m_fieldDefinitionControlSpatialReference, m_fieldDefinitionControlModelSpatialReference, m_fieldDefinitionControlModelProcessInactiveElements,
                m_fieldDefinitionControlXYUnits, m_fieldDefinitionControlZUnits, m_fieldDefinitionControlClipDataset,
                m_fieldDefinitionControlBufferPercent, m_fieldDefinitionControlSelectionSet })
            {
                control.RefreshControls();
            }
        }

        private Syrofen.Framework.Adapting.IBindingFieldDefinition Bound(string name)
        {
            return (Syrofen.Framework.Adapting.IBindingFieldDefinition)this.LayerSelectionEditorModel.FieldDefinitionNamed(name);
        }

        /// <summary>
        /// The nodes to process: all, the current selection or a selection set, whose list is
        /// enabled only for that choice.
        /// </summary>
        private void radioButtonFeatures_Click(object sender, EventArgs e)
        {
            SelectionGroup group = SelectionGroup.All;
            if (m_radioButtonSelectionSet.Checked)
            {
                group = SelectionGroup.SelectionSet;
            }
            else if (m_radioButtonCurrentSelection.Checked)
            {
                group = SelectionGroup.CurrentSelection;
            }
            this.LayerSelectionEditorModel.SelectedFeatureGroup = group;
            m_fieldDefinitionControlSelectionSet.Enabled = group == SelectionGroup.SelectionSet;
            this.RefreshBoundControls();
        }

        /// <summary>
        /// Lists the elevation fields of the data source chosen, for the sources that keep
        /// elevations in fields.
        /// </summary>
        private void PopulateElevationFieldComboBox()
        {
            this.LayerSelectionEditorModel.SetElevationFieldList(TRexClient.GetElevationFields(this.Handle.ToInt32()));
            this.RefreshBoundControls();
        }
    }
}
