/*
 * Gutter shape field that, after each shape change, gives the row a cross-section item ID unless
 * the row already has a positive one. An irregular gutter gets a fresh ID from the owning gutter
 * section list manager, and any other shape gets -1. The item-ID field is looked up by name on
 * first use and then cached.
 */
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Summary description for GutterShapeCollectionEnumeratedField.
    /// </summary>
    public class GutterShapeCollectionEnumeratedField : GenericCollectionEnumeratedField
    {
        #region Private Members 

        private IEditField m_fieldItemID; 

        #endregion

        private IEditField ItemIDField 
        { 
            get 
            { 
                if (m_fieldItemID == null) 
                    m_fieldItemID = (IEditField)CollectionFieldListManager.Field("GutterSectionCollection_CrossSectionIndex"); 
                return m_fieldItemID; 
            } 
        }

        private IGutterSectionCollectionFieldListManager GutterSectionCollectionFieldListManager
        {
            get
            {
                // Casts the manager passed at construction, which must implement
                // IGutterSectionCollectionFieldListManager or the cast throws.
                return (IGutterSectionCollectionFieldListManager)CollectionFieldListManager;
            }
        }

        #region Constructors

        public GutterShapeCollectionEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, 
            DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager) : 
            base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
        {
        }

        #endregion //Constructors

        #region IField Members

        public override void SetValue(int elementID, object value)
        {
            // The shape itself is stored first, and the item ID is adjusted afterwards.
            base.SetValue(elementID, value);

            object o = ItemIDField.GetValue(elementID); 

            // A row that already holds a positive int keeps that ID, so switching shapes back and
            // forth does not use up new IDs. A value of 0 or -1, or a value that is not an int,
            // falls through.
            if (o is int && (int)o > 0) 
                return; 

            // The value must unbox to GutterShapeTypeEnum, or the cast throws.
            if ((GutterShapeTypeEnum)value == GutterShapeTypeEnum.IrregularGutter) 
                ItemIDField.SetValue(elementID, GutterSectionCollectionFieldListManager.NextItemID()); 
            else 
                ItemIDField.SetValue(elementID, -1); 
        }
        #endregion
    }
}
