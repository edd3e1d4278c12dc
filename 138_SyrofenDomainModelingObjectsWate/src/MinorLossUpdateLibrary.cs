/*
 * Recomputes cached composite minor-loss coefficients across every data set of the given type. For
 * each listed element type name it looks up the physical MinorLossCoefficientCollection field.
 * When that field is a MinorLossCollectionField, its bulk recomputation runs over all physical
 * alternatives.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public static class MinorLossUpdateLibrary
    {
        public static void UpdateAllCachedMinorlosses(IDomainDataSetManager domainDataSetManager, int activeDataSetTypeID,
            string[] typeNames)
        {
            DomainDataSetCollection oDataSets = domainDataSetManager.DomainDataSets(activeDataSetTypeID);
            foreach (IDomainDataSet oDomainDataSet in oDataSets)
            {
                for (int i = 0; i < typeNames.Length; i++)
                {
                    IField subF = oDomainDataSet.FieldManager.DomainElementField("MinorLossCoefficientCollection",
                        "Physical", typeNames[i]);
                    MinorLossCollectionField fld = subF as MinorLossCollectionField;
                    // Fields of any other class are skipped without error.
                    if (fld != null)
                    {
                        fld.BulkReComputeCachedCoefficient();
                    }
                }
            }
        }
    }
}
