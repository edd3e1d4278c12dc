/*
 * A leaf tree node for one operational pattern, placed under a category root node. It can be
 * edited, renamed and removed, but refuses drops and never has or creates children. Its icon index
 * comes from the pattern category stored in Type.
 */
using System;
using DM = Syrofen.Domain;
using LO = Syrofen.Domain.LibraryObjects;
using MO = Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Water.Forms.EditorModel.Components.Patterns;

using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    /// <summary>
    /// Tree node model designed to represent operational patterns.
    /// </summary>
    public class OperationalTransientPatternTreeNodeModel 
        : OperationalTransientPatternTreeNodeModelBase
    {
        public OperationalTransientPatternTreeNodeModel(int id,
            LO.PatternCategoryEnum patternType, DM.ISupportElementManager amanager)
            : base(id, patternType, amanager)
        { }

        /// <summary>
        /// Returns false for every target, so nothing can be dropped onto an individual pattern.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel anodeTarget) { return false; }

        public override bool AllowEdit() { return true; }
        public override bool AllowLabelEdit() { return true; }
        public override bool AllowRemove() { return true; }
        public override bool GetChecked() { return false; }
        public override bool GetHasChildren() { return false; }

        /// <summary>
        /// Leaf node; has no children.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels() { return null; }

        /// <summary>
        /// A leaf cannot spawn child pattern nodes, so this always returns null.
        /// </summary>
        public override ITreeNodeModel NewChildPatternTreeNode(int id)
        {
            return null;
        }

        /// <summary>
        /// Uses the category value held in Type as the image index, so each category shows its own
        /// icon.
        /// </summary>
        public override int ImageIndex { get { return base.Type; } }

        public override bool IsRootNode { get { return false; } }

        /// <summary>
        /// Leaf node; identifier of the associated pattern.
        /// </summary>
        public override int ElementID
        {
            // Identifier is cast to int, and that value stands as the element ID of the pattern.
            get { return (int)Identifier; }
        }
    }
}
