/*
 * Writes one network node's loads into a SWMM input file as dry-weather-flow, inflow and
 * time-series rows. ApplyLoads is called once per node. It clears the per-node state, collects
 * catchment runoff and sanitary loads, and decides which loads can stay as a single SWMM pattern
 * and which must become hydrographs. Fixed and single-pattern loads go to a DWF row, optionally
 * with an INFLOWS baseline. All hydrographs are summed into one curve, written as a TIMESERIES and
 * referenced from the node's INFLOWS row. The current row fields are cleared after each node so
 * rows never carry over between nodes.
 */
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.SanitaryLoads;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class LoadsNodeSwmmInputAdapter
    {
        /// <summary>
        /// DWF pattern slots, filled in order hourly, daily, monthly, so a pattern's slot depends
        /// on which kinds exist.
        /// </summary>
        private readonly string[] TIME_PATTERN_FIELDS = new string[] { "TimePattern1", "TimePattern2", "TimePattern3" };

        /// <summary>
        /// Per-node state set by ApplyLoads and read by every helper, so helpers are valid only
        /// during an ApplyLoads call.
        /// </summary>
        private int _CurrentID;
        private string _CurrentLabel;
        private SwmmInputRow _CurrentInflowRow;
        private SwmmInputRow _CurrentDWFRow;
        /// <summary>
        /// Only positive values count as a fixed load; see HasFixedLoad.
        /// </summary>
        private double _CurrentFixedLoad;

        private IList<SanitaryLoadsManagerEntry> _Hydrographs;
        private IList<SanitaryLoadsManagerEntry> _PatternLoads;

        private Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex _SystemUnitIndex;

        private SwmmDWFInputSection _DWFInputSection;
        private SwmmInflowsInputSection _InflowsInputSection;
        private SwmmTimeSeriesInputSection _TimeSeriesInputSection;

        /// <summary>
        /// Null when built with the single-argument constructor, in which case no catchment runoff
        /// is added.
        /// </summary>
        private RunoffLoadBuilder2 _RunoffLoadBuilder;


        #region Constructor
        //this constructor does not build catchment runoff hydrographs
        public LoadsNodeSwmmInputAdapter(SwmmInputFile file)
            : this(file, null )
        {
        }

        public LoadsNodeSwmmInputAdapter(SwmmInputFile file, RunoffLoadBuilder2 runoffLoadBuiler)
        {
            // The three sections are fetched once by name and cast to their concrete types. A
            // section of another type throws InvalidCastException here.
            _RunoffLoadBuilder = runoffLoadBuiler;

            _DWFInputSection = (SwmmDWFInputSection)file.GetSection("DWF");
            _InflowsInputSection = (SwmmInflowsInputSection)file.GetSection("INFLOWS");
            _TimeSeriesInputSection = (SwmmTimeSeriesInputSection)file.GetSection("TIMESERIES");

            _SystemUnitIndex = file.UnitSystem;
        }
        #endregion

        /// <summary>
        /// The order matters here. Runoff is added first, then the sanitary loads are split and
        /// patterns are resolved, and only then is the case chosen from the remaining counts. With
        /// no fixed load and no patterns, no DWF row is written.
        /// </summary>
        public void ApplyLoads(int nodeID, string nodeLabel)
        {
            
            this.ResetLists();
            _CurrentID = nodeID;
            _CurrentLabel = nodeLabel;

            ProcessCatchmentHydrographs();

            // SplitLoads fills the freshly created lists, so ResetLists must run before it.
            SanitaryLoadsNode loadtree = SwmmDataHelper.Instance.SanitaryNodeFactory.GetLoadNodeForElement(nodeID);
            if (loadtree.Count > 0)
            {
                loadtree.SplitLoads(out _CurrentFixedLoad, _PatternLoads, _Hydrographs);

                ProcessPatterns();

                if (HasFixedLoad && HasNoPatternLoads)
                {
                    ApplyFixedLoadOnly();
                }
                else if (HasOnePatternLoad && !HasFixedLoad)
                {
                    ApplySinglePatternLoad(_PatternLoads[0]);
                }
                else if (HasOnePatternLoad && HasFixedLoad)
                {
                    // Fixed load plus one pattern puts the pattern in the DWF row and the fixed
                    // load as the INFLOWS baseline.
                    ApplyFixedLoadAndPattern();
                }
            }

            if (HasHydrographs)
            {
                // Runs after the branches above, so it reuses an inflow row created by the
                // fixed-plus-pattern case instead of adding a second one.
                this.ApplyHydrographs();
            }
            
            // Clearing the rows makes the next node start new DWF and INFLOWS rows instead of
            // overwriting this node's.
            ResetRows();

        }

        private void ResetLists()
        {
            _Hydrographs = new List<SanitaryLoadsManagerEntry>();
            _PatternLoads = new List<SanitaryLoadsManagerEntry>();
            _CurrentFixedLoad = 0;
        }

        private void ResetRows()
        {
            _CurrentInflowRow = null;
            _CurrentDWFRow = null;
        }

        /// <summary>
        /// Moves patterns that SWMM cannot express into hydrographs, then keeps a pattern only if
        /// exactly one remains. Example: three patterns with one invalid leaves two, so both are
        /// also converted and the list ends empty. Two patterns with one invalid leaves one, which
        /// stays a DWF pattern.
        /// </summary>
        private void ProcessPatterns()
        {
            List<SanitaryLoadsManagerEntry> entriesToConvert = new List<SanitaryLoadsManagerEntry>(_PatternLoads.Count);

            //evaluate pattern convertion criteria
            foreach (SanitaryLoadsManagerEntry patternEntry in _PatternLoads)
            {
                if (!IsSwmmValidPattern(patternEntry.PatternID.Value))  //pattern is not valid for swmm, we'll put them to timeseries
                {
                    entriesToConvert.Add(patternEntry);
                }

            }

            //remove pattern entries
            foreach (SanitaryLoadsManagerEntry removeEntry in entriesToConvert)
            {
                _PatternLoads.Remove(removeEntry);
                ConvertPatternEntryToHydrograph(removeEntry);
            }

            //convert remaining loads to timeseries only if multiple loads exist, otherwise we'll just apply the single pattern
            if (HasMultiplePatternLoads)  
            {
                foreach (SanitaryLoadsManagerEntry entry in _PatternLoads)
                {
                    ConvertPatternEntryToHydrograph(entry);
                }
                _PatternLoads.Clear();
            }
        }

        /// <summary>
        /// Wraps the runoff curve from the builder as a hydrograph entry, so it is summed with the
        /// sanitary hydrographs.
        /// </summary>
        private void ProcessCatchmentHydrographs()
        {
            if (_RunoffLoadBuilder != null && _RunoffLoadBuilder.HasNonEpaCatchmentLoads(_CurrentID))
            {
                SanitaryLoadsManagerEntry nonEpaCatchmentLoad = new SanitaryLoadsManagerEntry(LoadDefinitionEnum.SanitaryHydrographType);
                nonEpaCatchmentLoad.Hydrograph = _RunoffLoadBuilder.GetHydrographLoadsForNode(_CurrentID);
                this._Hydrographs.Add(nonEpaCatchmentLoad);
            }
        }

        /// <summary>
        /// Expands the pattern over the whole simulation, scaled by the base load in cfs and
        /// starting at the simulation start time.
        /// </summary>
        private void ConvertPatternEntryToHydrograph(SanitaryLoadsManagerEntry patternEntry)
        {
            SanitaryLoadsManagerEntry hydrographEntry = new SanitaryLoadsManagerEntry(LoadDefinitionEnum.SanitaryHydrographType);
            CachedPattern cachedPattern = PatternReader.Instance.BuildPattern(patternEntry.PatternID.Value);

            hydrographEntry.Hydrograph = SwmmExportLibrary.BuildPatternHydrograph(cachedPattern, patternEntry.BaseLoadInCfs, SwmmDataHelper.Instance.SimData.DurationInHours, SwmmDataHelper.Instance.SimData.StartDateTime);
            _Hydrographs.Add(hydrographEntry);
        }

        /// <summary>
        /// Builds a flat curve from hour 0 to the simulation duration at the fixed load. It then
        /// zeroes the fixed load so HasFixedLoad no longer reports it as a DWF load.
        /// </summary>
        private void ConvertFixedLoadToHydrograph()
        {
            ICurve curve = new Curve(default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));
            curve.AddPoint(0, this._CurrentFixedLoad);
            curve.AddPoint(SwmmDataHelper.Instance.SimData.DurationInHours, this._CurrentFixedLoad);
            SanitaryLoadsManagerEntry hydrographEntry = new SanitaryLoadsManagerEntry(LoadDefinitionEnum.SanitaryHydrographType);
            hydrographEntry.Hydrograph = curve;
            this._Hydrographs.Add(hydrographEntry);

            this._CurrentFixedLoad = 0;
        }

        private bool IsSwmmValidPattern(int patternID)
        {
            return PatternReader.Instance.IsSwmmValidSwmmPattern(patternID);
        }

        /// <summary>
        /// Emits one TIMESERIES row per curve point under the same name. Times are written in hours
        /// with invariant culture so the decimal separator never depends on the machine locale.
        /// Values are converted from cfs into the file's unit system.
        /// </summary>
        protected void BuildTimeSeriesFromCurve(string timeSeriesLabel, ICurve curve)
        {
            ((Curve)curve).XWorkingUnit = Unit.Hours;  


            foreach (CurvePoint point in curve)
            {
                SwmmInputRow tsRow = _TimeSeriesInputSection.NewInputRow();
                tsRow.SetValue("Name", timeSeriesLabel);
                tsRow.SetValue("Time", point.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                tsRow.SetValue("Value", point.Y, Unit.CFS, _SystemUnitIndex );
            }
        }

        private void ApplyFixedLoadOnly()
        {
            this.InitializeDWFRow();
            this._CurrentDWFRow.SetValue("AverageValue", this._CurrentFixedLoad, Unit.CFS, _SystemUnitIndex);
        }

        private void ApplyFixedLoadAndPattern()
        {
            ApplySinglePatternLoad(_PatternLoads[0]);
            InflowRow.SetValue("BaselineValue", _CurrentFixedLoad, Unit.CFS, _SystemUnitIndex);
        }



        /// <summary>
        /// The pattern is written to the file if needed before it is referenced by its quoted
        /// labels in the DWF row.
        /// </summary>
        private void ApplySinglePatternLoad(SanitaryLoadsManagerEntry patternEntry)
        {
            int patternID = patternEntry.PatternID.Value;
            CachedPattern cachedPattern = PatternDataManager.Instance.GetPatternData(patternID);
            PatternDataManager.Instance.WritePatternIfNeeded(patternID);

            InitializeDWFRow();
            _CurrentDWFRow.SetValue("AverageValue", patternEntry.BaseLoadInCfs, Unit.CFS, _SystemUnitIndex);
            int timePatternIndex = 0;
            // Example: no hourly but daily and monthly present gives TimePattern1 = daily and
            // TimePattern2 = monthly. Monthly is always the last slot, so its index is not
            // advanced.
            if (cachedPattern.HasHourly)
            {
                _CurrentDWFRow.SetValue(TIME_PATTERN_FIELDS[timePatternIndex++], this.PatternNameInQuotes(cachedPattern.Pattern_Hourly_Label));
            }
            if (cachedPattern.HasDaily)
            {
                _CurrentDWFRow.SetValue(TIME_PATTERN_FIELDS[timePatternIndex++], this.PatternNameInQuotes(cachedPattern.Pattern_Daily_Label));
            }
            if (cachedPattern.HasMonthly)
            {
                _CurrentDWFRow.SetValue(TIME_PATTERN_FIELDS[timePatternIndex], this.PatternNameInQuotes(cachedPattern.Pattern_Monthly_Label));
            }

        }

        /// <summary>
        /// Requires at least one hydrograph, which ApplyLoads guarantees through HasHydrographs.
        /// The first curve seeds the sum and each later one is added pairwise.
        /// </summary>
        private void ApplyHydrographs()
        {
            
            //add all curves together
            ICurve hydrographCurve = _Hydrographs[0].Hydrograph;
            Syrofen.Calculations.SWMM5.Helper.CurveAdder curveAdder = new Syrofen.Calculations.SWMM5.Helper.CurveAdder();
            for (int i = 1; i < _Hydrographs.Count; i++)
            {
                hydrographCurve = curveAdder.AddCurves(hydrographCurve, _Hydrographs[i].Hydrograph);
            }

            if (_CurrentInflowRow == null) InitializeInflowRow();
            // Example: node label N12 gives time series name N12_Inflow_Ts, which links the
            // INFLOWS row to its TIMESERIES rows.
            string timeSeriesLabel = string.Format("{0}_Inflow_Ts", this._CurrentLabel);
            _CurrentInflowRow.SetValue("TimeSeries", timeSeriesLabel );

            this.BuildTimeSeriesFromCurve( timeSeriesLabel, hydrographCurve);
        }


        #region Helper Methods
        private void InitializeInflowRow()
        {
            this._CurrentInflowRow = _InflowsInputSection.NewInputRow();
            this._CurrentInflowRow.SetValue("Node", this._CurrentLabel);
            // FLOW marks the inflow row as carrying flow.
            this._CurrentInflowRow.SetValue("Parameter", "FLOW");
        }

        private void InitializeDWFRow()
        {
            this._CurrentDWFRow = _DWFInputSection.NewInputRow();
            this._CurrentDWFRow.SetValue("Node", this._CurrentLabel);
        }
        /// <summary>
        /// Quoting keeps the label as a single field in the SWMM row, even if it contains spaces.
        /// </summary>
        private string PatternNameInQuotes(string patternName)
        {
            return string.Format("\"{0}\"", patternName);
        }
        #endregion

        #region Properties

        private bool HasOnePatternLoad
        {
            get { return _PatternLoads.Count == 1; }
        }

        private bool HasNoPatternLoads
        {
            get { return _PatternLoads.Count == 0; }
        }

        private bool HasMultiplePatternLoads
        {
            get { return _PatternLoads.Count > 1; }
        }

        private bool HasFixedLoad
        {
            get { return _CurrentFixedLoad > 0;  }
        }

        private bool HasHydrographs
        {
            get { return _Hydrographs.Count > 0; }
        }

        /// <summary>
        /// Creates the DWF row on first access, unlike _CurrentDWFRow, which may be null.
        /// </summary>
        private SwmmInputRow DWFRow
        {
            get
            {
                if (_CurrentDWFRow == null)
                {
                    InitializeDWFRow();
                }
                return _CurrentDWFRow;
            }
        }

        /// <summary>
        /// Lazily creates the inflow row, so the baseline and the time series of one node share a
        /// row.
        /// </summary>
        private SwmmInputRow InflowRow
        {
            get
            {
                if (_CurrentInflowRow == null)
                {
                    InitializeInflowRow();
                }
                return _CurrentInflowRow;
            }
        }
        #endregion
    }
}
