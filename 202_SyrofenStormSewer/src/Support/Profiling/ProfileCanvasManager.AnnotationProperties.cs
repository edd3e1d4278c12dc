/*
 * Reads and writes the annotation properties of the text labels on a profile canvas: link labels,
 * node labels and plain text primitives. The create methods copy one text object's justification,
 * rotation, alignment and leader-line state into a properties element. The set methods take an
 * edited element and store old and new values for each text object in a data array. They wrap that
 * array in a callback-based undoable action whose do, undo and redo handlers apply the values and
 * refresh the drawing. The bulk setters walk the annotation layers, handle each canvas object
 * group once, and gather the per-group actions into one composite. Leader lines are tracked per
 * element ID, taken from the first text object, and are removed, added or restored by comparing
 * the old and new leader-line objects.
 */
namespace Syrofen.StormSewer.Support.Profiling
{
	using System;
	using System.Collections.Generic;

	using Syrofen.Support.Library;
	using Syrofen.Support.NumericalMethods;
	using Syrofen.Support.Support;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Framework.Support;
    using Syrofen.CanvasLibrary.Framework;
    using Syrofen.CanvasLibrary.Framework.Windows.Forms;
    using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
    using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions;

	public partial class ProfileCanvasManager :
	IProfileCanvasManager,
	ICanvasPrimitiveManager,
	ICanvasLinePrimitiveManager,
	ICanvasBorderPrimitiveManager,
	ICanvasTextPrimitiveManager,
	ICanvasAnnotationManager,
	IQueryCanvasContextMenuInfo,
	ICanvasDXFExportInfo,
	IGridAttributes,
	IDisposable
	{
        /// <summary>
        /// Builds a three-point leader path. It starts at the text's absolute insert point, then
        /// goes to a point 2.4 units left of it, turned by the text's rotation about the insert
        /// point, and ends at the center of the pipe polyline. Example: insert point (10,5) with
        /// rotation 0 gives the elbow (7.6,5), so the path runs (10,5) → (7.6,5) → pipe center.
        /// </summary>
        private GeometryPoint[] GetLeaderLineGeometry(ITextCanvasObject textCanvasObject, IPolylineCanvasObject polylineCanvasObject)
        {
            GeometryPoint textCanvasObjectInsertPoint = textCanvasObject.GetAbsoluteLocation();
            GeometryPoint textCanvasObjectLeftPoint = new GeometryPoint(textCanvasObjectInsertPoint.X - 2.4, textCanvasObjectInsertPoint.Y);
            textCanvasObjectLeftPoint = MathLibrary.RotatePoint(textCanvasObjectLeftPoint, textCanvasObject.Rotation, textCanvasObjectInsertPoint);
            GeometryPoint pipeCenter = MathLibrary.CalculatePolylineCenterPoint(polylineCanvasObject.Points);
            return new GeometryPoint[] { textCanvasObjectInsertPoint, textCanvasObjectLeftPoint, pipeCenter };
        }

        /// <summary>
        /// Builds the same first two points as GetLeaderLineGeometry but ends on the circle object.
        /// The end X is the midpoint of the circle's first two points and the end Y comes from the
        /// first point alone. Example: points (4,2) and (8,2) give the end point (6,2).
        /// </summary>
        private GeometryPoint[] GetTapLeaderLineGeometry(ITextCanvasObject textCanvasObject, ICircleCanvasObject circleCanvasObject)
        {
            GeometryPoint textCanvasObjectInsertPoint = textCanvasObject.GetAbsoluteLocation();
            GeometryPoint textCanvasObjectLeftPoint = new GeometryPoint(textCanvasObjectInsertPoint.X - 2.4, textCanvasObjectInsertPoint.Y);
            textCanvasObjectLeftPoint = MathLibrary.RotatePoint(textCanvasObjectLeftPoint, textCanvasObject.Rotation, textCanvasObjectInsertPoint);

            GeometryPoint circleCanvasObjectCenterPoint = new GeometryPoint((circleCanvasObject.Points[1].X + circleCanvasObject.Points[0].X) / 2, circleCanvasObject.Points[0].Y);

            return new GeometryPoint[] { textCanvasObjectInsertPoint, textCanvasObjectLeftPoint, circleCanvasObjectCenterPoint };
        }

        /// <summary>
        /// Callers in this file call it only after DoesLeaderLineExistForElement returned true or
        /// right after AddLeaderLineForElement, so a leader line is expected to exist for the ID.
        /// </summary>
        private ITextToPolylineLeaderLineCanvasObject GetLeaderLineForElement(int elementId)
        {
            return ProfileCanvasContainer.GetLeaderLineObject(elementId);
        }

        /// <summary>
        /// Only the given text object is read, so its justification, rotation and pipe alignment
        /// stand for the whole label. The leader flags come from the leader line of the owning
        /// element. Both flags are false when that element has none.
        /// </summary>
        private CanvasLinkAnnotationPropertiesElement CreateAnnotationPropertiesElementForLink(ITextCanvasObject textCanvasObject)
        {
            CanvasLinkAnnotationPropertiesElement element = new CanvasLinkAnnotationPropertiesElement();
            element.AlignTextWithPipes = textCanvasObject.AlignTextWithPolyline;
            element.HorizontalJustification = (int)textCanvasObject.HorizontalJustification;
            element.VerticalJustification = (int)textCanvasObject.VerticalJustification;
            element.Rotation = textCanvasObject.Rotation;
			// Leader lines are keyed by structure element, not by canvas object, so the text's
			// canvas ID is mapped to its element first.
			int structureElementID =  GetElementIDForCanvasObjectID(textCanvasObject.ID);
            if (DoesLeaderLineExistForElement(structureElementID))
            {
                ITextToPolylineLeaderLineCanvasObject leaderLine = GetLeaderLineForElement(structureElementID);
                element.ShowLeaderLine = true;
                element.ShowLeaderArrow = leaderLine.ShowArrow;
            }
            else
            {
                element.ShowLeaderLine = false;
                element.ShowLeaderArrow = false;
            }

            return element;
        }

        /// <summary>
        /// Node counterpart of CreateAnnotationPropertiesElementForLink; it has no pipe-alignment
        /// flag and otherwise fills the same fields the same way.
        /// </summary>
        private CanvasAnnotationPropertiesElement CreateAnnotationPropertiesElementForNode(ITextCanvasObject textCanvasObject)
        {
            CanvasAnnotationPropertiesElement element = new CanvasAnnotationPropertiesElement();
            element.HorizontalJustification = (int)textCanvasObject.HorizontalJustification;
            element.VerticalJustification = (int)textCanvasObject.VerticalJustification;
            element.Rotation = textCanvasObject.Rotation;
			int structureElementID = GetElementIDForCanvasObjectID(textCanvasObject.ID);


            if (DoesLeaderLineExistForElement(structureElementID))
            {
                ITextToPolylineLeaderLineCanvasObject leaderLine = GetLeaderLineForElement(structureElementID);
                element.ShowLeaderLine = true;
                element.ShowLeaderArrow = leaderLine.ShowArrow;
            }
            else
            {
                element.ShowLeaderLine = false;
                element.ShowLeaderArrow = false;
            }

            return element;
        }


        /// <summary>
        /// Text primitives carry no leader-line state here, so only the text, both justifications
        /// and the rotation are copied.
        /// </summary>
        private CanvasTextPrimitivePropertiesElement CreateTextPrimitivePropertiesElement(ITextCanvasObject textCanvasObject)
        {
            CanvasTextPrimitivePropertiesElement element = new CanvasTextPrimitivePropertiesElement();
            element.Text = textCanvasObject.Text;
            element.HorizontalJustification = (int)textCanvasObject.HorizontalJustification;
            element.VerticalJustification = (int)textCanvasObject.VerticalJustification;
            element.Rotation = textCanvasObject.Rotation;

            return element;
        }

        /// <summary>
        /// Applies one edited link element to every link label group on the canvas and collects the
        /// changes into a single composite action.
        /// </summary>
        private void SetTextPropertiesFromAnnotationPropertiesElementForAllLinks(CanvasLinkAnnotationPropertiesElement element)
        {
            // Used as a set of text objects already handled; every value stored is null and only
            // the keys matter.
            Dictionary<ITextCanvasObject, object> dictionary = new Dictionary<ITextCanvasObject, object>();

            // Each per-group action is run through this composite, which is registered with
            // UndoManager at the end only if it holds anything.
            CompositeUndoableAction multipleTextCanvasModificationUndoableAction = UndoManager.NewCompositeUndoableAction(TextManager.Current["AnnotationPropertiesUndoableAction_Label"]);

            foreach (ICanvasLayer textCanvasLayer in ProfileCanvasContainer.GetAllAnnotationLayers(1000))
            {
                // A layer is classified by its first text object alone. If that object's element
                // is not a link, the whole layer is skipped, even if later objects are links.
                ITextCanvasObject[] _textCanvasObject = textCanvasLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>(CanvasObjectType.TextCanvasObject);
				if( _textCanvasObject != null && _textCanvasObject.Length > 0)
				{
					int elementID = GetElementIDForCanvasObjectID( _textCanvasObject[0].ID);
					if (ProfileBuilder.IsLinkType(elementID))
					{
						for (int i = 0; i < _textCanvasObject.Length; i++)
						{
							ITextCanvasObject textCanvasObject = _textCanvasObject[i];
							// Group members are marked below once their group is done. A second
							// member of the same group therefore does not start a second update of
							// that group.
							if (!(dictionary.ContainsKey(textCanvasObject)))
							{
								// Get all text objects.
								ITextCanvasObject[] allLinkTextCanvasObject = Canvas.CanvasObjectGroupManager.GetAllObjectsInGroupOfType<ITextCanvasObject>(textCanvasObject);

								// The composite is passed in place of the undo manager, so this
								// group's action goes into the batch.
								SetTextPropertiesFromAnnotationPropertiesElementForLink(element, allLinkTextCanvasObject, multipleTextCanvasModificationUndoableAction);

								// Every member of the group is marked, not just the object that
								// started the lookup.
								for (int j = 0; j < allLinkTextCanvasObject.Length; j++)
								{
									dictionary[allLinkTextCanvasObject[j]] = null;
								}
							}
						}
					}
				}
            }
            // A run that found no link labels leaves no empty entry in the undo history.
            if (!multipleTextCanvasModificationUndoableAction.IsEmpty)
            {
                UndoManager.AddAction(multipleTextCanvasModificationUndoableAction);
            }
        }
        /// <summary>
        /// Builds and runs one undoable action for one link's label group, recording old and new
        /// values for each text object.
        /// </summary>
        private void SetTextPropertiesFromAnnotationPropertiesElementForLink(CanvasLinkAnnotationPropertiesElement element, ITextCanvasObject[] textCanvasObjects, IUndoableActionManager undoManager)
        {
            // Every text in the group is taken to belong to the element of the first one. An empty
            // array gives ID 0, the guarded leader lookups below are skipped, and the action has
            // no data items.
            int structureElementID = textCanvasObjects.Length > 0 ? GetElementIDForCanvasObjectID(textCanvasObjects[0].ID) : 0;
            // The crown polyline supplies the identifier the texts are attached to when they are
            // aligned with the pipe.
            IPolylineCanvasObject pipeCanvasObject = ProfileCanvasContainer.GetCrownObject(structureElementID);
            ITextToPolylineLeaderLineCanvasObject oldLeaderLineCanvasObject = null;
            if (textCanvasObjects.Length > 0 && DoesLeaderLineExistForElement(structureElementID))
            {
                oldLeaderLineCanvasObject = GetLeaderLineForElement(structureElementID);
            }

            ITextToPolylineLeaderLineCanvasObject leaderLineCanvasObject = null;
            // The existing leader line is reused only when a leader is requested and the text is
            // not aligned with the pipe; otherwise the new leader stays null. Example: an old
            // leader exists, ShowLeaderLine is true and AlignTextWithPipes is false, so New equals
            // Old and the do handler only updates the arrow. With ShowLeaderLine false, New is
            // null and the do handler removes the old leader.
            if (textCanvasObjects.Length > 0 && element.ShowLeaderLine)
            {
                if (oldLeaderLineCanvasObject != null && !element.AlignTextWithPipes)
                {
                    leaderLineCanvasObject = oldLeaderLineCanvasObject;
                }
            }

            // One data item per text object, in the same order as the input array.
            LinkAnnotationPropertiesData[] oldAndNewLinkAnnotationPropertiesData = new LinkAnnotationPropertiesData[textCanvasObjects.Length];

            for (int i = 0; i < textCanvasObjects.Length; i++)
            {
                ITextCanvasObject textCanvasObject = textCanvasObjects[i];

                LinkAnnotationPropertiesData linkAnnotationPropertiesData = new LinkAnnotationPropertiesData();

                linkAnnotationPropertiesData.TextCanvasObject = textCanvasObject;
                linkAnnotationPropertiesData.OldHorizontalJustification = textCanvasObject.HorizontalJustification;
                linkAnnotationPropertiesData.OldVerticalJustification = textCanvasObject.VerticalJustification;
                linkAnnotationPropertiesData.OldRotation = textCanvasObject.Rotation;
                linkAnnotationPropertiesData.OldLeaderLine = oldLeaderLineCanvasObject;
                // With no existing leader line the old arrow state is recorded as false.
                linkAnnotationPropertiesData.OldShowLeaderArrow = oldLeaderLineCanvasObject != null ? oldLeaderLineCanvasObject.ShowArrow : false;
                linkAnnotationPropertiesData.OldAlignTextToPipe = textCanvasObject.AlignTextWithPolyline;
                linkAnnotationPropertiesData.OldPolylineCanvasObjectIdentifier = textCanvasObject.PolylineCanvasObjectIdentifier;

                // In align mode only the alignment flag and the crown identifier are set on the
                // new side. The other new fields keep their default values, and the do handler's
                // align branch removes any leader line of the element.
                if (element.AlignTextWithPipes)
                {
                    linkAnnotationPropertiesData.NewAlignTextToPipe = true;
                    linkAnnotationPropertiesData.NewPolylineCanvasObjectIdentifier = pipeCanvasObject.GetCanvasObjectIdentifier();
                }
                else
                {
                    linkAnnotationPropertiesData.NewAlignTextToPipe = false;
                    linkAnnotationPropertiesData.NewHorizontalJustification = (HorizontalJustification)element.HorizontalJustification;
                    linkAnnotationPropertiesData.NewVerticalJustification = (VerticalJustification)element.VerticalJustification;
                    linkAnnotationPropertiesData.NewRotation = element.Rotation;
                    linkAnnotationPropertiesData.NewLeaderLine = leaderLineCanvasObject;
                    linkAnnotationPropertiesData.NewShowLeaderLine = element.ShowLeaderLine;
                    linkAnnotationPropertiesData.NewShowLeaderArrow = element.ShowLeaderArrow;
                }

                oldAndNewLinkAnnotationPropertiesData[i] = linkAnnotationPropertiesData;
            }

            // The handlers apply, reverse and reapply the data array. The fourth callback redraws
            // the canvas, and the fifth supplies the undo label from TextManager.
            GenericCallbackBasedUndoableAction<LinkAnnotationPropertiesData[]> undoableActionForCanvasTextPrimitiveLinkAnnotationPropertiesChanged =
                new GenericCallbackBasedUndoableAction<LinkAnnotationPropertiesData[]>(LinkAnnotationProperties_DoActionHandler,
                                                                                       LinkAnnotationProperties_UndoActionHandler,
                                                                                       LinkAnnotationProperties_RedoActionHandler,
                                                                                       delegate(LinkAnnotationPropertiesData[] data) { RefreshDrawing();},
                                                                                       delegate(LinkAnnotationPropertiesData[] d) { return TextManager.Current["AnnotationPropertiesUndoableAction_Label"] ; },oldAndNewLinkAnnotationPropertiesData);

            // Runs the action through the manager passed in, which for the bulk setter is the
            // shared composite.
            undoableActionForCanvasTextPrimitiveLinkAnnotationPropertiesChanged.DoAction(undoManager);
        }

        /// <summary>
        /// Node counterpart of the bulk link setter. It handles layers whose first text object's
        /// element is not a link type, and it dedupes groups the same way.
        /// </summary>
        private void SetTextPropertiesFromAnnotationPropertiesElementForAllNodes(CanvasAnnotationPropertiesElement element)
        {
            Dictionary<ITextCanvasObject, object> dictionary = new Dictionary<ITextCanvasObject, object>();

            CompositeUndoableAction multipleTextCanvasModificationUndoableAction = UndoManager.NewCompositeUndoableAction(TextManager.Current["AnnotationPropertiesUndoableAction_Label"]);

            foreach (ICanvasLayer textCanvasLayer in ProfileCanvasContainer.GetAllAnnotationLayers(1000))
            {
                ITextCanvasObject[] _textCanvasObject = textCanvasLayer.GetAllCanvasObjectsOfType<ITextCanvasObject>(CanvasObjectType.TextCanvasObject);
				if( _textCanvasObject != null && _textCanvasObject.Length > 0)
				{
					int elementID = GetElementIDForCanvasObjectID( _textCanvasObject[0].ID);

					// As in the link version, only the first text object decides whether the layer
					// is processed.
					if( ! (ProfileBuilder.IsLinkType( elementID)))
					{

						for (int i = 0; i < _textCanvasObject.Length; i++)
						{
							ITextCanvasObject textCanvasObject = _textCanvasObject[i];
							if (!(dictionary.ContainsKey(textCanvasObject)))
							{
								ITextCanvasObject[] allNodeTextCanvasObject = Canvas.CanvasObjectGroupManager.GetAllObjectsInGroupOfType<ITextCanvasObject>(textCanvasObject);
								// Runs the node group's action through the composite, so one undo
								// can reverse the whole batch.
								SetTextPropertiesFromAnnotationPropertiesElementForNode(element, allNodeTextCanvasObject, multipleTextCanvasModificationUndoableAction);

								for (int j = 0; j < allNodeTextCanvasObject.Length; j++)
								{
									dictionary[allNodeTextCanvasObject[j]] = null;
								}
							}
						}
					}
				}
            }

            if (!multipleTextCanvasModificationUndoableAction.IsEmpty)
            {
                UndoManager.AddAction(multipleTextCanvasModificationUndoableAction);
            }
        }
        /// <summary>
        /// Builds and runs one undoable action for a node's label group. As with links, the element
        /// ID comes from the first text object and is 0 for an empty array.
        /// </summary>
        private void SetTextPropertiesFromAnnotationPropertiesElementForNode(CanvasAnnotationPropertiesElement element, ITextCanvasObject[] textCanvasObjects, IUndoableActionManager undoManager)
        {
            int structureElementID = textCanvasObjects.Length > 0 ? GetElementIDForCanvasObjectID(textCanvasObjects[0].ID) : 0;
            ITextToPolylineLeaderLineCanvasObject oldLeaderLineCanvasObject = null;
            if (textCanvasObjects.Length > 0 && DoesLeaderLineExistForElement(structureElementID))
            {
                oldLeaderLineCanvasObject = GetLeaderLineForElement(structureElementID);
            }

            // Unlike links there is no alignment case. The old leader line is reused whenever one
            // exists and a leader is requested. Example: no old leader and ShowLeaderLine true
            // leaves New null, and the do handler then creates the leader line.
            ITextToPolylineLeaderLineCanvasObject leaderLineCanvasObject = null;
            if (textCanvasObjects.Length > 0 && element.ShowLeaderLine)
            {
                if (oldLeaderLineCanvasObject != null)
                {
                    leaderLineCanvasObject = oldLeaderLineCanvasObject;
                }
            }

            NodeAnnotationPropertiesData[] oldAndNewNodeAnnotationPropertiesData = new NodeAnnotationPropertiesData[textCanvasObjects.Length];

            for (int i = 0; i < textCanvasObjects.Length; i++)
            {
                ITextCanvasObject textCanvasObject = textCanvasObjects[i];

                NodeAnnotationPropertiesData nodeAnnotationPropertiesData = new NodeAnnotationPropertiesData();

                nodeAnnotationPropertiesData.TextCanvasObject = textCanvasObject;
                nodeAnnotationPropertiesData.OldHorizontalJustification = textCanvasObject.HorizontalJustification;
                nodeAnnotationPropertiesData.OldVerticalJustification = textCanvasObject.VerticalJustification;
                nodeAnnotationPropertiesData.OldRotation = textCanvasObject.Rotation;
                nodeAnnotationPropertiesData.OldLeaderLine = oldLeaderLineCanvasObject;
                nodeAnnotationPropertiesData.OldShowLeaderArrow = oldLeaderLineCanvasObject != null ? oldLeaderLineCanvasObject.ShowArrow : false;

                // The new justification, rotation and leader values come from the element
                // unconditionally, so every text in the group gets the same settings.
                nodeAnnotationPropertiesData.NewHorizontalJustification = (HorizontalJustification)element.HorizontalJustification;
                nodeAnnotationPropertiesData.NewVerticalJustification = (VerticalJustification)element.VerticalJustification;
                nodeAnnotationPropertiesData.NewRotation = element.Rotation;
                nodeAnnotationPropertiesData.NewLeaderLine = leaderLineCanvasObject;
                nodeAnnotationPropertiesData.NewShowLeaderLine = element.ShowLeaderLine;
                nodeAnnotationPropertiesData.NewShowLeaderArrow = element.ShowLeaderArrow;

                oldAndNewNodeAnnotationPropertiesData[i] = nodeAnnotationPropertiesData;
            }

            GenericCallbackBasedUndoableAction<NodeAnnotationPropertiesData[]> undoableActionForCanvasTextPrimitiveNodeAnnotationPropertiesChanged =
                new GenericCallbackBasedUndoableAction<NodeAnnotationPropertiesData[]>(NodeAnnotationProperties_DoActionHandler,
                                                                                       NodeAnnotationProperties_UndoActionHandler,
                                                                                       NodeAnnotationProperties_RedoActionHandler,
                                                                                       delegate(NodeAnnotationPropertiesData[] data) { RefreshDrawing();},
                                                                                       delegate(NodeAnnotationPropertiesData[] d)
                                                                                       {
                                                                                           return
                                                                                               TextManager.Current["AnnotationPropertiesUndoableAction_Label"] ;
                                                                                       }, oldAndNewNodeAnnotationPropertiesData);
            undoableActionForCanvasTextPrimitiveNodeAnnotationPropertiesChanged.DoAction(undoManager);
        }
        /// <summary>
        /// Applies one text primitive element to the given text objects as a single action. That
        /// action goes directly to UndoManager rather than into a composite.
        /// </summary>
        private void SetTextPropertiesFromTextPrimitivePropertiesElement(CanvasTextPrimitivePropertiesElement element, ITextCanvasObject[] textCanvasObjects, bool isTextEditable)
        {
            TextPrimitivePropertiesData[] oldAndNewTextPrimitivePropertiesData = new TextPrimitivePropertiesData[textCanvasObjects.Length];

            for (int i = 0; i < textCanvasObjects.Length; i++)
            {
                ITextCanvasObject textCanvasObject = textCanvasObjects[i];

                TextPrimitivePropertiesData textPrimitivePropertiesData = new TextPrimitivePropertiesData();

                textPrimitivePropertiesData.TextCanvasObject = textCanvasObject;
                textPrimitivePropertiesData.OldText = textCanvasObject.Text;
                textPrimitivePropertiesData.OldHorizontalJustification = textCanvasObject.HorizontalJustification;
                textPrimitivePropertiesData.OldVerticalJustification = textCanvasObject.VerticalJustification;
                textPrimitivePropertiesData.OldRotation = textCanvasObject.Rotation;

                // When the text is not editable, NewText equals OldText, so do and undo rewrite
                // the same string and change only layout.
                if (isTextEditable)
                {
                    textPrimitivePropertiesData.NewText = element.Text;
                }
                else
                {
                    textPrimitivePropertiesData.NewText = textPrimitivePropertiesData.OldText;
                }
                textPrimitivePropertiesData.NewHorizontalJustification = (HorizontalJustification)element.HorizontalJustification;
                textPrimitivePropertiesData.NewVerticalJustification = (VerticalJustification)element.VerticalJustification;
                textPrimitivePropertiesData.NewRotation = element.Rotation;

                oldAndNewTextPrimitivePropertiesData[i] = textPrimitivePropertiesData;
            }

            GenericCallbackBasedUndoableAction<TextPrimitivePropertiesData[]> undoableActionForTextPrimitivePropertiesChanged =
                new GenericCallbackBasedUndoableAction<TextPrimitivePropertiesData[]>(TextPrimitiveProperties_DoActionHandler,
                                                                                      TextPrimitiveProperties_UndoActionHandler,
                                                                                      TextPrimitiveProperties_RedoActionHandler,
                                                                                      delegate(TextPrimitivePropertiesData[] data) {RefreshDrawing();},
                                                                                      delegate(TextPrimitivePropertiesData[] d)
                                                                                          {
                                                                                              return
                                                                                                  TextManager.Current[
                                                                                                      "TextPrimitivePropertiesUndoableAction_Label"
                                                                                                      ];
                                                                                          }, oldAndNewTextPrimitivePropertiesData);

            undoableActionForTextPrimitivePropertiesChanged.DoAction(UndoManager);
        }

        /// <summary>
        /// Applies the new justification and then the new rotation to every text object. The
        /// element's leader line is then handled once, using the first data item.
        /// </summary>
        private void NodeAnnotationProperties_DoActionHandler(NodeAnnotationPropertiesData[] annotationPropertiesData)
        {
            for (int i = 0; i < annotationPropertiesData.Length; i++)
            {
                NodeAnnotationPropertiesData data = annotationPropertiesData[i];

                ITextCanvasObject textCanvasObject = data.TextCanvasObject;
                textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
                textCanvasObject.UpdateRotation(data.NewRotation);
            }

            if (annotationPropertiesData.Length > 0)
            {
                NodeAnnotationPropertiesData firstDataItem = annotationPropertiesData[0];

                // The leader line belongs to the element of the first text object, so the other
                // items' leader fields are not read.
                int elementID = GetElementIDForCanvasObjectID(firstDataItem.TextCanvasObject.ID);

                // The old leader line is removed only when it is being replaced or dropped. When
                // New is the same object as Old, it stays on the canvas untouched.
                if (firstDataItem.OldLeaderLine != null &&
                    firstDataItem.OldLeaderLine != firstDataItem.NewLeaderLine)
                {
                    RemoveLeaderLineForElement(elementID);
                }

                // A null new leader with NewShowLeaderLine true means nothing could be reused, so
                // a fresh leader line is created from the first text object.
                if (firstDataItem.NewLeaderLine == null)
                {
                    if (firstDataItem.NewShowLeaderLine)
                    {
                        AddLeaderLineForElement(elementID, firstDataItem.TextCanvasObject);
                        // The created leader line is stored back into the data item. Undo can then
                        // remove it and redo can restore this same object instead of creating
                        // another.
                        firstDataItem.NewLeaderLine = GetLeaderLineForElement(elementID);
                        firstDataItem.NewLeaderLine.UpdateShowArrow(firstDataItem.NewShowLeaderArrow);
                    }
                }
                else
                {
                    // A reused leader line keeps its geometry and only gets the requested arrow
                    // state.
                    firstDataItem.NewLeaderLine.UpdateShowArrow(firstDataItem.NewShowLeaderArrow);
                }
            }
        }
        /// <summary>
        /// Restores the old justification and rotation on every text object, then reverses the
        /// leader-line change using the first data item.
        /// </summary>
        private void NodeAnnotationProperties_UndoActionHandler(NodeAnnotationPropertiesData[] annotationPropertiesData)
        {
            for (int i = 0; i < annotationPropertiesData.Length; i++)
            {
                NodeAnnotationPropertiesData data = annotationPropertiesData[i];

                ITextCanvasObject textCanvasObject = data.TextCanvasObject;
                textCanvasObject.UpdateJustification(data.OldHorizontalJustification, data.OldVerticalJustification);
                textCanvasObject.UpdateRotation(data.OldRotation);
            }

            if (annotationPropertiesData.Length > 0)
            {
                NodeAnnotationPropertiesData firstDataItem = annotationPropertiesData[0];

                int elementID = GetElementIDForCanvasObjectID(firstDataItem.TextCanvasObject.ID);

                // If an old leader line existed and do replaced or removed it, that same object is
                // restored, and its arrow flag is reset either way. Example: Old = L1, New = null,
                // so L1 is restored with its recorded arrow state.
                if (firstDataItem.OldLeaderLine != null)
                {
                    if (firstDataItem.OldLeaderLine != firstDataItem.NewLeaderLine)
                    {
                        RestoreLeaderLineForElement(elementID, firstDataItem.OldLeaderLine);
                    }

                    firstDataItem.OldLeaderLine.UpdateShowArrow(firstDataItem.OldShowLeaderArrow);
                }
                else
                {
                    // No old leader line but a new one means do created it, so undo removes it.
                    // Both null means there is nothing to change.
                    if (firstDataItem.NewLeaderLine != null)
                    {
                        RemoveLeaderLineForElement(elementID);
                    }
                }
            }
        }

        /// <summary>
        /// Reapplies the new justification and rotation and the leader-line change. It relies on do
        /// having filled NewLeaderLine when it created a leader.
        /// </summary>
        private void NodeAnnotationProperties_RedoActionHandler(NodeAnnotationPropertiesData[] annotationPropertiesData)
        {
            for (int i = 0; i < annotationPropertiesData.Length; i++)
            {
                NodeAnnotationPropertiesData data = annotationPropertiesData[i];

                ITextCanvasObject textCanvasObject = data.TextCanvasObject;
                textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
                textCanvasObject.UpdateRotation(data.NewRotation);
            }

            if (annotationPropertiesData.Length > 0)
            {
                NodeAnnotationPropertiesData firstDataItem = annotationPropertiesData[0];

                int elementID = GetElementIDForCanvasObjectID(firstDataItem.TextCanvasObject.ID);

                // A new leader line that differs from the old one is put back as the same object
                // through RestoreLeaderLineForElement, and its arrow state is reapplied.
                if (firstDataItem.NewLeaderLine != null)
                {
                    if (firstDataItem.NewLeaderLine != firstDataItem.OldLeaderLine)
                    {
                        RestoreLeaderLineForElement(elementID, firstDataItem.NewLeaderLine);
                    }

                    firstDataItem.NewLeaderLine.UpdateShowArrow(firstDataItem.NewShowLeaderArrow);
                }
                else
                {
                    // A null new leader with an old one present means do removed it, so redo
                    // removes it again.
                    if (firstDataItem.OldLeaderLine != null)
                    {
                        RemoveLeaderLineForElement(elementID);
                    }
                }
            }
        }

        /// <summary>
        /// Element ID and mode both come from the first data item. An empty array gives ID 0 and
        /// the non-align branch, whose loops and leader step then do nothing.
        /// </summary>
        private void LinkAnnotationProperties_DoActionHandler(LinkAnnotationPropertiesData[] annotationPropertiesData)
        {
            int elementID = annotationPropertiesData.Length > 0 ? GetElementIDForCanvasObjectID(annotationPropertiesData[0].TextCanvasObject.ID) : 0;
            bool alignTextToPipe = annotationPropertiesData.Length > 0 ? annotationPropertiesData[0].NewAlignTextToPipe : false;

            // Align mode switches each text to follow the polyline, points it at the recorded
            // crown identifier, and then sets justification and rotation.
            if (alignTextToPipe)
            {
                for (int i = 0; i < annotationPropertiesData.Length; i++)
                {
                    LinkAnnotationPropertiesData data = annotationPropertiesData[i];

                    ITextCanvasObject textCanvasObject = data.TextCanvasObject;
                    textCanvasObject.UpdateAlignTextWithPolyline(true);
                    textCanvasObject.UpdatePolylineCanvasObjectIdentifier(data.NewPolylineCanvasObjectIdentifier);
                    textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
                    textCanvasObject.UpdateRotation(data.NewRotation);
                }

                if (annotationPropertiesData.Length > 0)
                {
                    // Aligned link text shows no leader line. The existence check is made on the
                    // canvas here rather than through the recorded OldLeaderLine.
                    if (DoesLeaderLineExistForElement(elementID))
                    {
                        RemoveLeaderLineForElement(elementID);
                    }
                }
            }
            else
            {
                // Non-align mode switches polyline alignment off and then applies the same
                // leader-line logic as the node do handler.
                for (int i = 0; i < annotationPropertiesData.Length; i++)
                {
                    LinkAnnotationPropertiesData data = annotationPropertiesData[i];

                    ITextCanvasObject textCanvasObject = data.TextCanvasObject;
                    textCanvasObject.UpdateAlignTextWithPolyline(false);
                    textCanvasObject.UpdateJustification(data.NewHorizontalJustification, data.NewVerticalJustification);
                    textCanvasObject.UpdateRotation(data.NewRotation);
                }

                if (annotationPropertiesData.Length > 0)
                {
                    LinkAnnotationPropertiesData firstDataItem = annotationPropertiesData[0];
                    // The old leader line is removed only if the new one is a different object or
                    // null.
                    if (firstDataItem.OldLeaderLine != null &&
                        firstDataItem.OldLeaderLine != firstDataItem.NewLeaderLine)
                    {
                        RemoveLeaderLineForElement(elementID);
                    }

                    // Creates the leader line when one is requested but none was reused, and
                    // stores it in the data item for later undo and redo.
                    if (firstDataItem.NewLeaderLine == null)
                    {
                        if (firstDataItem.NewShowLeaderLine)
                        {
                            AddLeaderLineForElement(elementID, firstDataItem.TextCanvasObject);
                            firstDataItem.NewLeaderLine = GetLeaderLineForElement(elementID);
                            firstDataItem.NewLeaderLine.UpdateShowArrow(firstDataItem.NewShowLeaderArrow);
                        }
                    }
                    else
                    {
                        firstDataItem.NewLeaderLine.UpdateShowArrow(firstDataItem.NewShowLeaderArrow);
                    }
                }
            }
        }
    }
}
