/*
 * Shows category names in a list on the left and, in a grid on the right, the editor model's data
 * for the selected category. SetEditorModel must be called once: it builds the grid, fills the
 * list, then refreshes the grid. After that, each selection in the list sets the model's current
 * category and refreshes the grid. The one editor model is both the list's category source and the
 * grid's table model.
 */
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Support = Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Results.Scenarios
{
    public partial class CategoryFlexGridControl : UserControl
    {
        private Framework.Windows.Forms.Grid.Components.FlexGridControl _FlexGridControl = null;

        private CategorizedFlexGridControlEditorModel _EditorModel = null;

        public CategoryFlexGridControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the first call stores the model and builds the controls; any later call is ignored
        /// while _EditorModel is set.
        /// </summary>
        public void SetEditorModel(CategorizedFlexGridControlEditorModel editorModel)
        {
            if (_EditorModel == null)
            {
                _EditorModel = editorModel;

                // The grid is built before the list gets its data, because setting DataSource can
                // raise SelectedIndexChanged, and that handler uses _FlexGridControl.
                InitializeFlexGridControl();

                InitializeListBoxData();

                _FlexGridControl.Visible = false;
                _FlexGridControl.FullRefresh();
                _FlexGridControl.Visible = true;
            }
        }

        private void InitializeListBoxData()
        {
            listBoxFlexGridCategories.ValueMember = "Key";
            listBoxFlexGridCategories.DisplayMember = "Value";
            listBoxFlexGridCategories.DataSource = GetListBoxDataSource();
        }

        /// <summary>
        /// Pairs each category key with its text from TextManager.Current, so the list shows the
        /// text while SelectedValue returns the key.
        /// </summary>
        private KeyValuePair<string, string>[] GetListBoxDataSource()
        {
            IEnumerable<KeyValuePair<string, string>> data = _EditorModel.Categories.Select(key => new KeyValuePair<string, string>(key, Syrofen.Support.Support.TextManager.Current[key]));

            return data.ToArray();
        }

        private void listBoxFlexGridCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is the pair's Key string; the same model is assigned to the grid again
            // after the category switch, then fully refreshed.
            _EditorModel.SetCurrentCategory((string) listBoxFlexGridCategories.SelectedValue);
            _FlexGridControl.TableModel = _EditorModel;
            _FlexGridControl.FullRefresh();
        }

        /// <summary>
        /// The grid is created in code and placed in Panel2, so it fills the right side of the
        /// splitter.
        /// </summary>
        private void InitializeFlexGridControl()
        {
            _FlexGridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            splitContainer1.Panel2.Controls.Add(_FlexGridControl);
            _FlexGridControl.AllowGlobalEdit = true;
            _FlexGridControl.AllowQueryBasedFiltering = false;
            _FlexGridControl.ApplicationModel = null;
            _FlexGridControl.BorderStyle = BorderStyle.Fixed3D;
            _FlexGridControl.CausesValidation = false;
            _FlexGridControl.Dock = DockStyle.Fill;
            _FlexGridControl.IsDockingWindow = false;
            _FlexGridControl.Location = new System.Drawing.Point(0, 0);
            _FlexGridControl.Margin = new Padding(4, 4, 4, 4);
            _FlexGridControl.Name = "flexGridControl";
            _FlexGridControl.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
            _FlexGridControl.RefreshAfterGlobalEdit = false;
            _FlexGridControl.Size = new System.Drawing.Size(553, 372);
            _FlexGridControl.SupportsColumnTooltips = false;
            _FlexGridControl.TabIndex = 4;
            _FlexGridControl.TableModel = _EditorModel;
        }
    }
}
