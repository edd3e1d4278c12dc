/*
 * Exports a pond element as a LandXML inlet structure whose rim and sump elevations are worked out
 * from the pond's volume definition. LoadData runs the base node export first, then sets the
 * structure type, then the elevations, and ends by queuing an information notification for the
 * pond. GetTopAndBottomOfPond reads the VolumeType value from the node data loader and passes
 * control to one of five helpers. The elevation-area and elevation-volume helpers read a
 * collection field, fetched on first use and cached in the two private fields, and convert its
 * extremes through the node loader cast to StormSewerPondDataLoader. The other helpers take values
 * straight from the loader without conversion.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;
 

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Exports Ponds
    /// </summary>
    public class LandXMLPondExporter : LandXmlNodeExporter
    {
        /// <summary>
        /// Field handles cached by ElevationAreaField and ElevationVolumeField on first access and
        /// reused for every later pond this exporter handles.
        /// </summary>
        private IField _ElevationAreaField;
        private IField _ElevationVolumeField;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataSet"> Element to be Exported </param>
        /// <param name="listUserNotification"> Error list</param>
        /// <param name="hasResults"> Exports the element results</param>
        /// <param name="nodeLoader"> All the loaders for Node</param>
        /// <param name="manager"> Pipe Network Manager</param>
        /// <param name="calcEngine"> Calculation engine type for the element</param>
        public LandXMLPondExporter(IDomainDataSet dataSet, List<IUserNotification> listUserNotification, bool hasResults, NodeDataLoader nodeLoader, PipeNetworkManager manager, string calcEngine)
            : base(DomainElementType.PondElementManager, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine)
        {
        }

        /// <summary>
        /// Returns the center point of the pond polygon
        /// </summary>
        protected override GeometryPoint GetGeometryPointForNode()
        {
            // The geometry is an array of point rings and only ring 0 feeds the center
            // calculation; an empty outer array makes this index throw IndexOutOfRangeException.
            GeometryPoint[][] geometryPoints = (GeometryPoint[][])NodeDataLoader.GetValue("HMIGeometry", CurrentID);
            return MathLibrary.CalculatePolygonCenterPoint(geometryPoints[0]);
        }

        /// <summary>
        /// Populates XML for Pond
        /// </summary>
        protected override void LoadData()
        {
            // The base export runs first, so the common node values are already in place before
            // the pond-specific values below are set.
            base.LoadData();

            //Calculates top and bottom of pond based the pond volume type.
            //The pond data loader will setup the readers.
            LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Inlet);
            double top;
            double bottom;
            // Both elevations come back through out parameters from the helper chosen by volume
            // type.
            GetTopAndBottomOfPond(out top, out bottom);
            // The top of the pond becomes the LandXML rim elevation and the bottom becomes the
            // sump elevation.
            LandXmlDomElement.SetValue("elevRim", top);
            LandXmlDomElement.SetValue("elevSump", bottom);

            // Called on each LoadData, so one information notification is added for each exported
            // pond.
            AddMessage();
        }
        /// <summary>
        /// Adds not supported message
        /// </summary>
        private void AddMessage()
        {
            // Information-level notice tied to the pond element type and the current element ID;
            // the two strings are a text key and a category key, passed as they stand.
            IUserNotification notif = new CalculationUserNotification((int)DomainElementType.PondElementManager, NotificationLevel.Information,
              "PondsNotSupportedByLandXml", "LandXmlExportInfo", CurrentID);

            UserNotifications.Add(notif);
        }

        /// <summary>
        /// Populates the top and bottom values of the storm sewer pond.
        /// </summary>
        /// <param name="top">Top elevation for the pond</param>
        /// <param name="bottom">Bottom elevation for the pond</param>
        private void GetTopAndBottomOfPond(out double top, out double bottom)
        {
            // Any volume type not listed below reaches the default branch and throws, which stops
            // this pond's export.
            VolumeTypeEnum volumeType = (VolumeTypeEnum)NodeDataLoader.GetValue("VolumeType", CurrentID);
            switch (volumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    GetElevAreaTopAndBottom(out top, out bottom);
                    break;
                case VolumeTypeEnum.ElevationVolumeType:
                    GetElevVolumeTopAndBottom(out top, out bottom);
                    break;
                case VolumeTypeEnum.PipeVolumeType:
                    GetPipeVolumeTopAndBottom(out top, out bottom);
                    break;
                case VolumeTypeEnum.VolumeFunctionType:
                // (VolumeTypeEnum has no storage pond volume type.)
                    GetVolumeFunctionTapAndBottom(out top, out bottom);
                    break;
                case VolumeTypeEnum.StorageChamberVolume:
                    GetStorageChamberTopAndBottom(out top, out bottom);
                    break;
                default:
                    // Thrown for any VolumeTypeEnum value without a case above.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reads the elevation-area table and returns its lowest and highest PondElevation values
        /// in working units; an empty table gives 0 for both.
        /// </summary>
        private void GetElevAreaTopAndBottom(out double top, out double bottom)
        {
            ICollectionFieldListManager manager = (ICollectionFieldListManager)ElevationAreaField.GetValue(CurrentID);
            int count = manager.Count;
            if (count > 0)
            {
                // The helper scans all count rows of the PondElevation column and fills bottom and
                // top, in that argument order.
                Syrofen.Domain.StormSewer.Library.DataLoaders.DataLoaderHelperLibrary.GetMinMaxValForCollection(manager, count, "ElevationAreaListItem_PondElevation", out bottom, out top);
                // Conversion happens only on this non-empty path; the zero fallback below is
                // returned unconverted.
                bottom = ConvertFromFeetToWorkingElevationUnit(bottom);
                top = ConvertFromFeetToWorkingElevationUnit(top);
            }
            else
            {
                // An empty table yields a zero-height pond at elevation 0.
                bottom = top = 0;
            }
        }

        /// <summary>
        /// Same as the elevation-area case, but it reads the elevation-volume table's PondElevation
        /// column.
        /// </summary>
        private void GetElevVolumeTopAndBottom(out double top, out double bottom)
        {
            ICollectionFieldListManager manager = (ICollectionFieldListManager)ElevationVolumeField.GetValue(CurrentID);
            int count = manager.Count;
            if (count > 0)
            {
                Syrofen.Domain.StormSewer.Library.DataLoaders.DataLoaderHelperLibrary.GetMinMaxValForCollection(manager, count, "ElevationVolumeListItem_PondElevation", out bottom, out top);
                bottom = ConvertFromFeetToWorkingElevationUnit(bottom);
                top = ConvertFromFeetToWorkingElevationUnit(top);
            }
            else
            {
                bottom = top = 0;
            }
        }

        /// <summary>
        /// Uses the pond loader's elevation working-unit conversion.
        /// </summary>
        private double ConvertFromFeetToWorkingElevationUnit(double elevation)
        {
            return PondLoader.ConvertToElevationWorkingUnit(elevation);
        }

        /// <summary>
        /// The cast throws InvalidCastException if the node loader passed to the constructor is not
        /// a StormSewerPondDataLoader.
        /// </summary>
        private StormSewerPondDataLoader PondLoader
        {
            get
            {
                return (StormSewerPondDataLoader)NodeDataLoader;
            }
        }

        /// <summary>
        /// Worked example: inverts of 100.5 and 99.8 with a diameter of 2 give a bottom of 99.8 and
        /// a top of 101.8; no unit conversion is applied here.
        /// </summary>
        private void GetPipeVolumeTopAndBottom(out double top, out double bottom)
        {
            double upstreamInvert = (double)NodeDataLoader.GetValue("PipeVolumeType_UpstreamInvert", CurrentID);
            double downstreamInvert = (double)NodeDataLoader.GetValue("PipeVolumeType_DownstreamInvert", CurrentID);
            double diameter = (double)NodeDataLoader.GetValue("PipeVolumeType_PipeDiameter", CurrentID);

            bottom = Math.Min(upstreamInvert, downstreamInvert);
            top = bottom + diameter;
        }

        /// <summary>
        /// The top is the invert plus the maximum depth, for example 50 + 6 = 56.
        /// </summary>
        private void GetVolumeFunctionTapAndBottom(out double top, out double bottom)
        {
            bottom = (double)NodeDataLoader.GetValue("VolumeFunctionType_PondInvertElevation", CurrentID);
            double height = (double)NodeDataLoader.GetValue("VolumeFunctionType_PondMaxDepth", CurrentID);
            top = bottom + height;
        }

        /// <summary>
        /// Only one elevation is available, so the rim and the sump are both set to the storage
        /// system elevation.
        /// </summary>
        private void GetStorageChamberTopAndBottom(out double top, out double bottom)
        {
            bottom = (double)NodeDataLoader.GetValue("StorageChamberSystemType_StorageSystemElevation", CurrentID);
            top = bottom;
        }

        /// <summary>
        /// Fetched from the design alternative of the pond element type; the null check makes the
        /// lookup happen only once per exporter.
        /// </summary>
        private IField ElevationAreaField
        {
            get
            {
                if (_ElevationAreaField == null)
                {
                    _ElevationAreaField = DomainDataSet.FieldManager.DomainElementField("ElevationAreaListItem", (int)AlternativeType.DesignAlternative, (int)DomainElementType.PondElementManager);
                }

                return _ElevationAreaField;
            }
        }
        /// <summary>
        /// Same lazy fetch as ElevationAreaField, for the elevation-volume list.
        /// </summary>
        private IField ElevationVolumeField
        {
            get
            {
                if (_ElevationVolumeField == null)
                {
                    _ElevationVolumeField = DomainDataSet.FieldManager.DomainElementField("ElevationVolumeListItem", (int)AlternativeType.DesignAlternative, (int)DomainElementType.PondElementManager);
                }

                return _ElevationVolumeField;
            }
        }
    }
}
