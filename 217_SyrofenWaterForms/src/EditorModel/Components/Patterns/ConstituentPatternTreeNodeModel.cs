/*
 * Models a leaf entry in the pattern tree that can be edited, renamed and removed, is never
 * checked or a root, and never has children. It accepts a drop only onto a root node whose type
 * code is not 4, 5, 6 or 8. Its icon index is its own type code, and its element id is its
 * identifier cast to int.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class ConstituentPatternTreeNodeModel : ConstituentPatternTreeNodeModelBase
    {
        public ConstituentPatternTreeNodeModel(int id, ISupportElementManager amanager)
            : base(id, amanager)
        {
        }

        #region overrides
        #region ITreeNodeModel Members

        /// <summary>
        /// The argument is cast to PatternTreeNodeModelBase, so any other ITreeNodeModel
        /// implementation throws InvalidCastException. The type checks run before the root check,
        /// so a root of type 4 is still refused, and every non-root node is refused.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel anodeTarget)
        {
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 5) { return false; }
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
        /// This returns null rather than an empty array, so callers must check GetHasChildren first
        /// or handle null.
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

        #region IPatternTreeNodeModel Members


        public override int ElementID
        {
            // Identifier is converted with an explicit int cast to match the ElementID contract.
            get { return (int)Identifier; }
        }
        #endregion

        #region ITreeNodeModel Members

        public override int ImageIndex
        {
            get
            {
                return Type;
            }
        }
        public override bool IsRootNode
        {
            get { return false; }
        }

        #endregion
    }
}
