/*
 * Shows the field tree of a GraphOptionsFieldsPickerFormModel in the shared picker window. There
 * is nothing to copy on OK, so Accept always returns true and OK always closes with
 * DialogResult.OK.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Reporting.Presentation.Forms.Application;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// Checks the fields that an element graph or table section shows; the form model keeps the
    /// checks.
    /// </summary>
    public class GraphOptionsFieldsPickerForm : PickerFormBase
    {
        public GraphOptionsFieldsPickerForm(GraphOptionsFieldsPickerFormModel formModel)
            : this(formModel, new TreeViewControl())
        {
        }

        private GraphOptionsFieldsPickerForm(GraphOptionsFieldsPickerFormModel formModel, TreeViewControl tree)
            : base(formModel, tree, "GraphOptionsFieldsPickerFormTitle")
        {
            m_tree = tree;
        }

        protected override void InitializeBindings()
        {
            // Casts the base FormModel back to the type that the public constructor requires.
            m_tree.TreeModel = ((GraphOptionsFieldsPickerFormModel)FormModel).FieldsPickerTreeModel;
            m_tree.InitializeTree();
        }

        protected override bool Accept()
        {
            return true;
        }

        private TreeViewControl m_tree;
    }
}
