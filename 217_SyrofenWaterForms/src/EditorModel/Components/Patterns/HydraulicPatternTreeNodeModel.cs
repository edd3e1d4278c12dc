/*
 * Models a hydraulic pattern leaf. Users can edit, rename and remove it, it never reports children
 * or a checked state, and it is never a root. A drop is allowed only onto a root node whose type
 * code is not 4, 5, 6 or 8. Its icon index comes from its type code, and ElementID exposes its
 * identifier as an int.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class HydraulicPatternTreeNodeModel : HydraulicPatternTreeNodeModelBase
    {
        public HydraulicPatternTreeNodeModel(int id, ISupportElementManager amanager)
            : base(id, amanager)
        {
        }

        #region overrides
        #region ITreeNodeModel Members

        /// <summary>
        /// Each check casts to PatternTreeNodeModelBase, which throws for other node models. A root
        /// of type 4, 5, 6 or 8 is refused before the root test is reached.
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
        /// These are null, not empty, matching GetHasChildren returning false, so callers should
        /// not enumerate them.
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
            get
            {
                // base.Type is read, so the icon index always equals the stored type code.
                return base.Type;
            }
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
