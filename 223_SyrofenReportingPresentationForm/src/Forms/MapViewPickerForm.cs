/*
 * Binds the named-view tree to the shared picker window and, on OK, stores the chosen view in
 * MapViewPickerFormModel. The element is found through the selected node's Identifier, not through
 * a typed node model.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Reporting.Presentation.Forms.Application;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// Picks one of the project's named views.
    /// </summary>
    public class MapViewPickerForm : PickerFormBase
    {
        public MapViewPickerForm(MapViewPickerFormModel formModel)
            : this(formModel, new TreeViewControl())
        {
        }

        private MapViewPickerForm(MapViewPickerFormModel formModel, TreeViewControl tree)
            : base(formModel, tree, "MapViewPickerFormTitle")
        {
            m_tree = tree;
        }

        protected override void InitializeBindings()
        {
            m_tree.TreeModel = FormModel.MapViewTreeModel;
            m_tree.InitializeTree();
        }

        protected override bool Accept()
        {
            // The selection is checked for null before Identifier is read. An identifier of
            // another type also gives null through the as cast.
            NamedViewElement namedView = m_tree.TreeModel.SelectedNodeModel == null ? null : m_tree.TreeModel.SelectedNodeModel.Identifier as NamedViewElement;
            // Only nodes of type View are accepted; any other NamedViewNodeType is refused and the
            // window stays open.
            if (namedView == null || namedView.NamedViewNodeType != NamedViewNodeType.View)
            {
                return false;
            }
            FormModel.SelectedNamedView = namedView;
            return true;
        }

        private new MapViewPickerFormModel FormModel
        {
            get { return (MapViewPickerFormModel)base.FormModel; }
        }

        private TreeViewControl m_tree;
    }
}
