/*
 * Storm event element holding storm text fields, frequency and coefficient values, rainfall timing
 * and depth settings, and its rainfall curve both as an object and as a data header.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Rainfall
{
    public class StormEvent : HHElementBase, IStormEvent
    {
        #region Constructors

        public StormEvent(DataType fType, int ownerId, int id)
            : base(fType, ownerId, id)
        {
            // The text fields start as runs of spaces at fixed widths: Title 32 × 8 = 256
            // characters, StormTag 6, Freq 2 × 5 = 10 and UserTag 6. Nothing here enforces those
            // widths on later assignment.
            Title = string.Empty.PadRight(32 * 8);
            StormTag = string.Empty.PadRight(6);
            Freq = string.Empty.PadRight(2 * 5);
            UserTag = string.Empty.PadRight(6);
        }

        #endregion //Constructors

        #region Properties

        public string StormTag { get; set; }

        public string Title { get; set; }

        public string Freq { get; set; }

        public double Frequency { get; set; }

        public double MinTd { get; set; }

        public int UseCoeff { get; set; }

        public double eCoeff { get; set; }

        public double bCoeff { get; set; }

        public double dCoeff { get; set; }

        public string UserTag { get; set; }

        public double Depth { get; set; }

        public double TotalDepth { get; set; }

        public int nRainPts { get; set; }

        public double StartTime { get; set; }

        public double StepTime { get; set; }

        public double EndTime { get; set; }

        public double DurationTime { get; set; }

        public double DurationMultiplier { get; set; }

        public IRainfallCurve Rainfall { get; set; }

        public IDataHeader RainfallHeader{ get; set; }

        public Guid StormEventGuid { get; set; }

        /// <summary>
        /// Unlike RainfallCurveBase.ClimateMultiplier, this one has no initialiser and starts at
        /// 0.0.
        /// </summary>
        public double ClimateMultiplier { get; set; }
        #endregion //Properties
    }
}
