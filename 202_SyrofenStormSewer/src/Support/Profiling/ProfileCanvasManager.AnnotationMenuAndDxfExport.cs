/*
 * Works out where annotation leader lines attach to profile links and nodes, sets up new
 * annotation text objects, builds right-click menus for hovered canvas objects, and assigns
 * exported canvas geometry to DXF layers. ProfileBuilder.IsLinkType decides between link and node
 * handling, and ProfileCanvasContainer supplies the crown, invert and tap objects that the
 * geometry comes from. GetAllLayerInfo and GetCanvasObjectDXFLayerInfoForCanvasObjectDXFElements
 * share one set of export layer ids, so the second only works if the first declares each id it
 * returns. Menu items carry numeric ids 0 to 9 and click handler delegates, and the remaining
 * members expose the undo manager, a lazily created field descriptor manager and the project and
 * model accessors.
 */
using System;
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Profiling
{
    public partial class ProfileCanvasManager : IProfileCanvasManager, ICanvasPrimitiveManager, ICanvasLinePrimitiveManager, ICanvasBorderPrimitiveManager, ICanvasTextPrimitiveManager, ICanvasAnnotationManager, IQueryCanvasContextMenuInfo, ICanvasDXFExportInfo, IGridAttributes, IDisposable
    {
        /// <summary>
        /// Location of where the leader line should attach from on the Element.
        /// For links this will be located between the Node points in the XY plane.
        /// For Nodes this will be located at the TopRight (+1,+1) corner of the node points.
        /// </summary>
        /// <param name="elementId">Element Id.</param>
        /// <returns>Point attached to the Element Id.</returns>
        public GeometryPoint GetLocationOfBaseElement(int elementId)
        {
            // Empty is the result whenever the needed canvas objects or points are missing, so
            // callers have to handle GeometryPoint.Empty as "no attachment point".
            GeometryPoint baseLocation = GeometryPoint.Empty; // Location.

            // Links attach at the midpoint between the crown and invert centres. Nodes attach at
            // the top-right corner of the bounding box of their tap circle or crown points.
            if (ProfileBuilder.IsLinkType(elementId))
            {
                // Get the associated crown and invert canvas objects.
                IPolylineCanvasObject crownCanvasObject = this.ProfileCanvasContainer.GetCrownObject(elementId);
                IPolylineCanvasObject invertCanvasObject = this.ProfileCanvasContainer.GetInvertObject(elementId);
                // Both the crown and the invert object must exist, because the result is built
                // from both. If either is missing, the result stays Empty.
                if (crownCanvasObject != null && invertCanvasObject != null)
                {
                    GeometryPoint[] crownPoints1 = crownCanvasObject.Points;
                    GeometryPoint[] invertPoints = invertCanvasObject.Points;
                    // CalculatePolylineCenterPoint is only called for polylines with at least two
                    // points. Shorter or null point arrays leave the result Empty.
                    if (crownPoints1 != null && invertPoints != null && crownPoints1.Length >= 2 && invertPoints.Length >= 2)
                    {
                        GeometryPoint crownCenterPoint = MathLibrary.CalculatePolylineCenterPoint(crownPoints1);
                        GeometryPoint invertCenterPoint = MathLibrary.CalculatePolylineCenterPoint(invertPoints);

                        // Taking min plus half the span on each axis gives the midpoint of the two
                        // centres. For example, crown centre (10, 105) and invert centre (10, 100)
                        // give (10, 102.5).
                        var minX = Math.Min(crownCenterPoint.X, invertCenterPoint.X);
                        var maxX = Math.Max(crownCenterPoint.X, invertCenterPoint.X);
                        var minY = Math.Min(crownCenterPoint.Y, invertCenterPoint.Y);
                        var maxY = Math.Max(crownCenterPoint.Y, invertCenterPoint.Y);

                        // Should this be weighted based on Slope?
                        baseLocation = new GeometryPoint((0.5 * (maxX - minX)) + minX, (0.5 * (maxY - minY)) + minY);
                    }
                }
            }
            else
            {
                // Node Type.
                Syrofen.Domain.DomainElementType elementType = (Syrofen.Domain.DomainElementType)(this.DomainProject.DomainDataSet.DomainElementTypeID(elementId));
                // Tap elements are drawn as circle canvas objects, so their points come from
                // GetTapObject instead of a crown polyline.
                if (elementType == Syrofen.Domain.DomainElementType.DE_PROFILE_TAP_ELEMENT)
                {
                    Syrofen.CanvasLibrary.Framework.ICircleCanvasObject tapCanvasObject = this.ProfileCanvasContainer.GetTapObject(elementId);
                    if (tapCanvasObject != null)
                    {
                        GeometryPoint[] tapPoints = tapCanvasObject.Points;
                        // At least two points are needed. With fewer, a tap gets no attachment
                        // point and the result stays Empty.
                        if (tapPoints != null && tapPoints.Length >= 2)
                        {
                            // X and Y maxima are found independently, so the result is the
                            // bounding box corner and need not be one of the points. For example,
                            // (0, 5) and (4, 1) give (4, 5).
                            var maxX = tapPoints[0].X;
                            var maxY = tapPoints[0].Y;
                            for (int i = 1; i < tapPoints.Length; ++i)
                            {
                                maxX = Math.Max(maxX, tapPoints[i].X);
                                maxY = Math.Max(maxY, tapPoints[i].Y);
                            }
                            baseLocation = new GeometryPoint(maxX, maxY);
                        }
                    }
                }
                else
                {
                    // Every node type other than a tap uses its crown polyline. A node with no
                    // crown object returns Empty.
                    IPolylineCanvasObject crownCanvasObject = this.ProfileCanvasContainer.GetCrownObject(elementId);
                    if (crownCanvasObject != null)
                    {
                        GeometryPoint[] crownPoints = crownCanvasObject.Points;
                        if (crownPoints != null && crownPoints.Length >= 2)
                        {
                            // This is the same independent max-X and max-Y scan as the tap branch,
                            // taking the top-right corner of the crown points.
                            var maxX = crownPoints[0].X;
                            var maxY = crownPoints[0].Y;
                            for (int i = 1; i < crownPoints.Length; ++i)
                            {
                                maxX = Math.Max(maxX, crownPoints[i].X);
                                maxY = Math.Max(maxY, crownPoints[i].Y);
                            }

                            baseLocation = new GeometryPoint(maxX, maxY);
                        }
                    }
                }
            }

            return baseLocation;
        }

        /// <summary>
        /// Adds a text object with the given id to the given layer, then sets justification,
        /// rotation, polyline alignment and leader line. Stored editor defaults are used when they
        /// can be read, and fixed fallbacks otherwise. Each leader line creation is guarded by
        /// DoesLeaderLineExistForElement, so calling this again for the same element adds no second
        /// leader line.
        /// </summary>
        public Syrofen.CanvasLibrary.Framework.ITextCanvasObject AddAnnotationObject(Syrofen.CanvasLibrary.Framework.ICanvasLayer canvasLayer, int elementId, int canvasObjectId)
        {
            Syrofen.CanvasLibrary.Framework.ITextCanvasObject annotationCanvasObject =
                canvasLayer.AddCanvasObjectAs<Syrofen.CanvasLibrary.Framework.ITextCanvasObject>(Syrofen.CanvasLibrary.Framework.CanvasObjectType.TextCanvasObject, canvasObjectId);

            // Upon creation, we want the annotation to adjust down if it's overlapping the profile.
            annotationCanvasObject.UpdatePreventVerticalExaggerationOnOffset(true);

            // Link and node annotations read different default records and have different
            // fallbacks: centre/bottom for links, left/bottom for nodes.
            if (this.ProfileBuilder.IsLinkType(elementId))
            {
                // Link type.
                var annotationModel = new CanvasLinkAnnotationPropertiesElementEditorFormModel(this.DomainApplicationModel, new CanvasLinkAnnotationPropertiesElement());
                // The "as" cast gives null both when no defaults are stored and when the record is
                // not a link annotation element. Either case falls through to the fixed
                // centre/bottom fallback.
                CanvasLinkAnnotationPropertiesElement defaultElement = annotationModel.ReadDefaultsIfAvailable() as CanvasLinkAnnotationPropertiesElement;
                // The crown object is fetched up front because both the defaults branch and the
                // fallback branch may align the text with it.
                Syrofen.CanvasLibrary.Framework.IPolylineCanvasObject elementCrownObject = ProfileCanvasContainer.GetCrownObject(elementId);
                if (defaultElement != null)
                {
                    // The stored justification values are cast directly to the canvas enums, so
                    // their numeric values must match the canvas library's members.
                    annotationCanvasObject.UpdateJustification((HorizontalJustification)defaultElement.HorizontalJustification, (VerticalJustification)defaultElement.VerticalJustification);
                    // Aligning text with the pipe needs an existing crown polyline. Without one,
                    // the stored rotation and leader line settings apply instead. Aligned text
                    // gets no leader line from this method.
                    if (defaultElement.AlignTextWithPipes && elementCrownObject != null)
                    {
                        // The text is tied to the crown through its canvas object identifier, not
                        // a direct reference.
                        annotationCanvasObject.UpdateAlignTextWithPolyline(true);
                        annotationCanvasObject.UpdatePolylineCanvasObjectIdentifier(elementCrownObject.GetCanvasObjectIdentifier());
                    }
                    else
                    {
                        annotationCanvasObject.UpdateAlignTextWithPolyline(false);
                        annotationCanvasObject.UpdateRotation(defaultElement.Rotation);

                        // A leader line is added only when the defaults ask for one. The arrow
                        // setting is then applied whether the line was just created or already
                        // existed.
                        if (defaultElement.ShowLeaderLine)
                        {
                            if (!DoesLeaderLineExistForElement(elementId))
                            {
                                AddLeaderLineForElement(elementId, annotationCanvasObject);
                            }

                            // The lookup comes after the existence check, so it sees either the
                            // line added just above or one created earlier for the element.
                            Syrofen.CanvasLibrary.Framework.ITextToPolylineLeaderLineCanvasObject leaderLine = GetLeaderLineForElement(elementId);
                            leaderLine.UpdateShowArrow(defaultElement.ShowLeaderArrow);
                        }
                    }
                }
                else
                {
                    // With no usable link defaults, text aligns with the crown when there is one.
                    // Otherwise it gets a leader line, which is always added in this fallback.
                    annotationCanvasObject.UpdateJustification(Syrofen.CanvasLibrary.Framework.HorizontalJustification.Center, Syrofen.CanvasLibrary.Framework.VerticalJustification.Bottom);
                    if (elementCrownObject != null)
                    {
                        annotationCanvasObject.UpdateAlignTextWithPolyline(true);
                        annotationCanvasObject.UpdatePolylineCanvasObjectIdentifier(elementCrownObject.GetCanvasObjectIdentifier());
                    }
                    else
                    {
                        annotationCanvasObject.UpdateAlignTextWithPolyline(false);
                        if (!DoesLeaderLineExistForElement(elementId))
                        {
                            AddLeaderLineForElement(elementId, annotationCanvasObject);
                        }
                    }
                }
            }
            else
            {
                // Node Type.
                var annotationModel = new CanvasAnnotationPropertiesElementEditorFormModel(this.DomainApplicationModel, new CanvasAnnotationPropertiesElement());
                // Node defaults are read directly as CanvasAnnotationPropertiesElement, so no cast
                // is needed. Null means nothing is stored.
                CanvasAnnotationPropertiesElement defaultElement = annotationModel.ReadDefaultsIfAvailable();
                if (defaultElement != null)
                {
                    annotationCanvasObject.UpdateJustification((HorizontalJustification)defaultElement.HorizontalJustification, (VerticalJustification)defaultElement.VerticalJustification);
                    // Node annotations never follow a polyline, in both the defaults branch and
                    // the fallback.
                    annotationCanvasObject.UpdateAlignTextWithPolyline(false);
                    annotationCanvasObject.UpdateRotation(defaultElement.Rotation);

                    // As for links, the stored ShowLeaderArrow is applied to the leader line
                    // whether it is new or pre-existing.
                    if (defaultElement.ShowLeaderLine)
                    {
                        if (!DoesLeaderLineExistForElement(elementId))
                        {
                            AddLeaderLineForElement(elementId, annotationCanvasObject);
                        }

                        Syrofen.CanvasLibrary.Framework.ITextToPolylineLeaderLineCanvasObject leaderLine = GetLeaderLineForElement(elementId);
                        leaderLine.UpdateShowArrow(defaultElement.ShowLeaderArrow);
                    }
                }
                else
                {
                    // With no node defaults, the text is left/bottom justified and always gets a
                    // leader line unless one already exists.
                    annotationCanvasObject.UpdateJustification(Syrofen.CanvasLibrary.Framework.HorizontalJustification.Left, Syrofen.CanvasLibrary.Framework.VerticalJustification.Bottom);
                    annotationCanvasObject.UpdateAlignTextWithPolyline(false);
                    if (!DoesLeaderLineExistForElement(elementId))
                    {
                        AddLeaderLineForElement(elementId, annotationCanvasObject);
                    }
                }
            }

            return annotationCanvasObject;
        }

        /// <summary>
        /// Context Menu info for the canvas.
        /// </summary>	
        public Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo[] QueryCanvasContextMenuInfo(Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs)
        {
            // Items are added only for a hovered text object, a polyline on layer 7, or a leader
            // line on layer 11. Anything else, or nothing hovered, gives an empty array.
            List<Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo> rVal = new List<Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo>();
            if (canvasContextMenuItemEventArgs.HoveredOverCanvasObject != null)
            {
                if (canvasContextMenuItemEventArgs.HoveredOverCanvasObject.Type == Syrofen.CanvasLibrary.Framework.CanvasObjectType.TextCanvasObject)
                {
                    // Text objects on layers 1000 and above are treated as element annotations,
                    // and text on lower layers as text primitives. The DXF mapping below also
                    // sends layers 1000 and above to the annotation export layer.
                    if (canvasContextMenuItemEventArgs.HoveredOverCanvasObject.LayerID >= 1000)
                    {
                        // Annotation Properties.
                        rVal.Add(new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                            0,
                        TextManager.Current["profileCanvasManager.AnnotationProperties"],
                            new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(AnnotationPropertiesContextMenuItem_Clicked)));

                        // The hovered canvas object id is turned into its element id, so that the
                        // "set all to defaults" item matches the element kind: id 9 for links, id
                        // 8 for nodes.
                        if (this.ProfileBuilder.IsLinkType(GetElementIDForCanvasObjectID(canvasContextMenuItemEventArgs.HoveredOverCanvasObject.ID)))
                        {
                            // Link Annotation.

                            // Set All Link Annotation To Default Properties
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo setAllLinkAnnotationToDefaultPropertiesContextMenuInfo =
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(9,
                                TextManager.Current["profileCanvasManager_SetAllLinkAnnotationToDefaultProperties"],
                                               new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(SetAllLinkAnnotationToDefaultPropertiesContextMenuItem_Clicked));

                            // StartsGroup places a separator between the single-annotation
                            // properties item and the bulk reset item.
                            setAllLinkAnnotationToDefaultPropertiesContextMenuInfo.StartsGroup = true;

                            rVal.Add(setAllLinkAnnotationToDefaultPropertiesContextMenuInfo);
                        }
                        else
                        {
                            // Node Annotation.

                            // Set All Node Annotation To Default Properties
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo setAllNodeAnnotationToDefaultPropertiesContextMenuInfo =
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(8,
                                TextManager.Current["profileCanvasManager_SetAllNodeAnnotationToDefaultProperties"],
                                               new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(SetAllNodeAnnotationToDefaultPropertiesContextMenuItem_Clicked));

                            // This is the same separator as in the link case, before the node bulk
                            // reset item.
                            setAllNodeAnnotationToDefaultPropertiesContextMenuInfo.StartsGroup = true;

                            rVal.Add(setAllNodeAnnotationToDefaultPropertiesContextMenuInfo);
                        }
                    }
                    else
                    {
                        // Primitive.
                        // Text Primitive Properties.
                        rVal.Add(new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(1,
                            TextManager.Current["profileCanvasManager.TextPrimitiveProperties"],
                            new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(TextPrimitivePropertiesContextMenuItem_Clicked)));
                    }
                }
                else if (canvasContextMenuItemEventArgs.HoveredOverCanvasObject.Type == Syrofen.CanvasLibrary.Framework.CanvasObjectType.PolylineCanvasObject)
                {
                    // Only polylines on layer 7 get bend and close items. Polylines on any other
                    // layer produce no menu entries.
                    if (canvasContextMenuItemEventArgs.HoveredOverCanvasObject.LayerID == 7)
                    {
                        // Primitive.
                        Syrofen.CanvasLibrary.Framework.IPolylineCanvasObject polyLine = (Syrofen.CanvasLibrary.Framework.IPolylineCanvasObject)canvasContextMenuItemEventArgs.HoveredOverCanvasObject;

                        GeometryPoint[] points = polyLine.Points;
                        // With a null point array, no items are added for the polyline.
                        if (points != null)
                        {
                            // Add Bend.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo addBendInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                2,
                                TextManager.Current["profileCanvasManager.AddBend"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(AddBendContextMenuItem_Clicked));

                            // Remove Bend.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo removeBendInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                3,
                                TextManager.Current["profileCanvasManager.RemoveBend"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(RemoveBendContextMenuItem_Clicked));

                            // Remove All Bends.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo removeAllBendsInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                4,
                                TextManager.Current["profileCanvasManager.RemoveAllBends"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(RemoveAllBendsContextMenuItem_Clicked));

                            // Check to see if the point that was clicked is on the line.
                            Syrofen.CanvasLibrary.Framework.ICanvasObjectHandle rHandle;
                            int ptIndex;
                            // ContainsPoint hit-tests the right-click world point through the
                            // drawing control's canvas driver. A non-null rHandle is read as a hit
                            // on the line, and ptIndex is not used here.
                            polyLine.ContainsPoint(canvasContextMenuItemEventArgs.WorldPoint,
                                canvasContextMenuItemEventArgs.CanvasDrawingControl.CanvasDriver, out rHandle, out ptIndex);
                            // On a hit, a bend can be removed but not added. Off the line, only
                            // adding a bend is offered.
                            if (rHandle != null)
                            {
                                // The point is on the line.
                                addBendInfo.Enabled = false;
                                // An open polyline needs at least 3 points to have an interior
                                // bend, and a closed one needs 4. For example, open with 3 points
                                // enables removal, open with 2 disables both, and closed with 3
                                // disables both.
                                if (points.Length >= (polyLine.IsClosed ? 4 : 3))
                                {
                                    removeBendInfo.Enabled = true;
                                    // "Remove All Bends" is never enabled for a closed polyline,
                                    // even when it has enough points.
                                    removeAllBendsInfo.Enabled = !polyLine.IsClosed;
                                }
                                else
                                {
                                    removeBendInfo.Enabled = false;
                                    removeAllBendsInfo.Enabled = false;
                                }
                            }
                            else
                            {
                                // The point is not on the line.
                                addBendInfo.Enabled = true;
                                // Removing a single bend needs the click to be on the line, so it
                                // is always disabled in this branch.
                                removeBendInfo.Enabled = false;
                                // The same 3-or-4 point threshold decides "Remove All Bends" here,
                                // again never for closed polylines.
                                if (points.Length >= (polyLine.IsClosed ? 4 : 3))
                                {
                                    removeAllBendsInfo.Enabled = !polyLine.IsClosed;
                                }
                                else
                                {
                                    removeAllBendsInfo.Enabled = false;
                                }
                            }

                            // The separator sets the bulk removal item apart from the two
                            // single-bend items in the submenu.
                            removeAllBendsInfo.StartsGroup = true;

                            // Bend.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo bendInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(5,
                                TextManager.Current["profileCanvasManager.Bend"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo[] { addBendInfo, removeBendInfo, removeAllBendsInfo });

                            // Close.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo polylineCloseInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                6,
                                TextManager.Current["profileCanvasManager.Close"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(LinePrimitiveCloseContextMenuItem_Clicked));

                            // Close is shown as a checked toggle reflecting the current closed
                            // state. It needs at least 3 points, since fewer cannot enclose
                            // anything.
                            polylineCloseInfo.Checked = polyLine.IsClosed;
                            polylineCloseInfo.Enabled = points.Length >= 3;
                            polylineCloseInfo.StartsGroup = true;

                            // Enclosed Area.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo polylineEnclosedAreaInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                7,
                                TextManager.Current["profileCanvasManager.EnclosedArea"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(LinePrimitiveEnclosedAreaContextMenuItem_Clicked));

                            // Enclosed Area requires a closed polyline with at least 3 points. An
                            // open polyline always leaves it disabled.
                            polylineEnclosedAreaInfo.Enabled = polylineCloseInfo.Enabled && polyLine.IsClosed;

                            // Add all the info.
                            rVal.Add(bendInfo);
                            rVal.Add(polylineCloseInfo);
                            rVal.Add(polylineEnclosedAreaInfo);
                        }
                    }
                }
                else if (canvasContextMenuItemEventArgs.HoveredOverCanvasObject.Type == Syrofen.CanvasLibrary.Framework.CanvasObjectType.TextToPolylineLeaderLineCanvasObject)
                {
                    // Leader lines on layer 11 get only the Bend submenu, with no Close or
                    // Enclosed Area items.
                    if (canvasContextMenuItemEventArgs.HoveredOverCanvasObject.LayerID == 11)
                    {
                        // Leader line.
                        Syrofen.CanvasLibrary.Framework.ITextToPolylineLeaderLineCanvasObject polyLine = (Syrofen.CanvasLibrary.Framework.ITextToPolylineLeaderLineCanvasObject)canvasContextMenuItemEventArgs.HoveredOverCanvasObject;

                        GeometryPoint[] points = polyLine.Points;
                        if (points != null)
                        {
                            // Add Bend.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo addBendInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                2,
                                TextManager.Current["profileCanvasManager.AddBend"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(AddBendContextMenuItem_Clicked));

                            // Remove Bend.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo removeBendInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                3,
                                TextManager.Current["profileCanvasManager.RemoveBend"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(RemoveBendContextMenuItem_Clicked));

                            // Remove All Bends.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo removeAllBendsInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(
                                4,
                                TextManager.Current["profileCanvasManager.RemoveAllBends"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.CanvasContextMenuItemClickedEventHandler(RemoveAllBendsContextMenuItem_Clicked));

                            // Check to see if the point that was clicked is on the line.
                            Syrofen.CanvasLibrary.Framework.ICanvasObjectHandle rHandle;
                            int ptIndex;
                            polyLine.ContainsPoint(canvasContextMenuItemEventArgs.WorldPoint,
                                canvasContextMenuItemEventArgs.CanvasDrawingControl.CanvasDriver, out rHandle, out ptIndex);
                            // This is the same hit-test rule as for layer 7 polylines: a non-null
                            // handle counts as a click on the line.
                            if (rHandle != null)
                            {
                                // The point is on the line.
                                addBendInfo.Enabled = false;
                                // Leader lines are handled as open lines only, so 3 points is the
                                // single threshold. For example, a two-point leader line disables
                                // both removal items.
                                if (points.Length >= 3)
                                {
                                    removeBendInfo.Enabled = true;
                                    removeAllBendsInfo.Enabled = true;
                                }
                                else
                                {
                                    removeBendInfo.Enabled = false;
                                    removeAllBendsInfo.Enabled = false;
                                }
                            }
                            else
                            {
                                // The point is not on the line.
                                addBendInfo.Enabled = true;
                                removeBendInfo.Enabled = false;
                                if (points.Length >= 3)
                                {
                                    removeAllBendsInfo.Enabled = true;
                                }
                                else
                                {
                                    removeAllBendsInfo.Enabled = false;
                                }
                            }

                            // The same separator as for primitives sets off "Remove All Bends" in
                            // the leader line submenu.
                            removeAllBendsInfo.StartsGroup = true;

                            // Bend.
                            Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo bendInfo = new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo(5,
                                TextManager.Current["profileCanvasManager.Bend"],
                                new Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.CanvasContextMenuInfo[] { addBendInfo, removeBendInfo, removeAllBendsInfo });

                            // Add all the info.
                            rVal.Add(bendInfo);
                        }
                    }
                }
            }
            // The list is returned as a new array, so an empty result is an empty array, not null.
            return rVal.ToArray();
        }

        #region IProfileCanvasManager Members

        /// <summary>
        /// Replaces any earlier undo manager with the one given. No null check is made.
        /// </summary>
        public void SetUndoManager(Syrofen.Framework.Support.IUndoableActionManager undoManager)
        {
            this.m_undoManager = undoManager;
        }
        #endregion

        #region ICanvasDXFExportInfo Members

        /// <summary>
        /// Lists the twelve DXF export layers with their names and colors. The ids here (1-6, 10,
        /// 12, 15-17, 1000) are the targets used by the per-object mapping below, so the two
        /// methods must be changed together. Each export layer takes the label and color of the
        /// layer kind (114's CanvasLayerType) of the canvas layer that the mapping sends to it.
        /// </summary>
        public Syrofen.CanvasLibrary.Framework.ICanvasDXFLayerInfo[] GetAllLayerInfo()
        {
            // Array positions do not match layer ids, so ids must be read from the first
            // constructor argument. The array has a fixed size of 12, and adding a layer means
            // growing it.
            Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo[] rVal = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo[12];
            // Each canvas layer label is turned into a DXF layer name by
            // MakeDXFLayerNameFromLabel. The colour is the layer's drawing colour from the current
            // canvas options.
            rVal[0] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(1,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.Grid)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Grid));

            // Export layer 12 takes the grid text label and colour. The mapping sends text from
            // grid layer 1 and everything from canvas layers 13 and 14 here.
            rVal[1] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(12,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.GridText)),
            CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GridText));

            rVal[2] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(2,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.Structure)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Structure));

            rVal[3] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(3,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.Invert)),
            CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Invert));

            rVal[4] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(4,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.TapSide)),
            CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.TapSide));

            rVal[5] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(5,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.HydraulicGrade)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.HydraulicGrade));

            rVal[6] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(6,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.EnergyGrade)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.EnergyGrade));

            // Export id 10 is the ground elevation layer, matching canvas layer 10 in the mapping.
            rVal[7] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(10,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.GroundElevation)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GroundElevation));

            // Export layer 1000 takes its label and color from the annotation layers. Annotation
            // text from canvas layers 11 and 1000+ is also sent here by the mapping below.
            rVal[8] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(1000,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.Annotation)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Annotation));

            // Ids 15 to 17 are crown, tap and annotation table, each matching the canvas layer
            // with the same id.
            rVal[9] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(15,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.Crown)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Crown));

            rVal[10] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(16,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.Tap)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Tap));

            rVal[11] = new Syrofen.CanvasLibrary.Framework.CanvasDXFLayerInfo(17,
                MakeDXFLayerNameFromLabel(CanvasOptions.LayerOptions.LayerManager.Label(CanvasLayerType.AnnotationTable)),
                CanvasOptions.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.AnnotationTable));

            return rVal;
        }

        /// <summary>
        /// Returns one layer entry per DXF element, in the same order, chosen from the canvas
        /// object's layer. Only layer 1 also looks at the element itself, so an object's elements
        /// can be split across export layers. Canvas layers 7, 8 and 9 go to id 0, which
        /// GetAllLayerInfo does not declare. An empty element array returns an empty array without
        /// checking the layer at all.
        /// </summary>
        public Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo[] GetCanvasObjectDXFLayerInfoForCanvasObjectDXFElements(Syrofen.CanvasLibrary.Framework.ICanvasObject canvasObject, Syrofen.Framework.Support.Export.DXFWriter.IDXFElement[] dxfElements)
        {
            List<Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo> rVal = new List<Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo>();
            for (int i = 0; i < dxfElements.Length; ++i)
            {
                Syrofen.Framework.Support.Export.DXFWriter.IDXFElement element = dxfElements[i];
                if (canvasObject.LayerID == 1)
                {
                    // Grid text is split from grid lines: DXFText elements go to export layer 12,
                    // and every other shape goes to layer 1.
                    if (element is Syrofen.Framework.Support.Export.DXFWriter.Shapes.DXFText)
                    {
                        rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(12, element));
                    }
                    else
                        rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(1, element));
                }
                else if (canvasObject.LayerID == 2)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(2, element));
                }
                else if (canvasObject.LayerID == 3)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(3, element));
                }
                else if (canvasObject.LayerID == 4)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(4, element));
                }
                else if (canvasObject.LayerID == 5)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(5, element));
                }
                else if (canvasObject.LayerID == 6)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(6, element));
                }
                else if (canvasObject.LayerID == 10)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(10, element));
                }
                else if (canvasObject.LayerID == 11)
                {
                    // Leader line layer 11 shares export layer 1000 with annotation text on layers
                    // 1000 and above.
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(1000, element));
                }
                else if (canvasObject.LayerID == 13)
                {
                    // Canvas layers 13 and 14 both export to the grid text layer 12, together with
                    // grid text from layer 1.
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(12, element));
                }
                else if (canvasObject.LayerID == 14)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(12, element));
                }
                else if (canvasObject.LayerID == 7)
                {
                    // Layers 7, 8 and 9 all export to id 0, which has no entry in GetAllLayerInfo.
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(0, element));
                }
                else if (canvasObject.LayerID == 8)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(0, element));
                }
                else if (canvasObject.LayerID == 9)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(0, element));
                }
                else if (canvasObject.LayerID >= 1000)
                {
                    // Every layer from 1000 up, one per annotated element, collapses into the
                    // single annotation export layer.
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(1000, element));
                }
                else if (canvasObject.LayerID == 15)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(15, element));
                }
                else if (canvasObject.LayerID == 16)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(16, element));
                }
                else if (canvasObject.LayerID == 17)
                {
                    rVal.Add(new Syrofen.CanvasLibrary.Framework.CanvasObjectDXFLayerInfo(17, element));
                }
                else
                {
                    // Any layer not listed above, for example 0 or 12, throws as soon as the first
                    // element is reached. The message uses the FixedLayerIDs name, or the plain
                    // number when the enum has no such member.
                    throw new IndexOutOfRangeException(((FixedLayerIDs)canvasObject.LayerID).ToString() + " not understood");
                }
            }
            return rVal.ToArray();
        }

        #endregion

        #region IProfileCanvasManager Members

        /// <summary>
        /// The descriptor manager is created on first access, and that same instance is returned on
        /// every later call.
        /// </summary>
        public Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain.ICanvasAnnotationTableFieldDescriptorManager CanvasAnnotationTableFieldDescriptorManager
        {
            get
            {
                if (this.m_canvasAnnotationTableFieldDescriptorManager == null)
                {
                    this.m_canvasAnnotationTableFieldDescriptorManager = new Syrofen.StormSewer.Support.CanvasLibrary.CanvasAnnotationTableFieldDescriptorManager();
                }

                return this.m_canvasAnnotationTableFieldDescriptorManager;
            }
        }

        #endregion

        /// <summary>
        /// Returns the application model field. This model is passed to the annotation default
        /// editors in AddAnnotationObject.
        /// </summary>
        protected IDomainApplicationModel DomainApplicationModel
        {
            get
            {
                return this.m_applicationModel;
            }
        }

        /// <summary>
        /// Returns the domain project field. Its data set is used to read element type ids for node
        /// attachment points.
        /// </summary>
        protected IDomainProject DomainProject
        {
            get
            {
                return this.m_domainProject;
            }
        }

        /// <summary>
        /// The "as" cast gives null when the domain project is not a storm sewer project, so
        /// callers must check before use.
        /// </summary>
        protected Syrofen.StormSewer.Application.IStormSewerProject StormSewerProject
        {
            get
            {
                return this.DomainProject as Syrofen.StormSewer.Application.IStormSewerProject;
            }
        }
    }
}
