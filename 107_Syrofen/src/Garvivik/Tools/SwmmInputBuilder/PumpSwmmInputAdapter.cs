/*
 * Maps a storm pump to SWMM and adds on/off control logic to the pump row the base adapter builds.
 * The constructor resolves the ignore flag and the on and off elevation fields. BuildControls
 * turns both elevations into depths above the start node's bottom elevation. When the suction side
 * is a node it writes them into StartUpDepth and ShutOffDepth on the pump row; otherwise it
 * appends two text rules to Controls that compare the suction node's depth against them.
 */
using System;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.StormSewer;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class PumpSwmmInputAdapter : BasePumpSwmmInputAdapter
    {
        private IField m_PumpOnElevationField;
        private IField m_PumpOffElevationField;
        private IField m_PumpIgnoreControlsField;

        public PumpSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(el, domainDataSet, file, hhRunner, builder)
        {
            // Runs after the base constructor, so ElementType and the pump element are available
            // for resolving the fields.
            InitializeFieldsAndMaps();
        }

        /// <summary>
        /// Initializes the fields and maps.
        /// </summary>
        private void InitializeFieldsAndMaps()
        {
            m_PumpIgnoreControlsField = DynamicDomainDataSet.FieldManager.DomainElementField("Operational_IgnoreOnOffElevations", (int)AlternativeType.OperationalAlternative, ElementType);

            m_PumpOnElevationField = Pump.DomainElementField("Operational_OnElevation", "Operational");

            m_PumpOffElevationField = Pump.DomainElementField("Operational_OffElevation", "Operational");
        }

        protected override string PumpDefinitionIDLabel
        {
            get { return "Physical_PumpDefinitionID"; }
        }

        /// <summary>
        /// Gets the type of the domain element.
        /// </summary>
        /// <value>The type of the domain element.</value>
        protected override int ElementType
        {
            get { return (int)PumpType; }
        }


        protected override DomainElementType PumpType
        {
            // The storm pump (11), the type the builder gives this adapter.
            get { return DomainElementType.PumpElementManager; }
        }

        /// <summary>
        /// Builds the on/off controls of the pump.
        /// </summary>
        /// <param name="pumpRow"></param>
        protected override void BuildControls(SwmmInputRow pumpRow)
        {
            // With no start node there is nothing to measure depth against, so no controls are
            // written.
            if (StartID == 0)
                return;

            // When the ignore flag is set, the pump gets neither depth columns nor rules.
            if ((bool)m_PumpIgnoreControlsField.GetValue(Pump.Id))
                return;

            NetworkNode su = SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(StartID);
            double onElev = (double)m_PumpOnElevationField.GetValue(Pump.Id);
            // Elevations become depths above the start node bottom. For example, on 105 and off
            // 102 over a bottom of 100 give depths of 5 and 2.
            double onDepth = onElev - su.BottomElevation;

            double offElev = (double)m_PumpOffElevationField.GetValue(Pump.Id);
            double offDepth = offElev - su.BottomElevation;

            if (SuctionIsNode)
            {
                // Near-zero depths are snapped to exactly 0 before mapping, so floating-point
                // residue is not written out.
                MapUnitizedValueToSection(IsZero(onDepth), pumpRow, "StartUpDepth",
                    Unit.Feet);
                MapUnitizedValueToSection(IsZero(offDepth), pumpRow, "ShutOffDepth",
                    Unit.Feet);

                return;
            }
            // The rule depths are converted from feet into the file's elevation unit.
            Unit aUnit = UnitConversionManager.Current.UnitAt(InputFile.ElevationUnit);

            string toElevString(double val, Unit outputUnit)
            {
                return outputUnit.ConvertFrom(val, Unit.Feet).ToString(CultureInfo.InvariantCulture);
            }

            // This gives a rule that turns the pump ON at depth >= the on depth and OFF below the
            // off depth. Both rules reuse the same pump label.
            BuildControlsText(GetPumpLabel(), "ON", toElevString(onDepth, aUnit), ">=");
            BuildControlsText(GetPumpLabel(), "OFF", toElevString(offDepth, aUnit), "<");
        }

        /// <summary>
        /// Returns 0 for any value whose magnitude is below 1e-8; for example, 3e-9 becomes 0 and
        /// 0.5 is unchanged.
        /// </summary>
        private double IsZero(double val)
        {
            if (Math.Abs(val) < 1e-8)
                return 0.0;

            return val;
        }

        /// <summary>
        /// Builds a three-line rule named R&lt;pump&gt;_&lt;status&gt;: an IF line on the suction
        /// node depth and a THEN line setting the pump status. For example, "RULE RP1_ON", "IF NODE
        /// S DEPTH &gt;= 5" and "THEN PUMP P1 STATUS = ON".
        /// </summary>
        private void BuildControlsText(string pumpLabel, string status, string depth, string condition)
        {
            string temp = "RULE R" + pumpLabel + "_" + status + "\n";
            temp += "IF NODE " + SuctionNodeLabel + " DEPTH " + condition + " " + depth + "\n";
            temp += "THEN PUMP " + pumpLabel + " STATUS = " + status + "\n";
            Controls.Add(temp);
        }

        private IDomainElement Pump
        {
            get { return IDomainElement; }
        }

    }
}
