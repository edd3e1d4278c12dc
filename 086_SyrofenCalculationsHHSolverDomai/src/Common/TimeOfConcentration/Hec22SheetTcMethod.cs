using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    /// <summary>
    /// Represents time of concentration that uses the HEC-22 Sheet formulation.
    /// </summary>
    public class Hec22SheetTcMethod : TcMethodBase, IHec22SheetTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Hec22SheetTcMethod"/> class.
        /// </summary>
        public Hec22SheetTcMethod() : base(TcMethodTypeEnum.Hec22Sheet)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// Only the three inputs are written; Rainfall and the segment values are not saved, so a
        /// loaded instance has a null Rainfall.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(HydraulicLength);
            writer.Write(Slope);
            writer.Write(ManningsN);
        }
        #endregion

        #region IReadable Members

        public override void Read(BinaryReader reader, long location)
        {
            HydraulicLength = reader.ReadDouble();
            Slope = reader.ReadDouble();
            ManningsN = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = HydraulicLength;
            result.Slope = Slope;
            result.ManningsN = ManningsN;
            // Segment values are set on the result even though this method does not store them.
            result.SetTcSegment(TcSegment);
            result.SetTcSegmentVelocity(TcSegmentVelocity);
        }
        #endregion

        /// <summary>
        /// Rainfall is needed for the iteration; while it is null, ComputeImpl returns NaN.
        /// </summary>
        public IIntensityRainfallCurve Rainfall { get; set; }
        public double HydraulicLength { get; set; }
        public double Slope { get; set; }
        public double ManningsN { get; set; }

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
            Hec22SheetTcMethod cloneObj = new Hec22SheetTcMethod();

            // Apply any property settings necessary
            cloneObj.Rainfall = this.Rainfall;
            // The clone shares the same Rainfall reference rather than a copy of it.
            cloneObj.HydraulicLength = HydraulicLength;
            cloneObj.Slope = Slope;
            cloneObj.ManningsN = ManningsN;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // This routine iterates until the difference between the current and previous answers
            //  is less than 0.005, or until the iteration limit is reached.
            //
            // Must return a NaN value when the Rainfall is null as this can happen when the Tc Method
            // is loaded from file.

            if (Rainfall == null) return double.NaN;

            // Starting guess of 10 minutes for the duration used to look up intensity.
            double CurrentCalculatedTcValue = 10.0;

            // Caps the fixed-point iteration at 19 passes; setting the increment to 20 ends the
            // loop early once it converges.
            int i = 1;
            int i_increment = 1;
            bool extrapolateBackup = false;

            try
            {
                // We need to allow the IDF Rainfall to extrapolate since we are most likely below
                // the minimum duration in the rainfall table. TcMethods do not have Rainfall sources
                // so we just allow it here.

                if (Rainfall is IIDFRainfallTimeSeries)
                {
                    // The previous extrapolation flag is saved so the finally block can restore
                    // it.
                    extrapolateBackup = ((IIDFRainfallTimeSeries)Rainfall).SupportsExtrapolation;
                    ((IIDFRainfallTimeSeries)Rainfall).SupportsExtrapolation = true;
                }

                while (i < 20)
                {
                    double IntensityValueFromPreviousCalculatedTcValue = Rainfall.ComputeIntensity(CurrentCalculatedTcValue);
                    double ThreeBarSquaredRootValue = 0.933;
                    // Despite its name, this is intensity raised to 0.4, the divisor of the
                    // kinematic wave form.
                    double SlopeSquaredRootValue = System.Math.Pow(IntensityValueFromPreviousCalculatedTcValue, 0.4);
                    // (L·n/√S)^0.6. A zero slope makes this infinite, which validation rejects.
                    double HydraulicLengthExponentValue = System.Math.Pow((HydraulicLength * ManningsN / System.Math.Sqrt(Slope)), 0.6);
                    // Tc = 0.933 / i^0.4 · (L·n/√S)^0.6 in minutes, fed back into the next
                    // intensity lookup.
                    double NewCalculatedTcValue = ThreeBarSquaredRootValue / SlopeSquaredRootValue * HydraulicLengthExponentValue;
                    double CurrentAndNewTcValueDifference = System.Math.Abs(NewCalculatedTcValue - CurrentCalculatedTcValue);
                    CurrentCalculatedTcValue = NewCalculatedTcValue;
                    // Convergence means the change is under 0.005 minutes; if it never gets that
                    // small, the last iterate is returned.
                    if (CurrentAndNewTcValueDifference < 0.005)
                        i_increment = 20; // stop the loop        
                    i = i + i_increment;
                }

                // convert minutes to decimal hours.
                return CurrentCalculatedTcValue / 60.0;
            }
            finally
            {
                // Ensure that we restore the Extrapolation setting even in the event
                // of a runtime exception.

                if (Rainfall is IIDFRainfallTimeSeries)
                {
                    ((IIDFRainfallTimeSeries)Rainfall).SupportsExtrapolation = extrapolateBackup;
                }
            }
        }

        /// <summary>
        /// Length is divided by the segment time in seconds.
        /// </summary>
        protected override double ComputeVelocity()
        {
            return HydraulicLength / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        protected override void ValidateImpl()
        {
            if (Slope <= 0.0)
                AddSlopeUserNotification(Slope);
            
            if (ManningsN <= 0.0)
                AddManningsNUserNotification(ManningsN);

            if (HydraulicLength <= 0.0)
                AddHydraulicLengthUserNotification(HydraulicLength);
        }
        #endregion
    }
}
