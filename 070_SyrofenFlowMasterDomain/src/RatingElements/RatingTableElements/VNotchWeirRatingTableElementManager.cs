/*
 * Describes the columns of a V-notch weir rating table and creates its row elements.
 * SupportedFields assembles seven numeric fields, and each one pairs a
 * DisconnectedAttributeDefinition with an ObjectListAttributeModel. That model binds the column to
 * the VNotchWeirRatingElement property named by its last argument. Every field is built in the
 * same way and differs only in its name, its numeric formatter and its unit. NewElement supplies a
 * fresh element for each row, and CurrentElement reads back the most recently added one.
 */
using System;

using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Framework.Manager;
using Syrofen.FlowMaster.Domain.RatingElements.Weirs;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
	public class VNotchWeirRatingTableElementManager : RatingTableElementManagerBase
	{
		public VNotchWeirRatingTableElementManager()
		{

		}

		public override FieldCollection SupportedFields()
		{
			// The order of Add calls fixes the column order: discharge, headwater, crest,
			// tailwater, coefficient, angle, velocity.
			FieldCollection acolFields = new FieldCollection();
			acolFields.Add(NewDischargeField());
			acolFields.Add(NewHeadwaterElevationField());
			acolFields.Add(NewCrestElevationField());
			acolFields.Add(NewTailwaterElevationField());
			acolFields.Add(NewVNotchWeirCoefficientField());
			acolFields.Add(NewAngleField());
			acolFields.Add(NewVelocityField());
			return acolFields;
		}

		public override Type ElementType
		{
			// The base class uses this type to match the property names bound by the fields below.
			get { return typeof(VNotchWeirRatingElement); }
		}

		public VNotchWeirRatingElement CurrentElement
		{
			get
			{
				// Reads the last element, so at least one element must exist, since an empty list
				// would index at -1.
				return (VNotchWeirRatingElement)Elements()[Count - 1];
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// The arguments are ignored, and every row starts as a default-constructed element.
			return new VNotchWeirRatingElement();
		}

		private IField NewDischargeField()
		{
			// Discharge is shown with three decimals in cubic feet per second, and the same
			// pattern repeats in each field builder below.
			IAttributeDefinition lobjAttributeDefinition = new DisconnectedAttributeDefinition("Discharge", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GenericDecimal3), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0);
			return new ObjectListAttributeModel(lobjAttributeDefinition, this, "Discharge");
		}

		private IField NewHeadwaterElevationField()
		{
			IAttributeDefinition lobjAttributeDefinition = new DisconnectedAttributeDefinition("HeadwaterElevation", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Level), Unit.Feet, null, "fmHeadwaterElevation", null, null, 0.0);
			return new ObjectListAttributeModel(lobjAttributeDefinition, this, "HeadwaterElevation");
		}

		private IField NewCrestElevationField()
		{
			IAttributeDefinition lobjAttributeDefinition = new DisconnectedAttributeDefinition("CrestElevation", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Level), Unit.Feet, null, "fmCrestElevation", null, null, 0.0);
			return new ObjectListAttributeModel(lobjAttributeDefinition, this, "CrestElevation");
		}

		private IField NewTailwaterElevationField()
		{
			IAttributeDefinition lobjAttributeDefinition = new DisconnectedAttributeDefinition("TailwaterElevation", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Level), Unit.Feet, null, "fmTailwaterElevation", null, null, 0.0);
			return new ObjectListAttributeModel(lobjAttributeDefinition, this, "TailwaterElevation");
		}

		private IField NewVNotchWeirCoefficientField()
		{
			// The coefficient is treated as unitless and uses the formatter kept for weir
			// discharge coefficients.
			IAttributeDefinition lobjAttributeDefinition = new DisconnectedAttributeDefinition("VNotchWeirCoefficient", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirDischargeCoefficient), Unit.UnitlessUnit, null, "fmVNotchWeirCoefficient", null, null, 0.0);
			return new ObjectListAttributeModel(lobjAttributeDefinition, this, "VNotchWeirCoefficient");
		}

		private IField NewAngleField()
		{
			// The angle is in degrees with no decimals and binds to the Angle property, even
			// though its identifier string differs from that name.
			IAttributeDefinition lobjAttributeDefinition = new DisconnectedAttributeDefinition("Angle", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GenericDecimal0), Unit.AngleDegrees, null, "fmNotchAngle", null, null, 0.0);
			return new ObjectListAttributeModel(lobjAttributeDefinition, this, "Angle");
		}

		private IField NewVelocityField()
		{
			// Velocity is shown in feet per second with two decimals.
			IAttributeDefinition lobjAttributeDefinition = new DisconnectedAttributeDefinition("Velocity", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GenericDecimal2), Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0);
			return new ObjectListAttributeModel(lobjAttributeDefinition, this, "Velocity");
		}
	}
}
