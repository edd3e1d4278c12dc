/*
 * Contract that turns LID results into a string, or reads their output files into a DataSet with
 * engine feedback.
 */
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.SWMM5
{
    public interface ILIDResultReaderWriter
    {
        string ProcessResults(IList<LIDResult> results);

        DataSet ProcessLIDOutputFIles(IList<LIDResult> results, IEngineFeedback engineFeedback);
    }
}
