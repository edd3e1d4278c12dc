/*
 * Water-specific data source that adds a presentation units manager and a call to refresh all
 * cached minor losses.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IWaterDataSource : IDataSource
    {
        void UpdateAllCachedMinorlosses();
        IPresentationUnitsManager PresentationUnitsManager { get; }
    }
}
