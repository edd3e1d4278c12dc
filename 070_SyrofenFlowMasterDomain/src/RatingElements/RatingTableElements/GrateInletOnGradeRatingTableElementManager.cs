/*
 * Describes the columns of a rating table whose rows are GrateInletOnGradeRatingElement objects,
 * filling in the RatingTableElementManagerBase contract. SupportedFields returns eleven
 * double-valued columns, each made by a private creator that pairs an attribute definition (name,
 * formatter, storage unit, label key) with this manager and a bound name. NewElement creates blank
 * rows of the type ElementType reports, and CurrentElement returns the last row in Elements().
 * Unlike the in-sag table, this one carries channel slope, roughness, efficiency and intercepted
 * flow, and has no spread, depression or depth columns.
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
	public class GrateInletOnGradeRatingTableElementManager : RatingTableElementManagerBase
	{
		public GrateInletOnGradeRatingTableElementManager()
		{

		}

		public override FieldCollection SupportedFields()
		{

			// Every call creates a fresh collection and fresh field objects; the Add order below
			// fixes the order of the returned columns.
			FieldCollection fieldCollection = new FieldCollection();

			fieldCollection.Add(NewDischargeField());
			fieldCollection.Add(NewChannelSlopeField());
			fieldCollection.Add(NewGutterWidthField());
			fieldCollection.Add(NewGutterCrossSlopeField());
			fieldCollection.Add(NewRoadCrossSlopeField());
			fieldCollection.Add(NewRoughnessCoefficientField());
			fieldCollection.Add(NewEfficiencyField());
			fieldCollection.Add(NewGrateWidthField());
			fieldCollection.Add(NewGrateLengthField());
			fieldCollection.Add(NewCloggingField());
			fieldCollection.Add(NewTotalInterceptedFlowField());

			return fieldCollection;
		}

		public override Type ElementType
		{
			get
			{
				return typeof(GrateInletOnGradeRatingElement);
			}
		}

		public GrateInletOnGradeRatingElement CurrentElement
		{
			get
			{
				// Returns the element at Count - 1, the most recently held row; an empty manager
				// gives an index of -1, so at least one element must exist before this is read.
				return (GrateInletOnGradeRatingElement)Elements()[Count - 1];
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The constructor arguments are ignored, so every row begins as a default-constructed
			// element.
			return new GrateInletOnGradeRatingElement();
		}

		#region Field Creators

		private IField NewDischargeField()
		{
			// All creators follow one pattern: definition name, double type, formatter name from
			// NumericFormatterLibrary, storage unit, fm label key, two nulls, 0.0, then this
			// manager and the bound name. Discharge is kept in cubic feet per second.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Discharge", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0), this, "Discharge");
		}

		private IField NewChannelSlopeField()
		{
			// Though the creator is named for channel slope, the definition name, label key and
			// bound name are all Slope, whereas the gutter table names its slope column
			// ChannelSlope.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Slope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmSlope", null, null, 0.0), this, "Slope");
		}

		private IField NewGutterWidthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GutterWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Unit.Feet, null, "fmGutterWidth", null, null, 0.0), this, "GutterWidth");
		}

		private IField NewGutterCrossSlopeField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GutterCrossSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmGutterCrossSlope", null, null, 0.0), this, "GutterCrossSlope");
		}

		private IField NewRoadCrossSlopeField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoadCrossSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmRoadCrossSlope", null, null, 0.0), this, "RoadCrossSlope");
		}

		private IField NewRoughnessCoefficientField()
		{
			// Roughness has no physical unit and is stored as UnitlessUnit, while efficiency below
			// is a unitless percentage with its own Efficiency formatter.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0.0), this, "RoughnessCoefficient");
		}

		private IField NewEfficiencyField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Efficiency", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency), Unit.UnitlessPercent, null, "fmEfficiency", null, null, 0.0), this, "Efficiency");
		}

		private IField NewGrateWidthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GrateWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Unit.Feet, null, "fmGrateWidth", null, null, 0.0), this, "GrateWidth");
		}

		private IField NewGrateLengthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GrateLength", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), Unit.Feet, null, "fmGrateLength", null, null, 0.0), this, "GrateLength");
		}

		private IField NewCloggingField()
		{
			// Clogging uses the Percentage formatter, not the Efficiency one, even though both are
			// stored as unitless percentages.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Clogging", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage), Unit.UnitlessPercent, null, "fmClogging", null, null, 0.0), this, "Clogging");
		}

		private IField NewTotalInterceptedFlowField()
		{
			// The definition name TotalInterceptedFlow differs from the label key and bound name,
			// which both use InterceptedFlow, so renaming one of these does not rename the others.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("TotalInterceptedFlow", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmInterceptedFlow", null, null, 0.0), this, "InterceptedFlow");
		}

		#endregion Field Creators

	}
}
