/*
 * Represents one workspace category as a tree node beneath an element type node, with field nodes
 * as its children. The constructor caches the customization's category manager and looks up the
 * category whose id is the node identifier. Each later read and write of the label, expansion or
 * on state goes through that cached category. New fields, removal and label edits go through the
 * manager. Dropping a field node moves its field here. Children are built from the category's
 * child list, leave out fields marked hidden and are sorted by order index except in two standard
 * categories.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Collections.Generic;
namespace Syrofen.Framework.EditorModel
{
    public class WorkspaceCustomizationCategoryTreeNodeModel : WorkspaceCustomizationTreeNodeModelBase
    {
        #region Fields
        private IWorkspaceCategoryManager m_categoryManager;
        private IWorkspaceCategory m_category;
        #endregion

        #region Constructors

        /// <summary>
        /// The category is resolved once here, so later changes made to the manager under the same
        /// id are not picked up by this node.
        /// </summary>
        public WorkspaceCustomizationCategoryTreeNodeModel(int id, IWorkspacePropertyGridCustomization customization, WorkspaceCustomizationTreeNodeModelBase parent)
            : base(WorkspaceCustomizationNodeType.Category, id, customization, parent)
        {
            m_categoryManager = customization.CategoryManager;
            m_category = (IWorkspaceCategory)m_categoryManager.Element((int)Identifier);
        }
        #endregion

        #region Implementation of ITreeNodeModel
        /// <summary>
        /// Categories cannot be moved, so both shift methods do nothing.
        /// </summary>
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

        public override bool AllowNew()
        {
            return true;
        }

        public override bool AllowEdit()
        {
            return false;
        }
        public override bool AllowLabelEdit()
        {
            return true;
        }

        public override bool AllowRemove()
        {
            return true;
        }

        /// <summary>
        /// Only nodes that are neither element types nor categories can be dropped, which in this
        /// tree means field nodes.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel source)
        {
            WorkspaceCustomizationTreeNodeModelBase node =
                (WorkspaceCustomizationTreeNodeModelBase)source;
            if (node.Type == (int)WorkspaceCustomizationNodeType.ElementType ||
                node.Type == (int)WorkspaceCustomizationNodeType.Category)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Element type and category nodes are ignored; any other source is assumed to be a field node and is
        /// moved by removing it from its old category before adding it here.
        /// </summary>
        public override void Drop(ITreeNodeModel source)
        {
            if (source.Type == (int)WorkspaceCustomizationNodeType.ElementType ||
                source.Type == (int)WorkspaceCustomizationNodeType.Category)
            {
                return;
            }

            // The field is read before the node is removed, because the removal takes it out of
            // its old category.
            WorkspaceCustomizationFieldTreeNodeModel node =
                  (WorkspaceCustomizationFieldTreeNodeModel)source;
            IField field = node.Field;

            node.Remove();
            Add(field);
        }

        /// <summary>
        /// Based on the category's field count, before any hidden fields are filtered out.
        /// </summary>
        public override bool GetHasChildren()
        {
            return WorkspaceCategory.Fields.Count > 0;
        }

        /// <summary>
        /// Each child node is built from its position in Children(), used as the node id. A field
        /// whose product filter list contains "HIDE" is left out.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            var children = WorkspaceCategory.Children();
            var nodes = new List<ITreeNodeModel>(children.Count);
            for (int i = 0; i < children.Count; ++i)
            {
                var node = new WorkspaceCustomizationFieldTreeNodeModel(i, Customization, this);
                IList<string> filter = ((IWorkspaceField)node.Field).GetFilteringByProduct();
                if(filter.IndexOf("HIDE") <= -1)
                {
                    nodes.Add(node);
                }
            }
            // The two standard categories keep the order of Children(). Every other category is
            // sorted by OrderIndex, so order indexes 5, 1 and 3 at positions 0, 1 and 2 list as
            // positions 1, 2, 0.
            if (WorkspaceCategory.Name != "domainStandardFieldsCategory" &&
                WorkspaceCategory.Name != "domainGeometryFieldsCategory")
            {
                nodes.Sort(new WorkspaceCustomizationFieldComparer());
            }
            return nodes.ToArray();
        }

        public override int GetIndexOfImage()
        {
            return 0;
        }

        public override ITreeNodeModel[] GetNodeModelPath()
        {
            // The path is always two levels, element type then category.
            return new ITreeNodeModel[] { this.Parent, this };
        }

        public override ITreeNodeModel[] GetParentNodeModelPath()
        {
            // Returns the same two-node path as GetNodeModelPath, including this node.
            return this.GetNodeModelPath();
        }

        /// <summary>
        /// Success is judged by whether the id still exists in the manager after the delete.
        /// </summary>
        public override bool Remove()
        {
            WorkspaceCategoryManager.Delete((int) Identifier);
            return !WorkspaceCategoryManager.Exists((int) Identifier);
        }

        /// <summary>
        /// The manager returns the id of the new field entry, which becomes the new node's
        /// identifier.
        /// </summary>
        public override ITreeNodeModel Add(IField field)
        {
            int id = this.WorkspaceCategoryManager.AddField((int)Identifier, field);
            return new WorkspaceCustomizationFieldTreeNodeModel(id, Customization, this);
        }

        public bool ContainsField(IField field)
        {
            return this.WorkspaceCategory.Fields.IndexOf(field) > -1;
        }
        public override bool Expanded
        {
            get
            {
                return WorkspaceCategory.Expanded;
            }
            set
            {
                WorkspaceCategory.Expanded = value;
            }
        }

        /// <summary>
        /// The getter trims whitespace from the stored label.
        /// </summary>
        public override string Label
        {
            get
            {
                return WorkspaceCategory.Label.Trim();
            }
            set
            {
                // The manager is told the old and new labels before the category label is
                // overwritten, so the old value it receives is still the stored one.
                this.WorkspaceCategoryManager.UpdateLabel(WorkspaceCategory.Id, WorkspaceCategory.Label, value);
                WorkspaceCategory.Label = value;
            }
        }

        public override bool On
        {
            get
            {
                return WorkspaceCategory.On;
            }
            set
            {
                WorkspaceCategory.On = value;
            }
        }

        #endregion

        #region Class Properties

        private IWorkspaceCategoryManager WorkspaceCategoryManager
        {
            get
            {
                return m_categoryManager;
            }
        }

        private IWorkspaceCategory WorkspaceCategory
        {
            get { return m_category; }
        }
        #endregion

        /// <summary>
        /// Orders field nodes by ascending OrderIndex. It casts both arguments, so only field nodes
        /// may be compared.
        /// </summary>
        private class WorkspaceCustomizationFieldComparer : IComparer<ITreeNodeModel>
        {
            public int Compare(ITreeNodeModel x, ITreeNodeModel y)
            {
                WorkspaceCustomizationFieldTreeNodeModel first = (WorkspaceCustomizationFieldTreeNodeModel)x;
                WorkspaceCustomizationFieldTreeNodeModel second = (WorkspaceCustomizationFieldTreeNodeModel)y;
                return first.OrderIndex.CompareTo(second.OrderIndex);
            }
        }
    }

}
