/*
 * Describes the columns of a rating table whose rows are GrateInletInSagRatingElement objects,
 * filling in the RatingTableElementManagerBase contract. SupportedFields assembles eleven
 * double-valued columns, each built by its own private creator from an attribute definition (name,
 * numeric formatter, storage unit, label key) bound to this manager under a member name.
 * NewElement supplies blank rows, ElementType reports their type, and CurrentElement returns the
 * last row held in Elements(). The class keeps no state of its own beyond what the base class
 * holds.
 */
using System;

using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FlowMaster.Domain.RatingElements.Inlets;


namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
	public class GrateInletInSagRatingTableElementManager : RatingTableElementManagerBase
	{
		public GrateInletInSagRatingTableElementManager()
		{

		}

		public override FieldCollection SupportedFields()
		{

			// A new collection and new field objects are built on every call, so separate calls
			// never share field instances; the order of the Add calls below is the order of the
			// returned collection.
			FieldCollection fieldCollection = new FieldCollection();

			fieldCollection.Add(NewDischargeField());
			fieldCollection.Add(NewSpreadField());
			fieldCollection.Add(NewGutterWidthField());
			fieldCollection.Add(NewGutterCrossSlopeModel());
			fieldCollection.Add(NewRoadCrossSlopeModel());
			fieldCollection.Add(NewGrateWidthField());
			fieldCollection.Add(NewGrateLengthField());
			fieldCollection.Add(NewLocalDepressionField());
			fieldCollection.Add(NewLocalDepressionWidthField());
			fieldCollection.Add(NewCloggingField());
			fieldCollection.Add(NewDepthField());

			return fieldCollection;
		}

		public override Type ElementType
		{
			get
			{
				// Reports the same type that NewElement constructs, since both describe the rows
				// of this table.
				return typeof(GrateInletInSagRatingElement);
			}
		}

		public GrateInletInSagRatingElement CurrentElement
		{
			get
			{
				// Reads position Count - 1, so with three rows it returns Elements()[2]; with no
				// rows the index would be -1, so an element has to be added before this is read.
				return (GrateInletInSagRatingElement)Elements()[Count - 1];
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The argument array is not used; each new row starts as a default-constructed
			// element.
			return new GrateInletInSagRatingElement();
		}

		#region Field Creators

		private IField NewDischargeField()
		{
			// Each creator has the same shape: definition name, double value type, a formatter
			// name looked up from NumericFormatterLibrary, the unit the value is stored in, an
			// fm-prefixed label key, two nulls and 0.0, then this manager and the bound name.
			// Discharge is stored in cubic feet per second.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Discharge", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0), this, "Discharge");
		}

		private IField NewSpreadField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Spread", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), Unit.Feet, null, "fmSpread", null, null, 0.0), this, "Spread");
		}

		private IField NewGutterWidthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GutterWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Unit.Feet, null, "fmGutterWidth", null, null, 0.0), this, "GutterWidth");
		}

		private IField NewGutterCrossSlopeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GutterCrossSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmGutterCrossSlope", null, null, 0.0), this, "GutterCrossSlope");
		}

		private IField NewRoadCrossSlopeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoadCrossSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmRoadCrossSlope", null, null, 0.0), this, "RoadCrossSlope");
		}

		private IField NewGrateWidthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GrateWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Unit.Feet, null, "fmGrateWidth", null, null, 0.0), this, "GrateWidth");
		}

		private IField NewGrateLengthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GrateLength", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), Unit.Feet, null, "fmGrateLength", null, null, 0.0), this, "GrateLength");
		}

		private IField NewLocalDepressionField()
		{
			// The formatter and the unit are chosen independently: local depression uses the
			// DistanceLarge formatter but is still stored in feet, as the grate and gutter widths
			// are with the Width formatter.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("LocalDepression", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DistanceLarge), Unit.Feet, null, "fmLocalDepression", null, null, 0.0), this, "LocalDepression");
		}

		private IField NewLocalDepressionWidthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("LocalDepressionWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DistanceLarge), Unit.Feet, null, "fmLocalDepressionWidth", null, null, 0.0), this, "LocalDepressionWidth");
		}

		private IField NewCloggingField()
		{
			// Clogging is stored as a unitless percentage, not in a length unit like the geometry
			// columns above.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Clogging", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage), Unit.UnitlessPercent, null, "fmClogging", null, null, 0.0), this, "Clogging");
		}

		private IField NewDepthField()
		{
			// Depth is listed last, after all the geometry columns, so it is the final entry in
			// SupportedFields.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Depth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth), Unit.Feet, null, "fmDepth", null, null, 0.0), this, "Depth");
		}

		#endregion Field Creators

	}
}
