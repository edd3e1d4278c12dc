/*
 * Copies a collection-valued support element field, row by row, into a target collection field.
 * InitializeSourceData snapshots the source collection of every source element before the update.
 * For each element, SetValue first points each column map (CollectionFieldFieldMap) at the source
 * and target managers. It then appends one target row per source DataTable row and has each column
 * map fill that row. Finally it stores the target manager back through the base class.
 */
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class SupportElementCollectionFieldMap : SupportElementFieldMap
    {
        System.Collections.Generic.List<CollectionFieldFieldMap> _CollectionFields = new System.Collections.Generic.List<CollectionFieldFieldMap>();

        public SupportElementCollectionFieldMap(string sourceLabel, string label, int sourceElementType, int elementType)
           :base(sourceLabel,label,sourceElementType,elementType) { }


        /// <summary>
        /// Column maps are applied in the order they are added here.
        /// </summary>
        public void AddCollectionFieldFieldMap(string sourceLabel, string label)
        {
            CollectionFieldFieldMap map = new Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.CollectionFieldFieldMap(sourceLabel, label);
            _CollectionFields.Add(map);
        }
        
        protected override void SetValue(int id,  object val)
        {
            // The target manager is read from the element's current target field value, and the
            // translated rows are appended to it. Rows already in it are kept.
            ICollectionFieldListManager sourceVal = (ICollectionFieldListManager)val;
            ICollectionFieldListManager targetVal = Field.GetValue(id) as ICollectionFieldListManager;

            // Column maps are re-pointed for every element, because each element has its own pair
            // of managers.
            InitializeCollectionFieldFieldMaps(sourceVal, targetVal);

            TranslateCollectionData(sourceVal, targetVal);
            // Writes the same target manager object back after it was filled.
            base.SetValue(id, targetVal);
        }

        protected override void InitializeSourceData(IDomainDataSet dataSet)
        {
            Hashtable hashtable = new Hashtable();
            // One entry per source element id. Hashtable.Add would throw if an id repeated.
            HmIDCollection allIds = dataSet.SupportElementManager(SourceElementType).ElementIDs();
            foreach (int id in allIds)
            {
                hashtable.Add(id, SourceField.GetValue(id));
            }
            SetSourceData(hashtable);
        }


        private void InitializeCollectionFieldFieldMaps(ICollectionFieldListManager sourceManager, ICollectionFieldListManager manager)
        {
            foreach (CollectionFieldFieldMap map in _CollectionFields)
            {
                map.InitializeFields(sourceManager, manager);
            }
        }

        private void TranslateCollectionData(ICollectionFieldListManager sourceManager, ICollectionFieldListManager manager)
        {
            int count = sourceManager.Count;

            // Reads the rows through the in-memory DataTable, so a source manager of another
            // implementation throws InvalidCastException here.
            DataTable dt = ((InMemoryCollectionFieldListManagerBase)(object)sourceManager).DataTable;
            // Rows are walked in table order, so each source row fills the target row appended for
            // it; each map writes only the row just added.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                manager.Add();
                foreach (CollectionFieldFieldMap map in _CollectionFields)
                {
                    // manager.Count - 1 is the index of the row just appended. For example, with
                    // two rows already in the target, the first source row goes to index 2.
                    map.SetValueForIndex(manager.Count - 1, row);
                }
            }
        }
    }
}
