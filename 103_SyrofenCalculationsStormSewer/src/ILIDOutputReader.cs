/*
 * LID result queries selected by TimeVariantFieldType. A query can return one value, one element's
 * values over time, or values for all elements or a given id set at one time step. Min/max and
 * time-step queries are also declared.
 */
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support; 

namespace Syrofen.Calculations.StormSewer
{
    public interface ILIDOutputReader
    {
        double GetLIDResultValue(TimeVariantFieldType lidFieldType, int elementID, int scenarioID, int timeStepIndex);       
        double[] GetLIDResultValuesOverTime(TimeVariantFieldType lidFieldType, int elementID, int scenarioID);
        IDictionary GetLIDResultValues(TimeVariantFieldType lidFieldType, int scenarioID, int timeStepIndex);
        IDictionary GetLIDResultValuesForElementIDs(TimeVariantFieldType lidFieldType, HmIDCollection elementIDs, int scenarioID, int timeStepIndex);
        /// <summary>
        /// max and min are ref, not out, so callers must assign both before the call; max comes
        /// before min.
        /// </summary>
        bool GetLIDMinMaxValues(int scenarioID, int elementTypeID, TimeVariantFieldType lidFieldType, ref double max, ref double min);
        double[] GetTimeStepsInSeconds(int elementID, int scenarioID);
    }
}
