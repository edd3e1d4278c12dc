/*
 * Common base for subareas. It stores the label, lag time in hours, area in acres, depression
 * storage in inches and a Tc method, and registers the element under the given data type with the
 * ID as both owner and ID. Derived classes read the protected values and the unit-converted views,
 * which convert on every access.
 */
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology
{
    public abstract class SubareaBase : HHElementBase, ISubarea
    {
        public SubareaBase(DataType fType, int id, string label, double lagTimeHours, double areaAcres, double depressionStorageInches, ITcMethod tcMethod)
            : base(fType, id, id)
        {
            Label = label;
            LagTime = lagTimeHours;
            Area = areaAcres;
            DepressionStorage = depressionStorageInches;
            TcMethod = tcMethod;
        }

        /// <summary>
        /// Compute is called every time before TcSegment is read, so the result reflects the Tc
        /// method's current inputs.
        /// </summary>
        public double GetTimeOfConcentrationHours()
        {
            TcMethod.Compute();
            return TcMethod.TcSegment;
        }

        public double GetAreaSquareFeet()
        {
            return AreaSquareFeet;
        }

        public double GetDepressionStorageInches()
        {
            return DepressionStorage;
        }

        public ITcMethod TcMethod { get; private set; }

        protected double LagTime { get; private set; }
        protected double DepressionStorage { get; private set; }
        protected double Area { get; private set; }

        protected double AreaSquareFeet { get { return Unit.SquareFeet.ConvertFrom(Area, Unit.Acres); } }

        protected double AreaHectares { get { return Unit.Hectares.ConvertFrom(Area, Unit.Acres); } }

        protected double DepressionStorageMillimeters { get { return Unit.Millimeters.ConvertFrom(DepressionStorage, Unit.Inches); } }
    }
}
