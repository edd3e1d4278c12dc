/*
 * Reads system-wide values as a single element with no water-quality slots, so every lookup uses
 * element index 0.
 */
namespace Syrofen.Calculations.SWMMResultReader
{
    /// <summary>
    /// The system-wide results (SystemResultsType), one set per reporting period.
    /// </summary>
    public class SystemResultFacade : ResultFacadeBase
    {
        public SystemResultFacade(DynamicResults dynamicResults)
            : base(dynamicResults, dynamicResults.systemAttributeMap, new int[0],
                   dynamicResults.SystemValuesOffset, dynamicResults.Header.NumberOfSystemResults)
        {
        }

        public float GetResultAttributeValue(SystemResultsType attribute, int timeStep)
        {
            // One record is fetched per call, so reading several attributes for the same step
            // fetches it again each time.
            return GetValue(GetRecord(0, timeStep), (int)attribute);
        }

        public float[] GetResultAttributeOverTime(SystemResultsType attribute)
        {
            return GetValueOverTime(0, (int)attribute);
        }
    }
}
