/*
 * Keeps the profile canvas in step with the elements an EngineeringProfileBuilder reports, and
 * manages the annotations that label them. For each element in the builder's list, the walk
 * creates or reuses a crown polyline, an invert polyline, a tap circle and pairs of side-wall
 * polylines. It sets their geometry from the builder's station and elevation values and widens the
 * data extents. After the walk it removes canvas objects whose element IDs are no longer in the
 * list. ProfileCanvasContainer maps element IDs to canvas objects, while each canvas layer holds
 * the objects themselves, so every add or remove here touches both. Other helpers remove and
 * restore text annotations and leader lines, move text back to element locations, mirror geometry
 * for a right-to-left horizontal axis, snap values to an increment and build the profile builder
 * after refreshing saved stationing data.
 */
using Syrofen.CanvasLibrary.Framework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework.Windows.Forms;
using Syrofen.StormSewer.Application;

namespace Syrofen.StormSewer.Support.Profiling
{
    public partial class ProfileCanvasManager : IProfileCanvasManager, ICanvasPrimitiveManager, ICanvasLinePrimitiveManager,
        ICanvasBorderPrimitiveManager, ICanvasTextPrimitiveManager, ICanvasAnnotationManager, IQueryCanvasContextMenuInfo,
        ICanvasDXFExportInfo, IGridAttributes, IDisposable
    {
        /// <summary>
        /// Rebuilds the structure geometry for every profile element and returns the extents of
        /// that geometry through the four out parameters. It clears all tap sides first, then walks
        /// the element list in order, then deletes objects for elements that left the list. Crowns
        /// and side walls are created only for non-tap elements. Taps get a circle; a drop tap also
        /// gets an invert and sides, while a non-drop tap has its invert and structure entries
        /// dropped. When the list is empty, the extents come only from the axis options.
        /// </summary>
        private void WalkAndUpdateStructureObjects(EngineeringProfileBuilder profileBuilder, ICanvasOptions canvasOptions, 
            out double horizontalMinimum, out double horizontalMaximum, 
            out double verticalMinimum, out double verticalMaximum)
        {
            // The element list drives both the creation loop and the exclusion queries at the end,
            // so objects for any ID outside this collection are removed.
            HmIDCollection profileElementIDs = profileBuilder.ValidElementIDs;
            // Left empty on purpose: it is passed as the exclusion set, so the tap-side query
            // below exempts no element ID.
            var tapSideIdsToRemove = new HmIDCollection();
            int[] tapSideIdsToRemoveArray;
            IPolylineCanvasObject[][] tapSideObjectsToRemove;

            // Tap sides are cleared before the walk because the walk only draws them for drop taps
            // whose builder says sides are wanted. Objects from an earlier pass that no longer
            // qualify would otherwise remain on the TapSides layer.
            ProfileCanvasContainer.GetStructureObjectsExcluding(tapSideIdsToRemove,
                (int)Profile.CanvasLayer.TapSides, out tapSideIdsToRemoveArray, out tapSideObjectsToRemove);



            // Removes the returned objects from the TapSides layer and their entries from the
            // container before any new sides are drawn.
            RemoveTapSideObjects(tapSideIdsToRemoveArray, tapSideObjectsToRemove);


            // With at least one element, the extents start at the opposite extremes, so the first
            // element's values replace them through Min and Max.
            if (0 < profileElementIDs.Count)
            {
                horizontalMinimum = double.MaxValue;
                horizontalMaximum = double.MinValue;
                verticalMinimum = double.MaxValue;
                verticalMaximum = double.MinValue;

                // The layers are fetched once here and passed to the creation calls, so new
                // objects get IDs from the layer they belong to.
                var crownsLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Crowns);
                var invertsLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Inverts);
                var structuresLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Structures);
                var tapsLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Taps);
                var tapSidesLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.TapSides);

                for (int index = 0; index < profileElementIDs.Count; index++)
                {
                    // Every value below is read per element from the builder; stations are
                    // horizontal positions and elevations are vertical positions.
                    int structureID = profileElementIDs[index];
                    double invertUpstreamStation = profileBuilder.GetValue(ProfileFieldType.InvertUpstreamStation, structureID);
                    double invertDownstreamStation = profileBuilder.GetValue(ProfileFieldType.InvertDownstreamStation, structureID);
                    double crownUpstreamStationElevation = profileBuilder.GetValue(ProfileFieldType.CrownUpstreamElevation, structureID);
                    double invertUpstreamStationElevation = profileBuilder.GetValue(ProfileFieldType.InvertUpstreamElevation, structureID);
                    double crownDownstreamStationElevation = profileBuilder.GetValue(ProfileFieldType.CrownDownstreamElevation, structureID);
                    double invertDownstreamStationElevation = profileBuilder.GetValue(ProfileFieldType.InvertDownstreamElevation, structureID);
                    double tapHeight = 0;
                    bool outerObjectIsTap = false;

                    // Guards against zero-width geometry. If both stations are equal within
                    // TOO_CLOSE_THRESHOLD, the downstream station is pushed right by that
                    // threshold. For example, stations of 100 and 100 become 100 and 100 +
                    // TOO_CLOSE_THRESHOLD, which also keeps the horizontal minimum below the
                    // maximum.
                    if (MathLibrary.EqualsWithinAbsoluteTolerance(invertUpstreamStation, invertDownstreamStation, TOO_CLOSE_THRESHOLD))
                    {
                        invertDownstreamStation += TOO_CLOSE_THRESHOLD;
                    }

                    // The domain element type decides which objects are drawn. Taps get a circle,
                    // other elements get a crown, and both may get an invert and sides.
                    var structureType = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(structureID);

                    if (structureType == DomainElementType.TapNodeElementManager)
                    {
                        // An existing tap circle is reused; one is created and registered only
                        // when the container has none for this element.
                        ICircleCanvasObject tapCanvasObject = ProfileCanvasContainer.GetTapObject(structureID);
                        if (tapCanvasObject == null)
                        {
                            // The new circle takes the next free ID on the Taps layer, is stored
                            // in the container under the element ID, and has any restorable
                            // annotation for the element brought back.
                            int newID = tapsLayer.GetNextAvailableID();
                            tapCanvasObject = tapsLayer.AddCanvasObjectAs<ICircleCanvasObject>(CanvasObjectType.CircleCanvasObject, newID);
                            ProfileCanvasContainer.UpdateTapObject(structureID, tapCanvasObject);
                            this.RestoreAnnotationForElement(structureID);
                        }

                        // A returned ID of 0 means no lateral is attached, and tapHeight stays 0.
                        var attachedLateralId = ProfileTapHelper.AttachedLateralId(structureID, DomainProject);
                        if (attachedLateralId != 0)
                        {
                            // Get the tap height.
                            IField diameterField = DomainProject.DomainDataSet.FieldManager.DomainElementField(
                                "Physical_LateralDiameter", 4, 24);
                            ((IUnitizedField)diameterField).WorkingUnitIndex = (UnitConversionManager.UnitIndex.Inches);
                            // The field's working unit is set to inches before the read, so
                            // tapHeight is the attached lateral's diameter in inches.
                            tapHeight = (double)diameterField.GetValue(attachedLateralId);
                        }

                        // A drop tap's circle sits above the crown. Its first point is the
                        // upstream crown raised by tapHeight, so a crown of 10 and a height of 6
                        // give a first point at elevation 16. Its second point is the downstream
                        // crown.
                        if (ProfileTapHelper.IsDrop(structureID, attachedLateralId, DomainProject))
                        {
                            var newGeometry = new GeometryPoint[]
                                                  {
                                                      new GeometryPoint(invertUpstreamStation, crownUpstreamStationElevation+tapHeight),
                                                      new GeometryPoint(invertDownstreamStation, crownDownstreamStationElevation)
                                                  };
                            // The second argument passes the tap height to the circle along with
                            // its two defining points.
                            tapCanvasObject.UpdateGeometry(newGeometry, tapHeight);
                        }
                        else
                        {
                            // A non-drop tap spans from the upstream crown down to the downstream
                            // invert. It is marked as the outer object, so the invert and side
                            // blocks further down are skipped for this element.
                            var newGeometry2 = new GeometryPoint[]
                                                   {
                                                       new GeometryPoint(invertUpstreamStation, crownUpstreamStationElevation),
                                                       new GeometryPoint(invertDownstreamStation, invertDownstreamStationElevation)
                                                   };
                            tapCanvasObject.UpdateGeometry(newGeometry2, tapHeight);
                            outerObjectIsTap = true;
                            // Because the invert block is skipped for a non-drop tap, any invert
                            // entry left in the container from an earlier pass is dropped here.
                            IPolylineCanvasObject invertObject = ProfileCanvasContainer.GetInvertObject(structureID);
                            if (invertObject != null)
                            {
                                ProfileCanvasContainer.RemoveInvertObject(structureID);
                            }

                            // Side walls for this element are dropped from the container for the
                            // same reason; the skipped block is the only place they would be
                            // redrawn.
                            IPolylineCanvasObject[] structureObjects = ProfileCanvasContainer.GetStructureObjects(structureID);
                            if (structureObjects != null)
                            {
                                ProfileCanvasContainer.RemoveStructureObjects(structureID);
                            }
                        }
                    }

                    if (structureType != DomainElementType.TapNodeElementManager)
                    {
                        // Non-tap elements reuse or create a crown polyline from the upstream
                        // crown to the downstream crown.
                        IPolylineCanvasObject crownCanvasObject = ProfileCanvasContainer.GetCrownObject(structureID);
                        if (crownCanvasObject == null)
                        {
                            int newID = crownsLayer.GetNextAvailableID();
                            crownCanvasObject = crownsLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject,
                                                                                                     newID);
                            ProfileCanvasContainer.UpdateCrownObject(structureID, crownCanvasObject);
                            // The annotation is restored only when a new crown object was created,
                            // matching the tap branch above.
                            this.RestoreAnnotationForElement(structureID);
                        }
                        crownCanvasObject.UpdateGeometry(new GeometryPoint[] {new GeometryPoint(invertUpstreamStation, crownUpstreamStationElevation),
                            new GeometryPoint(invertDownstreamStation, crownDownstreamStationElevation)
                            });
                    }

                    // Reached by every non-tap element and by drop taps. A non-drop tap already
                    // represents the whole element with its circle.
                    if (!outerObjectIsTap)
                    {
                        // The invert polyline joins the upstream invert to the downstream invert.
                        // Unlike crowns and taps, creating one does not restore an annotation.
                        IPolylineCanvasObject invertCanvasObject = ProfileCanvasContainer.GetInvertObject(structureID);
                        if (invertCanvasObject == null)
                        {
                            int newID = invertsLayer.GetNextAvailableID();
                            invertCanvasObject = invertsLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, newID);
                            ProfileCanvasContainer.UpdateInvertObject(structureID, invertCanvasObject);
                        }
                        invertCanvasObject.UpdateGeometry(new GeometryPoint[] {new GeometryPoint(invertUpstreamStation, invertUpstreamStationElevation),
                            new GeometryPoint(invertDownstreamStation, invertDownstreamStationElevation)});

                        // Sides are drawn only when the builder asks for them; otherwise any sides
                        // from an earlier pass stay in place unless the exclusion queries at the
                        // end remove them.
                        if (profileBuilder.ShouldStructureDrawSides(structureID))
                        {
                            // For a drop tap the walls are drawn on the TapSides layer, and their
                            // tops are half a tap height above the crown. A crown of 10 with a
                            // tapHeight of 6 puts the wall top at 13.
                            if (structureType == DomainElementType.TapNodeElementManager)
                            {
                                // Draw the side lines along from the center of the circle.
                                AddStructureSideGeometry(tapSidesLayer, structureID, invertUpstreamStation, invertDownstreamStation,
                                                         crownUpstreamStationElevation + tapHeight / 2,
                                                         crownDownstreamStationElevation + tapHeight / 2,
                                                         invertUpstreamStationElevation, invertDownstreamStationElevation);
                            }
                            else
                            {
                                // Ordinary structures draw their walls on the Structures layer,
                                // from crown down to invert.
                                AddStructureSideGeometry(structuresLayer, structureID, invertUpstreamStation, invertDownstreamStation,
                                                         crownUpstreamStationElevation, crownDownstreamStationElevation,
                                                         invertUpstreamStationElevation, invertDownstreamStationElevation);
                            }
                        }
                    }

                    // The horizontal extent covers both stations of each element, including the
                    // TOO_CLOSE_THRESHOLD shift applied above.
                    horizontalMinimum = MathLibrary.Min(horizontalMinimum, invertUpstreamStation,
                                                        invertDownstreamStation);
                    horizontalMaximum = MathLibrary.Max(horizontalMaximum, invertUpstreamStation,
                                                        invertDownstreamStation);
                    // The vertical extent covers the crown and invert elevations only; the extra
                    // tapHeight of a drop tap is not included.
                    verticalMinimum = MathLibrary.Min(verticalMinimum, crownUpstreamStationElevation,
                                                      invertUpstreamStationElevation, crownDownstreamStationElevation,
                                                      invertDownstreamStationElevation);
                    verticalMaximum = MathLibrary.Max(verticalMaximum, crownUpstreamStationElevation,
                                                      invertUpstreamStationElevation, crownDownstreamStationElevation,
                                                      invertDownstreamStationElevation);
                }
                // A NaN minimum falls back to the axis option clamped to at most 0.
                if (double.IsNaN(horizontalMinimum))
                {
                    horizontalMinimum = Math.Min(0, canvasOptions.AxisOptions.HorizontalAxisOptions.Minimum);
                }
                // A NaN maximum, or one not above the minimum, falls back to the axis option
                // clamped to at least 0.1.
                if (double.IsNaN(horizontalMaximum) || horizontalMinimum >= horizontalMaximum)
                {
                    horizontalMaximum = Math.Max(0.1, canvasOptions.AxisOptions.HorizontalAxisOptions.Maximum);
                }
                // The vertical bounds use the same fallbacks as the horizontal ones, taken from
                // the vertical axis options.
                if (double.IsNaN(verticalMinimum))
                {
                    verticalMinimum = Math.Min(0, canvasOptions.AxisOptions.VerticalAxisOptions.Minimum);
                }
                if (double.IsNaN(verticalMaximum) || verticalMinimum >= verticalMaximum)
                {
                    verticalMaximum = Math.Max(0.1, canvasOptions.AxisOptions.VerticalAxisOptions.Maximum);
                }

                // Mirroring runs after all structure geometry has been written, while the extents
                // above keep the unmirrored values.
                if (canvasOptions.AxisOptions.HorizontalAxisOptions.DirectionType == (int)HorizontalAxisDirectionType.RightLeft)
                {
                    this.FlipCanvasDataForRightToLeft(FlipDataType.Structure);
                }
            }
            else
            {
                // With no elements, the extents come only from the axis options: the minimums are
                // at most 0 and the maximums at least 0.1.
                horizontalMinimum = Math.Min(0, canvasOptions.AxisOptions.HorizontalAxisOptions.Minimum);
                horizontalMaximum = Math.Max(0.1, canvasOptions.AxisOptions.HorizontalAxisOptions.Maximum);
                verticalMinimum = Math.Min(0, canvasOptions.AxisOptions.VerticalAxisOptions.Minimum);
                verticalMaximum = Math.Max(0.1, canvasOptions.AxisOptions.VerticalAxisOptions.Maximum);
            }

            int[] crownIdsToRemove;
            IPolylineCanvasObject[] crownObjectsToRemove;

            // Each exclusion query returns two parallel results: element IDs to drop from the
            // container, and canvas objects to drop from the layer.
            ProfileCanvasContainer.GetCrownObjectsExcluding(profileElementIDs,
                                                            (int)Profile.CanvasLayer.Crowns,
                                                            out crownIdsToRemove,
                                                            out crownObjectsToRemove);

            int[] tapIdsToRemoveArray;
            ICircleCanvasObject[] tapObjectsToRemove;

            // Tap circles for elements outside the list are collected the same way as crowns.
            ProfileCanvasContainer.GetTapObjectsExcluding(profileElementIDs,
                                                          (int)Profile.CanvasLayer.Taps,
                                                          out tapIdsToRemoveArray,
                                                          out tapObjectsToRemove);

            int[] invertIdsToRemove;
            IPolylineCanvasObject[] invertObjectsToRemove;

            ProfileCanvasContainer.GetInvertObjectsExcluding(profileElementIDs,
                                                             (int)Profile.CanvasLayer.Inverts,
                                                             out invertIdsToRemove,
                                                             out invertObjectsToRemove);

            int[] structureIdsToRemove;
            IPolylineCanvasObject[][] structureObjectsToRemove;

            // Side walls are queried per layer, because one container map holds both structure
            // walls and tap-side walls.
            ProfileCanvasContainer.GetStructureObjectsExcluding(
                profileElementIDs, (int)Profile.CanvasLayer.Structures, out structureIdsToRemove, out structureObjectsToRemove);

            // The tap-side variables from the start of the method are reused; this time the real
            // element list is excluded.
            ProfileCanvasContainer.GetStructureObjectsExcluding(profileElementIDs,
                (int)Profile.CanvasLayer.TapSides, out tapSideIdsToRemoveArray, out tapSideObjectsToRemove);

            // All removals happen after the walk, so an element still in the list keeps the
            // objects it just updated.
            RemoveStructureObjects(crownIdsToRemove, crownObjectsToRemove, invertIdsToRemove, invertObjectsToRemove,
                                   structureIdsToRemove, structureObjectsToRemove, tapIdsToRemoveArray, tapObjectsToRemove,
                                   tapSideIdsToRemoveArray, tapSideObjectsToRemove);
        }

        /// <summary>
        /// Holds two vertical polylines per element: index 0 is the wall at leftStation and index 1
        /// is the wall at rightStation, each running from its top elevation down to its invert
        /// elevation. The pair is looked up by element ID in the same container map, whichever
        /// layer is passed, so an element holds only one pair at a time. When no pair exists, both
        /// objects are created on the given layer and registered together.
        /// </summary>
        private void AddStructureSideGeometry(ICanvasLayer structureLayer, int elementId,
            double leftStation, double rightStation,
            double leftTopElevation, double rightTopElevation,
            double leftInvertElevation, double rightInvertElevation)
        {
            IPolylineCanvasObject[] structureCanvasObjects = ProfileCanvasContainer.GetStructureObjects(elementId);

            if (structureCanvasObjects == null)
            {
                // The right wall's ID is requested after the left wall has been added, so the
                // layer hands out a separate ID for each object.
                int newIDLeft = structureLayer.GetNextAvailableID();
                structureCanvasObjects = new IPolylineCanvasObject[2];
                structureCanvasObjects[0] =
                    structureLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, newIDLeft);
                int newIDRight = structureLayer.GetNextAvailableID();
                structureCanvasObjects[1] =
                    structureLayer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, newIDRight);
                ProfileCanvasContainer.UpdateStructureObjects(elementId, structureCanvasObjects);
            }
            // An existing pair is reused as-is, and its entries at 0 and 1 are overwritten with
            // the new geometry.
            IPolylineCanvasObject leftWall = structureCanvasObjects[0];
            leftWall.UpdateGeometry(new GeometryPoint[] {new GeometryPoint(leftStation, leftTopElevation),
                new GeometryPoint(leftStation, leftInvertElevation)});

            IPolylineCanvasObject rightWall = structureCanvasObjects[1];
            rightWall.UpdateGeometry(new GeometryPoint[] {new GeometryPoint(rightStation, rightTopElevation),
                new GeometryPoint(rightStation, rightInvertElevation)});
        }

        /// <summary>
        /// Takes the parallel results of the exclusion queries. For each kind of object it first
        /// removes the canvas objects from their layer by their own IDs, then removes the container
        /// entries by element ID. Crowns and taps also have their annotation removed, because
        /// leader lines are anchored to a crown or tap object. Inverts and walls have no annotation
        /// removal.
        /// </summary>
        private void RemoveStructureObjects(int[] crownIdsToRemove, IPolylineCanvasObject[] crownObjectsToRemove, int[] invertIdsToRemove,
            IPolylineCanvasObject[] invertObjectsToRemove, int[] structureIdsToRemove, IPolylineCanvasObject[][] structureObjectsToRemove, 
            int[] tapIdsToRemove,
            ICircleCanvasObject[] tapObjectsToRemove, int[] tapSideIdsToRemove, IPolylineCanvasObject[][] tapSideObjectsToRemove)
        {
            ICanvasLayer crownsLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Crowns);
            // Object removal uses the canvas object's ID, not the element ID; the two are separate
            // numbering schemes.
            for (int index = 0; index < crownObjectsToRemove.Length; index++)
            {
                crownsLayer.RemoveCanvasObject(crownObjectsToRemove[index].ID);
            }
            for (int index = 0; index < crownIdsToRemove.Length; index++)
            {
                ProfileCanvasContainer.RemoveCrownObject(crownIdsToRemove[index]);
                // Removing the crown's annotation also removes any leader line linked to it.
                this.RemoveAnnotationForElement(crownIdsToRemove[index]);
            }

            ICanvasLayer tapsLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Taps);
            for (int index = 0; index < tapObjectsToRemove.Length; index++)
            {
                tapsLayer.RemoveCanvasObject(tapObjectsToRemove[index].ID);
            }
            for (int index = 0; index < tapIdsToRemove.Length; index++)
            {
                ProfileCanvasContainer.RemoveTapObject(tapIdsToRemove[index]);
                this.RemoveAnnotationForElement(tapIdsToRemove[index]);
            }

            ICanvasLayer invertsLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Inverts);
            for (int index = 0; index < invertObjectsToRemove.Length; index++)
            {
                invertsLayer.RemoveCanvasObject(invertObjectsToRemove[index].ID);
            }
            for (int index = 0; index < invertIdsToRemove.Length; index++)
            {
                ProfileCanvasContainer.RemoveInvertObject(invertIdsToRemove[index]);
            }

            ICanvasLayer structuresLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Structures);
            // Each element holds an array of wall objects, usually the left and right pair from
            // AddStructureSideGeometry, so the removal loop is nested.
            for (int elementIndex = 0; elementIndex < structureObjectsToRemove.Length; elementIndex++)
            {
                for (int objectIndex = 0; objectIndex < structureObjectsToRemove[elementIndex].Length; objectIndex++)
                {
                    structuresLayer.RemoveCanvasObject(structureObjectsToRemove[elementIndex][objectIndex].ID);
                }
            }
            for (int index = 0; index < structureIdsToRemove.Length; index++)
            {
                ProfileCanvasContainer.RemoveStructureObjects(structureIdsToRemove[index]);
            }

            ICanvasLayer tapSidesLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.TapSides);
            for (int elementIndex = 0; elementIndex < tapSideObjectsToRemove.Length; elementIndex++)
            {
                for (int objectIndex = 0; objectIndex < tapSideObjectsToRemove[elementIndex].Length; objectIndex++)
                {
                    tapSidesLayer.RemoveCanvasObject(tapSideObjectsToRemove[elementIndex][objectIndex].ID);
                }
            }
            // Tap-side container entries are removed with the same call as structure walls, since
            // both are stored in the structure-object map.
            for (int index = 0; index < tapSideIdsToRemove.Length; index++)
            {
                ProfileCanvasContainer.RemoveStructureObjects(tapSideIdsToRemove[index]);
            }
        }

        /// <summary>
        /// Repeats the tap-side part of RemoveStructureObjects on its own. The walk uses it to
        /// clear tap sides before redrawing.
        /// </summary>
        private void RemoveTapSideObjects(int[] tapSideIdsToRemove, IPolylineCanvasObject[][] tapSideObjectsToRemove)
        {
            var tapSidesLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.TapSides);
            for (int elementIndex = 0; elementIndex < tapSideObjectsToRemove.Length; elementIndex++)
            {
                for (int objectIndex = 0; objectIndex < tapSideObjectsToRemove[elementIndex].Length; objectIndex++)
                {
                    tapSidesLayer.RemoveCanvasObject(tapSideObjectsToRemove[elementIndex][objectIndex].ID);
                }
            }
            for (int index = 0; index < tapSideIdsToRemove.Length; index++)
            {
                ProfileCanvasContainer.RemoveStructureObjects(tapSideIdsToRemove[index]);
            }
        }

        /// <summary>
        /// Removes <see cref="ITextCanvasObject"/> and its <see cref="ITextToPolylineLeaderLineCanvasObject"/> link. 
        /// </summary>
        private void RemoveAnnotationForElement(int elementId)
        {
            // The text object's ID is derived from the element ID. Every annotation layer is
            // checked, because the text may sit on any of them.
            int textCanvasObjectID = this.GetCanvasObjectIDForElementID(elementId);
            var leaderLineLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Layer11);
            ICanvasLayer[] annotationLayers =
                ProfileCanvasContainer.GetAllAnnotationLayers((int)Profile.CanvasLayer.Layer1000);
            foreach (ICanvasLayer annotationLayer in annotationLayers)
            {
                // The leader line is removed only when the text was found on some layer. If no
                // layer holds the text, nothing is removed.
                if (annotationLayer.DoesIDExist(textCanvasObjectID))
                {
                    annotationLayer.RemoveCanvasObject(textCanvasObjectID);

                    var leaderLine = this.GetLeaderLineForElement(elementId);
                    // A leaderline will be removed when it links to a removed ITextCanvasObject.
                    if (leaderLine != null)
                    {
                        leaderLineLayer.RemoveCanvasObject(leaderLine.ID);
                        // The leader line is removed from both the Layer11 canvas and the
                        // container, so DoesLeaderLineExistForElement then returns false.
                        ProfileCanvasContainer.RemoveLeaderLineObject(elementId);
                    }


                }
            }
        }

        /// <summary>
        /// Reverses RemoveAnnotationForElement for a newly created crown or tap. Each annotation
        /// layer that can restore the element's text object restores it. The leader line on Layer11
        /// is then restored under the same ID, because AddLeaderLineForElement gives the leader
        /// line the text object's ID. A restored leader line is registered in the container again.
        /// </summary>
        private void RestoreAnnotationForElement(int elementId)
        {
            int textCanvasObjectID = this.GetCanvasObjectIDForElementID(elementId);
            var leaderLineLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Layer11);
            ICanvasLayer[] annotationLayers =
                ProfileCanvasContainer.GetAllAnnotationLayers((int)Profile.CanvasLayer.Layer1000);
            foreach (ICanvasLayer annotationLayer in annotationLayers)
            {
                if (annotationLayer.IsCanvasObjectRestorable(textCanvasObjectID))
                {
                    annotationLayer.RestoreCanvasObject(textCanvasObjectID);
                    // The leader line is checked only after its text is restored, so a line is
                    // never brought back without its text.
                    if (leaderLineLayer.IsCanvasObjectRestorable(textCanvasObjectID))
                    {
                        leaderLineLayer.RestoreCanvasObject(textCanvasObjectID);
                        var leaderLine = leaderLineLayer.GetCanvasObjectAs<ITextToPolylineLeaderLineCanvasObject>(textCanvasObjectID);
                        if (leaderLine != null)
                        {
                            ProfileCanvasContainer.UpdateLeaderLineObject(elementId, leaderLine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves every text object on every annotation layer back to the location of the element it
        /// labels. The element is found by mapping the text's canvas ID back to an element ID. A
        /// null layer array or null object list is skipped.
        /// </summary>
        private void UpdateAnnotationLocations()
        {
            ICanvasLayer[] annotationLayers = ProfileCanvasContainer.GetAllAnnotationLayers((int)Profile.CanvasLayer.Layer1000);
            if (annotationLayers != null)
            {
                for (int layerIndex = 0; layerIndex < annotationLayers.Length; layerIndex++)
                {
                    ICanvasLayer annotationLayer = annotationLayers[layerIndex];

                    var textCanvasObjects = annotationLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>(CanvasObjectType.TextCanvasObject);
                    if (textCanvasObjects != null)

                    {
                        for (int textCanvasObjectsIndex = 0; textCanvasObjectsIndex < textCanvasObjects.Length;
                            textCanvasObjectsIndex++)
                        {
                            var textCanvasObject = textCanvasObjects[textCanvasObjectsIndex];

                            int elementId = this.GetElementIDForCanvasObjectID(textCanvasObject.ID);

                            GeometryPoint locationOfUnderlyingElement = this.GetLocationOfBaseElement(elementId);

                            textCanvasObject.UpdateGeometry(locationOfUnderlyingElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the canvas horizontally for a right-to-left axis; the flip type chooses the
        /// layers. Structure covers crowns, inverts, structure walls, tap sides, tap circles and
        /// text annotations. Result covers the energy and hydraulic lines, GroundElevation covers
        /// ground objects, and All covers every one of them. Each polyline has its X values negated
        /// and its points reversed. For example, (10,5),(20,7) become (-10,5),(-20,7) and then
        /// (-20,7),(-10,5), so points still run in increasing X.
        /// </summary>
        private void FlipCanvasDataForRightToLeft(FlipDataType flipDataType)
        {
            var geometryCanvasObjectLayers = new List<ICanvasLayer>();
            var textAnnotationLayers = new List<ICanvasLayer>();
            var circleCanvasObjectLayers = new List<ICanvasLayer>();

            if (flipDataType == FlipDataType.Structure || flipDataType == FlipDataType.All)
            {
                geometryCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Crowns));
                geometryCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Inverts));
                geometryCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Structures));
                geometryCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.TapSides));
                circleCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Taps));
                var annotationLayers = ProfileCanvasContainer.GetAllAnnotationLayers((int)Profile.CanvasLayer.Layer1000);
                // Annotation layers are added only when the query returns a non-empty array.
                if (annotationLayers != null
                    && annotationLayers.Length > 0)
                {
                    textAnnotationLayers.AddRange(annotationLayers);
                }
            }
            if (flipDataType == FlipDataType.Result || flipDataType == FlipDataType.All)
            {
                geometryCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.EnergyLineObjects));
                geometryCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.HydraulicLineObjects));
            }
            if (flipDataType == FlipDataType.GroundElevation || flipDataType == FlipDataType.All)
            {
                geometryCanvasObjectLayers.Add(ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.GroundObjects));
            }



            // Every object on these layers is cast to a polyline, so the selected layers are
            // expected to hold only polylines.
            for (int index = 0; index < geometryCanvasObjectLayers.Count; index++)
            {
                geometryCanvasObjectLayers[index].ForEachCanvasObject(canvasObject =>
                   {

                       var co = (IPolylineCanvasObject)canvasObject;
                       GeometryPoint[] points = co.Points;

                       for (int iPoint = 0; iPoint < points.Length; iPoint++)
                       {
                           points[iPoint].X *= -1;
                       }
                       Array.Reverse(points);

                       // The edited copy of the points is written back through UpdateGeometry, so
                       // the object's geometry is replaced with the mirrored, reversed points.
                       co.UpdateGeometry(points);
                   });
            }

            // Tap circles use indexes 0 and 1 below, so each circle is expected to have exactly
            // two points.
            for (int index = 0; index < circleCanvasObjectLayers.Count; index++)
            {
                circleCanvasObjectLayers[index].ForEachCanvasObject(canvasObject =>
                {
                    var co = ((ICircleCanvasObject)canvasObject);
                    GeometryPoint[] points = co.Points;

                    for (int iPoint = 0; iPoint < points.Length; iPoint++)
                    {
                        points[iPoint].X *= -1;
                    }
                    // After negation and reversal, (u,yU),(d,yD) become (-d,yD),(-u,yU). The swap
                    // below turns this into (-d,yU),(-u,yD), so the first point keeps the
                    // elevation that was first before mirroring.
                    Array.Reverse(points);

                    // Flip y values.
                    var temp = points[1].Y;
                    points[1].Y = points[0].Y;
                    points[0].Y = temp;

                    // Changing geometry in this way deals with the height issue.
                    co.UpdateGeometry(points, double.NaN);
                });
            }

            // Text annotations are moved last, after every selected geometry layer has been
            // mirrored, and each is placed at its element's location.
            for (int annotationIndex = 0; annotationIndex < textAnnotationLayers.Count; annotationIndex++)
            {
                textAnnotationLayers[annotationIndex].ForEachCanvasObject(canvasObject =>
                    {
                        var textCanvasObject = (ITextCanvasObject)canvasObject;
                        var elementId = this.GetElementIDForCanvasObjectID(textCanvasObject.ID);

                        GeometryPoint locationOfUnderlyingElement = this.GetLocationOfBaseElement(elementId);

                        textCanvasObject.UpdateGeometry(locationOfUnderlyingElement);
                    });
            }
        }

        /// <summary>
        /// Reads the active time step from the active scenario, which is looked up through the
        /// scenario manager by its ID.
        /// </summary>
        private int GetActiveTimeStepIndex()
        {
            int activeScenarioId = this.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = ((IScenario)this.DomainProject.DomainDataSet.ScenarioManager.Element(activeScenarioId));
            int activeTimeStep = activeScenario.ActiveTimeStep;
            return activeTimeStep;
        }

        /// <summary>
        /// Snaps down to a multiple of the increment. 17 with 5 gives 3.4, which floors to 3 and
        /// returns 15. 20 with 5 divides exactly and returns 20 unchanged. -17 with 5 floors -3.4
        /// to -4 and returns -20. An increment of 0 with a nonzero start divides to infinity, which
        /// equals its own floor, so the start is returned.
        /// </summary>
        private double FindClosestNumberLessThanOrEqualTo(double startingNumber, double increment)
        {
            double div = startingNumber / increment;
            double flooredDiv = Math.Floor(div);
            if (div == flooredDiv)
            {
                return startingNumber;
            }
            else
            {
                return flooredDiv * increment;
            }
        }

        /// <summary>
        /// Snaps up to a multiple of the increment. 17 with 5 gives 3.4, which ceils to 4 and
        /// returns 20. -17 with 5 ceils -3.4 to -3 and returns -15. An exact multiple is returned
        /// unchanged.
        /// </summary>
        private double FindClosestNumberGreaterThanOrEqualTo(double startingNumber, double increment)
        {
            double div = startingNumber / increment;
            double ceiled = Math.Ceiling(div);
            if (div == ceiled)
            {
                return startingNumber;
            }
            else
            {
                return ceiled * increment;
            }
        }
        /// <summary>
        /// Builds the builder for this profile from the element IDs held in the domain. When the
        /// profile type has a StationingData field, a builder is first created with true as its
        /// last argument. That builder is used to update the saved stationing collection, which is
        /// written back to the profile. Only then is the builder that is returned created, with
        /// false.
        /// </summary>
        private EngineeringProfileBuilder NewProfileBuilder()
        {
            // Get the struct id's to create profile with.
            HmIDCollection profileElementIDs = GetProfileElementIDsFromDomain();

            var formModelFactory = ((StormSewerEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory);
            if (DomainProject.DomainDataSet.DomainDataSetType()
                .ModelingElementType(ModelingElementType.Profile)
                    .ModelingElementFieldTypeExists("StationingData", 0))
            {
                var stationingDataField =
                    (IEditField)
                    DomainProject.DomainDataSet.ProfileManager.ModelingElementField("StationingData");
                // The saved collection is read for this profile, merged with the temporary
                // builder's data, and stored on the same profile ID.
                var savedData = (ICollectionFieldListManager)stationingDataField.GetValue(this.ProfileID);

                var elementStationData = formModelFactory.NewEngineeringProfileBuilder(DomainProject, profileElementIDs, this.ProfileID, true);
                savedData = ProfileStationDataLibrary.UpdateStationData(savedData, DomainProject.DomainDataSet, elementStationData);

                stationingDataField.SetValue(this.ProfileID, savedData);
            }

            // The returned builder is cast to EngineeringProfileBuilder, so the factory is
            // expected to produce that type.
            return (EngineeringProfileBuilder)(formModelFactory.NewEngineeringProfileBuilder(DomainProject, profileElementIDs, ProfileID, false));
        }

        #region Annotations

        /// <summary>
        /// Checks the container map only, not the Layer11 canvas.
        /// </summary>
        private bool DoesLeaderLineExistForElement(int elementId)
        {
            return this.ProfileCanvasContainer.GetLeaderLineObject(elementId) != null;
        }

        /// <summary>
        /// Creates the leader line on Layer11 with the same ID as the element's text object;
        /// RestoreAnnotationForElement relies on this shared ID. A tap element anchors the line to
        /// its circle, and any other element to its crown polyline. In both cases the arrow is
        /// shown and the text and target identifiers are linked. The line is registered in the
        /// container last.
        /// </summary>
        private void AddLeaderLineForElement(int elementId, ITextCanvasObject textCanvasObject)
        {
            int canvasObjectId = this.GetCanvasObjectIDForElementID(elementId);
            var annotationLayer = ProfileCanvasContainer.GetCanvasLayer((int)Profile.CanvasLayer.Layer11);

            var leaderLine = annotationLayer.AddCanvasObjectAs<ITextToPolylineLeaderLineCanvasObject>(CanvasObjectType.TextToPolylineLeaderLineCanvasObject, canvasObjectId);

            GeometryPoint[] leaderLineGeometry;
            var structureType = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(elementId);

            if (structureType == DomainElementType.TapNodeElementManager)
            {
                var tapCircleCanvasObject = this.ProfileCanvasContainer.GetTapObject(elementId);
                leaderLineGeometry = GetTapLeaderLineGeometry(textCanvasObject, tapCircleCanvasObject);
                leaderLine.UpdateGeometry(leaderLineGeometry);
                leaderLine.UpdateShowArrow(true);
                leaderLine.UpdateCanvasObjectIdentifiers(textCanvasObject.GetCanvasObjectIdentifier(), tapCircleCanvasObject.GetCanvasObjectIdentifier());
            }
            else
            {
                IPolylineCanvasObject crownCanvasObject = this.ProfileCanvasContainer.GetCrownObject(elementId);
                leaderLineGeometry = GetLeaderLineGeometry(textCanvasObject, crownCanvasObject);
                leaderLine.UpdateGeometry(leaderLineGeometry);
                leaderLine.UpdateShowArrow(true);
                leaderLine.UpdateCanvasObjectIdentifiers(textCanvasObject.GetCanvasObjectIdentifier(), crownCanvasObject.GetCanvasObjectIdentifier());
            }

            // Two anchor points are used at the text end for both element kinds.
            leaderLine.UpdateUseTwoAnchorPointsAtTextEnd(true);

            this.ProfileCanvasContainer.UpdateLeaderLineObject(elementId, leaderLine);
        }

        /// <summary>
        /// An existing line is removed first, so the container and layer never hold two leader
        /// lines for one element.
        /// </summary>
        private void RestoreLeaderLineForElement(int elementId, ITextToPolylineLeaderLineCanvasObject leaderLineObject)
        {
            if (this.DoesLeaderLineExistForElement(elementId))
            {
                this.RemoveLeaderLineForElement(elementId);
            }

            leaderLineObject.RestoreToLayer();
            this.ProfileCanvasContainer.UpdateLeaderLineObject(elementId, leaderLineObject);
        }

        /// <summary>
        /// Removes the leader line from its layer and then drops the container entry, keeping the
        /// two in step.
        /// </summary>
        private void RemoveLeaderLineForElement(int elementId)
        {
            var leaderLineCanvasObject = this.GetLeaderLineForElement(elementId);
            leaderLineCanvasObject.RemoveFromLayer(true);
            this.ProfileCanvasContainer.RemoveLeaderLineObject(elementId);
        }

        #endregion
    }
}
