/*
 * Defines the column schema for a list of gradually varied flow stations. SupportedFields returns
 * eight numeric fields: distance, depth, flow area, wetted perimeter, friction slope, velocity,
 * energy and invert elevation. Each is a Double with a numeric formatter, a unit and a default of
 * 0.0. New rows are created as GraduallyVariedFlowStationBase objects, which is also the type
 * reported by ElementType.
 */
using System;
using Syrofen.Domain;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Domain
{
    public class GVFStationElementManager : ObjectListManagerBase
    {
        public GVFStationElementManager()
        {
            
        }

        /// <summary>
        /// Builds a new collection on every call, in a fixed order that callers listing the fields
        /// will see.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            FieldCollection fc = new FieldCollection();

            fc.Add(NewDistanceField());
            fc.Add(NewDepthField());
            fc.Add(NewFlowAreaField());
            fc.Add(NewWettedPerimeterField());
            fc.Add(NewFrictionSlopeField());
            fc.Add(NewVelocityField());
            fc.Add(NewEnergyField());
            fc.Add(NewInvertElevationField());
            return fc;
        }

        public override Type ElementType
        {
            get { return typeof(GraduallyVariedFlowStationBase); }
        }

        /// <summary>
        /// Ignores aarrayArgs; every new row starts as a default GraduallyVariedFlowStationBase.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new GraduallyVariedFlowStationBase();
        }

        private IField NewDistanceField()
        {
            // Each field passes the same name twice, once to the definition and once to
            // ObjectListAttributeModel, so a rename must change both strings.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Distance", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Thousandths), Unit.Feet, null, "fmDistance", null, null, 0.0d), this, "Distance");
        }
            
		/// <summary>
		/// Depth is in feet and uses the Length_Thousandths formatter, like Distance.
		/// </summary>
		private IField NewDepthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Depth", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Thousandths), Unit.Feet, null, "fmDepth", null, null, 0.0d), this, "Depth");
        }

        private IField NewFlowAreaField()
        {
            // The only area field: it uses the Hydraulic_Area formatter and square feet.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("FlowArea", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Hydraulic_Area), Unit.SquareFeet, null, "fmFlowArea", null, null, 0.0d), this, "FlowArea");
        }

        private IField NewWettedPerimeterField()
        {
            // Wetted perimeter is a length, so it shares the Length_Thousandths formatter and feet
            // with Distance and Depth.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("WettedPerimeter", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Thousandths), Unit.Feet, null, "fmWettedPerimeter", null, null, 0.0d), this, "WettedPerimeter");
        }

        private IField NewFrictionSlopeField()
        {
            // Slope is stored in feet per foot, with the Slope formatter.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("FrictionSlope", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmFrictionSlope", null, null, 0.0d), this, "FrictionSlope");
        }

        private IField NewVelocityField()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Velocity", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity), Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0d), this, "Velocity");
        }

        private IField NewEnergyField()
        {
            // The attribute is named "Energy", but its formatter and label key refer to specific
            // energy; the unit is feet.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Energy", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SpecificEnergy), Unit.Feet, null, "fmSpecificEnergy", null, null, 0.0d), this, "Energy");
        }

        private IField NewInvertElevationField()
        {
            // Elevation has its own formatter but the same unit, feet, as the length fields.
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("InvertElevation", typeof(Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation), Unit.Feet, null, "fmInvertElevation", null, null, 0.0d), this, "InvertElevation");
        }
    }
}
