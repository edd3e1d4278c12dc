/*
 * Root tree node for one operational pattern category (valve, pump or turbine) whose children are
 * the individual patterns. It derives from the leaf node but overrides its behaviour: it cannot be
 * edited, renamed, removed or dropped onto. It asks the base for children using its category. New
 * children are leaf nodes of the same category that share this node's pattern manager. Only the
 * three operational categories have a label, and any other category throws when the label is
 * requested.
 */
using System;
using DM = Syrofen.Domain;
using LO = Syrofen.Domain.LibraryObjects;
using MO = Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Water.Forms.EditorModel.Components.Patterns;


namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    /// <summary>
    /// Tree node model designed to represent the root nodes of operational patterns.
    /// </summary>
    public class OperationalTransientRootPatternTreeNodeModel : 
        OperationalTransientPatternTreeNodeModel
    {
        /// <summary>
        /// Without an explicit id the root node gets id 0.
        /// </summary>
        public OperationalTransientRootPatternTreeNodeModel(
            LO.PatternCategoryEnum patternType, DM.ISupportElementManager amanager)
            : base(0, patternType, amanager)
        { }

        public OperationalTransientRootPatternTreeNodeModel(int id,
            LO.PatternCategoryEnum patternType, DM.ISupportElementManager amanager)
            : base(id, patternType, amanager)
        { }

        public override bool AllowDrop(ITreeNodeModel anodeTarget) { return false; }
        
        public override bool AllowEdit() { return false; }
        
        public override bool AllowLabelEdit() { return false; }
        
        public override bool AllowRemove() { return false; }

        public override bool GetChecked() { return false; }

        /// <summary>
        /// Whether the node has children depends on the patterns that exist in its category.
        /// </summary>
        public override bool GetHasChildren()
        {
            return HasChildren((LO.PatternCategoryEnum)Type);
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return GetChildren((LO.PatternCategoryEnum)Type);
        }

        /// <summary>
        /// Returns the labels of root pattern nodes.
        /// </summary>
        public override string GetLabel()
        {
            // The category is read back from Type, which holds the value passed to the
            // constructor.
            switch ((LO.PatternCategoryEnum)Type)
            {
                case LO.PatternCategoryEnum.OperationalValve:
                    return TextManager.Current["PatternCategory_OperationalValve"];
                case LO.PatternCategoryEnum.OperationalPump:
                    return TextManager.Current["PatternCategory_OperationalPump"];
                case LO.PatternCategoryEnum.OperationalTurbine:
                    return TextManager.Current["PatternCategory_OperationalTurbine"];
                default:
                    // A root node built for any other category can exist, but reading its label
                    // throws.
                    throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Child nodes inherit this root's category and use PatternManager as their element
        /// manager.
        /// </summary>
        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            return new OperationalTransientPatternTreeNodeModel(id,
                (LO.PatternCategoryEnum)Type, PatternManager);
        }

        /// <summary>
        /// Root nodes use the fixed icon 7, whereas leaves take their icon from the category.
        /// </summary>
        public override int ImageIndex { get { return 7; } }

        public override bool IsRootNode { get { return true; } }
    }
}
