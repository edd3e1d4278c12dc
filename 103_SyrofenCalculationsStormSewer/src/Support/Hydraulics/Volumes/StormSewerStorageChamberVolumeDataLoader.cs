/*
 * Storm sewer variant of the storage chamber volume loader. It passes every constructor argument
 * to the base class, and its only change is an empty LoadInfiltration override, so nothing is
 * loaded into the infiltration object for this element type.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Support.Hydraulics.Volumes
{
    class StormSewerStorageChamberVolumeDataLoader : StorageChamberVolumeDataLoader
    {
        public StormSewerStorageChamberVolumeDataLoader(Int32 ownerID,
                                                        Int32 id,
                                                        IDomainDataSet domainDataSet,
                                                        INumericalEngineInput engineInput,
                                                        IDataLoaderCache dataLoaderCache) 
            : base(ownerID, id, domainDataSet, engineInput, dataLoaderCache)
        {
        }

        protected override void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
        }
    }
}
