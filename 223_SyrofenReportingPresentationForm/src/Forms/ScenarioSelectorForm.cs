/*
 * Shows a scenario tree from a ScenarioTreeViewUserControlModel and, on OK, exposes the chosen
 * scenario's ID through SelectedScenarioId for the caller to read. It passes null as the base form
 * model and keeps its own model in m_model.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Reporting.Presentation.Forms.Application;

namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// Picks the scenario that a scenario section reports.
    /// </summary>
    public class ScenarioSelectorForm : PickerFormBase
    {
        public ScenarioSelectorForm(ScenarioTreeViewUserControlModel model)
            : this(model, new TreeViewControl())
        {
        }

        private ScenarioSelectorForm(ScenarioTreeViewUserControlModel model, TreeViewControl tree)
            : base(null, tree, "ScenarioSelectorFormTitle")
        {
            m_model = model;
            m_tree = tree;
        }

        public int SelectedScenarioId { get; private set; }

        protected override void InitializeBindings()
        {
            m_tree.TreeModel = m_model.ScenarioTreeModel;
            m_tree.InitializeTree();
        }

        protected override bool Accept()
        {
            if (m_tree.TreeModel.SelectedNodeModel == null)
            {
                return false;
            }
            // The cast requires every node's Identifier to be a boxed int; a node with any other
            // identifier throws InvalidCastException here.
            SelectedScenarioId = (int)m_tree.TreeModel.SelectedNodeModel.Identifier;
            return true;
        }

        private ScenarioTreeViewUserControlModel m_model;
        private TreeViewControl m_tree;
    }
}
