/*
 * Models the fixed root of the hydraulic pattern branch, with id 0 unless one is given. It cannot
 * be edited, renamed or removed, always reports itself as a root with icon index 7, and takes its
 * label from the text manager. Whether it has children and which ones are resolved by the base
 * helpers, keyed by its type cast to PatternCategoryEnum. Each child it creates is a
 * HydraulicPatternTreeNodeModel leaf sharing its PatternManager.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using System;
using System.Globalization;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class HydraulicRootPatternTreeNodeModel : HydraulicPatternTreeNodeModel
    {
        public HydraulicRootPatternTreeNodeModel(ISupportElementManager amanager)
            : base(0, amanager)
        {
        }

        public HydraulicRootPatternTreeNodeModel(int id, ISupportElementManager amanager)
            : base(id, amanager)
        {
        }

        #region overrides

        #region ITreeNodeModel Members

        /// <summary>
        /// This reverses the leaf rule. It refuses type codes 4, 5, 6 and 8 and any root node, and
        /// accepts every other non-root node; for example, a non-root node of type 2 passes every
        /// check and returns true.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel anodeTarget)
        {
            if (((PatternTreeNodeModelBase)anodeTarget).Type == 5) { return false; }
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
            // The stored type code is reinterpreted as a PatternCategoryEnum, so the category
            // looked up depends entirely on that code.
            return HasChildren((PatternCategoryEnum)base.Type);
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return GetChildren((PatternCategoryEnum)base.Type);
        }

        public override string GetLabel()
        {
            // The key is lowercased with the invariant culture so the lookup does not depend on
            // the user's culture, for example Turkish casing, where 'I' does not lower to 'i'.
            return Syrofen.Support.Support.TextManager.Current["PatternCategory_HydraulicType".ToLower(CultureInfo.InvariantCulture)];
        }


        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            // The new leaf receives this root's PatternManager, so both work against the same
            // element manager.
            return new HydraulicPatternTreeNodeModel(id, PatternManager);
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
