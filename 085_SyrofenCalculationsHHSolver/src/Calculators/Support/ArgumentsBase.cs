/*
 * Base for calculator arguments: an EventArgs carrying a scenario ID fixed at construction.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Support
{
    public abstract class ArgumentsBase : EventArgs, IArguments
    {
        public ArgumentsBase(int scenarioID)
        {
            ScenarioID = scenarioID;
        }

        public int ScenarioID { get; private set; }
    }
}
