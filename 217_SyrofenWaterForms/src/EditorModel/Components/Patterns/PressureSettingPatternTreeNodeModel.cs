/*
 * Models a pressure-setting pattern leaf. Users can edit, rename and remove it, it never has
 * children or a checked state, and it is never a root. A drop is allowed only onto a root node
 * whose type code is not 4, 6 or 8. Its icon index is its type code, and ElementID is its
 * identifier cast to int.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class PressureSettingPatternTreeNodeModel : PressureSettingPatternTreeNodeModelBase
    {
        public PressureSettingPatternTreeNodeModel(int id, ISupportElementManager amanager)
            : base(id, amanager)
        {
        }

        #region overrides

        #region ITreeNodeModel Members

        /// <summary>
        /// Only type codes 6, 4 and 8 are refused here, so unlike the constituent and hydraulic
        /// leaves, a root of type 5 is accepted. Each check casts to PatternTreeNodeModelBase and
        /// throws for other node models.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel anodeTarget)
        {
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 6) { return false; }
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 4) { return false; }
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 8) { return false; }
            if (((PatternTreeNodeModelBase)anodeTarget).IsRootNode) { return true; }
            return false;
        }

        public override bool AllowEdit()
        {
            return true;
        }

        public override bool AllowLabelEdit()
        {
            return true;
        }

        public override bool AllowRemove()
        {
            return true;
        }

        public override bool GetChecked()
        {
            return false;
        }

        public override bool GetHasChildren()
        {
            return false;
        }

        /// <summary>
        /// This returns null instead of an empty array, consistent with GetHasChildren returning
        /// false.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return null;
        }


        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            return null;
        }
        #endregion

        #endregion

        #region ITreeNodeModel Members

        public override int ImageIndex
        {
            get { return Type; }
        }
        public override bool IsRootNode
        {
            get { return false; }
        }

        #endregion

        #region IPatternTreeNodeModel Members
        public override int ElementID
        {
            get { return (int)Identifier; }
        }
        #endregion
    }
}
