/*
 * Builds AfterDraw overlays that the feature manager draws on top of the Mapping View. The
 * instance method turns readings for each pipe into colored polyline pieces and sends them in one
 * update. Each reading sits at a percentage along its pipe. The pieces carry either one color each
 * or a gradient with one color per vertex. The static methods gather stored geometry for a set of
 * element IDs, sorted by shape into points, polylines and polygon outer rings, and draw it all in
 * one color. GetGeometryForIDs is the shared lookup, and RemoveAfterDraw clears an overlay by the
 * caller's id.
 */
namespace Syrofen.Mapping.Support
{
using System;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;

/******************** AfterDrawHelper ********************/
/// <remarks>
///  AfterDrawHelper is a class that is used to aid the use of the AfterDraw feature
///  found in FeatureManager.  The goal is to allow elements to be drawn in the Mapping View
///  as opaque as specified by the ElementSymbology object.  Be sure to read about AfterDraw
///  in the FeatureManager in order to understand what AfterDraw is and why it is necessary.
/// </remarks>
public class AfterDrawHelper
{
    /********** AfterDrawHelper Constructor **********/
    public AfterDrawHelper()
    {
    }

    /********** UpdateAfterDrawWithParialPipeData **********/
    /// <remarks>
    ///  Given PartialPipeData, this method will update the AfterDraw information of the Mapping 
    ///  Feature for the given ElementType so that the colors specified in the PartialPipeData
    ///  object are reflected.
    /// </remarks>
    public void UpdateAfterDrawWithParialPipeData(IDomainProject domainProject, 
                                                  IFeatureManager featureManager, 
                                                  int afterDrawId, 
                                                  int elementTypeId, 
                                                  PartialPipeData[] partialPipeData, 
                                                  ISymbologyInformation symbologyInformation,
                                                  bool isGradientEnabled)
    {
        // Get the fields that will be needed from the DomainProject.
        IGeometryPolylineField geometryField = (IGeometryPolylineField) domainProject.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, elementTypeId);
        // Geometry values are fetched once for the element type and then looked up by each pipe's
        // ID inside the loop.
        IHmIDToObjectDictionary geometryValue = (IHmIDToObjectDictionary) geometryField.GetValues();

        // The active-topology flag is read the same way, so pipes outside the active topology can
        // be left undrawn.
        IField isActiveField = domainProject.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, elementTypeId);
        IHmIDToObjectDictionary isActiveValue = (IHmIDToObjectDictionary) isActiveField.GetValues();

        // These three collections gather the output for every pipe: all vertices end to end, the
        // vertex count of each sub-polyline, and the colors, which are one per sub-polyline or one
        // per vertex depending on isGradientEnabled.
        GeometryPointCollection finalPolylinePoints = new GeometryPointCollection();
        Int32Collection finalPolylineLengths = new Int32Collection();
        DrawingColorCollection finalPolylineColors = new DrawingColorCollection();

        // Loop through the PartialPipeData and setup the data needed for AfterDraw called finalPolylinePoints,
        // finalPolylineLengths, and finalPolylineColors.
        for (int data = 0; data < partialPipeData.Length; ++data)
        {
            PartialPipeData currentPartialPipeData = partialPipeData[data];
            // A pipe needs at least two readings to form a colored span; pipes with fewer are left
            // out of the overlay entirely.
            if(currentPartialPipeData.DataPoints == null || currentPartialPipeData.DataPoints.Length < 2)
                continue;

            object isElementActive = isActiveValue[currentPartialPipeData.ID];
            // A null flag is treated as active; only an explicit false skips the pipe.
            if(isElementActive != null && !((bool)isElementActive))
                continue;

            GeometryPoint[] geometry = geometryValue[currentPartialPipeData.ID] as GeometryPoint[];
            // The stored geometry must be a point array with at least two vertices, otherwise
            // there is no line to place the readings on.
            if(geometry == null || geometry.Length < 2)
                continue;

            double polylineLength = MathLibrary.CalculatePolylineLength(geometry);

            //
            // Figure out where the points to be colored are along the polyline
            //
            GeometryPointCollection dataColorPoints = new GeometryPointCollection(); // percent down pipe as points
            Int32Collection dataColorSegments = new Int32Collection(); // segment index for point
            ArrayList dataValues = new ArrayList();  // actual data values for percentages
            for(int i = 0; i < currentPartialPipeData.DataPoints.Length; ++i)
            {
                PartialPipeDataPoint dataPoint = currentPartialPipeData.DataPoints[i];
                // PercentDownPipe is a percentage, so it is scaled by 0.01; for example 25 on a
                // pipe 200 long gives a distance of 50.
                double pointDistanceInPipe = (.01 * dataPoint.PercentDownPipe) * polylineLength;

                int segmentIndex;
                // The out segment index records which vertex-to-vertex span holds the point; it is
                // used below to insert the pipe's own bend vertices between readings.
                GeometryPoint pointDownPipe = MathLibrary.GetPointAtDistanceIntoPolyline(geometry, pointDistanceInPipe, out segmentIndex);
                dataColorPoints.Add(pointDownPipe);
                dataColorSegments.Add(segmentIndex);
                // Each entry is a Pair whose key marks a real reading (true), as opposed to a
                // geometry vertex inserted later (false).
                dataValues.Add(new Pair(true, dataPoint.DataValue));
            }

            if(dataColorPoints.Count < 2)
                continue;

            //
            // Setting up Polyine and Points that will be given to AfterDraw
            //
            int indexOfLastDataPoint = dataColorSegments[dataColorSegments.Count - 1];
            // Walking backwards, whenever reading j lies on an earlier segment than the reading
            // after it, the vertices between them are inserted right after j. Inserting in
            // descending vertex order at the same position j+1 leaves them ascending: reading j on
            // segment 1 and the next reading on segment 3 give reading j, vertex 2, vertex 3, next
            // reading. Going backwards keeps j and the segment indices not yet read valid while
            // the lists grow.
            for(int j = dataColorSegments.Count - 2; j >= 0; --j)
            {
                int currentDataColorSegment = dataColorSegments[j];

                // If the next data color index is not connected to the current data color index
                // then we need to do some interpolation to make it that way.
                if(currentDataColorSegment < indexOfLastDataPoint)
                {
                    for(int insert = indexOfLastDataPoint -1; insert >= currentDataColorSegment; --insert)
                    {
                        // dataValues is kept in step with dataColorPoints so both lists share
                        // indices; the false key marks an entry with no reading of its own.
                        dataColorPoints.Insert(j+1, geometry[insert + 1]);
                        dataValues.Insert(j+1, new Pair(false, 0.0));
                    }
                    // Later comparisons are made against this reading's segment, since the
                    // vertices after it are now filled in.
                    indexOfLastDataPoint = currentDataColorSegment;
                }
            }

            //
            // Determine Color info to be given to AfterDraw
            //
            DrawingColorCollection afterDrawColorData = new DrawingColorCollection();
            // The first entry is always a real reading, so its color starts the list. Each
            // inserted vertex copies the color before it, so without a gradient a span takes the
            // color of the reading at its start.
            afterDrawColorData.Add(symbologyInformation.GetColorForValue((double)((Pair)dataValues[0]).Value));
            Int32Collection afterDrawColorIndices = new Int32Collection();
            // afterDrawColorIndices holds the positions of real readings in ascending order, which
            // the binary search below relies on.
            afterDrawColorIndices.Add(0);
            for(int k = 1; k < dataValues.Count; ++k)
            {
                Pair value = (Pair) dataValues[k];
                if((bool)value.Key)
                {
                    afterDrawColorData.Add(symbologyInformation.GetColorForValue((double)value.Value));
                    afterDrawColorIndices.Add(k);
                }
                else
                {
                    afterDrawColorData.Add(afterDrawColorData[afterDrawColorData.Count - 1]);
                }
            }

            // In gradient mode each inserted vertex is recolored by its distance between the real
            // readings on either side, and the whole pipe is emitted as one polyline with a color
            // per vertex.
            if(isGradientEnabled)
            {
                int[] afterDrawColorIndexData = afterDrawColorIndices.ToArray();
                for(int l = 1; l < afterDrawColorData.Count-1; ++l)
                {
                    // A negative result means position l is an inserted vertex. Its complement is
                    // the index of the first real reading after it, so the readings at
                    // nextCorrectIndex - 1 and nextCorrectIndex bound the run. With readings at
                    // positions 0, 3 and 5, l = 1 gives ~searchIndex = 1 and the run 0 to 3.
                    int searchIndex = Array.BinarySearch(afterDrawColorIndexData, l);
                    if(searchIndex < 0)
                    {
                        int nextCorrectIndex = ~searchIndex;
                        if(nextCorrectIndex < afterDrawColorIndexData.Length)
                        {
                            int beginningAfterDrawColorIndex = afterDrawColorIndexData[nextCorrectIndex - 1];
                            int endingAfterDrawColorIndex = afterDrawColorIndexData[nextCorrectIndex];

                            GeometryPoint[] gradientGeometry = new GeometryPoint[endingAfterDrawColorIndex - beginningAfterDrawColorIndex + 1];
                            for(int m = 0; m < gradientGeometry.Length; ++m)
                            {
                                gradientGeometry[m] = dataColorPoints[beginningAfterDrawColorIndex + m];
                            }
                            // The run's points, ends included, are passed so the fade follows
                            // distance along the pipe. Only the interior colors are written back,
                            // keeping both readings' own colors. Every inserted vertex in the same
                            // run repeats this and writes the same result.
                            DrawingColor[] gradientColors = GetIntermediateColors(afterDrawColorData[beginningAfterDrawColorIndex], 
                                                                                  afterDrawColorData[endingAfterDrawColorIndex], 
                                                                                  gradientGeometry);
                            for(int n = 1; n < gradientColors.Length-1; ++n)
                            {
                                afterDrawColorData[beginningAfterDrawColorIndex + n] = gradientColors[n];
                            }
                        }
                    }
                }
                // The pipe adds one polyline of dataColorPoints.Count vertices, with one color for
                // each vertex.
                finalPolylinePoints.AddRange(dataColorPoints);
                finalPolylineLengths.Add(dataColorPoints.Count);
                finalPolylineColors.AddRange(afterDrawColorData);
            }
            else
            {
                // Without a gradient the pipe is split into runs of equal color, each a separate
                // polyline with one color. A vertex where the color changes is written twice,
                // closing one run and opening the next. With colors A, A, B, B on points p0 to p3
                // the result is points p0, p1, p2, p2, p3, lengths 3 and 2, and colors A and B.
                finalPolylinePoints.Add(dataColorPoints[0]);
                finalPolylineColors.Add(afterDrawColorData[0]);
                int currentPolylineLength = 1;
                DrawingColor previousColor = afterDrawColorData[0];
                for(int o = 1; o < afterDrawColorData.Count-1; ++o)
                {
                    DrawingColor currentColor = afterDrawColorData[o];
                    if(currentColor != previousColor)
                    {
                        finalPolylinePoints.Add(dataColorPoints[o]);
                        // The pre-increment counts the shared vertex just added before the length
                        // is stored; the count then restarts for the new run.
                        finalPolylineLengths.Add(++currentPolylineLength);
                        finalPolylineColors.Add(currentColor);
                        currentPolylineLength = 0;
                        previousColor = currentColor;
                    }
                    finalPolylinePoints.Add(dataColorPoints[o]);
                    currentPolylineLength++;
                }
                // The last point always closes the final run; its own color is not consulted,
                // because a run's color is fixed at its first vertex.
                finalPolylinePoints.Add(dataColorPoints[dataColorPoints.Count-1]);
                finalPolylineLengths.Add(++currentPolylineLength);
            }
        }
        // Finally update After Draw.
        AfterDrawDrawingData afterDrawData = new AfterDrawDrawingData();
        // All pipes go in one call. The color style tells the feature manager whether
        // finalPolylineColors holds one entry per vertex or one per polyline, matching the two
        // branches above.
        afterDrawData.SetPolylineData(finalPolylinePoints.ToArray(), finalPolylineLengths.ToArray(), finalPolylineColors.ToArray(), 5.0f, isGradientEnabled ? AfterDrawColorDataStyle.ColorPerVertex : AfterDrawColorDataStyle.ColorPerElement);
        featureManager.UpdateAfterDraw(domainProject, afterDrawId, afterDrawData);
    }

    /********** RemoveAfterDraw **********/
    /// <remarks>
    ///  Calls the FeatreManager class to remove the item from being drawn after the drawing.
    /// </remarks>
    public void RemoveAfterDraw(IDomainProject domainProject, IFeatureManager featureManager, int afterDrawId)
    {
        featureManager.RemoveAfterDraw(domainProject, afterDrawId);
    }

    /********** AfterDrawElementsInDrawing **********/
    /// <remarks>
    ///  Given a collection of element ids, it will be drawn after the drawing with the default AfterDraw color passed in.
    /// </remarks>
    public static void AfterDrawElementsInDrawing(IDomainProject domainproject, 
                                                  IFeatureManager aFeatureManager, 
                                                  HmIDCollection elementIds, 
                                                  int anAfterDrawId, 
                                                  DrawingColor defaultAfterDrawColor)
    {
        GeometryPoint[] tempPointGeometry;
        GeometryPoint[] tempPolylineGeometry;
        int[] tempPolylineLengths;
        GeometryPoint[] tempPolygonGeometry;
        int[] tempPolygonLengths;

        // Geometry comes back split by shape, with polylines and polygon rings packed end to end
        // and described by their length arrays.
        GetGeometryForIDs(domainproject.DomainDataSet, 
                          elementIds, 
                          out tempPointGeometry, 
                          out tempPolylineGeometry, 
                          out tempPolylineLengths, 
                          out tempPolygonGeometry, 
                          out tempPolygonLengths);

        // Points get one color each, while polylines and polygons get one color per shape, so
        // those arrays are sized from the length arrays and not from the vertex arrays.
        DrawingColor[] pointColors = new DrawingColor[tempPointGeometry.Length];
        for (int i = 0; i < pointColors.Length;i++)
        {
            pointColors[i] = defaultAfterDrawColor;
        }

        DrawingColor[] polylineColors = new DrawingColor[tempPolylineLengths.Length];
        for (int i = 0; i < polylineColors.Length; i++)
        {
            polylineColors[i] = defaultAfterDrawColor;
        }

        DrawingColor[] polygonColors = new DrawingColor[tempPolygonLengths.Length];
        for (int i = 0; i < polygonColors.Length; i++)
        {
            polygonColors[i] = defaultAfterDrawColor;
        }
        
        // Unlike the overload below, no point size or line widths are passed here.
        aFeatureManager.UpdateAfterDraw(domainproject,
                                        anAfterDrawId,
                                        tempPointGeometry,
                                        pointColors,
                                        tempPolylineGeometry,
                                        tempPolylineLengths,
                                        polylineColors,
                                        tempPolygonGeometry,
                                        tempPolygonLengths,
                                        polygonColors);
    }

    /********** AfterDrawElementsInDrawing **********/
    /// <remarks>
    ///  Given a collection of element ids, it will be drawn after the drawing with the default AfterDraw color passed in.
    /// </remarks>
    public static void AfterDrawElementsInDrawing(IDomainProject domainproject, 
                                                  IFeatureManager aFeatureManager, 
                                                  HmIDCollection elementIds, 
                                                  int anAfterDrawId, 
                                                  DrawingColor defaultAfterDrawColor,
                                                  float pointSize,
                                                  float polylineWidth,
                                                  float polygonWidth)
    {
        GeometryPoint[] tempPointGeometry;
        GeometryPoint[] tempPolylineGeometry;
        int[] tempPolylineLengths;
        GeometryPoint[] tempPolygonGeometry;
        int[] tempPolygonLengths;
        GetGeometryForIDs(domainproject.DomainDataSet, elementIds, out tempPointGeometry, out tempPolylineGeometry, out tempPolylineLengths, out tempPolygonGeometry, out tempPolygonLengths);

        DrawingColor[] pointColors = new DrawingColor[tempPointGeometry.Length];
        for (int i = 0; i < pointColors.Length;i++)
        {
            pointColors[i] = defaultAfterDrawColor;
        }

        DrawingColor[] polylineColors = new DrawingColor[tempPolylineLengths.Length];
        for (int i = 0; i < polylineColors.Length; i++)
        {
            polylineColors[i] = defaultAfterDrawColor;
        }

        DrawingColor[] polygonColors = new DrawingColor[tempPolygonLengths.Length];
        for (int i = 0; i < polygonColors.Length; i++)
        {
            polygonColors[i] = defaultAfterDrawColor;
        }
        
        // Every parameter group after the polygons gets empty arrays, so only points, polylines
        // and polygons supply any geometry.
        aFeatureManager.UpdateAfterDraw(domainproject, anAfterDrawId,
                                        tempPointGeometry,
                                        pointColors,
                                        pointSize,
                                        tempPolylineGeometry,
                                        tempPolylineLengths,
                                        polylineColors,
                                        polylineWidth,
                                        tempPolygonGeometry,
                                        tempPolygonLengths,
                                        polygonColors,
                                        polygonWidth,
                                        new GeometryPoint[0],
                                        new int[0],
                                        new DrawingColor[0],
                                        5.0f,
                                        new AfterDrawCustomShapeType[0],
                                        new GeometryPoint[0],
                                        new int[0],
                                        new DrawingColor[0],
                                        new float[0],
                                        new double[0],
                                        new double[0]);
    }

    /// <remarks>
    ///  Given a polyline, it will be drawn after the drawing with the default AfterDraw color passed in.
    /// </remarks>
    public static void AfterDrawPolylineInDrawing(IDomainProject domainproject,
                                                  IFeatureManager aFeatureManager, 
                                                  GeometryPoint[] polylineGeometry, 
                                                  int anAfterDrawId,
                                                  DrawingColor defaultAfterDrawColor,
                                                  float polylineWidth)
    {
        // The whole array is one polyline, so the length array has a single entry equal to the
        // vertex count, with one color.
        int[] polylinelengths = new int[]{polylineGeometry.Length};
        DrawingColor[] polylineColors = new DrawingColor[polylinelengths.Length];
        for (int i = 0; i < polylineColors.Length; i++)
        {
            polylineColors[i] = defaultAfterDrawColor;
        }
        
        // Points and polygons are sent as null geometry with size 0 and a single color, and
        // polygons also get a single zero length; the trailing groups are empty as in the overload
        // above.
        aFeatureManager.UpdateAfterDraw(domainproject, 
                                        anAfterDrawId,
                                        null,
                                        new DrawingColor[]{defaultAfterDrawColor},
                                        0,
                                        polylineGeometry,
                                        polylinelengths,
                                        polylineColors,
                                        polylineWidth,
                                        null,
                                        new int[] { 0 },
                                        new DrawingColor[] { defaultAfterDrawColor },
                                        0,
                                        new GeometryPoint[0],
                                        new int[0],
                                        new DrawingColor[0],
                                        5.0f,
                                        new AfterDrawCustomShapeType[0],
                                        new GeometryPoint[0],
                                        new int[0],
                                        new DrawingColor[0],
                                        new float[0],
                                        new double[0],
                                        new double[0]);
    }

    /********** GetGeometryForIDs **********/
    /// <remarks>
    ///  This method is used by AfterDraw to get the Geometry for a collection of IDs.  This method will seperate the
    ///  small point geometry, the polylines, and the polygons so that they may be colored independently.
    /// </remarks>
    public static void GetGeometryForIDs(IDomainDataSet aDomainDataSet, 
                                         HmIDCollection ids,
                                         out GeometryPoint[] pointGeometry,
                                         out GeometryPoint[] polylineGeometry,
                                         out int[] polylineLengths,
                                         out GeometryPoint[] polygonGeometry,
                                         out int[] polygonLengths)
    {
        // Null and empty ID sets return empty arrays, never null, so callers can size color arrays
        // from them directly.
        if(ids == null || ids.Count == 0)
        {
            pointGeometry = new GeometryPoint[0];
            polylineGeometry = new GeometryPoint[0];
            polylineLengths = new int[0];
            polygonGeometry = new GeometryPoint[0];
            polygonLengths = new int[0];
            return;
        }

        GeometryPointCollection tempPointGeometry     = new GeometryPointCollection();
        GeometryPointCollection tempPolylineGeometry  = new GeometryPointCollection();
        Int32Collection         tempPolylineLengths   = new Int32Collection();
        GeometryPointCollection tempPolygonGeometry   = new GeometryPointCollection();
        Int32Collection         tempPolygonLengths    = new Int32Collection();

        IHmIDToObjectDictionary domainElementTypes         = aDomainDataSet.DomainElementTypeIDs();
        // Fields and shape types are cached per element type, so each is fetched once however many
        // IDs share that type.
        IHmIDToObjectDictionary TypeToElementTypes       = new HmIDToObjectHashtable();
        IHmIDToObjectDictionary elementTypeTodomainElementShapeType = new HmIDToObjectHashtable();

        for(int i = 0; i < ids.Count; i++)
        {
            int currentID = ids[i];
            // IDs with no known element type are skipped without error.
            if(!domainElementTypes.Contains(currentID))
                continue;

            int elementTypeId = (int)domainElementTypes[currentID];
            IField geometryField = TypeToElementTypes[elementTypeId] as IField;
            if(geometryField == null)
            {
                geometryField = aDomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, elementTypeId);
                TypeToElementTypes[elementTypeId] = geometryField;
            }
            if(!elementTypeTodomainElementShapeType.Contains(elementTypeId))
            {
                elementTypeTodomainElementShapeType[elementTypeId] = aDomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).DomainElementShapeType();
            }
            DomainElementShapeType shapeType = (DomainElementShapeType)elementTypeTodomainElementShapeType[elementTypeId];
			// Shape types not listed here fall through and are ignored.
			switch(shapeType)
			{
				case DomainElementShapeType.Point :
				case DomainElementShapeType.AnnotationPoint :
				case DomainElementShapeType.CustomDrawingPoint :
					tempPointGeometry.Add((GeometryPoint)geometryField.GetValue(currentID));
					break;
				case DomainElementShapeType.Polyline :
					GeometryPoint[] tempPolyline = (GeometryPoint[]) geometryField.GetValue(currentID);
					tempPolylineGeometry.AddRange(tempPolyline);
					// Each polyline's vertex count is appended so the packed vertex list can be
					// split back into lines.
					tempPolylineLengths.Add(tempPolyline.Length);
					break;
				case DomainElementShapeType.Polygon :
					// Only the first ring of a polygon is used; any further rings are not drawn.
					GeometryPoint[][] tempPolygon = (GeometryPoint[][]) geometryField.GetValue(currentID);
					tempPolygonGeometry.AddRange(tempPolygon[0]);
					tempPolygonLengths.Add(tempPolygon[0].Length);
					break;
			}
        }
        pointGeometry = tempPointGeometry.ToArray();
        polylineGeometry = tempPolylineGeometry.ToArray();
        polylineLengths = tempPolylineLengths.ToArray();
        polygonGeometry = tempPolygonGeometry.ToArray();
        polygonLengths = tempPolygonLengths.ToArray();
    }

    /// <remarks>
    ///  Given a start color and a stop color, a color array will be returned which contains the given colors and colors for
    ///  each of the points in between which will fade from start color to stop color.
    /// </remarks>
    protected DrawingColor[] GetIntermediateColors(DrawingColor startColor, DrawingColor stopColor, GeometryPoint[] points)
    {
        // The ends keep the given colors. Each interior point gets the length that
        // CalculatePolylineClosestSegment returns for it, divided by the run's total length. For a
        // run 10 long and a point 4 along it, the fraction is 0.4.
        double geometryLength = MathLibrary.CalculatePolylineLength(points);
        DrawingColor[] colors = new DrawingColor[points.Length];
        colors[0] = startColor;
        colors[colors.Length-1] = stopColor;
        for(int i = 1; i < colors.Length - 1; ++i)
        {
            int segmentIndex;
            double length;
            MathLibrary.CalculatePolylineClosestSegment(points, points[i], out segmentIndex, out length);
            double sampleLength = length / geometryLength;
            colors[i] = LinearlyInterpolateColor(startColor, stopColor, sampleLength);
        }
        return colors;
    }

    /// <remarks>
    ///  Given a start color, stop color, and a percentage from the start to the stop, a new color will be returned that linearly fades from
    ///  the start color to the stop color.
    /// </remarks>
    protected DrawingColor LinearlyInterpolateColor(DrawingColor startColor, DrawingColor stopColor, double percent)
    {
        // Each of the four channels, alpha included, is interpolated on its own with the same
        // fraction.
        return new DrawingColor( CalculateInterpolatedColorComponent(startColor.Red, stopColor.Red, percent),
                                 CalculateInterpolatedColorComponent(startColor.Green, stopColor.Green, percent),
                                 CalculateInterpolatedColorComponent(startColor.Blue, stopColor.Blue, percent),
                                 CalculateInterpolatedColorComponent(startColor.Alpha, stopColor.Alpha, percent)); 
    }

    private byte CalculateInterpolatedColorComponent(byte start, byte stop, double percent)
    {
        // The cast to byte truncates, and the result stays within 0 to 255 while percent is
        // between 0 and 1. For example, start 200, stop 100 and percent 0.25 give 200 + (-100 *
        // 0.25) = 175; start 10, stop 20 and percent 0.55 give 15.5, stored as 15.
        return (byte)(start + (stop-start)*percent);
    }
}
}
