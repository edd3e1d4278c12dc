/*
 * Binds the project's graph tree to the shared picker window and, on OK, hands the selected graph
 * to GraphPickerFormModel. The public constructor creates the tree control and the private one
 * keeps it in m_tree. The base class therefore lays out the same control that InitializeBindings
 * binds.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Reporting.Presentation.Forms.Application;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// Picks one of the project's graphs.
    /// </summary>
    public class GraphPickerForm : PickerFormBase
    {
        public GraphPickerForm(GraphPickerFormModel formModel)
            : this(formModel, new TreeViewControl())
        {
        }

        private GraphPickerForm(GraphPickerFormModel formModel, TreeViewControl tree)
            : base(formModel, tree, "GraphPickerFormTitle")
        {
            m_tree = tree;
        }

        protected override void InitializeBindings()
        {
            m_tree.TreeModel = FormModel.GraphTreeModel;
            m_tree.InitializeTree();
        }

        protected override bool Accept()
        {
            GraphTreeNodeModelBase node = m_tree.TreeModel.SelectedNodeModel as GraphTreeNodeModelBase;
            // Only a node whose GraphElement exists and is of type Graph is taken. Any other node
            // leaves SelectedGraphElement unset and keeps the window open.
            if (node == null || node.GraphElement == null || node.GraphElement.GraphTreeNodeType != GraphTreeNodeType.Graph)
            {
                return false;
            }
            FormModel.SelectedGraphElement = node.GraphElement;
            return true;
        }

        private new GraphPickerFormModel FormModel
        {
            get { return (GraphPickerFormModel)base.FormModel; }
        }

        private TreeViewControl m_tree;
    }
}
