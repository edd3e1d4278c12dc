/*
 * Binds the FlexTable tree model to a tree control inside the shared picker window, and on OK
 * stores the selected table in the form model. The public constructor makes the tree and passes it
 * through the private one. The base class therefore lays out the same control that
 * InitializeBindings later binds.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Reporting.Presentation.Forms.Application;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// Picks one of the project's, shared or predefined FlexTables.
    /// </summary>
    public class FlexTablePickerForm : PickerFormBase
    {
        public FlexTablePickerForm(FlexTablePickerFormModel formModel)
            : this(formModel, new TreeViewControl())
        {
        }

        private FlexTablePickerForm(FlexTablePickerFormModel formModel, TreeViewControl tree)
            : base(formModel, tree, "FlexTablePickerFormTitle")
        {
            m_tree = tree;
        }

        protected override void InitializeBindings()
        {
            m_tree.TreeModel = FormModel.FlexTablePickerTreeModel;
            m_tree.InitializeTree();
        }

        protected override bool Accept()
        {
            FlexTableElementTreeNodeModel node = m_tree.TreeModel.SelectedNodeModel as FlexTableElementTreeNodeModel;
            // With no selection, or with a node of another kind, Accept returns false and the
            // window stays open.
            if (node == null)
            {
                return false;
            }
            FormModel.SelectedFlexTable = (FlexTableManagerElement)node.FlexTableManagerElement;
            return true;
        }

        /// <summary>
        /// Hides the base FormModel behind the picker's own model type. The cast holds because the
        /// public constructor only takes a FlexTablePickerFormModel.
        /// </summary>
        private new FlexTablePickerFormModel FormModel
        {
            get { return (FlexTablePickerFormModel)base.FormModel; }
        }

        private TreeViewControl m_tree;
    }
}
