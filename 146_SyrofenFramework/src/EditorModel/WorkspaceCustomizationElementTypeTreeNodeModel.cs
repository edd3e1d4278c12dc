/*
 * Represents the root of a workspace property grid customization tree, one node per domain element
 * type, whose identifier is the element type id. The node cannot be added to, edited, renamed,
 * removed, shifted or used as a drop target. Its label is the localized standard name of its
 * element type, its image index comes from a supplied id-to-index map, and its expansion and on
 * state are stored on the customization itself. Child category nodes are built only for categories
 * that contain at least one child and are sorted by label.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
namespace Syrofen.Framework.EditorModel
{
    public class WorkspaceCustomizationElementTypeTreeNodeModel : WorkspaceCustomizationTreeNodeModelBase, IDomainElementTypeIdentifiable
    {
        #region Fields
        /// <summary>
        /// Maps element type ids to image indexes and is supplied by the creator of the node.
        /// </summary>
        private readonly IHmIDToObjectDictionary m_imageIndeMap;
        #endregion

        #region Constructors

        /// <summary>
        /// The parent is null because this node is the top of its tree.
        /// </summary>
        public WorkspaceCustomizationElementTypeTreeNodeModel(int id, IWorkspacePropertyGridCustomization customization, IHmIDToObjectDictionary imageIndeMap)
            : base(WorkspaceCustomizationNodeType.ElementType, id, customization, null)
        {
            m_imageIndeMap = imageIndeMap;
        }
        #endregion

        #region Implementation of ITreeNodeModel

        public override bool AllowNew()
        {
            return false;
        }

        public override ITreeNodeModel Add(IField field)
        {
            return null;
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

        public override bool Remove()
        {
            return false;
        }

        public override bool AllowShiftUp()
        {
            return false;
        }

        public override bool AllowShiftDown()
        {
            return false;
        }

        public override void ShiftUp()
        {
        }

        public override void ShiftDown()
        {
        }

        public override bool AllowDrop(ITreeNodeModel source)
        {
            return false;
        }

        public override void Drop(ITreeNodeModel source)
        {
        }

        /// <summary>
        /// True whenever the customization has any category, even though categories without
        /// children are skipped when the child nodes are built.
        /// </summary>
        public override bool GetHasChildren()
        {
            return Customization != null && Customization.CategoryManager.Count > 0;
        }

        /// <summary>
        /// Walks the category ids in manager order and creates a node only for categories with at
        /// least one child, then sorts those nodes by label.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            List<ITreeNodeModel> children = new List<ITreeNodeModel>(Customization.CategoryManager.Count);
            HmIDCollection ids = Customization.CategoryManager.ElementIDs();
            for (int i = 0; i < ids.Count; ++i)
            {
                IWorkspaceCategory category = (IWorkspaceCategory)Customization.CategoryManager.Element(ids[i]);
                if (category.Children().Count > 0)
                {
                    children.Add(new WorkspaceCustomizationCategoryTreeNodeModel(ids[i], Customization, this));
                }

            }
            children.Sort(new WorkspaceCustomizationCategoryComparer());
            return children.ToArray();
        }

        /// <summary>
        /// Element types missing from the map fall back to image index 0.
        /// </summary>
        public override int GetIndexOfImage()
        {
            if (ImageIndexMap.Contains((int) Identifier))
            {
                return (int) ImageIndexMap[(int) Identifier];
            }
            return 0;
        }

        public override ITreeNodeModel[] GetNodeModelPath()
        {
            // The path holds only this node, and the parent path returns the same single node.
            return new ITreeNodeModel[] { this };
        }

        public override ITreeNodeModel[] GetParentNodeModelPath()
        {
            return new ITreeNodeModel[] { this };
        }

        public override string Label
        {
            get
            {
                // The label is read through TextManager with the standard element type name as the
                // key, and the setter ignores new labels.
                return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int) Identifier)];
            }
            set
            {}
        }

        public int DomainElementTypeId
        {
            get
            {
                return (int) Identifier;
            }
        }

        /// <summary>
        /// Expansion and on state belong to the whole customization, so each node for the same
        /// customization shares them.
        /// </summary>
        public override bool Expanded
        {
            get
            {
                return Customization.Expanded;
            }
            set
            {
                Customization.Expanded = value;
            }
        }

        public override bool On
        {
            get
            {
                return Customization.On;
            }
            set
            {
                Customization.On = value;
            }
        }
        #endregion

        #region Class Properties
        private IHmIDToObjectDictionary ImageIndexMap
        {
            get {  return m_imageIndeMap; }
        }
        #endregion

        #region Nested type: WorkspaceCustomizationCategoryComparer

        /// <summary>
        /// Compares the two nodes' Label values with string.CompareTo, which is culture-sensitive.
        /// The labels are the trimmed category labels.
        /// </summary>
        private class WorkspaceCustomizationCategoryComparer : IComparer<ITreeNodeModel>
        {
            #region IComparer<ITreeNodeModel> Members

            public int Compare(ITreeNodeModel x, ITreeNodeModel y)
            {
                WorkspaceCustomizationCategoryTreeNodeModel first = (WorkspaceCustomizationCategoryTreeNodeModel)x;
                WorkspaceCustomizationCategoryTreeNodeModel second = (WorkspaceCustomizationCategoryTreeNodeModel)y;
                return first.Label.CompareTo(second.Label);
            }
            #endregion
        }
        #endregion
    }
}
