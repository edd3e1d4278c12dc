/*
 * Represents a pervious subarea that also carries a supplemental area with its own depression
 * storage and Tc method. The pervious values go to SubareaBase. The supplemental ones are kept
 * privately in acres and inches and are converted to hectares and millimeters each time a getter
 * runs. The Get methods expose base-class values in metric units, plus the lag time, through the
 * interface.
 */
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.ILSAX
{
    public class ILSAXPerviousAndSupplementalSubarea : SubareaBase, IILSAXPerviousAndSupplementalSubarea
    {
        /// <summary>
        /// The caller chooses the data type here, whereas the impervious subarea fixes it.
        /// </summary>
        public ILSAXPerviousAndSupplementalSubarea(DataType fType, int id, string label, double lagTimeHours, double perviousAreaAcres, double perviousDepressionStorageInches, ITcMethod perviousTcMethod, double supplementalAreaAcres, double supplementalDepressionStorageInches, ITcMethod supplementalTcMethod)
            : base(fType, id, label, lagTimeHours, perviousAreaAcres, perviousDepressionStorageInches, perviousTcMethod)
        {
            SupplementalAreaAcres = supplementalAreaAcres;
            SupplementalDepressionStorageInches = supplementalDepressionStorageInches;
            SupplementalTcMethod = supplementalTcMethod;
        }

        /// <summary>
        /// Compute runs before TcSegment is read, so every call recomputes. A null supplemental
        /// method makes this call throw.
        /// </summary>
        public double GetSupplementalTimeOfConcentrationHours()
        {
            SupplementalTcMethod.Compute();
            return SupplementalTcMethod.TcSegment;
        }

        public double GetAreaHectares()
        {
            return AreaHectares;
        }

        public double GetSupplementalAreaHectares()
        {
            return SupplementalAreaHectares;
        }

        public double GetSupplementalDepressionStorageMillimeters()
        {
            return SupplementalDepressionStorageMillimeters;
        }

        public double GetDepressionStorageMillimeters()
        {
            return DepressionStorageMillimeters;
        }

        public double GetLagTimeHours()
        {
            // Lag time is returned as stored, in hours, while the area and storage getters convert
            // their values.
            return LagTime;
        }

        #region Privates

        private double SupplementalAreaAcres { get; set; }

        /// <summary>
        /// The conversion runs on every access, so changes to the stored acres show up immediately.
        /// </summary>
        private double SupplementalAreaHectares { get { return Unit.Hectares.ConvertFrom(SupplementalAreaAcres, Unit.Acres); } }

        private double SupplementalDepressionStorageInches { get; set; }

        private ITcMethod SupplementalTcMethod { get; set; }

        private double SupplementalDepressionStorageMillimeters { get { return Unit.Millimeters.ConvertFrom(SupplementalDepressionStorageInches, Unit.Inches); } }

        #endregion
    }
}
