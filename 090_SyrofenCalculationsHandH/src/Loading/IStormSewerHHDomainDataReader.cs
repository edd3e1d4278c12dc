/*
 * Reader contract that adds a setter and a matching getter for an LID output manager to the data
 * and header reader contracts.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HandH.Loading;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.HandH.Loading.Support;

namespace Syrofen.Calculations.HandH.Loading
{
    public interface IStormSewerHHDomainDataReader : IDataReader, IDataHeaderReader
    {
        void SetLIDOutputManager(ILIDOutputManager lidManager);
        ILIDOutputManager GetLIDOutputManager();
    }
}
