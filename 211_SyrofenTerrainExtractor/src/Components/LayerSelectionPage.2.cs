using System;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Components
{
    public partial class LayerSelectionPage
    {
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
