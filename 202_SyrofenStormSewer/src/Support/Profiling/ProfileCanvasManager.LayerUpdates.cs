/*
 * Rebuilds and restyles the layers of the storm sewer profile canvas from the canvas options and
 * from the profile builder's data. UpdateLayerOptions only applies colour, visibility and line
 * width to layers that already exist, while the other methods clear and rebuild geometry: the
 * hydraulic and energy grade lines for one time step, the ground elevation polylines, the grid and
 * its axis text, and the annotation table with its station lines. All of them work through
 * ProfileCanvasContainer, which holds the layers, the single grid object and the maps from IDs to
 * polylines. The result and ground methods store their vertical bounds in the class's m_ fields
 * and then call OnRefreshGridAttributes, so the grid attributes reflect the latest extents.
 * Right-to-left horizontal axes are handled after the geometry is built, either by flipping whole
 * data sets or by negating X values.
 */
using System;
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// Handles all the logic for the storm sewer profile.
    /// </summary>
    public partial class ProfileCanvasManager :
        Syrofen.CanvasLibrary.Framework.Windows.Forms.IProfileCanvasManager,
        Syrofen.CanvasLibrary.Framework.Windows.Forms.ICanvasPrimitiveManager,
        Syrofen.CanvasLibrary.Framework.Windows.Forms.ICanvasLinePrimitiveManager,
        Syrofen.CanvasLibrary.Framework.Windows.Forms.ICanvasBorderPrimitiveManager,
        Syrofen.CanvasLibrary.Framework.Windows.Forms.ICanvasTextPrimitiveManager,
        Syrofen.CanvasLibrary.Framework.Windows.Forms.ICanvasAnnotationManager,
        Syrofen.CanvasLibrary.Framework.Windows.Forms.IQueryCanvasContextMenuInfo,
        ICanvasDXFExportInfo,
        IGridAttributes,
        IDisposable
    {
        /// <summary>
        /// Identifiers of the layers held by the profile canvas container.
        /// </summary>
        private enum ProfileLayerId
        {
            /// <summary>
            /// These numbers are the IDs passed to GetCanvasLayer, so changing a value changes
            /// which container layer the methods below read and modify; values 7 to 9, 11 and 12
            /// are not used in this enum.
            /// </summary>
            ProfileGrid = 1,
            Ground = 2,
            Inverts = 3,
            HDPEInverts = 4,
            HydraulicGradeLine = 5,
            EnergyGradeLine = 6,
            GroundElevation = 10,
            LeftVerticalAxisText = 13,
            RightVerticalAxisText = 14,
            Obvert = 15,
            HDPEObvert = 16,
            ProfileAnnotationTable = 17
        }

        #region Update Methods

        /// <summary>
        /// Restyles the existing layers without touching their geometry. The grid object is read
        /// from the container and a method is called on it directly, so this throws a
        /// NullReferenceException if UpdateGridLayer has not yet created the grid.
        /// </summary>
        private void UpdateLayerOptions(ICanvasOptions options)
        {
            // The layers are looked up by their fixed enum IDs. Each line layer gets its colour
            // and visibility from the layer manager, and its width from the drawing options.
            ICanvasLayer profileGridLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.ProfileGrid);
            // The grid layer gets colour and visibility only; its line width is left as it is.
            profileGridLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Grid);
            profileGridLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Grid);

            ICanvasLayer groundLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.Ground);
            groundLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Structure);
            groundLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Structure);
            // Ground, inverts, HDPE inverts, obvert and HDPE obvert all share StructureLineWidth,
            // so changing that one option changes the width of all five layers.
            groundLayer.LineWidth = options.DrawingOptions.StructureLineWidth;

            ICanvasLayer inverts = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.Inverts);
            inverts.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Invert);
            inverts.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Invert);
            inverts.LineWidth = options.DrawingOptions.StructureLineWidth;

            ICanvasLayer hdpeInverts = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.HDPEInverts);
            // The HDPE inverts layer is styled from the TapSide layer type, and the HDPE obvert
            // layer further down is styled from Tap.
            hdpeInverts.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.TapSide);
            hdpeInverts.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.TapSide);
            hdpeInverts.LineWidth = options.DrawingOptions.StructureLineWidth;

            ICanvasLayer obvert = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.Obvert);
            // The obvert layer takes its colour and visibility from the Crown layer type.
            obvert.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Crown);
            obvert.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Crown);
            obvert.LineWidth = options.DrawingOptions.StructureLineWidth;

            ICanvasLayer hdpeObvert = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.HDPEObvert);
            hdpeObvert.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Tap);
            hdpeObvert.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Tap);
            hdpeObvert.LineWidth = options.DrawingOptions.StructureLineWidth;

            IGridCanvasObject grid = ProfileCanvasContainer.GridObject;
            // The grid's own text is styled here as well as in UpdateGridLayer, so a change to the
            // GridText settings takes effect without the axis data being rebuilt.
            grid.UpdateTextColor(options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GridText));
            grid.UpdateTextVisibility(options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GridText));

            ICanvasLayer rendatiaLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.HydraulicGradeLine);
            rendatiaLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.HydraulicGrade);
            rendatiaLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.HydraulicGrade);
            // The hydraulic grade line, energy grade line and ground elevation layers each have
            // their own width option, unlike the five structure layers.
            rendatiaLayer.LineWidth = options.DrawingOptions.HydraulicGradeLineWidth;

            ICanvasLayer eglLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.EnergyGradeLine);
            eglLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.EnergyGrade);
            eglLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.EnergyGrade);
            eglLayer.LineWidth = options.DrawingOptions.EnergyGradeLineWidth;

            ICanvasLayer groundElevationLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.GroundElevation);
            groundElevationLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GroundElevation);
            groundElevationLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GroundElevation);
            groundElevationLayer.LineWidth = options.DrawingOptions.GroundElevationLineWidth;

            // Both vertical-axis text layers follow the GridText settings, the same as the
            // grid text.
            ICanvasLayer leftVerticalAxisTextLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.LeftVerticalAxisText);
            leftVerticalAxisTextLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GridText);
            leftVerticalAxisTextLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GridText);

            ICanvasLayer rightVerticalAxisTextLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.RightVerticalAxisText);
            rightVerticalAxisTextLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GridText);
            rightVerticalAxisTextLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GridText);

            ICanvasLayer annotationTableLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.ProfileAnnotationTable);
            // The annotation table layer gets colour and visibility only; the objects inside it
            // are rebuilt separately by UpdateAnnotationTableLayer.
            annotationTableLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.AnnotationTable);
            annotationTableLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.AnnotationTable);

            // The annotation layers have no fixed enum ID, so they are styled through the
            // container's group lookup in a separate method.
            UpdateAnnotationLayerOptions(options);
        }


        /// <summary>
        /// Gives every returned annotation layer the same colour and visibility, so any per-layer
        /// styling set elsewhere is overwritten each time this runs.
        /// </summary>
        private void UpdateAnnotationLayerOptions(ICanvasOptions options)
        {
            // The annotation layers are fetched by the group value 1000 and all of them share the
            // labels-and-annotations colour and visibility. A null result is skipped.
            ICanvasLayer[] layers = ProfileCanvasContainer.GetAllAnnotationLayers(1000);
            if (layers != null)
            {
                for (int i = 0; i < layers.Length; i++)
                {
                    ICanvasLayer profileLayer = layers[i];
                    profileLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Annotation);
                    profileLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Annotation);
                }
            }
        }

        /// <summary>
        /// Recomputes the four structure extent fields on every call, replacing their earlier
        /// values, before the dependent annotation and grid steps run.
        /// </summary>
        private void UpdateStructureDrawingLayers(
            EngineeringProfileBuilder profileBuilder, 
            ICanvasOptions canvasOptions)
        {
            // The structure extents are written straight into the fields through out parameters.
            // Annotation positions and grid attributes are refreshed afterwards so that they use
            // the new extents.
            WalkAndUpdateStructureObjects(profileBuilder, canvasOptions,
                out m_structureHorizontalMinimum,
                out m_structureHorizontalMaximum,
                out m_structureVerticalMinimum,
                out m_structureVerticalMaximum);

            UpdateAnnotationLocations();

            // The structure, result and ground methods in this file each end with this call, so
            // the grid attributes follow whichever extents were updated last.
            OnRefreshGridAttributes();
        }

        /// <summary>
        /// Rebuilds the hydraulic and energy grade polylines for one time step; timeStepIndex is
        /// passed unchanged to every GetValues call. Elements are visited in the order of
        /// ValidElementIDs, and entries next to each other in that list are treated as neighbours
        /// when lines are joined or bridged.
        /// </summary>
        private void UpdateResultDrawingLayers(
            EngineeringProfileBuilder profileBuilder, 
            ICanvasOptions canvasOptions,
            int timeStepIndex)
        {
            // An absolute tolerance applied to X and Y separately. For example, ends at Y
            // 50.000002 and 50.0 differ by 2e-6 and count as meeting, so no point is added, while
            // 50.001 and 50.0 differ by 1e-3 and the gap is closed.
            const double tolerance = 1e-05;

            // NaN marks that no result points have been seen yet. The bounds stay NaN when there
            // are no results or when no line has at least two points.
            double maxY = Double.NaN;
            double minY = Double.NaN;
            // The same minY, maxY and hasYPoints are passed to UpdateMinMaxY for both the
            // hydraulic and the energy lines, so the stored result bounds cover both layers
            // together.
            bool hasYPoints = false;

            ICanvasLayer resultLinesLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.HydraulicGradeLine);
            ICanvasLayer egLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.EnergyGradeLine);

            // The layer objects and the container's element-to-polyline maps are both cleared, so
            // every element gets a new polyline on this pass. If only one of them were cleared,
            // the maps would point at removed objects.
            resultLinesLayer.RemoveAllCanvasObjects();
            egLayer.RemoveAllCanvasObjects();

            ProfileCanvasContainer.RemoveAllRENDATIAObjects();
            ProfileCanvasContainer.RemoveAllEGLObjects();

            if (profileBuilder.HasResults)
            {
                // The index i into this list, not just the ID, matters below, because the joining
                // and bridging steps read the entries at i - 1 and i + 1.
                HmIDCollection com = profileBuilder.ValidElementIDs;

                if (com.Count >= 0)
                {
                    for (int i = 0; i < com.Count; i++)
                    {
                        int currentId = com[i];

                        // Either collection can be null or hold fewer than two points; the
                        // hydraulic and energy lines are checked separately, so an element may get
                        // one line without the other.
                        GeometryPointCollection rendatiaPoints = profileBuilder.GetValues(ProfileFieldType.HydraulicGradeLine, currentId, timeStepIndex);
                        GeometryPointCollection eglPoints = profileBuilder.GetValues(ProfileFieldType.EnergyGradeLine, currentId, timeStepIndex);

                        // With at least two points of its own the element gets its own line;
                        // otherwise control falls through to the bridging branch below.
                        if (rendatiaPoints != null && rendatiaPoints.Count >= 2)
                        {
                            IPolylineCanvasObject resultLineObject = ProfileCanvasContainer.GetRENDATIAObject(currentId);

                            if (resultLineObject == null)
                            {
                                // Each element ID keeps one polyline. A polyline is created only
                                // on the first draw and is reused after that through the ID map
                                // held by the container.
                                int nextId = resultLinesLayer.GetNextAvailableID();
                                resultLineObject = resultLinesLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, nextId);

                                ProfileCanvasContainer.UpdateRENDATIAObject(currentId, resultLineObject);
                            }

                            // The first element has no previous neighbour, so its line is drawn
                            // exactly as returned.
                            if (i > 0)
                            {
                                int prevId = com[i - 1];
                                GeometryPointCollection prevOutLetRENDATIAPoints = profileBuilder.GetValues(ProfileFieldType.HydraulicGradeLine, prevId, timeStepIndex);

                                if (prevOutLetRENDATIAPoints != null && prevOutLetRENDATIAPoints.Count >= 2)
                                {
                                    GeometryPoint point1;
                                    GeometryPoint point2;
                                    int i1;
                                    int i2;

                                    // For example, if the previous line's nearest end is (120,
                                    // 48.2) and this line's start is (120, 48.5) with i2 equal to
                                    // 0, the Y values differ by 0.3, which exceeds the tolerance,
                                    // so (120, 48.2) is inserted at the front and the drawn line
                                    // has a vertical step at station 120.
                                    PairUpClosestEndPoints(prevOutLetRENDATIAPoints, rendatiaPoints, out point1, out point2, out i1, out i2);

                                    // When the previous element's grade line does not already meet
                                    // this one within the tolerance, the previous line's nearest
                                    // end point is added to this line to close the gap. It is
                                    // inserted at the front when the matched end is index 0 and
                                    // appended otherwise, so the point order along the line is
                                    // kept.
                                    if (!MathLibrary.EqualsWithinAbsoluteTolerance(point1.X, point2.X, tolerance) ||
                                        !MathLibrary.EqualsWithinAbsoluteTolerance(point1.Y, point2.Y, tolerance))
                                    {
                                        if (i2 == 0)
                                        {
                                            rendatiaPoints.Insert(0, point1);
                                        }
                                        else
                                        {
                                            rendatiaPoints.Add(point1);
                                        }
                                    }
                                }
                            }

                            // The array is taken after any joining point was inserted or appended,
                            // so both the drawn geometry and the bounds include that point.
                            GeometryPoint[] rendatiaPointArray = rendatiaPoints.ToArray();
                            resultLineObject.UpdateGeometry(rendatiaPointArray);

                            UpdateMinMaxY(rendatiaPointArray, ref hasYPoints, ref minY, ref maxY);
                        }
                        else if (i > 0 && i < com.Count - 1)
                        {
                            // An interior element with fewer than two points of its own gets a
                            // two-point line spanning the gap between its neighbours. The first
                            // and last elements get nothing in that case, because they lack one of
                            // the two neighbours. Here the neighbours need only one point each,
                            // not two.
                            GeometryPointCollection prevPipePoints = profileBuilder.GetValues(
                                ProfileFieldType.HydraulicGradeLine, com[i - 1], timeStepIndex);
                            GeometryPointCollection nextPipePoints = profileBuilder.GetValues(
                                ProfileFieldType.HydraulicGradeLine, com[i + 1], timeStepIndex);

                            if (prevPipePoints != null && prevPipePoints.Count > 0 &&
                                nextPipePoints != null && nextPipePoints.Count > 0)
                            {
                                IPolylineCanvasObject resultLineObject = ProfileCanvasContainer.GetRENDATIAObject(currentId);

                                if (resultLineObject == null)
                                {
                                    int nextId = resultLinesLayer.GetNextAvailableID();
                                    resultLineObject = resultLinesLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, nextId);

                                    ProfileCanvasContainer.UpdateRENDATIAObject(currentId, resultLineObject);
                                }

                                GeometryPoint startPoint;
                                GeometryPoint endPoint;
                                // The four-argument overload returns no indices, because the two
                                // points are used directly as the ends of the bridge. If it
                                // returns (200, 45.1) and (215, 44.8), the element's line is
                                // exactly that one segment.
                                PairUpClosestEndPoints(prevPipePoints, nextPipePoints, out startPoint, out endPoint);
                                GeometryPoint[] rendatiaPointArray = new GeometryPoint[]{ startPoint, endPoint };

                                resultLineObject.UpdateGeometry(rendatiaPointArray);
                                // The bridge's two Y values count toward the result bounds in the
                                // same way as a line drawn from the element's own points.
                                UpdateMinMaxY(rendatiaPointArray, ref hasYPoints, ref minY, ref maxY);
                            }
                        }

                        // The energy grade line repeats the hydraulic steps, using the EGL map and
                        // layer, and its joins and bridges are decided independently of the
                        // hydraulic ones.
                        if (eglPoints != null && eglPoints.Count >= 2)
                        {
                            IPolylineCanvasObject resultLineObject = ProfileCanvasContainer.GetEGLObject(currentId);

                            if (resultLineObject == null)
                            {
                                int nextId = egLayer.GetNextAvailableID();
                                resultLineObject = egLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, nextId);

                                ProfileCanvasContainer.UpdateEGLObject(currentId, resultLineObject);
                            }

                            // This closes the gap to the previous element's energy grade line in
                            // the same way as the hydraulic grade line above.
                            if (i > 0)
                            {
                                int prevId = com[i - 1];
                                GeometryPointCollection prevOutLetEGLPoints = profileBuilder.GetValues(ProfileFieldType.EnergyGradeLine, prevId, timeStepIndex);
                                if (prevOutLetEGLPoints != null && prevOutLetEGLPoints.Count >= 2)
                                {
                                    GeometryPoint point1;
                                    GeometryPoint point2;
                                    int i1;
                                    int i2;
                                    PairUpClosestEndPoints(prevOutLetEGLPoints, eglPoints, out point1, out point2, out i1, out i2);

                                    if (!MathLibrary.EqualsWithinAbsoluteTolerance(point1.X, point2.X, tolerance) ||
                                        !MathLibrary.EqualsWithinAbsoluteTolerance(point1.Y, point2.Y, tolerance))
                                    {
                                        if (i2 == 0)
                                        {
                                            eglPoints.Insert(0, point1);
                                        }
                                        else
                                        {
                                            eglPoints.Add(point1);
                                        }
                                    }
                                }
                            }

                            GeometryPoint[] eglPointArray = eglPoints.ToArray();
                            resultLineObject.UpdateGeometry(eglPointArray);

                            // Energy line points widen the same bounds as the hydraulic line
                            // points.
                            UpdateMinMaxY(eglPointArray, ref hasYPoints, ref minY, ref maxY);
                        }
                        else if (i > 0 && i < com.Count - 1)
                        {
                            // Interior bridging for the energy grade line, built from the
                            // neighbours' energy values only.
                            GeometryPointCollection prevPipePoints = profileBuilder.GetValues(
                                ProfileFieldType.EnergyGradeLine, com[i - 1], timeStepIndex);
                            GeometryPointCollection nextPipePoints = profileBuilder.GetValues(
                                ProfileFieldType.EnergyGradeLine, com[i + 1], timeStepIndex);

                            if (prevPipePoints != null && prevPipePoints.Count > 0 &&
                                nextPipePoints != null && nextPipePoints.Count > 0)
                            {
                                IPolylineCanvasObject resultLineObject = ProfileCanvasContainer.GetEGLObject(currentId);

                                if (resultLineObject == null)
                                {
                                    int nextId = egLayer.GetNextAvailableID();
                                    resultLineObject = egLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, nextId);

                                    ProfileCanvasContainer.UpdateEGLObject(currentId, resultLineObject);
                                }

                                GeometryPoint startPoint;
                                GeometryPoint endPoint;
                                PairUpClosestEndPoints(prevPipePoints, nextPipePoints, out startPoint, out endPoint);
                                GeometryPoint[] eglPointArray = new GeometryPoint[] { startPoint, endPoint };

                                resultLineObject.UpdateGeometry(eglPointArray);
                                UpdateMinMaxY(eglPointArray, ref hasYPoints, ref minY, ref maxY);
                            }
                        }
                    }

                    // Geometry is built in forward station order and then flipped as a whole for
                    // right-to-left axes, so the joining logic above never has to deal with the
                    // direction.
                    if (canvasOptions.AxisOptions.HorizontalAxisOptions.DirectionType == (int)HorizontalAxisDirectionType.RightLeft)
                    {
                        FlipCanvasDataForRightToLeft(FlipDataType.Result);
                    }
                }
            }

            // The bounds are stored even when there are no results, so bounds from an earlier time
            // step are replaced by NaN rather than kept.
            m_resultLinesVerticalMinimum = minY;
            m_resultLinesVerticalMaximum = maxY;

            OnRefreshGridAttributes();
        }

        /// <summary>
        /// Replaces the ground elevation polylines with those from the helper, which also supplies
        /// the Y range. Unlike the result lines, each polyline is registered in the container under
        /// its canvas object ID rather than under an element ID.
        /// </summary>
        private void UpdateGroundElevationLayer(
            GroundProfileHelper groundProfileHelper, 
            EngineeringProfileBuilder profileBuilder, 
            ICanvasOptions canvasOptions)
        {
            double minGroundY;
            double maxGroundY;
            // Each inner array becomes its own polyline, so gaps between the arrays stay undrawn.
            GeometryPoint[][] pts = groundProfileHelper.GetGroundProfilePoints(profileBuilder, out minGroundY, out maxGroundY);
            // Both the container's ground elevation map and the layer's objects are cleared, so
            // IDs handed out by GetNextAvailableID below do not collide with entries from an
            // earlier call.
            ProfileCanvasContainer.RemoveAllGroundElevationObjects();

            ICanvasLayer groundElevationLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.GroundElevation);
            groundElevationLayer.RemoveAllCanvasObjects();

            // With no ground points the bounds become NaN, so the grid extents ignore the ground
            // line.
            if (pts != null && pts.Length > 0)
            {
                for (int i = 0; i < pts.Length; i++)
                {
                    GeometryPoint[] pipe = pts[i];

                    int nextId = groundElevationLayer.GetNextAvailableID();
                    IPolylineCanvasObject result = groundElevationLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, nextId);

                    // The map key is the canvas object ID just taken from the layer, so one helper
                    // array maps to exactly one entry.
                    ProfileCanvasContainer.UpdateGroundElevationObject(nextId, result);
                    result.UpdateGeometry(pipe);
                }

                if (canvasOptions.AxisOptions.HorizontalAxisOptions.DirectionType == (int)HorizontalAxisDirectionType.RightLeft)
                {
                    FlipCanvasDataForRightToLeft(FlipDataType.GroundElevation);
                }

                // The bounds come from the helper's out values, not from the drawn points, and
                // they are only used when at least one array was returned.
                m_groundLineVerticalMinimum = minGroundY;
                m_groundLineVerticalMaximum = maxGroundY;
            }
            else
            {
                m_groundLineVerticalMinimum = Double.NaN;
                m_groundLineVerticalMaximum = Double.NaN;
            }

            OnRefreshGridAttributes();
        }

        /// <summary>
        /// Creates the grid on the first call and stores it in the container, so later calls and
        /// UpdateLayerOptions reuse the same object. It then pushes the axis settings into the grid
        /// and, for an existing grid, moves the vertical-axis text by the change in bounds.
        /// </summary>
        private void UpdateGridLayer(ICanvasOptions options)
        {
            ICanvasLayer profileLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.ProfileGrid);
            IGridCanvasObject grid = ProfileCanvasContainer.GridObject;

            bool isCreatingNewGrid = false;
            if (grid == null)
            {
                grid = profileLayer.AddCanvasObjectAs<
                    IGridCanvasObject>(
                    CanvasObjectType.GridCanvasObject, profileLayer.GetNextAvailableID());

                ProfileCanvasContainer.GridObject = grid;
                isCreatingNewGrid = true;
            }

            // These values are captured before UpdateAxisData and UpdateShouldDrawRightToLeft
            // overwrite them, because the axis-text shift below is the difference between the old
            // and new values.
            bool oldShouldDrawRightToLeft = grid.ShouldDrawRightToLeft;
            bool shouldDrawRightToLeft = options.AxisOptions.HorizontalAxisOptions.DirectionType ==
                                         (int)HorizontalAxisDirectionType.RightLeft;

            double oldHorizontalMinimum = grid.HorizontalMinimum;
            double oldHorizontalMaximum = grid.HorizontalMaximum;
            double oldVerticalMinimum = grid.VerticalMinimum;
            double oldVerticalMaximum = grid.VerticalMaximum;

            // Only the step sizes are converted to feet here; the axis minimum and maximum are
            // passed to the grid as they come from the options.
            double horizontalStepXFeet = GetIncrementInFeet(options.AxisOptions.HorizontalAxisOptions);
            double verticalStepYFeet = GetIncrementInFeet(options.AxisOptions.VerticalAxisOptions);

            grid.UpdateAxisData(
                options.AxisOptions.HorizontalAxisOptions.Minimum,
                options.AxisOptions.HorizontalAxisOptions.Maximum,
                horizontalStepXFeet,
                options.AxisOptions.VerticalAxisOptions.Minimum,
                options.AxisOptions.VerticalAxisOptions.Maximum,
                verticalStepYFeet);

            grid.UpdateTextColor(options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GridText));
            grid.UpdateTextVisibility(options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GridText));
            // The vertical axis DirectionType integer is cast directly to
            // VerticalAxisLabelingType, so the numeric values of the two must correspond.
            grid.UpdateVerticalAxisLabelingType((VerticalAxisLabelingType)options.AxisOptions.VerticalAxisOptions.DirectionType);

            grid.UpdateAxisNumericFormatters(HorizontalAxisFormatter, VerticalAxisFormatter);

            // This is the call that overwrites ShouldDrawRightToLeft, which is why the old value
            // was read first.
            grid.UpdateShouldDrawRightToLeft(shouldDrawRightToLeft);

            // A grid that has just been created has no earlier bounds to compare with, so the axis
            // text is moved only when an existing grid is updated.
            if (!isCreatingNewGrid)
            {
                double newHorizontalMinimum = options.AxisOptions.HorizontalAxisOptions.Minimum;
                double newHorizontalMaximum = options.AxisOptions.HorizontalAxisOptions.Maximum;
                double newVerticalMininum = options.AxisOptions.VerticalAxisOptions.Minimum;
                double newVerticalMaximum = options.AxisOptions.VerticalAxisOptions.Maximum;

                // For right-to-left drawing the new horizontal bounds are negated and swapped, so
                // 0..500 becomes -500..0, while the old bounds read from the grid are swapped but
                // not negated.
                if (shouldDrawRightToLeft)
                {
                    double tempValue = newHorizontalMinimum;
                    newHorizontalMinimum = -newHorizontalMaximum;
                    newHorizontalMaximum = -tempValue;

                    tempValue = oldHorizontalMinimum;
                    oldHorizontalMinimum = oldHorizontalMaximum;
                    oldHorizontalMaximum = tempValue;
                }

                // Stays zero unless the drawing direction changed; when it did, it equals the sum
                // of the new bounds, so switching to right-to-left with an axis of 0..500 gives
                // -500 + 0 = -500.
                double extraXMovement = 0;

                if (oldShouldDrawRightToLeft != shouldDrawRightToLeft)
                {
                    if (shouldDrawRightToLeft)
                    {
                        extraXMovement = newHorizontalMinimum + newHorizontalMaximum;
                    }
                    else
                    {
                        extraXMovement = newHorizontalMinimum + newHorizontalMaximum;
                    }
                }

                // Either text layer may be missing, and either may return no text objects; each
                // case is skipped on its own without affecting the other layer.
                ICanvasLayer txtLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.LeftVerticalAxisText);

                if (txtLayer != null)
                {
                    ITextCanvasObject[] texts = txtLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>(CanvasObjectType.TextCanvasObject);

                    if (texts != null)
                    {
                        // The left-axis text moves by the change in the horizontal midpoint and by
                        // the change in the vertical minimum. With old bounds 0..100 and new
                        // bounds 50..250, the X shift is 150 - 50 = 100.
                        double moveByX = newHorizontalMinimum + 0.5 * (newHorizontalMaximum - newHorizontalMinimum) - 
                                         (oldHorizontalMinimum + 0.5 * (oldHorizontalMaximum - oldHorizontalMinimum));
                        // For example, a vertical minimum that changes from 40 to 35 moves the
                        // left-axis text down by 5.
                        double moveByY = newVerticalMininum - oldVerticalMinimum;

                        // The direction-change shift is added on top of the bounds-change shift,
                        // and the same amount is added for both text layers.
                        GeometryPoint moveBy = new GeometryPoint(moveByX + extraXMovement, moveByY);
                        
                        for (int i = 0; i < texts.Length; i++)
                        {
                            texts[i].MoveBy(moveBy);
                        }
                    }
                }

                txtLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.RightVerticalAxisText);
                if (txtLayer != null)
                {
                    ITextCanvasObject[] texts = txtLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>(CanvasObjectType.TextCanvasObject);

                    if (texts != null)
                    {
                        // The right-axis text moves by the change in the horizontal minimum and by
                        // the change in the vertical midpoint, which is the mirror of the
                        // left-axis rule.
                        double moveByX = newHorizontalMinimum - oldHorizontalMinimum;
                        double moveByY = newVerticalMininum + 0.5 * (newVerticalMaximum - newVerticalMininum) - 
                            (oldVerticalMinimum + 0.5 * (oldVerticalMaximum - oldVerticalMinimum));

                        GeometryPoint moveBy = new GeometryPoint(moveByX + extraXMovement, moveByY);
                        
                        for (int i = 0; i < texts.Length; i++)
                        {
                            texts[i].MoveBy(moveBy);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The table layer's objects are always cleared first, so hiding the table takes effect by
        /// simply not rebuilding it.
        /// </summary>
        private void UpdateAnnotationTableLayer(ICanvasOptions options)
        {
            ICanvasLayer annotationTableLayer = ProfileCanvasContainer.GetCanvasLayer((int)ProfileLayerId.ProfileAnnotationTable);
            // The table and the station lines are rebuilt from scratch on every update, and they
            // are left empty when the table is hidden.
            annotationTableLayer.RemoveAllCanvasObjects();

            if (options.AnnotationTableOptions.IsAnnotationTableVisible)
            {
                AddAnnotationTableCanvasObjects(options, annotationTableLayer);
            }
        }

        /// <summary>
        /// Builds the station lines first, then the table, then fills in the station line heights,
        /// which depend on where the table ends up.
        /// </summary>
        private void AddAnnotationTableCanvasObjects(ICanvasOptions options, ICanvasLayer annotationTableLayer)
        {
            IList<IAnnotationTableField> tableFields = GetAnnotationTableFields(options);
            // An empty field list means that neither the table nor the station lines are drawn.
            if (tableFields.Count == 0)
            {
                return;
            }

            // The station lines are added before the table object, and their Y values are filled
            // in afterwards because the table height is needed.
            IList<GeometryPoint[]> listStationLineCanvasObjects = AddStationLinesCanvasObjects(options, annotationTableLayer);
            ITableCanvasObject annotationTableObject = AddAnnotationTableCanvasObject(annotationTableLayer, tableFields, options);

            UpdateStationLinesGeometry(options, listStationLineCanvasObjects, annotationTableObject);
        }

        /// <summary>
        /// Finishes the station line arrays returned by AddStationLinesCanvasObjects, using the
        /// table's position and height and the top of the vertical axis.
        /// </summary>
        private void UpdateStationLinesGeometry(ICanvasOptions options, IList<GeometryPoint[]> listStationLineCanvasObjects, ITableCanvasObject annotationTableObject)
        {
            bool shouldDrawRightToLeft = options.AxisOptions.HorizontalAxisOptions.DirectionType == (int)HorizontalAxisDirectionType.RightLeft;

            double maxY = options.AxisOptions.VerticalAxisOptions.Maximum;
            // The table's Point is treated as its top edge. With Point.Y of 30 and a height of 12,
            // the lines start at 18; with a vertical maximum of 90 they end at 90.
            double minY = annotationTableObject.Point.Y - annotationTableObject.Height;

            for (int i = 0; i < listStationLineCanvasObjects.Count; i++)
            {
                // The station X values are negated to match the flipped horizontal axis when
                // drawing right to left.
                if (shouldDrawRightToLeft)
                {
                    // For example, station 250 becomes -250, matching the horizontal axis, which
                    // UpdateGridLayer negates for right-to-left drawing.
                    listStationLineCanvasObjects[i][0].X = -listStationLineCanvasObjects[i][0].X;
                    listStationLineCanvasObjects[i][1].X = -listStationLineCanvasObjects[i][1].X;
                }

                // Each station line runs vertically from the bottom of the annotation table to the
                // top of the vertical axis. The table is built first so that its height is known.
                listStationLineCanvasObjects[i][0].Y = minY;
                listStationLineCanvasObjects[i][1].Y = maxY;
            }
        }

        /// <summary>
        /// Adds one vertical polyline per polyline-shaped element and returns each element's point
        /// array in element order so the caller can set the Y values. It reads the class's
        /// ProfileBuilder and DomainProject rather than taking them as parameters.
        /// </summary>
        private IList<GeometryPoint[]> AddStationLinesCanvasObjects(ICanvasOptions options, ICanvasLayer annotationTableLayer)
        {
            IList<GeometryPoint[]> results = new List<GeometryPoint[]>();

            for (int i = 0; i < ProfileBuilder.ValidElementIDs.Count; i++)
            {
                int elementId = ProfileBuilder.ValidElementIDs[i];
                // The element's shape comes from the domain data set: the element ID is first
                // mapped to its element type ID, and the shape type is then read from that type.
                int domainElementTypeId = DomainProject.DomainDataSet.DomainElementTypeID(elementId);

                DomainElementShapeType elementShapeType =
                    DomainProject.DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeId).DomainElementShapeType();

                // Only conduits get a station line, placed at their start station.
                if (elementShapeType == DomainElementShapeType.Polyline)
                {
                    // Both ends of the line share this station value, which makes the line
                    // vertical once its Y values are set.
                    double startStationInFeet = ProfileBuilder.GetValue(ProfileFieldType.StartStation, elementId);

                    // The array elements are assigned in place and the same array instance is kept
                    // in the results. This lets UpdateStationLinesGeometry change the X and Y
                    // values later through the list, and only if GeometryPoint is a struct held in
                    // an array that these changes reach the stored points.
                    GeometryPoint[] geometry = new GeometryPoint[2];
                    results.Add(geometry);

                    geometry[0].X = geometry[1].X = startStationInFeet;

                    IPolylineCanvasObject stationObject = annotationTableLayer.AddCanvasObjectAs<IPolylineCanvasObject>(
                        CanvasObjectType.PolylineCanvasObject, annotationTableLayer.GetNextAvailableID());

                    stationObject.UpdateGeometry(geometry);
                }
            }

            // The list holds an entry only for polyline-shaped elements, so its indices do not
            // line up with the indices of ValidElementIDs.
            return results;
        }

        #endregion
    }
}
