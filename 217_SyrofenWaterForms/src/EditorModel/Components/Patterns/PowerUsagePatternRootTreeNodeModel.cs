/*
 * Models the fixed root of another pattern branch, with id 0 unless one is given. It cannot be
 * edited, renamed or removed, always reports itself as a root with icon index 7, and reads its
 * label from the text manager. Children are found through the base helpers by its type cast to
 * PatternCategoryEnum, and new children are PowerUsagePatternTreeNodeModel instances sharing its
 * PatternManager. GetChecked is not overridden here.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class PowerUsagePatternRootTreeNodeModel : PowerUsagePatternTreeNodeModel
    {
        public PowerUsagePatternRootTreeNodeModel(ISupportElementManager amanagerPattern, int id)
            : base(amanagerPattern, id)
        {
        }

        public PowerUsagePatternRootTreeNodeModel(ISupportElementManager amanagerPattern)
            : base(amanagerPattern, 0)
        {
        }

        #region ITreeNodeModel Members
        public override int ImageIndex
        {
            get { return 7; }
        }

        public override bool IsRootNode
        {
            get { return true; }
        }

        /// <summary>
        /// Unlike the other roots, this uses an allow list. After refusing root nodes, it accepts
        /// only type codes 0, 1, 2, 3 and 7, so a non-root node of type 5 falls to the default
        /// branch and is refused. The type is read through ITreeNodeModel, but the root test still
        /// casts and throws for other implementations.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel anodeSource)
        {
            if (((PatternTreeNodeModelBase)anodeSource).IsRootNode)
            {
                return false;
            }

            int sourceNodeModelType = anodeSource.Type;
            switch (sourceNodeModelType)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 7:
                    return true;
                default:
                    return false;
            }
        }

        public override bool AllowEdit()
        {
            return false;
        }

        public override bool AllowLabelEdit()
        {
            return false;
        }

        public override bool AllowRemove()
        {
            return false;
        }

        public override bool GetHasChildren()
        {
            return HasChildren((PatternCategoryEnum)Type);
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return GetChildren((PatternCategoryEnum)Type);
        }

        public override string GetLabel()
        {
            // The key is written in lowercase already, so no casing conversion is applied.
            return TextManager.Current["patterncategory_energyusetype"];
        }

        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            // This constructor takes the manager before the id, the reverse of the other pattern
            // node models.
            return new PowerUsagePatternTreeNodeModel(PatternManager, id);
        }
        #endregion
    }
}
