/*
 * Contract for a stored, namable header over time-variant LID results. It holds the time steps in
 * seconds and their count, the element IDs and their count, per-element arrays of supported
 * time-step indices, a long offset for reading values over time, a read flag, and statistics per
 * field and statistic type.
 */
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5
{
    public interface ILIDTimeVariantHeader : IStorageElement, IStorageAtom, INamable
    {
        int NumberOfTimeSteps { get; }
        void SetTimeStepsInSeconds(double[] timeStepsInSeconds);
        double[] TimeStepsInSeconds { get; }
        int NumberOfElements { get; }
        long GetValuesOverTimeOffset { get; }
        IList<int> ElementIDs { get; }
        void AddElementIDSupportedTimeStepIndices(int elementID, int[] indices);
        int TimeStepIndexForElementIDAt(int elementID, double timeStepInSeconds);
        bool IsRead { get; }

        void AddStatistic(LIDFieldType fieldType, double[] statistics);
        double StatisticFor(Syrofen.Domain.StatisticType statisticType, LIDFieldType fieldType);
    }
}
