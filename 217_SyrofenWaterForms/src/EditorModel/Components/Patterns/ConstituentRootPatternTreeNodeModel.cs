/*
 * Root node of the Constituent pattern tree. It is built with id 0, shows a localized fixed label,
 * and cannot be edited, renamed, removed or checked. Its children come from the base's
 * per-category lookup. New children are plain constituent pattern nodes that share its pattern
 * manager. AllowDrop decides which pattern nodes it accepts.
 */
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class ConstituentRootPatternTreeNodeModel : ConstituentPatternTreeNodeModel
    {
        public ConstituentRootPatternTreeNodeModel(ISupportElementManager amanager)
            : base(0, amanager)
        {
        }

        public override bool AllowDrop(ITreeNodeModel anodeTarget)
        {
            // The target must be a PatternTreeNodeModelBase, because any other node model makes
            // this cast throw. Its Type is read as a pattern category and tested against four
            // excluded categories.
            PatternCategoryEnum patternType = (PatternCategoryEnum)((PatternTreeNodeModelBase)anodeTarget).Type;

            if (patternType == PatternCategoryEnum.FireFlowType)
                return false;

            if (patternType == PatternCategoryEnum.EnergyCostType)
                return false;

            if (patternType == PatternCategoryEnum.ReliabilityType)
                return false;

            if (patternType == PatternCategoryEnum.CriticalityType)
                return false;

            // Any root node is refused as well, whatever its category.
            if (((PatternTreeNodeModelBase)anodeTarget).IsRootNode)
                return false;

            return true;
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

        public override bool GetChecked()
        {
            return false;
        }

        public override bool GetHasChildren()
        {
            return HasChildren((PatternCategoryEnum) Type);
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return GetChildren((PatternCategoryEnum) Type);
        }

        public override string GetLabel()
        {
            // The resource key is lowercased with the invariant culture, so the lookup key does
            // not depend on the current culture's casing rules.
            return TextManager.Current["PatternCategory_ConstituentType".ToLower(CultureInfo.InvariantCulture)];
        }

        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            return new ConstituentPatternTreeNodeModel(id, PatternManager);
        }

        public override int ImageIndex => 7;

        public override bool IsRootNode => true;
    }
}
