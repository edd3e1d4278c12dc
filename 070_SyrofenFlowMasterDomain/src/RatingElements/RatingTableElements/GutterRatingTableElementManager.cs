/*
 * Describes the columns of a rating table whose rows are GutterRatingElement objects, filling in
 * the RatingTableElementManagerBase contract. SupportedFields returns eight double-valued columns,
 * starting with channel slope and discharge and ending with velocity, each built by a private
 * creator that binds an attribute definition to this manager. NewElement creates blank rows of the
 * type ElementType reports, and CurrentElement returns the last row in Elements().
 */
using System;

using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FlowMaster.Domain.RatingElements.Channels;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
	public class GutterRatingTableElementManager : RatingTableElementManagerBase
	{
		public GutterRatingTableElementManager()
		{

		}

		public override FieldCollection SupportedFields()
		{

			// New field objects are created per call, and the column order follows the Add calls,
			// with ChannelSlope first here rather than Discharge as in the inlet tables.
			FieldCollection fieldCollection = new FieldCollection();

			fieldCollection.Add(NewChannelSlopeField());
			fieldCollection.Add(NewDischargeField());
			fieldCollection.Add(NewGutterWidthField());
			fieldCollection.Add(NewGutterCrossSlopeField());
			fieldCollection.Add(NewRoadCrossSlopeField());
			fieldCollection.Add(NewSpreadField());
			fieldCollection.Add(NewRoughnessCoefficientField());
			fieldCollection.Add(NewVelocityField());

			return fieldCollection;
		}

		public override Type ElementType
		{
			get
			{
				return typeof(GutterRatingElement);
			}
		}

		public GutterRatingElement CurrentElement
		{
			get
			{
				// Indexes Count - 1, so an empty manager would be read at -1; add a row before
				// using this.
				return (GutterRatingElement)Elements()[Count - 1];
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The argument array is not consulted; rows start default-constructed.
			return new GutterRatingElement();
		}


		#region Field Creators

		private IField NewChannelSlopeField()
		{
			// Arguments in order: definition name, double type, formatter name, storage unit (foot
			// per foot here), fm label key, two nulls, 0.0, then this manager and the bound name,
			// which matches the definition name in every creator of this class.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ChannelSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmChannelSlope", null, null, 0.0), this, "ChannelSlope");
		}

		private IField NewDischargeField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Discharge", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0), this, "Discharge");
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

		private IField NewSpreadField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Spread", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), Unit.Feet, null, "fmSpread", null, null, 0.0), this, "Spread");
		}

		private IField NewRoughnessCoefficientField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0.0), this, "RoughnessCoefficient");
		}

		private IField NewVelocityField()
		{
			// Velocity has its own velocity unit, feet per second, distinct from the cubic feet
			// per second used for discharge.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Velocity", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity), Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0), this, "Velocity");
		}

		#endregion Field Creators

	}
}
