/*
 * Loads a storm-sewer pond as a pond node whose storage comes from a volume curve chosen by the
 * pond's volume type. ReadHeaders and ReadDataImpl both call GetVolumeHeader, so the header
 * requested up front matches the one stored on the node. Infiltration loading and validation are
 * overridden with empty bodies, so pond infiltration is neither read nor checked here.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using System.Collections.Generic;

namespace Syrofen.Calculations.HandH.Loading.Network.Nodes
{
    public class StormSewerPondNodeDataLoader : PondNodeDataLoader
    {
        public StormSewerPondNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, Syrofen.Calculations.HHSolver.Domain.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
        { }

        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            IList<IDataHeader> headers = new List<IDataHeader>();

            DynamicVolumeType volumeType = (DynamicVolumeType)GetDomainElementValue("Pond", "Physical", "VolumeType", ID);
            headers.Add(GetVolumeHeader((int)volumeType));

            return headers;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Check if arguments were passed.
            bool areWeValidating = false;

            // A single boolean argument marks a validation pass. Any other argument list,
            // including null, counts as a normal load, which then runs the critical-data checks.
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                areWeValidating = (bool)args[0];
            }

            PondNode pond = new PondNode(OwnerID, ID);

            LoadInfiltration(ID, pond.Infiltration);

            pond.StartingWSElevationType = (StartingWSElevationType)GetDomainElementValue("Pond", "InitialSettings", "StartingWSType", ID);
            // The initial elevation is read in feet for every starting type, whether or not that
            // type uses it.
            pond.StartingWSElevation = GetDomainElementDoubleValue("Pond", "InitialSettings", "UserDefinedWSElevationType_InitialElevation", ID, UnitConversionManager.UnitIndex.Feet);

            // Detention time type and outflow averaging are fixed here rather than read from the
            // pond.
            pond.DetentionTimeType = DetentionTimeEnum.HalfDrain;

            pond.UseOutflowAveraging = true;
            // The volume type is read again from the same field and cast to the storm-sewer enum
            // for the node. Its integer value goes to GetVolumeHeader, which casts it back to
            // DynamicVolumeType.
            pond.VolumeType = (Syrofen.Domain.StormSewer.VolumeType)GetDomainElementValue("Pond", "Physical", "VolumeType", ID);
            pond.VolumeHeader = GetVolumeHeader((int)pond.VolumeType);

            if (!areWeValidating)
                ValidateCriticalData(pond);

            return pond;
        }

        /// <summary>
        /// Maps a volume type to its read form. For example, StageStorage gives FRMVOLTBL, and both
        /// frustum kinds give the frustum curve form.
        /// </summary>
        protected override IDataHeader GetVolumeHeader(int volumeType)
        {
            IDataHeader volumeHeader = null;
            DataType readType = new DataType();

            // Contour, elevation-area and stage-storage ponds read the volume forms that 087's pond
            // loader gives those kinds.
            // Both frustum kinds share one curve type; any unlisted volume type reads generic
            // storage geometry.
            switch ((DynamicVolumeType)volumeType)
            {
                case DynamicVolumeType.Contour:
                    readType = DataType.FRMVOLCNT;
                    break;
                case DynamicVolumeType.ElevationAreaPair:
                    readType = DataType.FRMVOLAREA;
                    break;
                case DynamicVolumeType.StageStorage:
                    readType = DataType.FRMVOLTBL;
                    break;
                case DynamicVolumeType.AnnularCylinder:
                    readType = DataType.type_pond_annular_cylinder;
                    break;
                case DynamicVolumeType.FullyFrusta:
                case DynamicVolumeType.StackedFrusta:
                    readType = DataType.type_pond_frustum_curve;
                    break;
                default:
                    readType = DataType.type_storage_geometry;
                    break;
            }

            // The header is a node's storage data (087's pond loader's kinds), with the pond ID as
            // both owner and element.
            volumeHeader = new DataHeader(readType, ElementCategory.Node, NodeDataCategory.Storage, ID, ID);
            volumeHeader.Label = Label;

            return volumeHeader;
        }

        /// <summary>
        /// Left empty, so the base class's infiltration step does nothing for storm-sewer ponds and
        /// the node keeps the infiltration object its constructor created.
        /// </summary>
        protected override void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
        }

        protected override void ValidateInfiltration(INetworkNodePond pond)
        {
        }
    }
}
