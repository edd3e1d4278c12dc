using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Syrofen.Maps.Domain;
using Syrofen.Maps.BingMaps.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Maps.BingMaps
{
    /// <summary>
    /// Bing Maps implementation for IVirtualMapsProvider. BingMapsProvider provides the mechanism to retrieve the tiles on the screen 
    /// given the specific viewport extents. 
    /// <para>
    /// The BingMapsProvider uses the BingMapsFacade to retrieve the metadata and the tile images. It calculates the offset, the scale
    /// factor and the transformation that place the tiles in the world coordinate system.
    /// </para>
    /// </summary>
    public class BingMapsProvider : IVirtualMapsProvider
    {
        #region Fields

        private BingMapsFacade m_bingMapsFacade;
        private string m_key;
        private BingMapJob m_bingJob;
        private EnumBingMapsImagerySet m_bingMapsImagerySet;
        private int m_levelOfDetail;
        private double m_latitude;
        private GeometryPoint m_bingMapOffsetInWorldUnits;
        private GeometryPoint m_bingMapScaleFactorFeetPerPixel;
        private double[,] m_bingMapInverseTransformation;
        private Unit m_imageUnit;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">string value that represents the bing maps key provided by the user.</param>
        /// <param name="imagerySet">enum Value that represents the bing maps imagery rendering type</param>
        public BingMapsProvider(string key, EnumBingMapsImagerySet imagerySet)
        {
            m_key = key;
            m_bingMapsImagerySet = imagerySet;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the Virtual Map Provider so that it is ready for retrieving the tiles.
        /// </summary>
        /// <exception cref="InvalidOperationException">Initialized failed(for instance, unable to retrieve the metadata)</exception>
        public void Initialize()
        {
            // If the facade throws here, m_bingJob stays unassigned and VirtualMapJob keeps its
            // previous value.
            this.BingMapsFacade.Initialize();
            m_bingJob = new BingMapJob(this);
        }

        /// <summary>
        /// This method gets called whenever the camera moves on the X,Y and Z axis.
        /// <para>This method does the bulk of the computation, exchange, management of the retrieval of the tile for the
        /// viewport extents (or udpated camera)</para>
        /// </summary>
        /// <param name="viewportExtents">The viewport extents of the current network view port area in world coordinate system.</param>
        /// <param name="deviceSize">The device rendering size where the tiles will be rendered upon. This is also known as the hdc in the winforms parlance.</param>
        /// <param name="drawingOffset">The offset of the boundary from the geographical landmark where its is described as 
        /// origin to the boundary area in world units (based on the WFS service call </param>
        /// <param name="imageUnit">The enum represents the image unit in the world coordinate system.</param>
        /// <param name="controlPoints">The control points apply transformation based on the bing map extents, camera extents, drawing mehods, offsets, etc.</param>
        /// <param name="numberOfControlPoints">The number of control points provided to the QueryForTiles method.</param>
        /// <returns>The list of tile information inforamtion that gets displayed into the tile. The caller takes care 
        /// of retrieving the actual images.
        /// </returns>
        public IList<IVirtualTileInformation> QueryForTiles(GeometryRectangle viewportExtents,
                                                            Size deviceSize,
                                                            GeometryPoint drawingOffset,
                                                            Unit imageUnit,
                                                            IList<IVirtualMapControlPoint> controlPoints,
                                                            int numberOfControlPoints)
        {
            // 128 is only the starting capacity; the list grows as needed.
            IList<IVirtualTileInformation> listTileInformation = new List<IVirtualTileInformation>(128);

            // Logic for limiting lower level here ensures control points won't take bling map outof bounds
            // if level of details are too high.
            IList<IVirtualMapControlPoint> processedControlPoints = GetProcessedControlPoints(controlPoints, numberOfControlPoints);
            Latitude = processedControlPoints[0].Latitude;
            // Both the level of detail and the ground scale depend on latitude. Only the first
            // control point's latitude is used, and it is stored for later lat/long conversions.
            LevelOfDetail = BingMapsLibrary.GetLevelOfDetailFromDeviceSize(viewportExtents, deviceSize, Latitude);
            // Use controlPoints[0].Latitude to always limit greatest level of detail.

            double bingMapScaleFactor = BingMapsLibrary.GetScalingFactor(LevelOfDetail, Latitude);
            GeometryPoint bingMapScaleFactorFeetPerPixel = new GeometryPoint(bingMapScaleFactor, bingMapScaleFactor);
            BingMapScaleFactorFeetPerPixel = bingMapScaleFactorFeetPerPixel;

            double mapSize = Convert.ToDouble(BingMapsTileSystemLibrary.MapSize(LevelOfDetail));
            double bingMetadataTileSizeInPixels = Convert.ToDouble(BingMapsTileSystemLibrary.TILE_SIZE_IN_PIXELS);

            IList<GeometryPoint> selectedMapLocationInWorldUnits = GetSelectedMapLocationFromLatLongInWorldUnits(
                processedControlPoints, LevelOfDetail, imageUnit, bingMapScaleFactorFeetPerPixel);

            // Drawing position minus map position of the first control point. This is applied to
            // every point so that point 1 lines up with its map location; the matrix then accounts
            // for the rest.
            GeometryPoint cp1OffsetInWorldUnitsBasedOnLatLong = GetOffsetInWorldUnits(processedControlPoints[0].GeometryPoint,
                                                                            selectedMapLocationInWorldUnits[0]);

            IList<GeometryPoint> selectedMapLocationFromCoordInWorldUnits = GetSelectedMapLocationFromCoordInWorldUnits(
                processedControlPoints, cp1OffsetInWorldUnitsBasedOnLatLong);

            // Solves M = T2 · inverse(T1), so the 2x3 matrix maps each of the three map-space
            // control points exactly onto its shifted drawing position. The reverse matrix comes
            // from swapping the two point lists rather than from inverting this one.
            double[,] matPlan = ComputeAffineTransformationMatrix(selectedMapLocationInWorldUnits, selectedMapLocationFromCoordInWorldUnits, numberOfControlPoints);
            double[,] matPlanInv = ComputeAffineTransformationMatrix(selectedMapLocationFromCoordInWorldUnits, selectedMapLocationInWorldUnits, numberOfControlPoints);

            // Final placement offset: control point 1 after the matrix is applied, compared with
            // its drawing position and shifted by drawingOffset. It is stored so that later
            // lat/long lookups use the same placement.
            GeometryPoint controlPoint1OffsetInWorldUnitsBasedOnLatLong = GetOffset(
                processedControlPoints[0], LevelOfDetail, imageUnit, drawingOffset, bingMapScaleFactorFeetPerPixel, matPlan);
            BingMapOffsetInWorldUnits = controlPoint1OffsetInWorldUnitsBasedOnLatLong;
            m_bingMapInverseTransformation = matPlanInv;
            m_imageUnit = imageUnit;

            // Whole-map and tile sizes, first in feet and then in the image unit. Both use one
            // scale for X and Y.
            GeometryPoint mapSizeInWorldUnits = new GeometryPoint(mapSize * bingMapScaleFactorFeetPerPixel.X, mapSize * bingMapScaleFactorFeetPerPixel.Y);
            GeometryPoint tileSizeInWorldUnits = new GeometryPoint(bingMetadataTileSizeInPixels * bingMapScaleFactorFeetPerPixel.X, bingMetadataTileSizeInPixels * bingMapScaleFactorFeetPerPixel.Y);

            GeometryPoint mapSizeInWorldUnitsUnits = new GeometryPoint(Unit.Feet.ConvertFrom(mapSizeInWorldUnits.X, imageUnit), Unit.Feet.ConvertFrom(mapSizeInWorldUnits.Y, imageUnit));
            GeometryPoint tileSizeInWorldUnitsUnits = new GeometryPoint(Unit.Feet.ConvertFrom(tileSizeInWorldUnits.X, imageUnit), Unit.Feet.ConvertFrom(tileSizeInWorldUnits.Y, imageUnit));

            // The map square corners start at the grid origin in map space. The matrix is applied
            // first and the offset second; GetCalculatedBingTilesForViewPortExtents reverses
            // exactly this order.
            GeometryPoint[] bingMapExtentsInWorldUnits = GetBingMapExtentsInWorldUnits(mapSizeInWorldUnitsUnits);
            ApplyTransformation(ref bingMapExtentsInWorldUnits, matPlan);
            ApplyOffset(ref bingMapExtentsInWorldUnits, controlPoint1OffsetInWorldUnitsBasedOnLatLong);

            // When the whole map lies outside the view, no tiles are computed and the empty list
            // is returned.
            if (!IsBingMapInCurrentViewPortExtents(viewportExtents, bingMapExtentsInWorldUnits))
            {
                return listTileInformation;
            }

            GetCalculatedBingTilesForViewPortExtents(
                viewportExtents, bingMapExtentsInWorldUnits, tileSizeInWorldUnitsUnits, controlPoint1OffsetInWorldUnitsBasedOnLatLong, bingMetadataTileSizeInPixels,
                LevelOfDetail, matPlan, matPlanInv, listTileInformation);

            return listTileInformation;
        }

        /// <summary>
        /// Returns the corresponding tile image for that attribute virtualTileInformation.
        /// </summary>
        /// <param name="virtualTileInformation">The tile information which contains the tile metadata and polygon extents.</param>
        /// <returns>
        /// A byte array of the image representing the existing tile information. If the tile cannot be retrieved
        /// throw a meaningful error exception.
        /// </returns>
        public byte[] GetTileImageFromTileInformation(IVirtualTileInformation virtualTileInformation)
        {
            int tileX = virtualTileInformation.TileMetadata.TileX;
            int tileY = virtualTileInformation.TileMetadata.TileY;
            int levelOfDetail = virtualTileInformation.TileMetadata.LevelOfDetail;

            // The tile address comes only from the metadata. The polygon placement plays no part
            // in choosing the image.
            return BingMapsFacade.GetTileImageFromTileXY(tileX, tileY, levelOfDetail);
        }

        /// <summary>
        /// Updates the virtual map provider with the new information. Call Initialize after this method call, in order to start
        /// retrieving the tiles again.
        /// </summary>
        /// <param name="key">Unique resource id that the external web service generally provides. In the Bing maps case, this is the 
        /// bing map key, that users will provide.</param>
        /// <param name="bingMapsImagerySet">Enum value representing the bing map imagery set</param>
        public void Update(string key, EnumBingMapsImagerySet bingMapsImagerySet)
        {
            // The key must be stored before the imagery setter runs, because that setter pushes
            // both values to the facade and reinitializes it.
            m_key = key;
            BingMapsImagerySet = bingMapsImagerySet;
        }

        /// <summary>
        /// Uses the level, scale and offset stored by the most recent QueryForTiles call.
        /// </summary>
        public void GetLatLongFromWorldCoordinate(GeometryPoint coordinate, out double latitude, out double longitude)
        {
            GetSelectedMapLatLongFromWorldCoordinate(coordinate, LevelOfDetail, BingMapScaleFactorFeetPerPixel,
                BingMapOffsetInWorldUnits, out latitude, out longitude);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates if the Virtual Maps Provider was successfully initialized.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return BingMapsFacade.IsInitialized;
            }
        }

        /// <summary>
        /// Bing Map image type
        /// </summary>
        public EnumBingMapsImagerySet BingMapsImagerySet
        {
            get
            {
                return m_bingMapsImagerySet;
            }
            set
            {
                // Setting this also updates and reinitializes the facade, which happens even when
                // the value is unchanged.
                m_bingMapsImagerySet = value;
                UpdateFacade();
            }
        }

        public IVirtualMapJob VirtualMapJob
        {
            get { return m_bingJob; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Always yields three entries. A single control point is repeated three times. Any other
        /// count takes indexes 0 to 2, so the input must hold at least three points.
        /// </summary>
        private IList<IVirtualMapControlPoint> GetProcessedControlPoints(IList<IVirtualMapControlPoint> controlPoints, int numberOfControlPoints)
        {
            IList<IVirtualMapControlPoint> processedControlPoints = new List<IVirtualMapControlPoint>(3);

            // Special case: only 1 control point (line)
            if (1 == numberOfControlPoints)
            {
                for (int i = 0; i < 3; ++i)
                {
                    processedControlPoints.Add(controlPoints[0]);
                }
            }
            else
            {
                for (int i = 0; i < 3; ++i)
                {
                    processedControlPoints.Add(controlPoints[i]);
                }
            }

            return processedControlPoints;
        }

        private double GetRotationAngle(
            GeometryPoint cp1LocationInWorldUnitsBasedOnLatLong,
            GeometryPoint cp2LocationInWorldUnitsBasedOnLatLong,
            GeometryPoint cp1LocationFromInputCoordinateInWorldUnits,
            GeometryPoint cp2LocationFromInputCoordinateInWorldUnits)
        {
            GeometryPoint vectorDifferenceForBingMap = cp2LocationInWorldUnitsBasedOnLatLong;
            GeometryPoint vectorDifferenceForInput = cp2LocationFromInputCoordinateInWorldUnits;

            vectorDifferenceForBingMap.MoveBy(-cp1LocationInWorldUnitsBasedOnLatLong.X, -cp1LocationInWorldUnitsBasedOnLatLong.Y);
            vectorDifferenceForInput.MoveBy(-cp1LocationFromInputCoordinateInWorldUnits.X, -cp1LocationFromInputCoordinateInWorldUnits.Y);

            double thetaForBing = Math.Atan2(vectorDifferenceForBingMap.Y, vectorDifferenceForBingMap.X);
            double thetaForInput = Math.Atan2(vectorDifferenceForInput.Y, vectorDifferenceForInput.X);

            thetaForBing = thetaForBing < 0 ? 2 * Math.PI - Math.Abs(thetaForBing) : thetaForBing;
            thetaForInput = thetaForInput < 0 ? 2 * Math.PI - Math.Abs(thetaForInput) : thetaForInput;

            double angle = -(thetaForBing - thetaForInput);

            if (Double.IsNaN(angle) || Double.IsInfinity(angle))
            {
                angle = 0;
            }

            return angle;
        }

        /// <summary>
        /// This method takes the new magnitude from the new input coordinate as well as from the current
        /// bing map coordinate and computes the increment in terms of scale factor. The scale factor increment is in terms of X and Y.
        /// </summary>
        /// <param name="cp1LocationInWorldUnitsBasedOnLatLong">The control point location based on the mapLocation provided in the world units</param>
        /// <param name="cp2LocationInWorldUnitsBasedOnLatLong">The control point location based on the mapLocation provided in the world units</param>
        /// <param name="cp1LocationFromInputCoordinateInWorldUnits">The control point location based on the world coordinate provided in the world units</param>
        /// <param name="cp2LocationFromInputCoordinateInWorldUnits">The control point location based on the world coordinate provided in the world units</param>
        /// <param name="rotationAngleInRadian">The angle in randian returned from the GetRotationAngle</param>
        private GeometryPoint GetScaleFactor(
            GeometryPoint cp1LocationInWorldUnitsBasedOnLatLong,
            GeometryPoint cp2LocationInWorldUnitsBasedOnLatLong,
            GeometryPoint cp1LocationFromInputCoordinateInWorldUnits,
            GeometryPoint cp2LocationFromInputCoordinateInWorldUnits,
            double rotationAngleInRadian)
        {
            GeometryPoint vectorDifferenceForBingMap = cp2LocationInWorldUnitsBasedOnLatLong;
            GeometryPoint vectorDifferenceForInput = cp2LocationFromInputCoordinateInWorldUnits;

            vectorDifferenceForBingMap.MoveBy(-cp1LocationInWorldUnitsBasedOnLatLong.X, -cp1LocationInWorldUnitsBasedOnLatLong.Y);
            vectorDifferenceForInput.MoveBy(-cp1LocationFromInputCoordinateInWorldUnits.X, -cp1LocationFromInputCoordinateInWorldUnits.Y);

            ApplyRotation(ref vectorDifferenceForBingMap, rotationAngleInRadian);

            double magnitudeForBingMap = GeometryLibrary.GetDistance(0, 0, vectorDifferenceForBingMap.X, vectorDifferenceForBingMap.Y);
            double magnitudeForInput = GeometryLibrary.GetDistance(0, 0, vectorDifferenceForInput.X, vectorDifferenceForInput.Y);
            double x = Math.Abs(magnitudeForInput / magnitudeForBingMap);
            double y = Math.Abs(magnitudeForInput / magnitudeForBingMap);
            if (Double.IsInfinity(x) || Double.IsNaN(x) ||
                x == 0)
            {
                x = 1;
            }
            if (Double.IsInfinity(y) || Double.IsNaN(y) ||
                y == 0)
            {
                y = 1;
            }
            return new GeometryPoint(x, y);
        }

        /// <summary>
        /// This method gets the offset in feet in world coordinates between the first control point map location and the drawing canvas coordinates.
        /// </summary>
        private GeometryPoint GetOffset(
            IVirtualMapControlPoint controlPoint1,
            int levelOfDetail, Unit imageUnit,
            GeometryPoint drawingOffset,
            GeometryPoint bingMapScaleFactorFeetPerPixel, double[,] T)
        {
            // No rotation here
            GeometryPoint cp1LocationInWorldUnitsBasedOnLatLong = GetSelectedMapLocationInWorldUnits(controlPoint1.Latitude,
                      controlPoint1.Longitude, levelOfDetail, imageUnit, bingMapScaleFactorFeetPerPixel);

            // Puts the map location through the same fitted transform used for the tiles before
            // measuring the offset.
            ApplyTransformation(ref cp1LocationInWorldUnitsBasedOnLatLong, T);

            GeometryPoint cp1OffsetInWorldUnitsBasedOnLatLong = GetOffsetInWorldUnits(controlPoint1.GeometryPoint,
                                                                            cp1LocationInWorldUnitsBasedOnLatLong);
            // drawingOffset is subtracted after the difference is taken, so the stored offset is
            // relative to the drawing's origin.
            cp1OffsetInWorldUnitsBasedOnLatLong.MoveBy(-drawingOffset.X, -drawingOffset.Y);

            return cp1OffsetInWorldUnitsBasedOnLatLong;
        }

        private void GetCalculatedBingTilesForViewPortExtents(
            GeometryRectangle cameraExtents,
            GeometryPoint[] bingMapExtentsInWorldUnits,
            GeometryPoint tileSizeInWorldUnitsUnits,
            GeometryPoint offsetInWorldUnits,
            double bingTileSizeInPixels,
            int levelOfDetail,
            double[,] T,
            double[,] TInv,
            IList<IVirtualTileInformation> listTileInformation)
        {
            GeometryPoint[] polygonExtentTileInformation = new GeometryPoint[4];

            // 1
            polygonExtentTileInformation[0] = new GeometryPoint(0.0, 0.0);
            // 2
            polygonExtentTileInformation[1] = new GeometryPoint(0.0, bingTileSizeInPixels - 1);
            // 3
            polygonExtentTileInformation[2] = new GeometryPoint(bingTileSizeInPixels - 1, bingTileSizeInPixels - 1);
            // 4
            polygonExtentTileInformation[3] = new GeometryPoint(bingTileSizeInPixels - 1, 0.0);

            // The visible part of the map, in drawing coordinates. It is brought back into
            // untransformed map space so that tile numbers can be read off a plain grid.
            GeometryPoint[] polygonOverlapped = BingMapsLibrary.GetPolygonOverlappedRegion(cameraExtents, bingMapExtentsInWorldUnits);

            GeometryPoint offset = new GeometryPoint(-offsetInWorldUnits.X, -offsetInWorldUnits.Y);

            // This undoes the placement made in QueryForTiles in reverse order: first subtract the
            // offset, then apply the inverse matrix. Swapping these steps gives a different
            // result, because the matrix also scales and rotates.
            ApplyOffset(ref polygonOverlapped, offset);
            ApplyTransformation(ref polygonOverlapped, TInv);

            double topLeftPointX;
            double topLeftPointY;
            double rightXAxisPoint;
            double bottomYAxisPoint;

            // Ensure that entire of polygon is within the bigfix extents (if the user drew it that way)
            // or expanded to fill the extents bounding box of the enclosed bigfix extents.
            GeometryPoint[] extentsPolygonOverlapped = null;
            GetExtentsOfPolygon(polygonOverlapped, ref extentsPolygonOverlapped);

            topLeftPointX = extentsPolygonOverlapped[0].X;
            rightXAxisPoint = extentsPolygonOverlapped[1].X;
            topLeftPointY = extentsPolygonOverlapped[0].Y;
            bottomYAxisPoint = extentsPolygonOverlapped[2].Y;

            // The map grid runs from 0 toward +X and from 0 toward -Y, so absolute values turn
            // both axes into tile counts from the origin. For example, with a tile 256 units wide
            // and an overlap from 300 to 900 in X, the range is floor(300/256) = 1 to
            // ceil(900/256) = 4, so columns 1, 2 and 3 are visited.
            int minTileNumberX = (int)Math.Floor(Math.Abs(topLeftPointX) / tileSizeInWorldUnitsUnits.X);
            int maxTileNumberX = (int)Math.Ceiling(Math.Abs(rightXAxisPoint) / tileSizeInWorldUnitsUnits.X);
            int minTileNumberY = (int)Math.Floor(Math.Abs(topLeftPointY) / tileSizeInWorldUnitsUnits.Y);
            int maxTileNumberY = (int)Math.Ceiling(Math.Abs(bottomYAxisPoint) / tileSizeInWorldUnitsUnits.Y);

            double currentTileX = minTileNumberX * tileSizeInWorldUnitsUnits.X;
            for (int tileX = minTileNumberX; tileX < maxTileNumberX; tileX++)
            {
                // Rows step downward in Y because map space uses negative Y below the origin. Each
                // tile spans from currentTileY down to currentTileY minus one tile height.
                double currentTileY = minTileNumberY * -tileSizeInWorldUnitsUnits.Y;
                for (int tileY = minTileNumberY; tileY < maxTileNumberY; tileY++)
                {
                    var actualTileX = tileX;
                    var actualTileY = tileY;
                    // Computing the polygon extents isn't moving with the current tileX and
                    // tileY. WHY? No idea but here is the fix.
                    double tileXCoordWorld = currentTileX;
                    double tileYCoordWorld = currentTileY;
                    double rightTileX = tileSizeInWorldUnitsUnits.X + currentTileX;
                    double leftTileY = -tileSizeInWorldUnitsUnits.Y + currentTileY;

                    GeometryPoint[] polygonActual = new GeometryPoint[4];
                    polygonActual[0] = new GeometryPoint(tileXCoordWorld, leftTileY);
                    polygonActual[1] = new GeometryPoint(tileXCoordWorld, tileYCoordWorld);
                    polygonActual[2] = new GeometryPoint(rightTileX, tileYCoordWorld);
                    polygonActual[3] = new GeometryPoint(rightTileX, leftTileY);

                    // Each tile square is built in map space and then placed in the drawing with
                    // the same matrix-then-offset order used for the map extents.
                    ApplyTransformation(ref polygonActual, T);

                    // The intial offset was applied in the bing map calculation. But this is necessary to
                    // get the polygon at the bing map calculated location. Please leave this here.
                    polygonActual[0].MoveBy(offsetInWorldUnits.X, offsetInWorldUnits.Y);
                    polygonActual[1].MoveBy(offsetInWorldUnits.X, offsetInWorldUnits.Y);
                    polygonActual[2].MoveBy(offsetInWorldUnits.X, offsetInWorldUnits.Y);
                    polygonActual[3].MoveBy(offsetInWorldUnits.X, offsetInWorldUnits.Y);

                    listTileInformation.Add(new VirtualTileInformation
                        (polygonActual, polygonExtentTileInformation, new VirtualTileMetadata(actualTileX, actualTileY, levelOfDetail)));

                    currentTileY += -tileSizeInWorldUnitsUnits.Y;
                }
                currentTileX += tileSizeInWorldUnitsUnits.X;
            }
        }

        /// <summary>
        /// Axis-aligned bounding box as a closed five-point ring. Point 0 is (min X, max Y), point
        /// 1 is (max X, max Y) and point 2 is (max X, min Y). Y is treated as growing upward, so
        /// the "top" is the largest Y. With an empty input the extremes stay at the double limits.
        /// </summary>
        private void GetExtentsOfPolygon(GeometryPoint[] polygonOverlapped, ref GeometryPoint[] extentsPolygonOverlapped)
        {
            double x1 = double.MaxValue;
            double x2 = double.MinValue;
            double y1 = double.MinValue;
            double y2 = double.MaxValue;
            for (int i = 0; i < polygonOverlapped.Length; i++)
            {
                if (x1 > polygonOverlapped[i].X)
                    x1 = polygonOverlapped[i].X;
                if (x2 < polygonOverlapped[i].X)
                    x2 = polygonOverlapped[i].X;
                if (y1 < polygonOverlapped[i].Y)
                    y1 = polygonOverlapped[i].Y;
                if (y2 > polygonOverlapped[i].Y)
                    y2 = polygonOverlapped[i].Y;
            }
            extentsPolygonOverlapped = new GeometryPoint[5];
            extentsPolygonOverlapped[0] = new GeometryPoint(x1, y1);
            extentsPolygonOverlapped[1] = new GeometryPoint(x2, y1);
            extentsPolygonOverlapped[2] = new GeometryPoint(x2, y2);
            extentsPolygonOverlapped[3] = new GeometryPoint(x1, y2);
            extentsPolygonOverlapped[4] = new GeometryPoint(x1, y1);
        }

        private void ApplyRotation(ref GeometryPoint point, double angle)
        {
            double cosA = Math.Cos(angle);
            double sinA = Math.Sin(angle);
            double x = point.X * cosA - point.Y * sinA;
            double y = point.X * sinA + point.Y * cosA;

            point.X = x;
            point.Y = y;
        }

        private void ApplyRotation(ref GeometryPoint[] points, double angle)
        {
            for (int i = 0; i < points.Length; i++)
            {
                ApplyRotation(ref points[i], angle);
            }
        }

        /// <summary>
        /// The rings are closed by repeating the first corner, as DoPolygonsIntersect expects. Only
        /// the first four entries of the map extents are read.
        /// </summary>
        private bool IsBingMapInCurrentViewPortExtents(GeometryRectangle rectCameraExtents, GeometryPoint[] bingMapExtentsInWorldUnits)
        {
            GeometryPoint[] cameraExtents = new GeometryPoint[5];

            cameraExtents[0] = new GeometryPoint(rectCameraExtents.Left, rectCameraExtents.Top);
            cameraExtents[1] = new GeometryPoint(rectCameraExtents.Right, rectCameraExtents.Top);
            cameraExtents[2] = new GeometryPoint(rectCameraExtents.Right, rectCameraExtents.Bottom);
            cameraExtents[3] = new GeometryPoint(rectCameraExtents.Left, rectCameraExtents.Bottom);

            // Last point needs to be connected to the first one, because the
            // doPolygonsIntersect requires last point and first should be connected.
            cameraExtents[4] = cameraExtents[0];

            GeometryPoint[] bingMapExtents = new GeometryPoint[5];
            bingMapExtents[0] = bingMapExtentsInWorldUnits[0];
            bingMapExtents[1] = bingMapExtentsInWorldUnits[1];
            bingMapExtents[2] = bingMapExtentsInWorldUnits[2];
            bingMapExtents[3] = bingMapExtentsInWorldUnits[3];
            bingMapExtents[4] = bingMapExtents[0];

            if (MathLibrary.DoPolygonsIntersect(cameraExtents, bingMapExtents))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A plain difference between the two points.
        /// </summary>
        private GeometryPoint GetOffsetInWorldUnits(GeometryPoint origin, GeometryPoint mapLocationInWorldUnits)
        {
            // Please note that this just computes the DX and DY from X'Y' coordinates representing the very first controlpoint
            // to the X''Y'' coordinate. So do not use the offset DX an +DY to the second or third control point.
            return new GeometryPoint(origin.X - mapLocationInWorldUnits.X, origin.Y - mapLocationInWorldUnits.Y);
        }

        private GeometryPoint GetSelectedMapLocationInWorldUnits(double latitude, double longitude, int levelOfDetail, Unit imageUnit, GeometryPoint bingMapScaleFactor)
        {
            double catchPixelX, catchPixelY;

            BingMapsTileSystemLibrary.LatLongToRealPixelXY(latitude, longitude, levelOfDetail, out catchPixelX, out catchPixelY);

            double pixelX = Convert.ToDouble(catchPixelX);
            // Pixel Y in the tile system grows downward, while world Y grows upward, so it is
            // negated here. This is why the whole map lies below the X axis.
            double pixelY = -Convert.ToDouble(catchPixelY);

            // Pixels times feet per pixel gives feet, which are then converted to the drawing's
            // image unit.
            double pixelXBoxWorldUnits = pixelX * bingMapScaleFactor.X;
            double pixelYBoxWorldUnits = pixelY * bingMapScaleFactor.Y;

            double pixelXWorldUnits = Unit.Feet.ConvertFrom(pixelXBoxWorldUnits, imageUnit);
            double pixelYWorldUnits = Unit.Feet.ConvertFrom(pixelYBoxWorldUnits, imageUnit);

            return new GeometryPoint(pixelXWorldUnits, pixelYWorldUnits);
        }

        private void GetSelectedMapLatLongFromWorldCoordinate(GeometryPoint coordinate, int levelOfDetail,
            GeometryPoint bingMapScaleFactor, GeometryPoint bingMapOffsetInWorldUnits, out double latitude, out double longitude)
        {
            GeometryPoint vectorDifferenceForInput = new GeometryPoint(0, 0);
            // Removes the stored placement offset, undoes the stored matrix and image unit, and
            // divides by the feet-per-pixel scale. The values come from the last QueryForTiles
            // call; before that call the scale is zero, which makes the division produce infinity
            // or NaN.
            vectorDifferenceForInput.X = coordinate.X - bingMapOffsetInWorldUnits.X;
            vectorDifferenceForInput.Y = coordinate.Y - bingMapOffsetInWorldUnits.Y;

            if (m_bingMapInverseTransformation != null)
            {
                ApplyTransformation(ref vectorDifferenceForInput, m_bingMapInverseTransformation);
                vectorDifferenceForInput.X = m_imageUnit.ConvertFrom(vectorDifferenceForInput.X, Unit.Feet);
                vectorDifferenceForInput.Y = m_imageUnit.ConvertFrom(vectorDifferenceForInput.Y, Unit.Feet);
            }

            vectorDifferenceForInput.X /= bingMapScaleFactor.X;
            vectorDifferenceForInput.Y /= bingMapScaleFactor.Y;
            vectorDifferenceForInput.Y = -vectorDifferenceForInput.Y;

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even number,
            // so the result resolves only to whole map pixels.
            int pixelX = Convert.ToInt32(vectorDifferenceForInput.X);
            int pixelY = Convert.ToInt32(vectorDifferenceForInput.Y);

            BingMapsTileSystemLibrary.PixelXYToLatLong(pixelX, pixelY, levelOfDetail, out latitude, out longitude);
        }

        private byte[] AddBordersToImage(byte[] imageBuffer)
        {
            using (MemoryStream memoryStreamBingMaps = new MemoryStream(imageBuffer))
            {
                using (Image imageScreenCapture = Image.FromStream(memoryStreamBingMaps))
                {
                    using (Bitmap bitMap = new Bitmap(imageScreenCapture.Width, imageScreenCapture.Height))
                    {
                        using (Graphics graphics = Graphics.FromImage(bitMap))
                        {
                            graphics.DrawImage(imageScreenCapture, 0, 0);
                            Pen redPen = new Pen(System.Drawing.Brushes.Red);
                            graphics.DrawRectangle(redPen, new Rectangle(0, 0, imageScreenCapture.Width -1, imageScreenCapture.Height -1 ));
                        }
                        using (MemoryStream ms = new MemoryStream())
                        {
                            bitMap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                            using (BinaryReader reader = new BinaryReader(ms))
                            {
                                reader.BaseStream.Position = 0;
                                imageBuffer = reader.ReadBytes((int)ms.Length);
                            }
                        }
                    }
                }
            }
            return imageBuffer;
        }

        private void UpdateFacade()
        {
            // The facade is updated before it is reinitialized so that initialization uses the new
            // key and imagery set.
            BingMapsFacade.Update(m_key, m_bingMapsImagerySet);
            BingMapsFacade.Initialize();
        }

        private void ApplyOffset(ref GeometryPoint[] bingMapExtentsInWorldUnits, GeometryPoint offsetInWorldUnits)
        {
            for (int i = 0; i < bingMapExtentsInWorldUnits.Length; i++)
            {
                bingMapExtentsInWorldUnits[i].X += offsetInWorldUnits.X;
                bingMapExtentsInWorldUnits[i].Y += offsetInWorldUnits.Y;
            }
        }

        private GeometryPoint[] GetBingMapExtentsInWorldUnits(GeometryPoint mapSizeInWorldUnits)
        {
            return new[]{
                    new GeometryPoint(0.0, 0.0),
                    new GeometryPoint(mapSizeInWorldUnits.X, 0.0),
                    new GeometryPoint(mapSizeInWorldUnits.X, -mapSizeInWorldUnits.Y),
                    new GeometryPoint(0.0, -mapSizeInWorldUnits.Y) 
                    };
        }

        private void ApplyTransformation(ref GeometryPoint[] points, double[,] T)
        {
            for (Int32 i = 0; i < points.Length; i++)
            {
                ApplyTransformation(ref points[i], T);
            }
        }

        /// <summary>
        /// Affine map with a 2x3 matrix: x' = a·x + b·y + c and y' = d·x + e·y + f. The third
        /// column is the translation.
        /// </summary>
        private void ApplyTransformation(ref GeometryPoint point, double[,] T)
        {
            double x = (point.X * T[0, 0] + point.Y * T[0, 1]) + T[0, 2];
            double y = (point.X * T[1, 0] + point.Y * T[1, 1]) + T[1, 2];

            point.x = x;
            point.y = y;
        }

        /// <summary>
        /// Fits the affine map that takes the first list of points onto the second. Three point
        /// pairs give six equations for the six unknowns, so the fit is exact. Any count other than
        /// 1 reads the first three entries of each list.
        /// </summary>
        private double[,] ComputeAffineTransformationMatrix(IList<GeometryPoint> cpsLocationInWorldUnitsBasedOnLatLong,
             IList<GeometryPoint> cpsLocationFromInputCoordinateInWorldUnits, int numberOfControlPoints)
        {
            // Exception - Matrix operation will throw if we don't have a square matrix
            if (numberOfControlPoints == 1)
            {
                double[,] mat = new double[,] {
                    {1.0, 0.0, 0.0},
                    {0.0, 1.0, 0.0}
                };
                return mat;
            }

            IList<GeometryPoint> CB = cpsLocationInWorldUnitsBasedOnLatLong;
            // The row of ones lets the third column of the result carry the translation. For
            // example, CB = (0,0), (1,0), (0,1) with targets (5,5), (7,5), (5,7) gives rows {2, 0,
            // 5} and {0, 2, 5}.
            double[,] T1 = new double[,] {{CB[0].X, CB[1].X, CB[2].X},
                                          {CB[0].Y, CB[1].Y, CB[2].Y},
                                          {      1,       1,       1}};


            IList<GeometryPoint> cpWorld = cpsLocationFromInputCoordinateInWorldUnits;
            double[,] T2 = new double[,] {{cpWorld[0].X,  cpWorld[1].X,  cpWorld[2].X},
                                          {cpWorld[0].Y,  cpWorld[1].Y,  cpWorld[2].Y}};

            double[,] t11tInv = BingMapsLibrary.GetMatrixInverse(T1);

            double[,] matPlan = new double[,] {
                    {((T2[0, 0] * t11tInv[0, 0]) + (T2[0, 1] * t11tInv[1, 0]) + (T2[0, 2] * t11tInv[2, 0])),
                     ((T2[0, 0] * t11tInv[0, 1]) + (T2[0, 1] * t11tInv[1, 1]) + (T2[0, 2] * t11tInv[2, 1])),
                     ((T2[0, 0] * t11tInv[0, 2]) + (T2[0, 1] * t11tInv[1, 2]) + (T2[0, 2] * t11tInv[2, 2]))},

                     {((T2[1, 0] * t11tInv[0, 0]) + (T2[1, 1] * t11tInv[1, 0]) + (T2[1, 2] * t11tInv[2, 0])),
                      ((T2[1, 0] * t11tInv[0, 1]) + (T2[1, 1] * t11tInv[1, 1]) + (T2[1, 2] * t11tInv[2, 1])),
                      ((T2[1, 0] * t11tInv[0, 2]) + (T2[1, 1] * t11tInv[1, 2]) + (T2[1, 2] * t11tInv[2, 2]))}
                };

            return matPlan;
        }

        private IList<GeometryPoint> GetSelectedMapLocationFromCoordInWorldUnits(IList<IVirtualMapControlPoint> processedControlPoints,
            GeometryPoint cp1OffsetInWorldUnitsBasedOnCoordinate)
        {
            IList<GeometryPoint> selectedMapLocationFromCoordInWorldUnits = new List<GeometryPoint>(processedControlPoints.Count);
            foreach (IVirtualMapControlPoint guiVirtualMapProviderControlPoint in processedControlPoints)
            {
                GeometryPoint cpLocationFromInputCoordinateInWorldUnits = new GeometryPoint(guiVirtualMapProviderControlPoint.GeometryPoint.X - cp1OffsetInWorldUnitsBasedOnCoordinate.X,
                                                                                    guiVirtualMapProviderControlPoint.GeometryPoint.Y - cp1OffsetInWorldUnitsBasedOnCoordinate.Y);
                selectedMapLocationFromCoordInWorldUnits.Add(cpLocationFromInputCoordinateInWorldUnits);
            }
            return selectedMapLocationFromCoordInWorldUnits;
        }

        private IList<GeometryPoint> GetSelectedMapLocationFromLatLongInWorldUnits(IList<IVirtualMapControlPoint> processedControlPoints,
            int levelOfDetail, Unit imageUnit, GeometryPoint bingMapScaleFactorFeetPerPixel)
        {
            IList<GeometryPoint> cpLocationInWorldUnitsBasedOnLatLong = new List<GeometryPoint>(processedControlPoints.Count);
            foreach (IVirtualMapControlPoint guiVirtualMapProviderControlPoint in processedControlPoints)
            {
                GeometryPoint controlPointLocationInWorldUnit =
                GetSelectedMapLocationInWorldUnits(guiVirtualMapProviderControlPoint.Latitude,
                      guiVirtualMapProviderControlPoint.Longitude, levelOfDetail, imageUnit, bingMapScaleFactorFeetPerPixel);
                cpLocationInWorldUnitsBasedOnLatLong.Add(controlPointLocationInWorldUnit);
            }
            return cpLocationInWorldUnitsBasedOnLatLong;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Created on first access from the key and imagery set current at that time. Later changes
        /// reach it only through UpdateFacade.
        /// </summary>
        private BingMapsFacade BingMapsFacade
        {
            get
            {
                if (m_bingMapsFacade == null)
                {
                    m_bingMapsFacade = new BingMapsFacade(m_key, m_bingMapsImagerySet);
                }
                return m_bingMapsFacade;
            }
        }

        private Int32 LevelOfDetail
        {
            get
            {
                return m_levelOfDetail;
            }
            set
            {
                m_levelOfDetail = value;
            }
        }

        private Double Latitude
        {
            get
            {
                return m_latitude;
            }
            set
            {
                m_latitude = value;
            }
        }

        private GeometryPoint BingMapOffsetInWorldUnits
        {
            get
            {
                return m_bingMapOffsetInWorldUnits;
            }
            set
            {
                m_bingMapOffsetInWorldUnits = value;
            }
        }

        private GeometryPoint BingMapScaleFactorFeetPerPixel
        {
            get
            {
                return m_bingMapScaleFactorFeetPerPixel;
            }
            set
            {
                m_bingMapScaleFactorFeetPerPixel = value;
            }
        }

        #endregion
    }
}
