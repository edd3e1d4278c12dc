/*
 * Stands in for an element that has no real loader. Reading always yields the shared
 * HHElementBase.NULLELEMENT, and validation only repeats that read, so it never adds
 * notifications. The shorter constructor uses the element id as its own owner id.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    public class HHDomainNullElementLoader : HHDomainElementLoaderBase
    {
        public HHDomainNullElementLoader(int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            :this(id, id, domainDataSet, engineInput, dataLoaderCache)  
        { }

        public HHDomainNullElementLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        { }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            return HHElementBase.NULLELEMENT;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            ReadDataImpl(isComputing);
        }
    }
}
