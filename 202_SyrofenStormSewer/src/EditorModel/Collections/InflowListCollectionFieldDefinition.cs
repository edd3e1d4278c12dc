/*
 * Field definition for the inflow list attached to an element. It presents the list in a dual-row
 * layout and can remove a row's hydrograph from the domain. It builds the list's table editor
 * model from the inflow list collection field and the owning element editor model. ParentPosition
 * is copied into each new table editor model, which later passes it to the hydrograph field
 * definition when report sections are made.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    #region Custom Definition Objects
    public class InflowListCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        private int  m_intParentPosition = -1;

        public InflowListCollectionFieldDefinition(string name, Type collectionType, IElementEditorModel editorModel, NumericPresentationManager npm, IField attribute, string attributeName, CollectionEventArgs arguments)
            : base(name, collectionType, editorModel, npm, attribute, attributeName, arguments)
        {}

        /// <summary>
        /// Reads the row's hydrograph index and inflow type from the current table model's manager.
        /// Only a hydrograph-load row leads to a delete request, which is keyed by the owning
        /// editor model's element ID, so fixed-load rows are left as they are. An empty list throws
        /// NotSupportedException before any field is read.
        /// </summary>
        public virtual void DeleteHydrograph(int index)
        {
            IInflowListCollectionField inflowListCollectionFieldLocal = (IInflowListCollectionField)Attribute;
            ICollectionFieldListManager collectionFieldLocal = ((CollectionFieldListManagerEditorModelBase)CollectionTableEditorModel).CollectionFieldListManager;
            IField hydroIndexField = collectionFieldLocal.Field("HydrographLoadType_HydrographIndex");
            
            if (collectionFieldLocal.Count < 1)
            {
                throw new NotSupportedException("Count must be > 0");
            }
            
            int inflowLoadingID = (int)hydroIndexField.GetValue(index);
            IField ideffieldInflowType = collectionFieldLocal.Field("InflowType");

            if ((InflowTypeEnum)ideffieldInflowType.GetValue(index) == InflowTypeEnum.HydrographLoadType)
            {
                inflowListCollectionFieldLocal.DeleteHydrographFor(((IDomainElementEditorModel)EditorModel).ElementId, inflowLoadingID);
            }
        }

        /// <summary>
        /// The setter discards any value, so the layout always stays DualRow.
        /// </summary>
        override public CollectionType CollectionType
        {
            get { return CollectionType.DualRow; }
            set { }
        }

        public int ParentPosition
        {
            get { return this.m_intParentPosition; }
            set { this.m_intParentPosition = value; }
        }

        protected override object GetAttributeValue(int aid)
        {
            object azzz = base.GetAttributeValue(aid);
            return azzz;
        }

        /// <summary>
        /// ParentPosition is assigned after construction, so the new model builds its field
        /// definitions while its own ParentPosition is still -1. The value is used later, when
        /// report sections are built.
        /// </summary>
        override protected ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            InflowListCollectionTableEditorModel temp = new InflowListCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name, NumericPresentationManager, (IInflowListCollectionField)Attribute, (IDomainElementEditorModel)EditorModel);
            temp.ParentPosition = ParentPosition;
            return temp;
        }
    }
    #endregion
}
