/*
 * Builds a list of label and GUID entries for the class sizes stored on one catalog conduit,
 * reading that conduit's collection field through the data set's catalog conduit manager. An ID
 * below 1, or one the manager does not hold, yields an empty list instead of null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Library
{
    /// <summary>
    /// Tailored routines for less generic support tasks (more application specific).
    /// </summary>
    public static class CatalogConduitSizeLibrary
    {
        #region Public Methods

        /// <summary>
        /// Returns catalog condut sizes for a specified catalog conduit.
        /// </summary>
        /// <param name="domainDataSet">IDomainDataSet.</param>
        /// <param name="catalogConduitID">Catalog Conduit ID.</param>
        /// <returns>Returns catalog conduit sizes for a specified catalog conduit.</returns>
        public static IList GetCatalogConduitSizesFor(IDomainDataSet domainDataSet, int catalogConduitID)
        {
            if (catalogConduitID < 1)
            {
                return new ArrayList();
            }

            ISupportElementManager catalogConduitManager = domainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            if (catalogConduitManager.Exists(catalogConduitID) == false)
            {
               return new ArrayList();
            }

            IField classSizeCollectionField = catalogConduitManager.SupportElementField("ClassSizeCollection");
            // The field value for this conduit is itself a row collection manager; its Count gives
            // the number of size rows, indexed from 0.
            ICollectionFieldListManager classSizeCollectionFieldManager = (ICollectionFieldListManager)classSizeCollectionField.GetValue(catalogConduitID);

            // Both column fields are looked up once outside the loop and then read by row index,
            // so row i's GUID and label stay paired.
            IField guidField = classSizeCollectionFieldManager.Field("ClassSizeCollection_Guid");
            IField labelField = classSizeCollectionFieldManager.Field("ClassSizeCollection_Label");

            // Capacity is set to the row count; for example, three size rows give three entries in
            // collection order.
            IList catalogConduitSizes = new ArrayList(classSizeCollectionFieldManager.Count);
            for (int i = 0; i < classSizeCollectionFieldManager.Count; i++)
            {
                string guid = (string)guidField.GetValue(i);
                string label = (string)labelField.GetValue(i);
                // Each entry takes the label first and the GUID second, with the string type flag
                // set to Key.
                catalogConduitSizes.Add(new DictionaryEntryEx(label, guid, DictionaryEntryExStringType.Key));
            }

            return catalogConduitSizes;
        }

        #endregion
    }
}
