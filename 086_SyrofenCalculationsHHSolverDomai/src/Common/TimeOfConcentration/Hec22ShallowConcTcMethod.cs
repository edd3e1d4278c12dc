/*
 * Computes a time of concentration from a flow length, an intercept coefficient and a slope, in
 * the style of the other methods derived from TcMethodBase. The base class calls ComputeImpl for
 * the time and ComputeVelocity for the segment velocity, and ValidateImpl reports bad inputs as
 * user notifications. Write and Read store only the three input values, and the two methods must
 * use the same field order.
 */
using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Calculations.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;





namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    /// <summary>
    /// Represents time of concentration that uses the Shallow Concentrated Flow method from the FHWA's HEC-22
    /// Urban Drainage Design Manual.
    /// </summary>
    public class Hec22ShallowConcTcMethod : TcMethodBase, IHec22ShallowConcTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Hec22ShallowConcTcMethod"/> class.
        /// </summary>
        public Hec22ShallowConcTcMethod() : base(TcMethodTypeEnum.Hec22ShallowConc)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// Writes three doubles in the order length, coefficient, slope; the stream Read below
        /// expects exactly this order.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(HydraulicLength);
            writer.Write(InterceptCoeff);
            writer.Write(Slope);
        }
        #endregion

        #region IReadable Members

        public override void Read(BinaryReader reader, long location)
        {
            HydraulicLength = reader.ReadDouble();
            InterceptCoeff = reader.ReadDouble();
            Slope = reader.ReadDouble();
        }

        /// <summary>
        /// InterceptCoeff is reported through the result's HortonFrictionCoefficient slot; the
        /// segment time and velocity are not copied into the result here.
        /// </summary>
        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = HydraulicLength;
            result.HortonFrictionCoefficient = InterceptCoeff;
            result.Slope = Slope;
        }

        #endregion

        public double HydraulicLength { get; set; }
        public double InterceptCoeff { get; set; }
        public double Slope { get; set; }

        #region MemberwiseClone Method

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        protected override ITcMethod CloneImpl()
        {
            // Create a new clone object
            Hec22ShallowConcTcMethod cloneObj = new Hec22ShallowConcTcMethod();

            // Apply any property settings necessary
            cloneObj.HydraulicLength = HydraulicLength;
            cloneObj.InterceptCoeff = InterceptCoeff;
            cloneObj.Slope = Slope;

            return cloneObj;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Velocity is 3.28 × coefficient × √Slope, and the time is length divided by that
        /// velocity, with 3600 turning seconds into hours. Example: length 1000, coefficient 0.5,
        /// slope 0.04 gives √0.04 = 0.2, a velocity of 0.328, and 1000 / (3600 × 0.328) ≈ 0.847
        /// hours.
        /// </summary>
        protected override double ComputeImpl()
        {
            const double TO_US_UNITS_EQN_3_4 = 3.28;
            double lambda = InterceptCoeff;
            // The slope is passed in as is, and Math.Sqrt takes its root on the next line, so a
            // negative slope yields NaN.
            double sRoot = Slope;
            double temp = TO_US_UNITS_EQN_3_4 * lambda * Math.Sqrt(sRoot);
            double l = HydraulicLength;
            // A zero coefficient or slope makes temp zero, and the result becomes infinity;
            // ValidateImpl flags both cases.
            double timeOfConcentration = l / (3600 * temp);
            return timeOfConcentration;
        }

        protected override double ComputeVelocity()
        {
            return HydraulicLength / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        /// <summary>
        /// Each check is independent, so several error notifications can be added in one pass.
        /// </summary>
        protected override void ValidateImpl()
        {

            if (Slope <= 0.0)
                AddSlopeUserNotification(Slope);

            if (HydraulicLength <= 0.0)
                AddHydraulicLengthUserNotification(HydraulicLength);

            if (InterceptCoeff <= 0.0)
            {
                AddUserNotification(ElementTypeId, NotificationLevel.Error, "TcHec22ShallowConcType_InterceptCoefficient", 
                    "PreCalculationSource", ID, ScenarioId, new object[] { InterceptCoeff, 0.0 }, 
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient" });
            }
        }
        #endregion
    }
}
