/*
 * Collects one channel section's results for output. StoreCrossSectionData keeps the section
 * description, and each row call appends one value to every one of thirteen parallel lists, so
 * position i in Segments, TotalFlows, Elevations and the rest all describe the same row.
 * AddRatingCurveRow is the rating-curve form of AddSegmentResults with the total-flow flag
 * cleared. Nothing here checks, sorts or removes rows; the lists only grow, in call order.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;

namespace Syrofen.Calculations.HHSolver.Output.Hydraulics.Channels
{
    /// <summary>
    /// Results of one channel section: its cross-section data as the section calculator stored it,
    /// and one row per rating curve or segment result, in the order the rows were added.
    /// </summary>
    public class ChannelOutput : HHOutputElementBase
    {
        public ChannelOutput(DataType fType, object uid, int modelingElementType, int elementTypeId, int id)
            : base(fType, uid, modelingElementType, elementTypeId, id)
        {
            // Every list starts empty, so a section with no rows still exposes thirteen non-null
            // lists of equal length.
            Segments = new List<int>();
            TotalFlows = new List<bool>();
            Elevations = new List<double>();
            ManningsDepths = new List<double>();
            SegmentNs = new List<double>();
            Flows = new List<double>();
            AverageVelocitys = new List<double>();
            Velocitys = new List<double>();
            Areas = new List<double>();
            TopWidths = new List<double>();
            WettedPerimeters = new List<double>();
            HydraulicDepths = new List<double>();
            FroudeNumbers = new List<double>();
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.Channels; }
        }

        /// <summary>
        /// Keeps the section's data by reference, as the irregular section writer reads it back.
        /// </summary>
        public void StoreCrossSectionData(IChannelCrossSection crossSection, CalcDataType qp, qType xSection,
            GroundType[] grnd, SubSectionType[] subSec, OthernType[,] othern)
        {
            // A second call replaces all six values together; nothing keeps the earlier set.
            CrossSection = crossSection;
            Qp = qp;
            this.xSection = xSection;
            GRND = grnd;
            SubSec = subSec;
            Othern = othern;
        }

        public void AddRatingCurveRow(int segment, double elevation, double depth, double n, double flow,
            double averageVelocity, double velocity, double area, double topWidth, double wettedPerimeter,
            double hydraulicDepth, double froudeNumber)
        {
            // Rating-curve rows always go in with totalFlow false, so TotalFlows tells them apart
            // from the summed rows that AddSegmentResults adds with the flag set.
            AddSegmentResults(segment, false, elevation, depth, n, flow, averageVelocity, velocity, area, topWidth,
                wettedPerimeter, hydraulicDepth, froudeNumber);
        }

        /// <summary>
        /// A row whose totalFlow flag is set sums the subsections at one elevation.
        /// </summary>
        public void AddSegmentResults(int segment, bool totalFlow, double elevation, double depth, double n, double flow,
            double averageVelocity, double velocity, double area, double topWidth, double wettedPerimeter,
            double hydraulicDepth, double froudeNumber)
        {
            // Each call adds exactly one entry to each list, which keeps all thirteen the same
            // length, equal to the number of rows added.
            Segments.Add(segment);
            TotalFlows.Add(totalFlow);
            Elevations.Add(elevation);
            ManningsDepths.Add(depth);
            SegmentNs.Add(n);
            Flows.Add(flow);
            AverageVelocitys.Add(averageVelocity);
            Velocitys.Add(velocity);
            Areas.Add(area);
            TopWidths.Add(topWidth);
            WettedPerimeters.Add(wettedPerimeter);
            HydraulicDepths.Add(hydraulicDepth);
            FroudeNumbers.Add(froudeNumber);
        }

        /// <summary>
        /// These six stay null until StoreCrossSectionData is called.
        /// </summary>
        public IChannelCrossSection CrossSection { get; private set; }
        public CalcDataType Qp { get; private set; }
        public qType xSection { get; private set; }
        public GroundType[] GRND { get; private set; }
        public SubSectionType[] SubSec { get; private set; }
        public OthernType[,] Othern { get; private set; }

        /// <summary>
        /// Index i of each of these lists belongs to the i-th row added; ManningsDepths holds the
        /// depth argument and SegmentNs the n argument.
        /// </summary>
        public IList<int> Segments { get; private set; }
        public IList<bool> TotalFlows { get; private set; }
        public IList<double> Elevations { get; private set; }
        public IList<double> ManningsDepths { get; private set; }
        public IList<double> SegmentNs { get; private set; }
        public IList<double> Flows { get; private set; }
        public IList<double> AverageVelocitys { get; private set; }
        public IList<double> Velocitys { get; private set; }
        public IList<double> Areas { get; private set; }
        public IList<double> TopWidths { get; private set; }
        public IList<double> WettedPerimeters { get; private set; }
        public IList<double> HydraulicDepths { get; private set; }
        public IList<double> FroudeNumbers { get; private set; }
    }
}
