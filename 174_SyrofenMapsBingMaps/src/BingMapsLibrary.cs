/*
 * Fetches imagery metadata and tile bytes over HTTP and provides the geometry math that relates a
 * view to the tile levels. GetImageryMetaData gets its request address from
 * BingMapsRESTServicesLibrary, deserializes the JSON reply into Response and hands back the first
 * resource as ImageryMetadata. GetTileImageFromTileURL downloads one tile, going through the HTTP
 * cache when the CacheBingMaps app setting allows it. The level-of-detail and scaling helpers
 * convert BingMapsTileSystemLibrary ground resolution from meters to feet, so view extents are
 * compared in feet. The rectangle helpers pass both inputs through GetAdjustedRectangle before
 * comparing edges, and GetMatrixInverse inverts a 3x3 matrix by cofactors; no state is kept
 * between calls.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using System.Data;
using System.Configuration;
using System.Runtime.Serialization.Json;
using Syrofen.Support.Units;
using System.Drawing;
using System.Net.Cache;

namespace Syrofen.Maps.BingMaps
{
    /// <summary>
    /// Utility functions for interacting with the Bing Maps library.
    /// </summary>
    internal static class BingMapsLibrary
    {
        #region Public Static Methods

        /// <summary>
        /// Returns true only when the key is non-empty, the reply is 200 and the first resource of
        /// the first resource set deserializes as ImageryMetadata. Every other outcome leaves the
        /// out value null and returns false. This includes any exception from building the URL, the
        /// request, where GetResponse throws WebException for error statuses, or the parsing.
        /// </summary>
        public static bool GetImageryMetaData(string key, EnumBingMapsImagerySet imagerySet, out ImageryMetadata imageryMetaData)
        {
            try
            {
                if (!string.IsNullOrEmpty(key))
                {
                    string requestUrl = BingMapsRESTServicesLibrary.GetImageryMetaDataURL(key, imagerySet);

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUrl);
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (Stream stream = response.GetResponseStream())
                            {
                                using (StreamReader streamReader = new StreamReader(stream))
                                {
                                    string jsonText = streamReader.ReadToEnd();
                                    // The whole reply is read as text, then re-encoded with
                                    // Encoding.Unicode (UTF-16) into a memory stream for
                                    // DataContractJsonSerializer to read.
                                    using (MemoryStream memStream = new MemoryStream(Encoding.Unicode.GetBytes(jsonText)))
                                    {
                                        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(Response));

                                        Response jsonRes = ser.ReadObject(memStream) as Response;
                                        if (jsonRes != null && jsonRes.ResourceSets != null && jsonRes.ResourceSets.Length > 0 && jsonRes.ResourceSets[0].Resources != null && jsonRes.ResourceSets[0].Resources.Length > 0)
                                        {
                                            // The "as" cast yields null for a resource of any
                                            // other type, which falls through to the false result.
                                            ImageryMetadata bingMetaData = jsonRes.ResourceSets[0].Resources[0] as ImageryMetadata;
                                            if (bingMetaData != null)
                                            {
                                                imageryMetaData = bingMetaData;
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            imageryMetaData = null;
            return false;
        }

        /// <summary>
        /// There is no try/catch here, unlike GetImageryMetaData, so request failures and error
        /// statuses reach the caller as exceptions, with imageBuffer still null. Returns true only
        /// for a 200 reply that produced at least one byte.
        /// </summary>
        public static bool GetTileImageFromTileURL(string imageUrl, out byte[] imageBuffer)
        {
            imageBuffer = null;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(imageUrl);

            // Turn off 'keep alive' for better performance
            request.KeepAlive = false;

            // Cache the tiles if needed
            if (BingMapsLibrary.GetShouldCacheMapTiles())
            {
                // CacheIfAvailable serves a cached copy of the tile when one exists and otherwise
                // fetches it from the server. The setting is re-read from configuration on every
                // tile request.
                request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
            }

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (BinaryReader imageReader = new BinaryReader(response.GetResponseStream()))
                    {
                        // ReadBytes stops at the end of the stream, so the buffer holds at most
                        // ContentLength bytes and may hold fewer.
                        imageBuffer = imageReader.ReadBytes((int)response.ContentLength);
                        return imageBuffer.Length > 0;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the level of detail for a 'view'
        /// </summary>
        /// <param name="viewExtents">The rectangle on the map in world space</param>
        /// <param name="deviceSize">The size of the rendering surface</param>
        /// <param name="latitude">The latitude of the rectangle</param>
        /// <returns>The level of detail</returns>
        public static int GetLevelOfDetailFromDeviceSize(GeometryRectangle viewExtents, Size deviceSize, double latitude)
        {
            // Gives the feet covered by one device pixel across the view. For example, a view
            // 10000 feet wide on a 1000-pixel-wide surface gives 10 feet per pixel.
            double viewWidthRes = Math.Abs(viewExtents.Width) / deviceSize.Width;

            // Levels are scanned from MIN_LEVELOFDETAILS upward, and the first level whose ground
            // resolution in feet is finer than the view's feet-per-pixel is returned. With 10 feet
            // per pixel, that is the lowest level whose resolution is below 10 feet. If no level
            // qualifies, MAX_LEVELOFDETAILS is returned.
            for (int levelOfDetail = BingMapsTileSystemLibrary.MIN_LEVELOFDETAILS; levelOfDetail <= BingMapsTileSystemLibrary.MAX_LEVELOFDETAILS; levelOfDetail++)
            {
                // Ground resolution so far is only x component
                double result = BingMapsTileSystemLibrary.GroundResolution(latitude, levelOfDetail);

                // Convert to world units
                double resultInWorldUnits = Unit.Feet.ConvertFrom(result, Unit.Meters);

                if (viewWidthRes > resultInWorldUnits)
                {
                    return levelOfDetail;
                }
            }

            return BingMapsTileSystemLibrary.MAX_LEVELOFDETAILS;
        }

        /// <summary>
        /// Returns the world units per 1 screen pixel
        /// </summary>
        /// <param name="levelOfDetail">The level of detail</param>
        /// <param name="latitude">The latitude of the rectangle</param>
        /// <returns>The world units per 1 screen pixel, in feet</returns>
        public static double GetScalingFactor(int levelOfDetail, double latitude)
        {
            // Convert to world units
            double result = BingMapsTileSystemLibrary.GroundResolution(latitude, levelOfDetail);
            // GroundResolution's result is treated as meters per pixel and converted to feet, the
            // unit the rest of this class compares in.
            double resultInWorldUnits = Unit.Feet.ConvertFrom(result, Unit.Meters);
            return resultInWorldUnits;
        }

        public static void PrintGroundResolution(double latitude)
        {
            for (int levelOfDetail = BingMapsTileSystemLibrary.MIN_LEVELOFDETAILS; levelOfDetail <= BingMapsTileSystemLibrary.MAX_LEVELOFDETAILS; levelOfDetail++)
            {
                double result = BingMapsTileSystemLibrary.GroundResolution(latitude, levelOfDetail);
                double resultInWorldUnits = Unit.Feet.ConvertFrom(result, Unit.Meters);
            }
        }

        /// <summary>
        /// Both rectangles are normalized first so that inverted inputs compare correctly. They
        /// overlap unless one lies wholly left, right, above or below the other. Because the
        /// comparisons are strict, rectangles that only share an edge count as overlapping.
        /// </summary>
        public static bool IsRectangleOverlaps(GeometryRectangle rectA, GeometryRectangle rectB)
        {
            GeometryRectangle adjRectA = GetAdjustedRectangle(rectA);
            GeometryRectangle adjRectB = GetAdjustedRectangle(rectB);

            return !(adjRectA.Right < adjRectB.Left || adjRectA.Left > adjRectB.Right || adjRectA.Bottom > adjRectB.Top || adjRectA.Top < adjRectB.Bottom);
        }

        /// <summary>
        /// Intersects the two normalized rectangles edge by edge. Example: A spans x 0..10, y 0..10
        /// and B spans x 5..15, y -5..5. This gives left 5, right 10, bottom 0, top 5, and the
        /// result is built as (5, 5, 5, -5). Edge-touching inputs give a zero width or height
        /// rather than the empty rectangle.
        /// </summary>
        public static GeometryRectangle GetRectangleOverlappedRegion(GeometryRectangle rectA, GeometryRectangle rectB)
        {
            GeometryRectangle adjRectA = GetAdjustedRectangle(rectA);
            GeometryRectangle adjRectB = GetAdjustedRectangle(rectB);

            double left = Math.Max(adjRectA.Left, adjRectB.Left);
            double right = Math.Min(adjRectA.Right, adjRectB.Right);
            double bottom = Math.Max(adjRectA.Bottom, adjRectB.Bottom);
            double top = Math.Min(adjRectA.Top, adjRectB.Top);

            // Check for at least some overlap
            if (left > right || bottom > top)
            {
                // No overlap, return empty rectangle
                return new GeometryRectangle();
            }

            // Width and height are non-negative here. The height is negated in the constructor
            // call below, so the region's top-left corner plus a downward height describes it.
            double width = right - left;
            double height = top - bottom;

            // Otherwise return the overlapped region
            return new GeometryRectangle(left, top, width, height * -1);
        }

        /// <summary>
        /// Builds two closed five-point rings by repeating each first point at the end, then passes
        /// them to GeometryLibrary.GetPolygonIntersection. bingMapExtentsInWorldUnits needs at
        /// least four points; any beyond the fourth are ignored.
        /// </summary>
        public static GeometryPoint[] GetPolygonOverlappedRegion(GeometryRectangle rectCameraExtents, GeometryPoint[] bingMapExtentsInWorldUnits)
        {
            GeometryPoint[] rectCameraPoints = new GeometryPoint[5]
            { new GeometryPoint(rectCameraExtents.Left, rectCameraExtents.Top)
            , new GeometryPoint(rectCameraExtents.Right, rectCameraExtents.Top)
            , new GeometryPoint(rectCameraExtents.Right, rectCameraExtents.Bottom)
            , new GeometryPoint(rectCameraExtents.Left, rectCameraExtents.Bottom)
            , new GeometryPoint(rectCameraExtents.Left, rectCameraExtents.Top) };

            GeometryPoint[] bingMapPolyPoints = new GeometryPoint[5]
            { bingMapExtentsInWorldUnits[0]
            , bingMapExtentsInWorldUnits[1]
            , bingMapExtentsInWorldUnits[2]
            , bingMapExtentsInWorldUnits[3]
            , bingMapExtentsInWorldUnits[0]  };

            return GeometryLibrary.GetPolygonIntersection(rectCameraPoints, bingMapPolyPoints);
        }

        /// <summary>
        /// Find the slope of a line given two points.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        public static double FindSlope(GeometryPoint point1, GeometryPoint point2)
        {
            // The slope is rise over run, so points that share an X give a zero divisor. In double
            // arithmetic this yields an infinity, or NaN when the points coincide, rather than an
            // exception.
            double height = point2.Y - point1.Y;
            double width = point2.X - point1.X;
            double slope = height / width;
            return slope;
        }

        /// <summary>
        /// Find the angle between two lines given their slopes.
        /// </summary>
        /// <param name="slope1">first slope.</param>
        /// <param name="slope2">second slope.</param>
        public static double FindAngleBetweenTwoLines(double slope1, double slope2)
        {
            double m1 = slope1;
            double m2 = slope2;

            // Uses tan θ = (m2 − m1) / (1 + m1·m2) and returns a signed angle in radians, measured
            // from the first line to the second. Example: m1 = 0 and m2 = 1 give atan(1) ≈ 0.785
            // (45°). Perpendicular slopes make the divisor zero, and Atan of the resulting
            // infinity is ±π/2.
            return Math.Atan((m2 - m1) / (1 + m1 * m2));
        }

        /// <summary>
        /// Get the horizontal component(x) (first point.xValue) and the vertical component(y) (first point.yValue) of the line's arclength
        /// </summary>
        /// <param name="point1">Point 1</param>
        /// <param name="point2">Point 2</param>
        public static GeometryPoint GetLineHorizontalAndVerticalLength(GeometryPoint point1, GeometryPoint point2)
        {
            // The result packs the horizontal leg into X and the vertical leg into Y. Lines that
            // are already horizontal or vertical leave the other leg at zero.
            double horizontalLength = 0;
            double verticalLength = 0;

            // Check if lengths of legs are zero
            if (point1.Y == point2.Y)
            {
                horizontalLength = GeometryLibrary.GetDistance(point1.X, point1.Y, point2.X, point2.Y);
            }
            else if (point1.X == point2.X)
            {
                verticalLength = GeometryLibrary.GetDistance(point1.X, point1.Y, point2.X, point2.Y);
            }
            else
            {
                // Find the top point
                GeometryPoint pointTop, pointBottom;
                // For points that differ in both X and Y, the legs are measured against the
                // right-angle corner (top.X, bottom.Y). For (0,0) and (3,4), the corner is (3,0).
                // The horizontal leg then runs from (0,0) to (3,0) and the vertical leg from (3,4)
                // to (3,0).
                if (point1.Y > point2.Y)
                {
                    pointTop = point1;
                    pointBottom = point2;
                }
                else
                {
                    pointTop = point2;
                    pointBottom = point1;
                }

                // HorizontalPoint
                GeometryPoint pointHorizontal = new GeometryPoint(pointTop.X, pointBottom.Y);

                // Get horizontal's length by point to point distance
                horizontalLength = GeometryLibrary.GetDistance(pointBottom.X, pointBottom.Y, pointHorizontal.X, pointHorizontal.Y);

                // Get the vertical's length by point to point distance
                verticalLength = GeometryLibrary.GetDistance(pointTop.X, pointTop.Y, pointHorizontal.X, pointHorizontal.Y);
            }

            // Return the result as a point
            return new GeometryPoint(horizontalLength, verticalLength);
        }

        /// <summary>
        /// Computes adjugate over determinant, reading only elements [0..2, 0..2] of A. Example:
        /// diag(2, 4, 5) has minor e[0,0] = 20 and determinant 40, so the inverse is diag(0.5,
        /// 0.25, 0.2). A zero determinant gives infinite or NaN entries instead of an exception.
        /// </summary>
        public static double[,] GetMatrixInverse(double[,] A)
        {
            //determinant of each element (for cofactor)
            double[,] e = new double[3, 3];

            //cofactor matrix 
            e[0, 0] = GetDeterminant(A[1, 1], A[1, 2], A[2, 1], A[2, 2]);
            // At this point e holds unsigned 2x2 minors, not cofactors yet.
            e[0, 1] = GetDeterminant(A[1, 0], A[1, 2], A[2, 0], A[2, 2]);
            e[0, 2] = GetDeterminant(A[1, 0], A[1, 1], A[2, 0], A[2, 1]);
            e[1, 0] = GetDeterminant(A[0, 1], A[0, 2], A[2, 1], A[2, 2]);
            e[1, 1] = GetDeterminant(A[0, 0], A[0, 2], A[2, 0], A[2, 2]);
            e[1, 2] = GetDeterminant(A[0, 0], A[0, 1], A[2, 0], A[2, 1]);
            e[2, 0] = GetDeterminant(A[0, 1], A[0, 2], A[1, 1], A[1, 2]);
            e[2, 1] = GetDeterminant(A[0, 0], A[0, 2], A[1, 0], A[1, 2]);
            e[2, 2] = GetDeterminant(A[0, 0], A[0, 1], A[1, 0], A[1, 1]);


            //expansion alont the first row to get determinant
            double det = A[0, 0] * e[0, 0] - A[0, 1] * e[0, 1] + A[0, 2] * e[0, 2];
            // The entries with odd row+column are negated only after the determinant is computed,
            // because the expansion above already applies the sign by subtracting e[0,1]. Negating
            // earlier would flip that term.
            e[0, 1] = -e[0, 1];
            e[1, 0] = -e[1, 0];
            e[1, 2] = -e[1, 2];
            e[2, 1] = -e[2, 1];


            //transpose the cofactor matrix
            double[,] coTranspose = new double[3, 3];
            // Transposing the cofactor matrix gives the adjugate.
            coTranspose[0, 0] = e[0, 0];
            coTranspose[0, 1] = e[1, 0];
            coTranspose[0, 2] = e[2, 0];
            coTranspose[1, 0] = e[0, 1];
            coTranspose[1, 1] = e[1, 1];
            coTranspose[1, 2] = e[2, 1];
            coTranspose[2, 0] = e[0, 2];
            coTranspose[2, 1] = e[1, 2];
            coTranspose[2, 2] = e[2, 2];


            //inverse = 1/det
            det = 1.0f / det;
            coTranspose[0, 0] = det * coTranspose[0, 0];
            coTranspose[0, 1] = det * coTranspose[0, 1];
            coTranspose[0, 2] = det * coTranspose[0, 2];
            coTranspose[1, 0] = det * coTranspose[1, 0];
            coTranspose[1, 1] = det * coTranspose[1, 1];
            coTranspose[1, 2] = det * coTranspose[1, 2];
            coTranspose[2, 0] = det * coTranspose[2, 0];
            coTranspose[2, 1] = det * coTranspose[2, 1];
            coTranspose[2, 2] = det * coTranspose[2, 2];

            //return
            return coTranspose;
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Returns a copy with Top taken as the larger Y and Left as the smaller X. Height or Width
        /// is negated whenever the matching edges are swapped. The edge comparisons in the overlap
        /// methods depend on this orientation.
        /// </summary>
        private static GeometryRectangle GetAdjustedRectangle(GeometryRectangle rect)
        {
            double top, bottom;
            double height;
            if (rect.Top < rect.Bottom)
            {
                top = rect.Bottom;
                height = -rect.Height;
            }
            else
            {
                top = rect.Top;
                height = rect.Height;
            }

            double left, right;
            double width;
            if (rect.Left > rect.Right)
            {
                left = rect.Right;
                width = -rect.Width;
            }
            else
            {
                left = rect.Left;
                width = rect.Width;
            }

            return new GeometryRectangle(left, top, width, height);
        }

        private static int ConvertRange(double originalStart, double originalEnd, int newStart, int newEnd, double value)
        {
            double scale = (newEnd - newStart) / ((double)(originalEnd - originalStart));
            return (int)(newStart + ((value - originalStart) * scale));
        }

        private static double Clip(double n, double minValue, double maxValue)
        {
            return Math.Min(Math.Max(n, minValue), maxValue);
        }

        /// <summary>
        /// 2x2 determinant of [[a, b], [c, d]], that is a·d − c·b.
        /// </summary>
        private static double GetDeterminant(double a, double b, double c, double d)
        {
            return (double)(a * d - c * b);
        }

        /// <summary>
        /// Returns false when the CacheBingMaps key is absent, or when reading or converting its
        /// value throws. Checking for the key first lets a missing setting return false without
        /// going through AppSettingsReader, which throws for keys it cannot find.
        /// </summary>
        private static bool GetShouldCacheMapTiles()
        {
            const string appSettingKeyName = "CacheBingMaps";
            bool shouldCache = false;
            AppSettingsReader rdr = new AppSettingsReader();

            try
            {
                if (ConfigurationManager.AppSettings.Get(appSettingKeyName) != null)
                {
                    var ss = rdr.GetValue(appSettingKeyName, typeof(Boolean));
                    shouldCache = Convert.ToBoolean(ss);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return shouldCache;
        }
        #endregion

        #region Constants
        public const double PIXELS_PER_FOOT_AT_100_PERCENT = 2.8;
        #endregion
    }
}
