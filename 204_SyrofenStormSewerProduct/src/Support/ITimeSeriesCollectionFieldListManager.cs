/*
 * A collection list manager loaded either by id, or from time and value arrays together with a
 * field-name prefix, a storage unit index and a numeric formatter name.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.Support
{
    public interface ITimeSeriesCollectionFieldListManager : ICollectionFieldListManager
    {
        void Load(int id);
        void Load(double [] times, double [] values, string fieldNamePrefix, UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName);
    }
}
