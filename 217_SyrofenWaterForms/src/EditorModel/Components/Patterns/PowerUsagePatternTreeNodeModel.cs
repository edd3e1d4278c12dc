/*
 * Leaf pattern tree node for the EnergyUse category. It can be edited, renamed and removed, but it
 * accepts no drops, is never checked and has no children.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class PowerUsagePatternTreeNodeModel : PatternTreeNodeModelBase
    {
        /// <summary>
        /// The parameter order here is manager then id, the reverse of the other pattern node
        /// constructors shown.
        /// </summary>
        public PowerUsagePatternTreeNodeModel(ISupportElementManager amanagerPattern, int id)
            : base(PatternCategoryEnum.EnergyUse, amanagerPattern, id)
        {
        }

        public override bool IsRootNode => false;

        public override int ElementID => (int)Identifier;

        /// <summary>
        /// The category value itself is used as the image index.
        /// </summary>
        public override int ImageIndex => Type;

        public override bool AllowDrop(ITreeNodeModel anodeSource)
        {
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

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            // GetHasChildren reports false, and this method returns null rather than an empty
            // array.
            return null;
        }

        public override bool GetHasChildren()
        {
            return false;
        }

        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            return null;
        }
    }
}
