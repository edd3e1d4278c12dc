/*
 * Lets a grid cell edit a sanitary hydrograph curve: each cell stands for one load of one parent
 * element, and its value is a nested time/flow table. To read or write a cell, the parent element
 * ID is found first, then the load ID of the row, and the two together fetch the hydrograph field
 * from the sanitary loads field. Reading records the old table once before refreshing the current
 * one, and writing stores the edited table's field list manager back through the same hydrograph
 * field.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class SanitaryHydrographCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        /// <summary>
        /// Supplies the per-parent, per-load hydrograph fields; set once in the constructor and
        /// only read afterwards.
        /// </summary>
        private ISanitaryLoadsCollectionField m_sanitaryLoadsCollectionField;
        /// <summary>
        /// -1 means no parent position is set, so the parent ID comes from the editor model's
        /// current element instead of a position in its list.
        /// </summary>
        private int m_intParentPosition=-1;
        
        public SanitaryHydrographCollectionFieldDefinition(string name, Type collectionType, IElementEditorModel editorModel,
            NumericPresentationManager npm, IField attribute, string attributeName,ISanitaryLoadsCollectionField sanitaryLoadsCollectionField)
            : base(name, collectionType, editorModel, npm, attribute, attributeName)
        {
            m_sanitaryLoadsCollectionField = sanitaryLoadsCollectionField;
        }

        public int ParentPosition
        {
            get { return m_intParentPosition; }
            set { m_intParentPosition = value; }
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            // The same parent lookup appears in all three accessors so a read, a write and the
            // cached old value all address the same parent; a change to the rule must be made in
            // each.
            int parentID;
            if (ParentPosition == -1)
                parentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID();
            else
                parentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID(ParentPosition);

            // The row index aid is mapped to the load's item ID, which, with the parent ID, picks
            // the hydrograph field that is written.
            int loadID = ((IInflowListCollectionTableEditorModel)EditorModel).ItemIDAt(aid);
            ISanitaryHydrographCollectionField loadField = SanitaryLoadsCollectionField.GetHydrographFieldFor(parentID, loadID);
            // Only the edited table's field list manager is stored, so avalue must be a
            // CollectionElementTableEditorModelBase or the cast throws.
            loadField.SetValue(parentID, ((CollectionElementTableEditorModelBase)avalue).CollectionFieldListManager);
        }

        protected override object GetAttributeValue(int aid)
        {
            int parentID;
            if (ParentPosition == -1)
                parentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID();
            else
                parentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID(ParentPosition);
            // The old value is cached before the current table is refreshed, so the first read
            // keeps the state from before any edit.
            CacheEditValueOld(aid);

            int loadID = ((IInflowListCollectionTableEditorModel)EditorModel).ItemIDAt(aid);
            ISanitaryHydrographCollectionField loadField = SanitaryLoadsCollectionField.GetHydrographFieldFor(parentID, loadID);

            object obj = loadField.GetValue(parentID);
            RefreshTableEditorModelOn(obj);
            // The shared table editor model is returned, now refreshed on this load's curve,
            // rather than the raw collection.
            return CollectionTableEditorModel;
        }

        protected override void CacheEditValueOld(int aid)
        {
            // Runs only while no old table is held, so later reads within the same edit do not
            // overwrite the first snapshot.
            if (CollectionTableEditorModelOld == null)
            {
                int parentID;
                if (ParentPosition == -1)
                    parentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID();
                else
                    parentID = ((IInflowListCollectionTableEditorModel)EditorModel).DomainElementID(ParentPosition);

                int loadID = ((IInflowListCollectionTableEditorModel)EditorModel).ItemIDAt(aid);
                ISanitaryHydrographCollectionField loadField = SanitaryLoadsCollectionField.GetHydrographFieldFor(parentID, loadID);

                object obj = loadField.GetValue(parentID);
                CollectionTableEditorModelOld = NewTableEditorModelFor(obj);
            }
        }
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // The collection must be an ICollectionFieldListManager; the new table takes this
            // definition's name and numeric formatting.
            return new SanitaryHydrographCurveCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name,
                                                                         NumericPresentationManager);
        }

        private ISanitaryLoadsCollectionField SanitaryLoadsCollectionField
        {
            get { return m_sanitaryLoadsCollectionField; }
        }
    }
}
