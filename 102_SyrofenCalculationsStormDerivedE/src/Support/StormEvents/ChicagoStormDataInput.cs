/*
 * Plain container of inputs for building a Chicago storm. It holds the data format, the intensity
 * unit, three coefficients, the total duration, the time interval, the peaking factor, and the IDF
 * time and intensity arrays. Every property is an auto-property, and nothing here checks ranges or
 * relates the values to each other.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public class ChicagoStormDataInput
    {
        public ChicagoStormDataInput()
        {
        }

        public ChicagoStormDataFormatType DataFormat
        {
            get;
            set;
        }

        public UnitConversionManager.UnitIndex IntensityUnit
        {
            get;
            set;
        }

        public double CoefficientA
        {
            get;
            set;
        }

        public double ConstantB
        {
            get;
            set;
        }

        public double ExponentC
        {
            get;
            set;
        }

        public double TotalDuration
        {
            get;
            set;
        }

        public double TimeInterval
        {
            get;
            set;
        }

        public double PeakingFactor
        {
            get;
            set;
        }

        /// <summary>
        /// The arrays are held by reference, so changes the caller makes after assigning them show
        /// through.
        /// </summary>
        public double[] IDFTimes
        {
            get;
            set;
        }

        public double[] IDFIntensities
        {
            get;
            set;
        }
    }
}
