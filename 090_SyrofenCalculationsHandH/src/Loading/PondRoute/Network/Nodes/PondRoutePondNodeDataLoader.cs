/*
 * Loads the pond storage node for a pond-routing run. ReadHeaders must be called with a flag and
 * an initial elevation; it stores the elevation in a private property and returns one volume
 * header. ReadDataImpl later uses that property as the user-defined starting water-surface
 * elevation. ReadDataImpl also builds the node's infiltration settings, maps the pond's dynamic
 * volume type onto the solver's volume type, and attaches the same header that GetVolumeHeader
 * builds. That call order matters: without ReadHeaders first, the elevation is still zero.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.PondRoute.Network.Nodes
{
    public class PondRoutePondNodeDataLoader : PondNodeDataLoader
    {
        #region Constructor
        /// <summary>
        /// Negative owner and element IDs are made positive before they reach the base loader, so
        /// -42 becomes 42.
        /// </summary>
        public PondRoutePondNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
            : base(Math.Abs(ownerId), Math.Abs(id), domainDataSet, engineInput, dataReader, dataLoaderCache)
        {
        }
        #endregion

        #region ITaggableHHDataReader Implementation
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            // Only exactly two arguments are accepted, a bool followed by a double. The bool is
            // only type-checked here; the double is kept as the initial elevation.
            if (args != null && args.Length == 2 && args[0] is bool && args[1] is double)
            {
                InitialElevation = (double)args[1];
            }
            else
            {
                throw new InvalidOperationException("Invalid number of parameters");
            }

            IList<IDataHeader> headers = new List<IDataHeader>();

            // The volume type is read from the pond's Physical field, and the one header this
            // method returns is built from it.
            DynamicVolumeType volumeType = (DynamicVolumeType)GetDomainElementValue("Pond", "Physical", "VolumeType", ID);
            headers.Add(GetVolumeHeader((int)volumeType));

            return headers;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            bool isValidating = false;

            // Validation is on only when a single bool argument is passed and it is true; any
            // other argument list leaves it off.
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                isValidating = (bool)args[0];
            }

            PondNode node = new PondNode(OwnerID, ID);
            LoadInfiltration(ID, node.Infiltration);

            // The starting elevation is always user-defined and comes from ReadHeaders. If
            // ReadHeaders has not run on this instance, the property still holds 0.
            node.StartingWSElevationType = StartingWSElevationType.UserDefined;
            node.StartingWSElevation = InitialElevation;
            node.DetentionTimeType = DetentionTimeEnum.AllMethods;
            node.UseOutflowAveraging = false;

            DynamicVolumeType volumeType = (DynamicVolumeType)GetDomainElementValue("Pond", "Physical", "VolumeType", ID);
            // Function, stage-storage table and rating curve pond types all become a stage-storage
            // table. A value outside the listed cases leaves the node's volume type as the
            // constructor set it.
            switch (volumeType)
            {
                case DynamicVolumeType.Function:
                case DynamicVolumeType.StageStorageTable:
                case DynamicVolumeType.RatingCurve:
                    node.VolumeType = Syrofen.Domain.StormSewer.VolumeType.StageStorageTable;
                    break;
                case DynamicVolumeType.Prismoidal:
                    node.VolumeType = Syrofen.Domain.StormSewer.VolumeType.Prismoidal;
                    break;
                case DynamicVolumeType.Conic:
                    node.VolumeType = Syrofen.Domain.StormSewer.VolumeType.Conic;
                    break;
                case DynamicVolumeType.Grid:
                    node.VolumeType = Syrofen.Domain.StormSewer.VolumeType.Grid;
                    break;
            }
            node.VolumeHeader = GetVolumeHeader((int)volumeType);

            // Critical data is checked only outside validation.
            if (!isValidating)
            {
                ValidateCriticalData(node);
            }

            return node;
        }

        protected override IDataHeader GetVolumeHeader(int volumeType)
        {
            // Volume types that are not listed keep FRMNONE as the header's data type.
            DataType dataType = DataType.FRMNONE;

            switch ((DynamicVolumeType)volumeType)
            {
                case DynamicVolumeType.Function:
                case DynamicVolumeType.RatingCurve:
                case DynamicVolumeType.StageStorageTable:
                    dataType = DataType.FRMVOLTBL;
                    break;
                case DynamicVolumeType.Prismoidal:
                    dataType = DataType.FRMVOLTRAPZ;
                    break;
                case DynamicVolumeType.Conic:
                    dataType = DataType.ConicVolume;
                    break;
                case DynamicVolumeType.Grid:
                    dataType = DataType.StorageGridVolume;
                    break;
            }

            // The header uses this loader's owner and ID, and the label of ID.
            return new DataHeader(dataType, ElementCategory.Node, NodeDataCategory.Storage, OwnerID, ID, (string)LabelField.GetValue(ID), String.Empty);

        }

        #region Properties
        private double InitialElevation
        {
            get;
            set;
        }
        #endregion

        protected override void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
            InfiltrationMethodEnum method = InfiltrationMethodEnum.None;

            // A stored method of 0 maps to constant and 1 to average. A value of 2, or any
            // unlisted value, leaves the method at none.
            int tempMethod = (int)GetDomainElementValue("Pond", "Physical", "PondInfiltrationMethod", ID);

            switch (tempMethod)
            {
                case 0:
                    method = InfiltrationMethodEnum.Constant;
                    break;
                case 1:
                    method = InfiltrationMethodEnum.Average;
                    break;
                case 2:
                    method = InfiltrationMethodEnum.None;
                    break;
            }
            infiltration.InfiltrationMethod = method;
            
            // Both rates are read whatever the method is: the constant flow in cubic feet per
            // second and the average rate in feet per day. Both are looked up by the loader's own
            // ID.
            infiltration.ConstantInfiltration = GetDomainElementDoubleValue("Pond", "Physical", "ConstantFlowType_Flow", ID, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
            infiltration.AverageInfiltration = GetDomainElementDoubleValue("Pond", "Physical", "AverageInfiltrationType_AverageInfiltration", ID, UnitConversionManager.UnitIndex.FeetPerDay);
        }
        #endregion
    }
}
