/*
 * Adds one runoff calculation to the disposable, licensed numerical engine contract. It takes a
 * file builder, a scenario ID, the input, report, map and result file names, feedback and a status
 * flag, and returns an array of strings.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.StormSewer.Domain
{
    #region ICSDNumericalEngine

    public interface ICSDNumericalEngine : INumericalEngine, IDisposable, ILicensedNumericalEngine
    {
        string[] CalculateEPARunoff(ISwmmRunoffFileBuilder builder, int aintScenarioId, string inputFilename, string reportFilename, string mapFilename, string resultFilename, IEngineFeedback engineFeedback, bool showStatus);
    }

    #endregion
}
