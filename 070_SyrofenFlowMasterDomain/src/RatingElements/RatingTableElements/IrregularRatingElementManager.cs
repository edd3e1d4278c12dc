/*
 * Describes, for three kinds of rating table element, which numeric fields a list of those
 * elements exposes and how new elements are made. RatingTableElementManagerBase builds on
 * ObjectListManagerBase. It adds a CurrentElement that reads the last entry of Elements() and
 * leaves SetDefaultValues empty. IrregularRatingTableElementManager,
 * ParabolicRatingTableElementManager and PressurePipeRatingTableElementManager each build their
 * field list in SupportedFields from private factory methods, name their element type in
 * ElementType, and create a fresh element in NewElement without using its arguments. Every field
 * pairs a DisconnectedAttributeDefinition, holding a name, the System.Double type, a formatter
 * name, a unit, a string key and a final 0d, with an ObjectListAttributeModel given this manager
 * and a member name.
 */
using System;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FlowMaster.Domain.RatingElements.Channels;
using Syrofen.FlowMaster.Domain.RatingElements.Pipes;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    #region class IrregularRatingTableElementManager

    /// <summary>
    /// Manages a list of IrregularRatingElement objects. Its fields cover discharge, slope, depth,
    /// both roughness forms, water surface elevation, section values such as velocity, flow area,
    /// wetted perimeter and top width, and kinematic viscosity.
    /// </summary>
    public class IrregularRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors 

        /// <summary>
        /// Needs no setup of its own, since the element list and Count come from the base classes.
        /// </summary>
        public IrregularRatingTableElementManager()
        { }
        #endregion 

        #region Public methods
        
        /// <summary>
        /// Builds a new collection on every call, so each caller gets its own field objects, each
        /// tied to this manager. The fields are added in the order below.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
			// A local collection is filled and returned, so changes a caller makes to the result
			// do not alter what later calls return.
			FieldCollection attributes = new FieldCollection();

			attributes.Add(NewDischargeField());
			attributes.Add(NewChannelSlopeField());
			attributes.Add(NewDepthField());
			// Both roughness fields are listed side by side: the coefficient uses
			// Unit.UnitlessUnit, while the height is measured in feet.
			attributes.Add(NewRoughnessCoefficientModel());
			attributes.Add(NewRoughnessHeightModel());
			attributes.Add(NewWaterSurfaceElevationModel());
			// The fields from here on are velocity and section geometry, each with its own
			// formatter and a foot-based unit.
			attributes.Add(NewVelocityField());
			attributes.Add(NewFlowAreaField());
			attributes.Add(NewWettedPerimeterField());
			attributes.Add(NewTopWidthField());
			attributes.Add(NewKinematicViscosityField());

			return attributes;
        }

        #endregion 

        #region Properties 

        /// <summary>
        /// Reports the concrete element type this manager holds, which matches the type NewElement
        /// creates; keep the two in step if either changes.
        /// </summary>
        public override Type ElementType
        { 
            get { return typeof(IrregularRatingElement); }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Hides the base CurrentElement with a typed version. Code that holds this manager as
        /// IrregularRatingTableElementManager gets an IrregularRatingElement without a cast, while
        /// code that holds it as the base type gets the base property instead.
        /// </summary>
        public IrregularRatingElement CurrentElement
        {
            // Reads the last element: with Count = 3 this returns Elements()[2], and with no
            // elements the index would be -1. The cast succeeds when that entry is an
            // IrregularRatingElement, as those made by NewElement are.
            get { return (IrregularRatingElement)(Elements()[Count - 1]); }
        }
        #endregion 

        #region Protected methods 

        /// <summary>
        /// Does not read aarrayArgs; every call returns a new IrregularRatingElement from its
        /// parameterless constructor.
        /// </summary>
        protected override object NewElement(Object[] aarrayArgs)
        {
            return new IrregularRatingElement();
        }

        #endregion 

		#region Private methods

		/// <summary>
		/// Each private factory returns a fresh field. The definition's first string names the
		/// field, the StandardNumericFormatters value selects a formatter by name, and the Unit
		/// value gives the unit. The string key and 0d fill the remaining arguments, and the model
		/// is given this manager and a member name.
		/// </summary>
		private IField NewDischargeField()
		{
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("Discharge", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0d), this, "Discharge");
		}

		private IField NewChannelSlopeField()
		{
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("ChannelSlope", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmChannelSlope", null, null, 0d), this, "ChannelSlope");
		}

		private IField NewDepthField()
		{
			// Depth is held in feet and formatted with the Depth formatter.
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("NormalDepth", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Depth), Unit.Feet, null, "fmNormalDepth", null, null, 0d), this, "NormalDepth");
		}

		private IField NewRoughnessCoefficientModel()
		{
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.RoughnessCoefficient), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0d), this, "RoughnessCoefficient");
		}

		private IField NewRoughnessHeightModel()
		{
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("RoughnessHeight", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.RoughnessHeight), Unit.Feet, null, "roughness_darcyweisbach", null, null, 0d), this, "RoughnessCoefficient");
		}

		private IField NewWaterSurfaceElevationModel()
		{
			// Water surface elevation uses the Elevation formatter but the same feet unit as
			// depth.
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("WaterSurfaceElevation", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Elevation), Unit.Feet, null, "fmWaterSurfaceElevation", null, null, 0d), this, "WaterSurfaceElevation");
		}

		private IField NewVelocityField()
		{
			// Velocity is the only field here in Unit.VelocityFeetPerSecond.
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("Velocity", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Velocity), Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0d), this, "Velocity");
		}

		private IField NewFlowAreaField()
		{
			// Flow area is in square feet, the only area unit in this class.
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("FlowArea", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Area), Unit.SquareFeet, null, "fmFlowArea", null, null, 0d), this, "FlowArea");
		}

		private IField NewWettedPerimeterField()
		{
			// Wetted perimeter uses the Length formatter and feet.
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("WettedPerimeter", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Length), Unit.Feet, null, "fmWettedPerimeter", null, null, 0d), this, "WettedPerimeter");
		}

		private IField NewTopWidthField()
		{
			// Top width uses the Width formatter and feet.
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("TopWidth", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Width), Unit.Feet, null, "fmTopWidth", null, null, 0d), this, "TopWidth");
		}

		private IField NewKinematicViscosityField()
		{
			// Kinematic viscosity is given in square feet per second, and the pressure pipe
			// manager declares it in that same unit.
			return new ObjectListAttributeModel(new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("KinematicViscosity", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.KinematicViscosity), Unit.SquareFeetPerSecond, null, "fmKinematicViscosity", null, null, 0d), this, "KinematicViscosity");
		}

		#endregion
	}

    #endregion 

	#region class ParabolicRatingTableElementManager

	/// <summary>
	/// Manages ParabolicRatingElement objects. Its list adds constructed depth and constructed top
	/// width to the channel values, and it starts with the roughness fields rather than with
	/// discharge.
	/// </summary>
	public class ParabolicRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors 

        public ParabolicRatingTableElementManager()
        { }

		#endregion

		#region Public methods

		/// <summary>
		/// Builds a fresh collection on each call. The order differs from the irregular manager:
		/// roughness and slope come first, then the depth and width inputs, then discharge and the
		/// section values.
		/// </summary>
		public override FieldCollection SupportedFields()
        {
			FieldCollection attributes = new FieldCollection();

			attributes.Add(NewRoughnessCoefficientField());
			attributes.Add(NewRoughnessHeightField());
			attributes.Add(NewChannelSlopeField());
			// Two depth fields and two top width fields are listed: the constructed ones and the
			// ones bound to Depth and TopWidth.
			attributes.Add(NewConstructedDepthField());
			attributes.Add(NewNormalDepthField());
			attributes.Add(NewConstructedTopWidthField());
			attributes.Add(NewDischargeField());
			attributes.Add(NewVelocityField());
			attributes.Add(NewFlowAreaField());
			attributes.Add(NewWettedPerimeterField());
			attributes.Add(NewTopWidthField());
			attributes.Add(NewKinematicViscosityField());

			return attributes;
        }

		#endregion

		#region Properties

		/// <summary>
		/// Names the element type this manager holds, which matches the type NewElement creates.
		/// </summary>
		public override Type ElementType 
        { 
            get { return typeof(ParabolicRatingElement); }
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Hides the base CurrentElement so callers holding this type get a ParabolicRatingElement
        /// directly.
        /// </summary>
        public ParabolicRatingElement CurrentElement
        {
            // With Count = 2 this reads Elements()[1], the last entry. The cast succeeds for
            // entries created by NewElement.
            get { return (ParabolicRatingElement)(Elements()[Count - 1]); }
        }
        #endregion 

        #region Protected methods 

        /// <summary>
        /// Does not read aarrayArgs and returns a new ParabolicRatingElement each time.
        /// </summary>
        protected override object NewElement(Object[] aarrayArgs)
        {
            return new ParabolicRatingElement();
        }

        #endregion

		#region Private methods

		private IField NewRoughnessCoefficientField()
		{
			// This class mixes short and fully qualified names for the same framework types. Both
			// forms resolve to the same classes through the using directives at the top.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(System.Double), NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.RoughnessCoefficient), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0d), this, "RoughnessCoefficient");
		}

		private IField NewRoughnessHeightField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessHeight", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.RoughnessHeight), Unit.Feet, null, "roughness_darcyweisbach", null, null, 0d), this, "RoughnessCoefficient");
		}

		private IField NewChannelSlopeField()
		{
			// Slope is declared in Unit.FootPerFoot with the Slope formatter.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ChannelSlope", typeof(System.Double), NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmChannelSlope", null, null, 0d), this, "ChannelSlope");
		}

		private IField NewConstructedDepthField()
		{
			// Constructed depth is in feet with the Depth formatter, the same formatter the other
			// depth field uses.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ConstructedDepth", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Depth), Unit.Feet, null, "fmConstructedDepth", null, null, 0d), this, "ConstructedDepth");
		}

		private IField NewNormalDepthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Depth", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Depth), Unit.Feet, null, "fmDepth", null, null, 0d), this, "Depth");
		}

		private IField NewConstructedTopWidthField()
		{
			// Constructed top width shares the Width formatter and feet unit with the TopWidth
			// field below.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("ConstructedTopWidth", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Width), Unit.Feet, null, "fmConstructedTopWidth", null, null, 0d), this, "ConstructedTopWidth");
		}

		private IField NewDischargeField()
		{
			// Discharge is in cubic feet per second with the Flow formatter.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Discharge", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0d), this, "Discharge");
		}

		private IField NewVelocityField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Velocity", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Velocity), Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0d), this, "Velocity");
		}

		private IField NewFlowAreaField()
		{
			// Flow area is in square feet with the Area formatter.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("FlowArea", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Area), Unit.SquareFeet, null, "fmFlowArea", null, null, 0d), this, "FlowArea");
		}

		private IField NewWettedPerimeterField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("WettedPerimeter", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Length), Unit.Feet, null, "fmWettedPerimeter", null, null, 0d), this, "WettedPerimeter");
		}

		private IField NewTopWidthField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("TopWidth", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Width), Unit.Feet, null, "fmTopWidth", null, null, 0d), this, "TopWidth");
		}

		private IField NewKinematicViscosityField()
		{
			// Kinematic viscosity is in square feet per second, the same unit the irregular
			// manager uses.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("KinematicViscosity", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.KinematicViscosity), Unit.SquareFeetPerSecond, null, "fmKinematicViscosity", null, null, 0d), this, "KinematicViscosity");
		}

		#endregion
	}

    #endregion 

	#region class PressurePipeRatingTableElementManager

	/// <summary>
	/// Manages PressurePipeRatingElement objects. Unlike the two channel managers, it lists two
	/// pressure and two elevation fields, a length and a diameter, and has no velocity, flow area,
	/// wetted perimeter or top width fields.
	/// </summary>
	public class PressurePipeRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors 

        public PressurePipeRatingTableElementManager()
        { }

		#endregion

		#region Public methods

		/// <summary>
		/// Returns a new collection of ten fields on each call, in the order added below.
		/// </summary>
		public override FieldCollection SupportedFields()
        {
			FieldCollection attributes = new FieldCollection();

			// Pressure fields use Unit.PoundsPerSquareInch. Every other field in this list is in
			// feet, cubic feet per second, square feet per second or unitless.
			attributes.Add(NewPressure1Field());
			attributes.Add(NewPressure2Field());
			attributes.Add(NewElevation1Field());
			attributes.Add(NewElevation2Field());
			attributes.Add(NewLengthField());
			attributes.Add(NewRoughnessCoefficientModel());
			attributes.Add(NewRoughnessHeightModel());
			attributes.Add(NewDiameterModel());
			attributes.Add(NewDischargeField());
			attributes.Add(NewKinematicViscosityField());

			return attributes;
        }

		#endregion

		#region Properties

		/// <summary>
		/// Names the element type, matching the element that NewElement returns.
		/// </summary>
		public override Type ElementType 
        { 
            get { return typeof(PressurePipeRatingElement); }
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Hides the base CurrentElement so callers holding this type get a
        /// PressurePipeRatingElement.
        /// </summary>
        public PressurePipeRatingElement CurrentElement
        {
            // Reads index Count - 1, the last element; with Count = 1 that is Elements()[0].
            get { return (PressurePipeRatingElement)(Elements()[Count - 1]); }
        }
        #endregion 

        #region Protected methods 

        /// <summary>
        /// Does not read aarrayArgs and returns a new PressurePipeRatingElement.
        /// </summary>
        protected override object NewElement(Object[] aarrayArgs)
        {
            return new PressurePipeRatingElement();
        }

        #endregion

		#region Private methods

		private IField NewPressure1Field()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Pressure1", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Pressure), Unit.PoundsPerSquareInch, null, "fmPressure1", null, null, 0d), this, "Pressure1");
		}

		private IField NewPressure2Field()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Pressure2", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Pressure), Unit.PoundsPerSquareInch, null, "fmPressure2", null, null, 0d), this, "Pressure2");
		}

		private IField NewElevation1Field()
		{
			// Both elevations use the Elevation formatter and feet.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Elevation1", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Elevation), Unit.Feet, null, "fmElevation1", null, null, 0d), this, "Elevation1");
		}

		private IField NewElevation2Field()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Elevation2", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Elevation), Unit.Feet, null, "fmElevation2", null, null, 0d), this, "Elevation2");
		}

		private IField NewLengthField()
		{
			// Length uses the Length formatter and feet.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Length", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Length), Unit.Feet, null, "fmLength", null, null, 0d), this, "Length");
		}

		private IField NewRoughnessCoefficientModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.RoughnessCoefficient), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0d), this, "RoughnessCoefficient");
		}

		private IField NewRoughnessHeightModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessHeight", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.RoughnessHeight), Unit.Feet, null, "roughness_darcyweisbach", null, null, 0d), this, "RoughnessCoefficient");
		}

		private IField NewDiameterModel()
		{
			// Diameter has its own Diameter formatter but is stored in feet like the lengths.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Diameter", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Diameter), Unit.Feet, null, "fmDiameter", null, null, 0d), this, "Diameter");
		}

		private IField NewDischargeField()
		{
			// Discharge is in cubic feet per second, matching the channel managers.
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Discharge", typeof(System.Double), NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0d), this, "Discharge");
		}

		private IField NewKinematicViscosityField()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("KinematicViscosity", typeof(System.Double), Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.KinematicViscosity), Unit.SquareFeetPerSecond, null, "fmKinematicViscosity", null, null, 0d), this, "KinematicViscosity");
		}

		#endregion
	}

    #endregion 

	#region class RatingTableElementManagerBase

	/// <summary>
	/// Common base for the three managers. It gives them a CurrentElement typed as
	/// RatingElementBase and an empty SetDefaultValues, while ElementType, NewElement and
	/// SupportedFields are overridden in each subclass.
	/// </summary>
	public abstract class RatingTableElementManagerBase : ObjectListManagerBase
    {
        #region Public properties
        
        /// <summary>
        /// Returns the last element as RatingElementBase, so Count = 1 reads Elements()[0]. Derived
        /// managers hide it with typed CurrentElement properties, and which one runs depends on the
        /// declared type of the reference.
        /// </summary>
        public RatingElementBase CurrentElement
        {
            get { return (RatingElementBase)(Elements()[Count - 1]); }
        }
        #endregion 

        #region Constructors 

        /// <summary>
        /// Needs no setup beyond what ObjectListManagerBase does.
        /// </summary>
        public RatingTableElementManagerBase()
        { }

		#endregion

		#region Protected methods

		/// <summary>
		/// Overrides the base hook with an empty body, so neither this class nor its subclasses
		/// here write default values for aiPosition.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition)
        { }

        #endregion
    }

    #endregion 
}
