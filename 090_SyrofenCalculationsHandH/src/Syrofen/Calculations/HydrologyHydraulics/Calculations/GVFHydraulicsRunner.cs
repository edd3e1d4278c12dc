/*
 * Variant of the hydrology and hydraulics runner that differs only in the culvert calculator it
 * builds.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.OutletStructures;
using Syrofen.LicensingFacade;

namespace Syrofen.Calculations.HydrologyHydraulics.Calculations
{
    public class GVFHydraulicsRunner : HydrologyHydraulicsRunner
    {
        public GVFHydraulicsRunner(IDomainDataSet domainDataSet, object ownerWindow, License license)
            : base(domainDataSet, ownerWindow, license)
        { }

        /// <summary>
        /// Passes false as the third constructor argument where the base runner passes true; the
        /// base CulvertCalculator property calls this once and caches the result.
        /// </summary>
        protected override CulvertCalculator NewCulvertCalculator()
        {
            return new CulvertCalculator(DomainDataSet, OwnerWindow, false, License);
        }
    }
}
