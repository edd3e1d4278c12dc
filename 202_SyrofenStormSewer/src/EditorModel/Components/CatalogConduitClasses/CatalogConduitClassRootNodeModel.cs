/*
 * Models the top node of a catalog conduit class tree: one catalog conduit element whose label,
 * conduit shape and list of sizes are edited through the tree. The constructor reads that
 * element's size collection once, and every size operation works on that cached collection. Add
 * appends a row with a new Guid and a placeholder label, GetChildren turns each row into a size
 * node, and CommitSizes records the collection through an undoable action. The label is read and
 * written through the catalog conduit manager, while Commit and Remove go through the list view
 * editor model. Irregular channel classes show no size children and refuse new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
    public class CatalogConduitClassRootNodeModel : CatalogConduitClassTreeNodeModelBase
    {
        private IEditField m_fieldLabel;
        private IField m_fieldConduitShape;
        private IField m_fieldClassSize;
        private ICollectionFieldListManager m_cflm;

        public CatalogConduitClassRootNodeModel(CatalogConduitClassNodeType atype, IDomainProject project, object aidentifier, TreeNodeModelBaseEx aparent, CatalogConduitClassTreeEditorModel catalogConduitClassTreeModel, CatalogConduitClassListViewEditorModel catalogConduitClassEditorModel)
            : base(atype, project, aidentifier, aparent, catalogConduitClassTreeModel, catalogConduitClassEditorModel)
        {
            // The element id is the node's Identifier unboxed as int, so Identifier must be an
            // int. The collection is fetched here once and is not read again later.
            m_fieldClassSize = project.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", 106);
            m_cflm = (ICollectionFieldListManager)(m_fieldClassSize.GetValue(ElementID));
        }

        #region CatalogConduitClassTreeNodeModelBase Members

        public override void Commit()
        {
            CatalogConduitClassEditorModel.Commit();
        }

        public void CommitSizes()
        {
            // Runs through the project's undo manager so the size change can be undone. The
            // application model must be an IDomainApplicationModel, because its event channel is
            // read without a check.
            UndoableSupportFieldModifiedAction undoAction = new UndoableSupportFieldModifiedAction(106, ElementID, ClassSizeCollectionField as IEditField, ClassSizeCollection, (Project.ProjectManager.ApplicationModel as IDomainApplicationModel).SupportElementEventChannel, Project);
            undoAction.DoAction(Project.UndoManager);
        }

        public override ITreeNodeModel Add()
        {
            // Each new row gets a fresh Guid, stored as a string in ClassSizeCollection_Guid;
            // GetChildren later parses that string back. The row also gets a localized placeholder
            // label for the user to overwrite.
            Guid gid = Guid.NewGuid();
            string id = gid.ToString();
            int index = ClassSizeCollection.Add();

            IEditField guidField = ClassSizeCollection.Field("ClassSizeCollection_Guid") as IEditField;
            guidField.SetValue(index, id);

            IEditField labelField = ClassSizeCollection.Field("ClassSizeCollection_Label") as IEditField;
            labelField.SetValue(index, TextManager.Current["enterSize"]);

            CatalogConduitClassSizeTreeNodeModel item = new CatalogConduitClassSizeTreeNodeModel(CatalogConduitClassNodeType.CatalogConduitSize, gid, index, Project, this, TreeModel, TreeModel.CatalogConduitClassEditorModel);
            return item;
        }

        public override bool Remove()
        {
            // Moves the list view's position to this element and removes that one index. The
            // method reports true without checking the outcome.
            CatalogConduitClassEditorModel.SetPositionById(ElementID);

            IList selectedIndicies = new ArrayList();
            selectedIndicies.Add(CatalogConduitClassEditorModel.Position);
            CatalogConduitClassEditorModel.RemoveIndices(selectedIndicies);

            return true;
        }

        public override TreeNodeModelBaseEx[] GetChildren()
        {
            List<TreeNodeModelBaseEx> children = new List<TreeNodeModelBaseEx>(ClassSizeCollection.Count);
            IField idField = ClassSizeCollection.Field("ClassSizeCollection_Guid");

            for (int i = 0; i < ClassSizeCollection.Count; ++i)
            {
                // Every row's Guid column must hold a string that Guid can parse, as rows made by
                // Add do; a null or malformed value throws. Child i is bound to row index i at the
                // time it is built.
                Guid id = new Guid((string)idField.GetValue(i));

                children.Add(new CatalogConduitClassSizeTreeNodeModel(CatalogConduitClassNodeType.CatalogConduitSize, id, i, Project, this, TreeModel, CatalogConduitClassEditorModel));
            }

            return children.ToArray();
        }

        public override IPropertyGridEditorModel PropertyGridEditorModelFor(object id)
        {
            // No property grid model is offered for any id at this level.
            return null;
        }
        #endregion

        #region CatalogConduitClassTreeNodeModelBase Properties

        public override string Label
        {
            get
            {
                return (string)LabelField.GetValue(ElementID);
            }
            set
            {
                LabelField.SetValue(ElementID, value);
            }
        }

        public override int ImageIndex
        {
            get
            {
                return 0;
            }
        }

        public override bool HasChildren
        {
            get
            {
                // An empty collection or an irregular channel shape hides the expander. For
                // example, an irregular channel class that holds three size rows still shows no
                // children.
                if (ClassSizeCollection.Count == 0)
                    return false;

                CatalogConduitShapeEnum conduitShape = (CatalogConduitShapeEnum)ConduitShapeField.GetValue(ElementID);
                if (conduitShape == CatalogConduitShapeEnum.IrregularChannel)
                    return false;

                return true;
            }
        }

        public override bool InitiallyExpanded
        {
            get
            {
                return true;
            }
        }

        public override bool AllowNew
        {
            get
            {
                // Irregular channel classes refuse new size nodes, which matches HasChildren.
                CatalogConduitShapeEnum conduitShape = (CatalogConduitShapeEnum)ConduitShapeField.GetValue(ElementID);
                if (conduitShape == CatalogConduitShapeEnum.IrregularChannel)
                    return false;

                return true;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowLabelEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        public override int ElementID
        {
            get
            {
                return (int)Identifier;
            }
        }

        public override bool IsSynchronizable
        {
            get
            {
                return true;
            }
        }

        public override int ClassSizeIndex
        {
            get
            {
                // Returns -1 because this node stands for the whole class, not for a row in
                // ClassSizeCollection.
                return -1;
            }
        }

        public override CatalogConduitClassEditorType CatalogConduitClassEditorType
        {
            get
            {
                return CatalogConduitClassEditorType.CatalogConduitClass;
            }
        }

        public override ICollectionFieldListManager ClassSizeCollection
        {
            get
            {
                return m_cflm;
            }
        }

        #endregion

        #region Private Properties

        private ISupportElementManager CatalogConduitManager
        {
            get
            {
                return Project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            }
        }

        private IEditField LabelField
        {
            get
            {
                // Looked up once from the catalog conduit support element manager and cached;
                // later reads and writes of Label reuse it.
                if (m_fieldLabel == null)
                    m_fieldLabel = CatalogConduitManager.ModelingElementField("Label") as IEditField;

                return m_fieldLabel;
            }
        }

        private IField ConduitShapeField
        {
            get
            {
                // Fetched on first read and cached for HasChildren and AllowNew.
                if (m_fieldConduitShape == null)
                    m_fieldConduitShape = Project.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", 106);

                return m_fieldConduitShape;
            }
        }

        private IField ClassSizeCollectionField
        {
            get
            {
                return m_fieldClassSize;
            }
        }
        #endregion
    }
}
