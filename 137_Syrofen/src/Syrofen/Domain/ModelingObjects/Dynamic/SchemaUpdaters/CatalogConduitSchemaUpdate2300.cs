using System;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class CatalogConduitSchemaUpdate2300 : SchemaUpdaterBase
    {
        public CatalogConduitSchemaUpdate2300(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new DataObjects.SchemaVersion(2, 3, 0, 0), dataSetType, progressIndicator)
        {
            InitializeMaps();
        }

        #region Privates and Protected

        private SchemaUpdaters.Support.SupportElementMap _CatalogConduitElementMap;

        #endregion

        #region Required by the base class

        private void InitializeMaps()
        {
            _CatalogConduitElementMap = new CatalogPipeCatalogConduitMap();          
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            //Run the pre update for all the subordinate elements
            _CatalogConduitElementMap.RunPreUpdate(dataSet);

            //Delete the old fields
            DeleteSupportElementField(1, "CatalogPipe_Manufacturer");
            DeleteSupportElementField(1, "CatalogPipe_Material");
            DeleteSupportElementField(1, "CrossSectionType");

            //Update the CatalogConduit Support Element Type
            DeleteSupportElementField(1, "CrossSectionType");
            // The type is fetched by its current number before SetName and SetId change it; the
            // cast to IElementTypeUpdatable throws InvalidCastException if the returned type does
            // not implement it.
            ISupportElementType catalogConduit = DataSetType.SupportElementType((int)SupportElementType.CatalogPipeElementManager);
            ((IElementTypeUpdatable)catalogConduit).SetName("CatalogConduit");
            ((IElementTypeUpdatable)catalogConduit).SetId(106);
        }

        /// <summary>
        /// Looks the field up by name on the given support element type and deletes it by ID only
        /// when the type reports it, so calling this for an absent field does nothing.
        /// </summary>
        protected void DeleteSupportElementField(int supportElementType, string fieldName)
        {
            ISupportElementType elementType = DataSetType.SupportElementType(supportElementType);
            IFieldType fieldType = elementType.FieldType(fieldName);
            if (fieldType != null)
            {
                elementType.DeleteFieldType(fieldType.Id);
            }
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _CatalogConduitElementMap.RunPostUpdate(dataSet);
        }
        #endregion
    }
}
