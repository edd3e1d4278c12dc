/*
 * Exposes the list of LID results that have output files.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMM5
{
    public interface ILIDOutputManager
    {
       IList<LIDResult> LIDsWithOutputFiles { get; }
    }
}
