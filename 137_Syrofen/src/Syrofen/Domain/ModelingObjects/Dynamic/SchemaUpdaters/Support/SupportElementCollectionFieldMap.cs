/*
 * Copies collection-valued support element fields, where each element's value is a table of rows.
 * For each element, SetValue binds the registered column mappings to the source and target
 * collection managers and appends one target row per source row. It then fills each new row column
 * by column and writes the target manager back through the base SetValue.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using System.Data;

using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class SupportElementCollectionFieldMap : SupportElementFieldMap
    {
        #region Fields
        /// <summary>
        /// Column mappings in registration order; each one is applied to every copied row.
        /// </summary>
        private List<CollectionFieldFieldMap> _CollectionFields = new List<CollectionFieldFieldMap>();
        #endregion

        #region Constructors
        public SupportElementCollectionFieldMap(string sourceLabel, string label, int sourceElementType, int elementType)
            : base(sourceLabel, label, sourceElementType, elementType)
        {
        }
        #endregion

        #region Methods
        public void AddCollectionFieldFieldMap(string sourceLabel, string label)
        {
            CollectionFieldFieldMap cffm = new CollectionFieldFieldMap(sourceLabel, label);
            _CollectionFields.Add(cffm);
        }
        protected override void SetValue(int id, object val)
        {
            // val is the value that InitializeSourceData stored for this id, cast to a collection
            // manager. The target manager is the one the target field already holds for the id,
            // and it is filled in place.
            ICollectionFieldListManager sourceManager = (ICollectionFieldListManager)val;
            ICollectionFieldListManager manager = Field.GetValue(id) as ICollectionFieldListManager;

            //Add colletion fields
            InitializeCollectionFieldFieldMaps(sourceManager, manager);
            TranslateCollectionData(sourceManager, manager);
            base.SetValue(id, manager);
        }
        protected override void InitializeSourceData(IDomainDataSet dataSet)
        {
            // Keys are the element ids of the source support type, and each value is the source
            // field's value for that id; Hashtable.Add throws if an id repeats.
            Hashtable ht = new Hashtable();
            HmIDCollection ids = dataSet.SupportElementManager(SourceElementType).ElementIDs();
            foreach (int id in ids)
            {
                ht.Add(id, SourceField.GetValue(id));
            }
            SetSourceData(ht);
        }
        private void InitializeCollectionFieldFieldMaps(ICollectionFieldListManager sourceManager, ICollectionFieldListManager manager)
        {
            foreach (CollectionFieldFieldMap cffm in _CollectionFields)
            {
                cffm.InitializeFields(sourceManager, manager);
            }
        }
        private void TranslateCollectionData(ICollectionFieldListManager sourceManager, ICollectionFieldListManager manager)
        {
            int rowCount = sourceManager.Count;
            // Rows are read from the source's DataTable, so the source manager must be an
            // in-memory manager; any other kind fails the cast.
            DataTable dt = ((InMemoryCollectionFieldListManagerBase)sourceManager).DataTable;
            // With an empty target and three source rows, target rows 0, 1 and 2 are written in
            // source order.
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                DataRow row = dt.Rows[r];
                // A target row is added before its values are set, and each map writes only the
                // row just added.
                manager.Add();
                foreach (CollectionFieldFieldMap cffm in _CollectionFields)
                {
                    cffm.SetValueForIndex(manager.Count - 1, row);
                }
            }
        }
        #endregion
    }
}
