/*
 * Holds one hydrograph produced by the solver as an output element of the hydrographs section. The
 * constructor ties it to a scenario-owned series through the base class, and a single
 * SetHydrographProperties call then fills every value. Until that call, the numbers stay 0 and
 * Flows stays null.
 */
#region Dependencies

using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Common;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Domain;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Calculations.HHSolver.Output.Common
{
    public class HydrographOutput : HHOutputElementBase
    {

        #region Construction

        public HydrographOutput(object uid, int ownerId, int id)
            : base(DataType.SERIES,
            uid, (int)ModelingElementType.Scenario, (int)NetworkObjectType.Series,
            ownerId, id)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Time, increment and volume values are rounded to whole numbers with midpoints away from
        /// zero, so 12.5 becomes 13 and -12.5 becomes -13. Calling again replaces every value.
        /// </summary>
        public void SetHydrographProperties(double startTime,
                                            double increment,
                                            double endTime,
                                            double volume,
                                            double timeToPeak,
                                            double peakFlow,
                                            double[] flows)
        {
            StartTime = Math.Round(startTime, 0, MidpointRounding.AwayFromZero);
            Increment = Math.Round(increment, 0, MidpointRounding.AwayFromZero);
            EndTime = Math.Round(endTime, 0, MidpointRounding.AwayFromZero);
            // Peak flow is the one scalar kept unrounded.
            Qp = peakFlow;
            TpH = Math.Round(timeToPeak, 0, MidpointRounding.AwayFromZero);
            Vh = Math.Round(volume, 0, MidpointRounding.AwayFromZero);
            // The caller's array reference is stored, so later changes to that array show through
            // Flows.
            Flows = flows;
        }

        #endregion

        #region Properties

        #region IHHOutputElement Members

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.Hydrographs; }
        }

        #endregion

        public double StartTime { get; private set; }

        public double Increment { get; private set; }

        public double EndTime { get; private set; }

        public double Qp { get; private set; }

        public double TpH { get; private set; }

        public double Vh { get; private set; }

        public double[] Flows { get; private set; }

        #endregion
    }
}
