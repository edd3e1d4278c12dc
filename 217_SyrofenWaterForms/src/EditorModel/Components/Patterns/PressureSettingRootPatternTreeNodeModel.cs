/*
 * Models the fixed root of the pressure-setting pattern branch, with id 0 by default. It cannot be
 * edited, renamed, removed or checked, always reports itself as a root with icon index 7, and gets
 * its label from the text manager. The base helpers supply its children using its type as a
 * PatternCategoryEnum, and new children are PressureSettingPatternTreeNodeModel leaves sharing its
 * PatternManager.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class PressureSettingRootPatternTreeNodeModel : PressureSettingPatternTreeNodeModel
    {
        public PressureSettingRootPatternTreeNodeModel(ISupportElementManager amanager)
            : base(0, amanager)
        {
        }

        public PressureSettingRootPatternTreeNodeModel(int id, ISupportElementManager amanager)
            : base(id, amanager)
        {
        }

        #region overrides

        #region ITreeNodeModel Members

        /// <summary>
        /// Accepts any non-root node whose type code is not 4, 6 or 8. Type 5 passes here, although
        /// the hydraulic root refuses it, and every root node is refused.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel anodeTarget)
        {
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 6) { return false; }
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 4) { return false; }
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 8) { return false; }
            if (((PatternTreeNodeModelBase)anodeTarget).IsRootNode) { return false; }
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
            // Child presence depends on the base helper's lookup for this node's type cast to
            // PatternCategoryEnum.
            return HasChildren((PatternCategoryEnum)Type);
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return GetChildren((PatternCategoryEnum)Type);
        }

        public override string GetLabel()
        {
            // ToLowerInvariant keeps the key the same under every user culture, matching the
            // invariant lowercasing used by the hydraulic root.
            return TextManager.Current["PatternCategory_PressureSettingType".ToLowerInvariant()];
        }


        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            // The leaf is built with the id first and this root's PatternManager second, so
            // children share the same element manager.
            return new PressureSettingPatternTreeNodeModel(id, PatternManager);
        }
        #endregion

        #endregion

        #region ITreeNodeModel Members

        public override int ImageIndex
        {
            get { return 7; }
        }
        public override bool IsRootNode
        {
            get { return true; }
        }

        #endregion
    }
}
