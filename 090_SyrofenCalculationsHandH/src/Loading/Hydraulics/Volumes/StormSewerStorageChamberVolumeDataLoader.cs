/*
 * Storage-chamber volume loader for storm-sewer models that keeps all of the base loader's reading
 * and replaces only infiltration loading with an empty method.
 */
#region Using Directives

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

#endregion

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.Volumes
{
    public class StormSewerStorageChamberVolumeDataLoader : StorageChamberVolumeDataLoader
    {
        #region Constructors
        
        public StormSewerStorageChamberVolumeDataLoader(int ownerID, int id, IDomainDataSet domainDataSet,
                                                        INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerID, id, domainDataSet, engineInput, dataLoaderCache)
        { }

        #endregion

        #region IHHNode members

        /// <summary>
        /// Empty on purpose, so the base loader's calls to it put no infiltration values on the
        /// chamber.
        /// </summary>
        protected override void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
        }
        #endregion
    }
}
