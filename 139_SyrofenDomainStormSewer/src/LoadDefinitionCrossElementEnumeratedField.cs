/*
 * Stores a load definition across elements and rewrites the row's sanitary hydrograph index after
 * every write. A sanitary-hydrograph row gets its own ItemID value copied into the index, and any
 * other definition gets -1. Unlike the collection field, an existing index is overwritten each
 * time. Members for picking the definition are built as support-element members over the dataset's
 * field manager. Clone builds a new instance on the same broker and list manager.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{

    /// <summary>
    /// sets the load definition specific values based on the load definition such as 
    /// hydrograph index
    /// </summary>
    public class LoadDefinitionCrossElementEnumeratedField : CrossElementFieldBase, IEnumeratedField
    {
        /// <summary>
        /// List manager whose ItemID and sanitary hydrograph index fields are read and written by
        /// row.
        /// </summary>
        private ICrossElementFieldListManager m_xeflm;
        private IField m_fieldID;
        private IField m_fieldItemID;

        public LoadDefinitionCrossElementEnumeratedField(IDomainDataSet domainDataSet, IFieldType collectionFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker, ICrossElementFieldListManager xeflm)
            : base(domainDataSet, collectionFieldType, crossElementFieldListManagerDataBroker) { m_xeflm = xeflm; }

        public override void SetValue(int elementID, object value)
        {
            // The base stores the definition before the index is derived from it.
            base.SetValue(elementID, value);

            // A null value fails this unboxing cast.
            if ((LoadDefinitionEnum)value == LoadDefinitionEnum.SanitaryHydrographType)
                SetItemID(elementID);
            else
                SetItemID(elementID, -1);
        }

        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] enumeratedMembers = FieldType.GetEnumeratedTypeMembers();
            // One member per enumerated type member, in the same order. Each is given element type
            // ID 0 and this field as its parent.
            IEnumeratedMember[] retval = new IEnumeratedMember[enumeratedMembers.Length];
            for (int i = 0; i < enumeratedMembers.Length; i++)
                retval[i] = new LoadDefinitionSupportElementEnumeratedMember(enumeratedMembers[i], this, 0, DomainDataSet.FieldManager);

            return retval;
        }

        public override object Clone()
        {
            // Passes the same list manager instance, so the clone and this field share it.
            return new LoadDefinitionCrossElementEnumeratedField(DomainDataSet, this.FieldType, CrossElementFieldListManagerDataBroker, CrossElementFieldListManager);
        }

        /// <summary>
        /// Copies the row's ItemID into the sanitary hydrograph index. The element ID from SetValue
        /// is used as the row index. The cast requires ItemID to hold a boxed int.
        /// </summary>
        private void SetItemID(int index)
        {
            IField id = CrossElementFieldListManager.Field("ItemID");
            SetItemID(index, (int)id.GetValue(index));
        }

        private void SetItemID(int index, int value)
        {
            // Looks the field up on every call instead of using the cached ItemID property. The
            // cast requires it to be editable.
            IField itemIDField = CrossElementFieldListManager.Field("SanitaryHydrographType_HydrographIndex");
            ((IEditField)itemIDField).SetValue(index, value);
        }

        private ICrossElementFieldListManager CrossElementFieldListManager
        { get { return m_xeflm; } }

        /// <summary>
        /// Caches the ElementID field on first access.
        /// </summary>
        private IField IDField
        {
            get
            {
                if (m_fieldID == null) m_fieldID = CrossElementFieldListManager.Field("ElementID");
                return m_fieldID;
            }
        }

        /// <summary>
        /// Caches the sanitary hydrograph index field on first access.
        /// </summary>
        private IField ItemID
        {
            get
            {
                if (m_fieldItemID == null) m_fieldItemID = CrossElementFieldListManager.Field("SanitaryHydrographType_HydrographIndex");
                return m_fieldItemID;
            }
        }
    }

}
