/*
 * Subclass of HydrographWriter that changes only StoreHydrographs, which reports false. The
 * constructor passes its three arguments straight to the base constructor.
 */
using Syrofen.Calculations.HandH.Loading.Support.Hydrology.RTK;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common;

namespace Syrofen.Calculations.HandH.Loading.Support.Common
{
    /// <summary>
    /// Same as the base class but doesn't store hydrograph outputs to be written only used for interim calcs
    /// </summary>
    public class StormSewerHydrographWriter : HydrographWriter
    {
        public StormSewerHydrographWriter(INumericalEngineInput engineInput, DataType masterFormType, int masterID)
            : base(engineInput, masterFormType, masterID)
        {
        }

        public override bool StoreHydrographs 
        { 
            get 
            {
                // The value is a constant and ignores the engine input, master form type and
                // master ID, so every instance reports the same value.
                return false;
            }
        }
    }
}
