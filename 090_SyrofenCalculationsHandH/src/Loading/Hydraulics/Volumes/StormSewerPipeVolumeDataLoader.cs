/*
 * Builds a pipe volume element for the solver by reading pipe geometry, barrel count, slicing
 * steps and void-space settings for this element ID from the domain data set. Lengths are
 * converted to feet and the void space to percent. Infiltration loading is overridden with an
 * empty method, so this loader sets no infiltration data on the pipe. When the loader is not in
 * validating mode, the base ValidateCriticalData check runs on the finished element before it is
 * returned.
 */
#region Using Directives

using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes;

using Syrofen.Support.Units;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Domain;

using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

#endregion

namespace Syrofen.Calculations.HandH.Loading.Hydraulics.Volumes
{
    public class StormSewerPipeVolumeDataLoader : PipeVolumeDataLoader
    {
        #region Constructors

        public StormSewerPipeVolumeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet,
                                                        INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        { }
        #endregion

        #region IHHElementLoader members
        /// <summary>
        /// Every value is looked up by this loader's ID under the "Pond" element type and
        /// "Physical" group, so a changed field key only affects the one property it feeds.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            IVolumePipe pipeVolumeData = new PipeVolume(OwnerID, ID);

            pipeVolumeData.UpstreamInvert = GetDomainElementDoubleValue("Pond", "Physical", "PipeVolumeType_UpstreamInvert", ID, UnitIndex.Feet);
            pipeVolumeData.DownstreamInvert = GetDomainElementDoubleValue("Pond", "Physical", "PipeVolumeType_DownstreamInvert", ID, UnitIndex.Feet);
            pipeVolumeData.BarrelLength = GetDomainElementDoubleValue("Pond", "Physical", "PipeVolumeType_Length", ID, UnitIndex.Feet);
            pipeVolumeData.Diameter = GetDomainElementDoubleValue("Pond", "Physical", "PipeVolumeType_PipeDiameter", ID, UnitIndex.Feet);
            // The result of GetDomainElementValue is unboxed, so the stored value must be a boxed
            // int or the cast throws InvalidCastException.
            pipeVolumeData.NumberOfBarrels = (int)GetDomainElementValue("Pond", "Physical", "PipeVolumeType_NumberOfBarrels", ID);
            pipeVolumeData.SliceWidth = GetDomainElementDoubleValue("Pond", "Physical", "PipeVolumeType_SliceWidth", ID, UnitIndex.Feet);
            pipeVolumeData.VerticalIncrement = GetDomainElementDoubleValue("Pond", "Physical", "PipeVolumeType_VeritcalIncrement", ID, UnitIndex.Feet);

            // Both void-space values are always read, even when UseVoidSpace is false.
            pipeVolumeData.UseVoidSpace = (bool)GetDomainElementValue("Pond", "Physical", "Physical_UseVoidSpace", ID);
            pipeVolumeData.VoidSpace = GetDomainElementDoubleValue("Pond", "Physical", "Physical_VoidSpace", ID, UnitIndex.PercentPercent);

            // This resolves to the empty override below, so the call leaves pipeVolumeData
            // unchanged.
            LoadInfiltration(ID, pipeVolumeData);
            
            // Critical-data checks run only on a normal read; in validating mode the element is
            // returned without them.
            if (IsValidating == false)
            {
                ValidateCriticalData(pipeVolumeData);
            }

            return pipeVolumeData;
        }


        /// <summary>
        /// Left empty so that any infiltration values inherited from pond volumes are never loaded
        /// onto a storm-sewer pipe volume.
        /// </summary>
        protected override void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
        }

        #endregion
    }
}
