using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Calculations.SWMM5.Helper;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Handles segmenting gravity links into multiple gravity links for conduits that contian laterals.
    /// </summary>
    public class GravityLinkSegmenter
    {
        private H2SLinkSwmmInputSection _H2SInputSection;
        private SwmmXSectionInputSection _CxInputSection;
        private SwmmConduitInputSection _ConduitInputSection;
        private GarvivikSwmmInputBuilder _GarvivikBuilder;

        private List<TapNode> _CurrentTaps;
        private SwmmInputRow _TemplateConduitRow;
        private SwmmInputRow _TemplateCxRow;

        private SwmmInputRow[] _CurrentConduitRows;
        private SwmmInputRow[] _CurrentConduitCxRows;
        private ListDictionary<int, TapNode> _LinkToTaps;

        #region initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="GravityLinkSegmenter"/> class.
        /// </summary>
        /// <param name="builder">The builder.</param>
        public GravityLinkSegmenter(GarvivikSwmmInputBuilder builder)
        {
            _GarvivikBuilder = builder;

            _ConduitInputSection = (SwmmConduitInputSection)InputFile.GetSection(SwmmSectionNames.CONDUITS);
            _CxInputSection = (SwmmXSectionInputSection)InputFile.GetSection(SwmmSectionNames.XSECTIONS);
            _H2SInputSection = (H2SLinkSwmmInputSection)InputFile.GetSection("H2S_Pipe");
        }

        /// <summary>
        /// Initializes the input rows to be used.  For each tap that exists, a new set of Conduit/Cx rows are created (this increases the amount of conduit
        /// rows that exist.
        /// </summary>
        /// <param name="elementID">The element ID of the conduit.</param>
        /// <param name="baseLabel">The base label used to generate conduit labels.</param>
        public void InitializeRows(int elementID, string baseLabel)
        {
            // Sorting is required because the length and connectivity mapping below assume the
            // taps are in a fixed order along the pipe.
            _CurrentTaps = LinkToTaps[elementID];
            _CurrentTaps.Sort();

            // N taps split the conduit into N+1 pieces; index 0 is the downstream piece and the
            // last index is the upstream piece.
            _CurrentConduitRows = new SwmmInputRow[_CurrentTaps.Count + 1];
            _CurrentConduitCxRows = new SwmmInputRow[_CurrentTaps.Count + 1];

            int startIndex = 0;
            int stopIndex = _CurrentConduitRows.Length - 1;

            for (int i = startIndex; i <= stopIndex; i++)
            {
                string conduitString = GetConduitString(i, baseLabel);
                // The first piece records the element ID, the last records its negative, and
                // pieces in between record -1. A single tap gives two pieces, recorded as ID and
                // -ID.
                if (i == startIndex)
                {
                    _GarvivikBuilder.Conduits.Add(elementID);
                }
                else if (i == stopIndex)
                {
                    _GarvivikBuilder.Conduits.Add(-elementID);
                }
                else
                {
                    _GarvivikBuilder.Conduits.Add(-1);
                }
                SwmmInputRow conduitInputRow = _ConduitInputSection.NewInputRow();
                conduitInputRow.SetValue(SwmmConduitInputSection.NAME, conduitString);
                _CurrentConduitRows[i] = conduitInputRow;

                SwmmInputRow conduitCxRow = _CxInputSection.NewInputRow();
                conduitCxRow.SetValue(SwmmXSectionInputSection.LINK, conduitString);
                _CurrentConduitCxRows[i] = conduitCxRow;

                // Row 0 becomes the template, so it has to be filled with the conduit's own
                // section and roughness before MapSectionData or MapRoughnessData copies it.
                if (i == startIndex)
                {
                    _TemplateConduitRow = conduitInputRow;
                    _TemplateCxRow = conduitCxRow;
                }
            }
        }

        /// <summary>
        /// Maps the connectivity of the conduit inputs.
        /// </summary>
        /// <param name="stopLabel">The stop label.</param>
        /// <param name="startLabel">The start label.</param>
        public void MapConnectivity(string stopLabel, string startLabel)
        {
            // This walks upstream from the stop node: each piece drains into the previous tap, or
            // into the stop node for piece 0. The final piece runs from the start node to the last
            // tap.
            string lastLabel = stopLabel;
            for (int i = 0; i < _CurrentTaps.Count; i++)
            {
                TapNode currentTap = _CurrentTaps[i];
                SwmmInputRow conduitRow = _CurrentConduitRows[i];

                conduitRow.SetValue(SwmmConduitInputSection.INLET_NODE, currentTap.Label);
                conduitRow.SetValue(SwmmConduitInputSection.OUTLET_NODE, lastLabel);

                lastLabel = currentTap.Label;
            }

            // This assumes at least one tap; with none, lastLabel is the stop label and the single
            // piece spans start to stop.
            SwmmInputRow lastCurrentConduit = _CurrentConduitRows[_CurrentConduitRows.Length - 1];
            lastCurrentConduit.SetValue(SwmmConduitInputSection.INLET_NODE, startLabel);
            lastCurrentConduit.SetValue(SwmmConduitInputSection.OUTLET_NODE, lastLabel);
        }

        /// <summary>
        /// Maps the flow restriction for the conduit inputs.
        /// </summary>
        /// <param name="maxFlow">The max flow.</param>
        public void MapMaxFlow(double maxFlow)
        {
            for (int i = 0; i < _CurrentConduitRows.Length; i++)
            {
                SwmmInputRow conduitRow = _CurrentConduitRows[i];
                conduitRow.SetValue(SwmmConduitInputSection.MAX_FLOW, maxFlow, Unit.CFS, InputFile.UnitSystem);
            }
        }

		/// <summary>
		/// Maps the initial flow rate for all Cx Inputs, since it's linked via the UI.
		/// </summary>
		/// <param name="initialFlow">The initial flow.</param>
		public void MapInitialFlow(double initialFlow)
		{
			for (int i = 0; i < _CurrentConduitRows.Length; i++)
			{
				SwmmInputRow conduitRow = _CurrentConduitRows[i];
				conduitRow.SetValue(SwmmConduitInputSection.INIT_FLOW, initialFlow, Unit.CFS, InputFile.UnitSystem);
			}
		}

        /// <summary>
        /// Maps the current conduit data to the generated conduits.  This method divides tap and length information
        /// to each of the pieces of conduit that make up the conduit.  This method will also adjust the offsets
        /// depending on the how much the conduit has been scaled.
        /// </summary>
        /// <param name="currentConduitData">The current conduit data.</param>
        public void MapCurrentConduitData(ConduitData currentConduitData)
        {
            double lengthConsumed = 0;
            double maxLength = currentConduitData.ScaledLength;

            for (int i = 0; i < _CurrentTaps.Count; i++)
            {
                TapNode currentTap = _CurrentTaps[i];
                // Taps are measured from the start node while pieces are filled from the stop end.
                // For example, a length of 100 with taps at 70 and 30 gives pieces of 30 and 40,
                // and the last piece gets the remaining 30.
                double currentConduitLength = maxLength - currentTap.LengthFromStartNode - lengthConsumed;
                lengthConsumed += currentConduitLength;
                SwmmInputRow conduitRow = _CurrentConduitRows[i];
                conduitRow.SetValue(SwmmConduitInputSection.LENGTH, currentConduitLength * currentConduitData.ScaleFactor, Unit.Feet, InputFile.UnitSystem);

                double inletOffset = 0;
                // Only the end pieces keep the conduit's real offsets; interior pieces meet their
                // taps at zero offset.
                double outletOffset = (i == 0) ? currentConduitData.StopOffset : 0;
                conduitRow.SetValue(SwmmConduitInputSection.INLET_HEIGHT, inletOffset, Unit.Feet, InputFile.UnitSystem);
                conduitRow.SetValue(SwmmConduitInputSection.OUTLET_HEIGHT, outletOffset, Unit.Feet, InputFile.UnitSystem);
            }

            // This throws if the conduit has no taps, so InitializeRows must only be called for
            // segmented links.
            TapNode lastTaps = _CurrentTaps[_CurrentTaps.Count - 1];
            SwmmInputRow lastConduitRow = _CurrentConduitRows[_CurrentConduitRows.Length - 1];

            lastConduitRow.SetValue(SwmmConduitInputSection.LENGTH, lastTaps.LengthFromStartNode * currentConduitData.ScaleFactor, Unit.Feet, InputFile.UnitSystem);
            lastConduitRow.SetValue(SwmmConduitInputSection.INLET_HEIGHT, currentConduitData.StartOffset, Unit.Feet, InputFile.UnitSystem);
            lastConduitRow.SetValue(SwmmConduitInputSection.OUTLET_HEIGHT, 0d, Unit.Feet, InputFile.UnitSystem);
        }

        /// <summary>
        /// Maps the section information to all the newly created Conduit Cx rows.
        /// </summary>
        public void MapSectionData()
        {
            // The loop starts at 1 because row 0 is the template the values are copied from.
            for (int i = 1; i < _CurrentConduitCxRows.Length; i++)
            {
                string[] maxFlowField = new string[] { SwmmXSectionInputSection.TYPE, "Geom1", "Geom2", "Geom3", "Geom4", "NumberOfBarrels" };
                _TemplateCxRow.CopyFieldsToDataRow(_CurrentConduitCxRows[i], maxFlowField);
            }
        }

        /// <summary>
        /// Maps the roughness information to all the newly created conduit rows.
        /// </summary>
        public void MapRoughnessData()
        {
            for (int i = 1; i < _CurrentConduitRows.Length; i++)
            {
                string[] maxFlowField = new string[] { SwmmConduitInputSection.MANNING_N };
                _TemplateConduitRow.CopyFieldsToDataRow(_CurrentConduitRows[i], maxFlowField);
            }
        }

        /// <summary>
        /// Maps the loss data.
        /// </summary>
        /// <param name="entrance">The entrance loss.</param>
        /// <param name="exit">The exit loss.</param>
        /// <param name="average">The average loss.</param>
        /// <param name="seepage">The seepage rate.</param>
        /// <param name="flapGate">Whether a flap gate is present.</param>
        public void MapLossData(double entrance, double exit, double average, double seepage, bool flapGate)
        {
            int startIndex = 0;
            int stopIndex = _CurrentConduitRows.Length - 1;

            for (int i = startIndex; i <= stopIndex; i++)
            {
                string conduitName = _CurrentConduitRows[i].GetValue(SwmmConduitInputSection.NAME);
                SwmmLossesInputSection lossInputSection = (SwmmLossesInputSection)InputFile.GetSection(SwmmSectionNames.LOSSES);
                SwmmInputRow row = lossInputSection.NewInputRow();
                row.SetValue(SwmmLossesInputSection.LINK, conduitName);

                // Exit loss, average loss and seepage go on the downstream piece (index 0), and
                // entrance loss goes on the upstream piece (the last index), so each loss is
                // counted once. The flap gate is written to every piece.
                if (i == startIndex)
                {
                    row.SetValue(SwmmLossesInputSection.OUTLET, exit.ToString(CultureInfo.InvariantCulture));
                    row.SetValue(SwmmLossesInputSection.AVERAGE, average.ToString(CultureInfo.InvariantCulture));
                    row.SetValue(SwmmLossesInputSection.SEEP_RATE, seepage, Unit.CFS, this.InputFile.UnitSystem);
                    
                }
                row.SetValue(SwmmLossesInputSection.FLAP_GATE, flapGate ? "YES" : "NO");
                if (i == stopIndex)
                {
                    row.SetValue(SwmmLossesInputSection.INLET, entrance.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Sets the water quality data.
        /// </summary>
        public void SetWaterQualityData(double temp, double loss, double coeff, 
                                        double bendAngle, double mimTactiveStress)
        {
            // Every piece gets identical H2S parameters, so the values are not divided by length.
            for (int i = 0; i < _CurrentConduitRows.Length; i++)
            {
                string conduitName = _CurrentConduitRows[i].GetValue(SwmmConduitInputSection.NAME);

                SwmmInputRow row = _H2SInputSection.NewInputRow();
                row.SetValue("Name", conduitName);
                row.SetValue(H2SLinkSwmmInputSection.H2S_TEMP, temp, Unit.Fahrenheit, InputFile.UnitSystem);
                row.SetValue(H2SLinkSwmmInputSection.H2S_LOSSFACTOR, loss.ToString(CultureInfo.InvariantCulture));
                row.SetValue(H2SLinkSwmmInputSection.H2S_FLUXCOE, coeff.ToString(CultureInfo.InvariantCulture));
                row.SetValue(H2SLinkSwmmInputSection.BEND_ANGLE, bendAngle.ToString(CultureInfo.InvariantCulture));
                row.SetValue(H2SLinkSwmmInputSection.MIN_TRACTIVE, mimTactiveStress.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion initialization

        #region helpers

        /// <summary>
        /// Gets the swmm input file.
        /// </summary>
        /// <value>The input file.</value>
        public SwmmInputFile InputFile
        {
            get
            {
                return _GarvivikBuilder.SwmmInputFile;
            }
        }

        /// <summary>
        /// Gets the template Conduit Input Row.
        /// </summary>
        public SwmmInputRow TemplateConduitRow
        {
            get
            {
                return _TemplateConduitRow;
            }
        }

        /// <summary>
        /// Gets the template Cx InputFile row.
        /// </summary>
        public SwmmInputRow TemplateCxRow
        {
            get
            {
                return _TemplateCxRow;
            }
        }

        private string GetConduitString(int index, string baseLabel)
        {
            // Pieces are numbered from 1 with two digits, for example "P1-01" and "P1-02".
            return string.Format("{0}-{1}", baseLabel, (index + 1).ToString("D2"));
        }

        /// <summary>
        /// Determines whether the link specified by the conduit ID is segmented.
        /// </summary>
        /// <param name="conduitID">The conduit ID.</param>
        public bool IsLinkSegmented(int conduitID)
        {
            // This checks the field rather than the property so that the dictionary is not created
            // just by querying it.
            return _LinkToTaps != null && _LinkToTaps.ContainsKey(conduitID);
        }

        /// <summary>
        /// Adds the tap node data to the rest of the taps for that segment.
        /// </summary>
        /// <param name="conduitID">The conduit ID.</param>
        /// <param name="tapNode">The tap node.</param>
        public void AddTapToLink(int conduitID, TapNode tapNode)
        {
            LinkToTaps.Add(conduitID, tapNode);
        }

        ListDictionary<int, TapNode> LinkToTaps
        {
            get
            {
                if (_LinkToTaps == null)
                {
                    _LinkToTaps = new ListDictionary<int, TapNode>();
                }

                return _LinkToTaps;
            }
        }

        #endregion helpers
    }
}
