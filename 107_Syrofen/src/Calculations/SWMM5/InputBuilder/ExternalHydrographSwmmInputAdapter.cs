/*
 * Writes externally supplied hydrographs for one catchment into the TIMESERIES section of a SWMM
 * input file. A caller first passes the catchment ID and a hydrograph list to
 * SetExternalHydrographs, which keeps up to two of them in fields. BuildSwmmInputSections then
 * emits one named time series per stored hydrograph, with one row per hydrograph row. The
 * catchment ID also feeds CurrentID and CurrentLabel, which identify the element to the base
 * adapter.
 */
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.SwmmInputBuilder;
using Syrofen.SwmmRunoffCalculator;

namespace Syrofen.Calculations.SWMM5.InputBuilder
{
    public class ExternalHydrographSwmmInputAdapter : GarvivikSwmmInputAdapter
    {
        private int m_catchmentDomainElementID;
        private IHydrograph m_totalUntreatedAreaHydrograph;
        private IHydrograph m_totalUntreatedImperviousAreaHydrograph;

        private const string _UntreatedAreaHydrograph = "TOTHYDR1";
        private const string _UntreatedImperviousAreaHydrograph = "IMPHYDR2";
        
        public ExternalHydrographSwmmInputAdapter(DynamicDomainDataSet proj, SwmmInputFile file, GarvivikSwmmInputBuilder builder) : base(proj, file, builder) { }

        /// <summary>
        /// Only the first two list entries are used: index 0 becomes the untreated-area series and
        /// index 1 the untreated impervious series, and an empty list stores only the ID.
        /// </summary>
        public void SetExternalHydrographs(int catchmentID, IList<IHydrograph> externalHydrographs)
        {
            m_catchmentDomainElementID = catchmentID;
            if (externalHydrographs.Count > 0)
            {
                m_totalUntreatedAreaHydrograph = externalHydrographs[0];
            }
            if (externalHydrographs.Count > 1)
            {
                m_totalUntreatedImperviousAreaHydrograph = externalHydrographs[1];
            }
        }

        public override int CurrentID
        {
            get { return m_catchmentDomainElementID; }
        }

        protected override string CurrentLabel
        {
            get { return GetElementLabel(m_catchmentDomainElementID); }
        }

        protected override int ElementType
        {
            get { return (int)Syrofen.Domain.DomainElementType.CatchmentElementManager; }
        }

        /// <summary>
        /// Each stored hydrograph gets its own series suffix, 1 or 2, so the two series names never
        /// collide; a null field, as when fewer hydrographs were set, is skipped.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            SwmmRainGageInputSection regSect= (SwmmRainGageInputSection) InputFile.GetSection("RAINGAGES");
            if (m_totalUntreatedAreaHydrograph!=  null)
            {
                this.WriteOutTimeSeries(m_totalUntreatedAreaHydrograph, 1);
            }
            if (m_totalUntreatedImperviousAreaHydrograph != null)
            {
                this.WriteOutTimeSeries(m_totalUntreatedImperviousAreaHydrograph, 2);
            }
        }

        private void WriteOutTimeSeries(IHydrograph extHydrograph, int hydIndex)
        {
            SwmmTimeSeriesInputSection tsInput = (SwmmTimeSeriesInputSection) InputFile.GetSection("TIMESERIES");
            double startTime = extHydrograph.StartTime;
            double timeStep = extHydrograph.Increment;
            ITimeSeries table = extHydrograph.Series;
            for (int i = 0; i<extHydrograph.nRows; i++)
            {
                SwmmInputRow row = tsInput.NewInputRow();
                // Row times are evenly spaced from the start: with StartTime 0 and Increment 5,
                // row 3 lands at 15.
                double curTime = startTime + timeStep * (i);
                string swmmFormattedString = SwmmRunoffFileBuilder.BuildTimeStep(curTime);
                // Catchment 42 with index 2 gives the series name 42_EXTHYDR2, which all rows of
                // that hydrograph share.
                row.SetValue("Name", m_catchmentDomainElementID.ToString(CultureInfo.InvariantCulture) + "_EXTHYDR" + hydIndex.ToString(CultureInfo.InvariantCulture));
                row.SetValue("Date", "          ");
                row.SetValue("Time", swmmFormattedString);
                double flow = table[i].Flow;
                row.SetValue("Value", flow.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
