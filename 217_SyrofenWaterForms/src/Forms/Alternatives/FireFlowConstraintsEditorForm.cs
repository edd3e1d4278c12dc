/*
 * Edits one alternative's fire flow constraints through two editor models taken from the form
 * model: a property grid bound to a system record editor model and a grid bound to a table editor
 * model for the first element type the form model lists. InitializeBindings builds both models.
 * The table model goes through the base class's InitializeTable and then its own
 * InitializeEditorModel before the grid receives it. On closing, the table is moved off its
 * current row and committed, and only then does the base closing logic run.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Alternatives;

namespace Syrofen.Water.Forms.Forms.Alternatives
{
    /// <summary>
    /// The fire flow constraints editor: the alternative's global constraints in a property grid
    /// above the table of its fire flow nodes and their local constraints. Each global constraint is
    /// stored as it is edited; the table is stored when the window closes.
    /// </summary>
    public class FireFlowConstraintsEditorForm : AlternativeRecordTableFormBase
    {
        /// <summary>
        /// Docked at the top with a fixed height of 300 pixels; the nodes grid below takes whatever
        /// height is left.
        /// </summary>
        private readonly PropertyGridControl m_globalConstraints = new PropertyGridControl { Name = "propertyGridControlGlobalConstraints", Dock = DockStyle.Top, Height = 300 };
        private readonly FlexGridControl m_nodes = new FlexGridControl { Name = "flexGridControlFireFlowNodes", Dock = DockStyle.Fill };

        /// <summary>
        /// Docking is laid out from the last added control to the first, so the close button
        /// (Bottom) and the property grid (Top) are placed before the Fill grid takes the rest.
        /// </summary>
        public FireFlowConstraintsEditorForm(FireFlowConstraintsEditorFormModel aformmodel) : base(aformmodel)
        {
            Button close = new Button { Name = "buttonClose", Text = TextManager.Current["buttonClose"], Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(m_nodes);
            Controls.Add(m_globalConstraints);
            Controls.Add(close);
            // Enter closes the window with DialogResult.OK through the close button.
            AcceptButton = close;
            ClientSize = new System.Drawing.Size(720, 560);
        }

        private FireFlowConstraintsEditorFormModel EditorFormModel
        {
            get { return (FireFlowConstraintsEditorFormModel)FormModel; }
        }

        protected override void InitializeBindings()
        {
            // The cast throws if the form model's system record model is not an
            // IElementEditorModel.
            m_globalConstraints.ElementEditorModel = (IElementEditorModel)EditorFormModel.GetNewSystemRecordEditorModel();

            // Index 0 is the first element type the form model lists; its table model must derive
            // from AlternativeRecordTableEditorModelBase, or the cast throws.
            AlternativeRecordTableEditorModelBase nodes = (AlternativeRecordTableEditorModelBase)EditorFormModel.GetNewTableEditorModel(EditorFormModel.ElementTypeIDForIndex(0));
            InitializeTable(nodes);
            nodes.InitializeEditorModel();
            m_nodes.TableModel = nodes;
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["hfwfsf.AlternativeRecordTableFormAlternativeTypeNameAlternativeLabel", EditorFormModel.AlternativeTypeName, EditorFormModel.AlternativeLabel, EditorFormModel.CurrentProjectLabel];
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Off its row, the table stores the row being edited.
            ITableEditorModel nodes = m_nodes.TableModel;
            // Null if InitializeBindings never assigned a table model, in which case there is
            // nothing to store.
            if (nodes != null)
            {
                nodes.Position = -1;
                // Commit runs only after the position is cleared, and the base closing logic runs
                // after the commit.
                nodes.Commit();
            }
            base.SyrofenForm_Closing(sender, e);
        }
    }
}
