/*
 * Shared base for leaf tree nodes that each stand for one row, at index CollectionRowID, of the
 * table held by their parent node. Commit pushes changes upward in a fixed order: the parent
 * writes its table into its field, the property grid model commits, and the parent resets so its
 * table is read again. A row counts as enabled only when both the parent and the row are checked.
 * Disabled rows are drawn in a lightened gray.
 */
namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using System.Drawing;
    using Syrofen.Water.Forms.EditorModel.SCADA.UI;

    public abstract class SCADAConnectSimulatorRowTreeNodeModelBase : SCADAConnectSimulatorTreeNodeModelBase
    {
        public SCADAConnectSimulatorRowTreeNodeModelBase(int type, object identifier, int index, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent) : base(type, identifier, project, treeModel, parent)
        {
            base.CollectionRowID = index;
        }

        public override ITreeNodeModel Add(int nodeType)
        {
            return null;
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return null;
        }

        /// <summary>
        /// Order matters. The parent's table must reach its field before the grid commit, and the
        /// reset comes last so TableModel is re-read after that commit.
        /// </summary>
        public override void Commit()
        {
            this.ParentNode.Commit();
            base.TreeModel.SCADAPropertyGridEditorModel.Commit();
            this.ParentNode.Reset();
        }

        public override TreeNodeModelBaseEx[] GetChildren()
        {
            return new TreeNodeModelBaseEx[0];
        }

        public override Color GetForeColor(ITreeNodeModel anodeModel)
        {
            if (this.GetIsEnabled())
            {
                return SystemColors.WindowText;
            }
            return this.LightenColor(SystemColors.GrayText, 40);
        }

        /// <summary>
        /// Adds the amount to each color channel and caps it at 235, keeping alpha as it is. The
        /// sum is computed as int, so it cannot wrap before the cap. For example, a channel of 120
        /// plus 40 gives 160, while 210 plus 40 gives 235.
        /// </summary>
        private Color LightenColor(Color colorToLighten, byte amountToLighten)
        {
            byte alpha = colorToLighten.A;
            byte bRed = (byte) ((colorToLighten.R + amountToLighten) < 235 ? (colorToLighten.R + amountToLighten) : 235);
            byte bGreen = (byte) ((colorToLighten.G + amountToLighten) < 235 ? (colorToLighten.G + amountToLighten) : 235);
            byte bBlue = (byte) ((colorToLighten.B + amountToLighten) < 235 ? (colorToLighten.B + amountToLighten) : 235);
            return Color.FromArgb(alpha, bRed, bGreen, bBlue);
        }

        /// <summary>
        /// DoingActionLocally stays true for the whole removal and is cleared in finally, even if
        /// the removal or the commit throws. Returns true whenever no exception occurs.
        /// </summary>
        public override bool Remove()
        {
            base.TreeModel.DoingActionLocally = true;
            try
            {
                // Reset comes before positioning and removing, so the index applies to a freshly
                // read table; Commit then writes the shortened table back.
                this.ParentNode.Reset();
                this.ParentNode.TableModel.Position = base.CollectionRowID;
                this.ParentNode.TableModel.RemoveIndices(new int[] { base.CollectionRowID });
                this.Commit();
            }
            finally
            {
                base.TreeModel.DoingActionLocally = false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the row index used by every field read and write on this node.
        /// </summary>
        public void SetIndex(int index)
        {
            base.CollectionRowID = index;
        }

        protected override bool GetIsEnabled()
        {
            return (this.ParentNode.GetChecked() && this.GetChecked());
        }

        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        public override bool HasChildren
        {
            get
            {
                return false;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Null when the parent is not a SCADAConnectSimulatorTreeNodeModelBase.
        /// </summary>
        protected SCADAConnectSimulatorTreeNodeModelBase ParentNode
        {
            get
            {
                return (base.Parent as SCADAConnectSimulatorTreeNodeModelBase);
            }
        }
    }
}
