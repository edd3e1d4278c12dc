/*
 * Extends the drawing framework's selection tool so that edits made by selecting and dragging are
 * carried out by a domain manager against that manager's current project. Link reconnection
 * happens in two steps: a drag interaction is pushed onto the drawing control, and its completion
 * handler works out the target node and calls the manager. Text and legend angle and scale changes
 * are done as undoable actions passed the project's UndoManager instead. The context menus are
 * built by the base tool and then adjusted: selection-set items are enabled only when a modifiable
 * set exists, and Quick Graph and Properties items are added for a single domain object with
 * properties.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Network;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Tools;
using System.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
    public class DomainSelectionTool : SelectionTool
    {
        /// <summary>
        /// Every domain operation in this class goes through this manager and its CurrentProject.
        /// Several methods cast it to ISelectionSetInteraction or IProfileDomainManager, so those
        /// calls throw InvalidCastException unless the supplied manager also implements those
        /// interfaces.
        /// </summary>
        protected IDomainManager m_domainManager;

        /// <summary>
        /// Chains to the full constructor with an empty application label.
        /// </summary>
        public DomainSelectionTool(string name, IDomainManager domainManager) : this(name, domainManager, string.Empty) { }

        public DomainSelectionTool(string name, IDomainManager domainManager, string applicationLabel)
            : base(name, applicationLabel) 
        {
            m_domainManager = domainManager;
        }

        #region IDrawingTool Members

        /// <summary>
        /// Returns  the context menu for the selection tool.
        /// </summary>
        /// <param name="drawingControl">The control performing the drawing.</param>
        /// <param name="e">The mouse event args for the click.</param>
        public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
        {
            // In lock-down mode no menu is shown at all, and the base menu is never built.
            if (drawingControl.InLockDownMode)
            {
                return null;
            }

            ContextMenu contextMenu = base.GetContextMenu(drawingControl, e);
            if (contextMenu == null)
            {
                return null;
            }

            // Find the existing menu items.
            MenuItem addToSelectionSetMenuItem = null;
            MenuItem removeFromSelectionSetMenuItem = null;
            // The base items are found by comparing their displayed text with the localized
            // strings from TextManager, so the texts must match exactly. Only the first match of
            // each is kept, and the else-if lets one item fill at most one of the two slots.
            for (int i = 0; i < contextMenu.MenuItems.Count; i++)
            {
                if (addToSelectionSetMenuItem == null && contextMenu.MenuItems[i].Text == TextManager.Current["addToSelectionSetMenuItem"])
                {
                    addToSelectionSetMenuItem = contextMenu.MenuItems[i];
                }
                else if (removeFromSelectionSetMenuItem == null && contextMenu.MenuItems[i].Text == TextManager.Current["removeFromSelectionSetMenuItem"])
                {
                    removeFromSelectionSetMenuItem = contextMenu.MenuItems[i];
                }
            }


            // The selection-set count is only requested from the manager when at least one of the
            // two items is present in the base menu.
            if (addToSelectionSetMenuItem != null || removeFromSelectionSetMenuItem != null)
            {
                // Only enable the items when there is a selection set that can be modified.
                int selectionSetCount = ((ISelectionSetInteraction)m_domainManager).GetNonQuerySetBasedSelectionSetCount(m_domainManager.CurrentProject);

                if (addToSelectionSetMenuItem != null)
                {
                    // The &= keeps any disabled state the base set. If the base enabled the item
                    // and the count is 0, it becomes disabled. If the base disabled it and the
                    // count is 3, it stays disabled.
                    addToSelectionSetMenuItem.Enabled &= selectionSetCount > 0;
                }

                if (removeFromSelectionSetMenuItem != null)
                {
                    removeFromSelectionSetMenuItem.Enabled &= selectionSetCount > 0;
                }
            }

            return contextMenu;
        }

        #endregion

        /// <summary>
        /// A null object cannot be reversed. Otherwise the manager decides from the element type id
        /// and id pair in the current project.
        /// </summary>
        protected override bool CanReverseDirectedNode(IDirectedNodeDrawingObject directedNodeDrawingObject)
        {
            if (directedNodeDrawingObject == null)
            {
                return false;
            }

            return m_domainManager.CanReverseDirectedNode(new ElementIdentifier(directedNodeDrawingObject.ElementTypeID, directedNodeDrawingObject.ID), m_domainManager.CurrentProject);
        }

        /// <summary>
        /// Profiles need the manager to implement IProfileDomainManager. The ids and current
        /// project are passed straight through.
        /// </summary>
        protected void CreateDomainProfile(HmIDCollection aids)
        {
            ((IProfileDomainManager)m_domainManager).CreateDomainProfile(aids, m_domainManager.CurrentProject);
        }

        #region Selection Set menu item handling
        /// <summary>
        /// Each selection-set handler in this region forwards the ids and the current project to
        /// the matching ISelectionSetInteraction call on the manager.
        /// </summary>
        protected override void CreateDomainSelectionSet(HmIDCollection aids)
        {
            ((ISelectionSetInteraction)m_domainManager).CreateDomainSelectionSet(aids, m_domainManager.CurrentProject);
        }

        protected override void AddToDomainSelectionSet(HmIDCollection aids)
        {
            ((ISelectionSetInteraction)m_domainManager).AddToDomainSelectionSet(aids, m_domainManager.CurrentProject);
        }

        protected override void RemoveFromSelectionSet(HmIDCollection ids)
        {
            ((ISelectionSetInteraction)m_domainManager).RemoveFromDomainSelectionSet(ids, m_domainManager.CurrentProject);
        }
        #endregion

        private SelectionSetItemCollection GetSelectionSetItems(IDrawingObjectSelection drawingObjectSelection)
        {
            SelectionSetItemCollection items = new SelectionSetItemCollection();
            Hashtable typeItems = new Hashtable();
            IList selection = drawingObjectSelection.GetSelection();
            for (int i = 0; i < selection.Count; i++)
            {
                IDrawingObject drawingObject = (IDrawingObject)selection[i];

                // There's special code to deal with these object types, so skip them.
                if (drawingObject is ICompositeSubDrawingObject || drawingObject is IColorCodingLegendDrawingObject)
                {
                    continue;
                }

                SelectionSetItem item;
                if (!typeItems.ContainsKey(drawingObject.ElementTypeID))
                {
                    item = new SelectionSetItem(drawingObject.ElementTypeID, new HmIDCollection());
                    typeItems[drawingObject.ElementTypeID] = item;
                    if (drawingObject is ILinkDrawingObject && items.Count > 0)
                    {
                        // If there are any nodes in the selection set and this object is a link, then 
                        // insert it into the list before the nodes, so that when the selection set is 
                        // converted to a flexible table, there won't be an error about not being able 
                        // to add a node to a link table that hasn't been initialized.  Try to order 
                        // all the element types so that the links are always first in the list.
                        // NOTE: This only works when the assumptions that there is at most 
                        // one each of node, link, and subcat types and that they're all distinct.
                        items.Insert(0, item);
                    }
                    else
                    {
                        items.Add(item);
                    }
                }

                item = (SelectionSetItem)typeItems[drawingObject.ElementTypeID];
                item.Ids.Add(drawingObject.ID);
            }

            return items;
        }

        /// <summary>
        /// Deletion is handed to the shared helper library along with the manager. LinkTool and
        /// NodeTool delegate the same way.
        /// </summary>
        protected override void RemoveSelection(IDrawingControl drawingControl, IDrawing drawing)
        {
            DomainManagerHelperLibrary.RemoveSelection(drawingControl, drawing, m_domainManager);
        }

        #region Link and polygon reshaping

        /// <summary>
        /// The reshaped point list goes to the manager unchanged, together with the current
        /// project.
        /// </summary>
        protected override void UpdateLinkFeatureGeometry(int elementTypeId, int elementId, GeometryPoint[] geometry)
        {
            m_domainManager.UpdateLinkFeatureGeometry(elementTypeId, elementId, geometry, m_domainManager.CurrentProject);
        }

        protected override void UpdatePolygonFeatureGeometry(int elementTypeId, int elementId, GeometryPoint[] geometry)
        {
            // A polygon update takes an array of rings, so the single reshaped ring is wrapped as
            // the only element. For example, 5 points become a GeometryPoint[1][5].
            m_domainManager.UpdatePolygonFeatureGeometry(elementTypeId, elementId, new GeometryPoint[][] { geometry }, m_domainManager.CurrentProject);
        }

        /// <summary>
        /// Nothing changes when this runs. It only starts a drag interaction for the start end and
        /// subscribes the handler that performs the reconnection once the interaction completes.
        /// </summary>
        protected override void ReconnectLinkStart(IDrawingControl drawingControl, ILinkDrawingObject linkDrawingObject, Point deviceAnchorPoint)
        {
            IDrawingInteraction interaction = new ReconnectDrawingInteraction(drawingControl, linkDrawingObject, deviceAnchorPoint, StartOrStop.Start, ConsiderPolygonsAsEndNodes);
            interaction.InteractionCompleted += new DrawingInteractionEventHandler(HandleReconnectStart_InteractionCompleted);

            drawingControl.PushInteraction(interaction);
        }

        protected override void SetTextObjectAngle(IDrawingControl drawingControl, ITextDrawingObject textDrawingObject, double angle)
        {
            // The angle change is applied through an undoable action run with the project's
            // UndoManager, rather than through the domain manager.
            UndoableTextElementUpdateAngleAction action = new UndoableTextElementUpdateAngleAction(drawingControl.Project, textDrawingObject, angle);
            action.DoAction(drawingControl.Project.UndoManager);
        }

        protected override void SetTextObjectScale(IDrawingControl drawingControl, ITextDrawingObject textDrawingObject, GeometryPoint scale)
        {
            UndoablePointElementUpdateScaleAction action = new UndoablePointElementUpdateScaleAction(drawingControl.Project, textDrawingObject, scale);
            action.DoAction(drawingControl.Project.UndoManager);
        }

        protected override void SetLegendObjectScale(IDrawingControl drawingControl, IColorCodingLegendDrawingObject legendDrawingObject, GeometryPoint scale)
        {
            // Legends reuse the same point-element scale action that text objects use.
            UndoablePointElementUpdateScaleAction action = new UndoablePointElementUpdateScaleAction(drawingControl.Project, legendDrawingObject, scale);
            action.DoAction(drawingControl.Project.UndoManager);
        }

        /// <summary>
        /// Runs when a start-end drag finishes. It gathers the link's current ends, finds the node
        /// under the drop point and asks the manager to move the start onto it.
        /// </summary>
        private void HandleReconnectStart_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
        {
            // The event args must be the ReconnectDrawingInteractionEventArgs raised by the
            // interaction pushed in ReconnectLinkStart, because only those carry the link.
            ILinkDrawingObject linkDrawingObject = ((ReconnectDrawingInteractionEventArgs)e).LinkDrawingObject;
            ElementIdentifier linkElementType = new ElementIdentifier(linkDrawingObject.ElementTypeID, linkDrawingObject.ID);
            ElementIdentifier startElementType;
            if (linkDrawingObject.StartNode != null)
            {
                startElementType = new ElementIdentifier(linkDrawingObject.StartNode.ElementTypeID, linkDrawingObject.StartNode.ID);
            }
            else
            {
                // A link with no start node is described to the manager as identifier (0, 0).
                startElementType = new ElementIdentifier(0, 0);
            }

            ElementIdentifier oldStopElementType;
            if (linkDrawingObject.StopNode != null)
            {
                oldStopElementType = new ElementIdentifier(linkDrawingObject.StopNode.ElementTypeID, linkDrawingObject.StopNode.ID);
            }
            else
            {
                oldStopElementType = new ElementIdentifier(0, 0);
            }

            System.Collections.IList geometry = (System.Collections.IList)e.Geometry;
            // The last point of the interaction geometry is the drop position. FindNode takes it
            // by ref, so it may adjust the position, and the conversions below use whatever value
            // it leaves.
            GeometryPoint nodeWorldPosition = (GeometryPoint)geometry[geometry.Count - 1];
            ElementIdentifier nodeElementType = e.DrawingControl.FindNode(ref nodeWorldPosition, true);

            // Check if considering polygons as end nodes
            if (nodeElementType == null && ConsiderPolygonsAsEndNodes)
            {
                nodeElementType = e.DrawingControl.FindPolygon(ref nodeWorldPosition);
            }

            // Verify that the start and stop nodes aren't the same node.
            if (nodeElementType.ElementTypeID == oldStopElementType.ElementTypeID && nodeElementType.ID == oldStopElementType.ID)
            {
                MessageBox.Show(TextManager.Current["reconnectSameStartAndStopErrorMessage"],
                                TextManager.Current["reconnectErrorCaption"],
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);

                return;
            }

            try
            {
                // The manager receives physical drawing coordinates: the drop point and the link's
                // Points[0], both converted from world coordinates.
                GeometryPoint nodeDrawingPosition = e.DrawingControl.Drawing.ConvertWorldToPhysicalCoordinate(nodeWorldPosition);
                GeometryPoint linkOtherEndDrawingPosition = e.DrawingControl.Drawing.ConvertWorldToPhysicalCoordinate(linkDrawingObject.Points[0]);
                m_domainManager.ReconnectStart(linkElementType, startElementType, nodeElementType, oldStopElementType, m_domainManager.CurrentProject,
                    nodeDrawingPosition, linkOtherEndDrawingPosition);
            }
            catch (Exception exc)
            {
                MessageBoxLibrary.ShowWarning(exc.Message, ApplicationLabel);
            }

            // Clearing the selection after a handled failure as well as after success drops any
            // drawing objects that refer to the link's old geometry.
            e.DrawingControl.DrawingObjectSelection.ClearSelection(true);
        }

        /// <summary>
        /// This mirrors ReconnectLinkStart for the stop end, using StartOrStop.Stop and the
        /// stop-completion handler. The worldPoint argument is not used.
        /// </summary>
        protected override void ReconnectLinkStop(IDrawingControl drawingControl, ILinkDrawingObject linkDrawingObject, GeometryPoint worldPoint, Point deviceAnchorPoint)
        {
            IDrawingInteraction interaction = new ReconnectDrawingInteraction(drawingControl, linkDrawingObject, deviceAnchorPoint, StartOrStop.Stop, ConsiderPolygonsAsEndNodes);
            interaction.InteractionCompleted += new DrawingInteractionEventHandler(HandleReconnectStop_InteractionCompleted);

            drawingControl.PushInteraction(interaction);
        }

        protected override void SplitLink(ElementIdentifier nodeIdentifier, ElementIdentifier linkIdentifier, ElementIdentifier startIndentifier, ElementIdentifier stopIndentifier)
        {
            // Splitting also gets a WinForms message handler for user prompts, plus the current
            // project's undo manager.
            m_domainManager.SplitLink(nodeIdentifier, linkIdentifier, startIndentifier, stopIndentifier, new WinFormMessageHandler(), m_domainManager.CurrentProject, m_domainManager.CurrentProject.UndoManager);
        }

        /// <summary>
        /// Mirror of the start handler for the stop end. Here the drop node is checked against the
        /// start node, and the second position sent is the link's last point.
        /// </summary>
        private void HandleReconnectStop_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
        {
            ILinkDrawingObject linkDrawingObject = ((ReconnectDrawingInteractionEventArgs)e).LinkDrawingObject;
            ElementIdentifier linkElementType = new ElementIdentifier(linkDrawingObject.ElementTypeID, linkDrawingObject.ID);
            ElementIdentifier oldStopElementType;
            if (linkDrawingObject.StopNode != null)
            {
                oldStopElementType = new ElementIdentifier(linkDrawingObject.StopNode.ElementTypeID, linkDrawingObject.StopNode.ID);
            }
            else
            {
                oldStopElementType = new ElementIdentifier(0, 0);
            }

            ElementIdentifier startElementType;
            if (linkDrawingObject.StartNode != null)
            {
                startElementType = new ElementIdentifier(linkDrawingObject.StartNode.ElementTypeID, linkDrawingObject.StartNode.ID);
            }
            else
            {
                startElementType = new ElementIdentifier(0, 0);
            }

            System.Collections.IList geometry = (System.Collections.IList)e.Geometry;
            GeometryPoint nodeWorldPosition = (GeometryPoint)geometry[geometry.Count - 1];
            ElementIdentifier nodeElementType = e.DrawingControl.FindNode(ref nodeWorldPosition, true);

            // Check if considering polygons as end nodes
            if (nodeElementType == null && ConsiderPolygonsAsEndNodes)
            {
                nodeElementType = e.DrawingControl.FindPolygon(ref nodeWorldPosition);
            }

            // Verify that the start and stop nodes aren't the same node.
            if (nodeElementType.ElementTypeID == startElementType.ElementTypeID && nodeElementType.ID == startElementType.ID)
            {
                MessageBox.Show(TextManager.Current["reconnectSameStartAndStopErrorMessage"],
                                TextManager.Current["reconnectErrorCaption"],
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);

                return;
            }

            try
            {
                GeometryPoint nodeDrawingPosition = e.DrawingControl.Drawing.ConvertWorldToPhysicalCoordinate(nodeWorldPosition);
                // For the stop case the link position sent is the last entry of Points, converted
                // to physical coordinates.
                GeometryPoint linkStartDrawingPosition = e.DrawingControl.Drawing.ConvertWorldToPhysicalCoordinate(linkDrawingObject.Points[linkDrawingObject.Points.Length - 1]);
                m_domainManager.ReconnectStop(linkElementType, oldStopElementType, nodeElementType, startElementType, m_domainManager.CurrentProject,
                    nodeDrawingPosition, linkStartDrawingPosition);
            }
            catch (Exception exc)
            {
                MessageBoxLibrary.ShowWarning(exc.Message, ApplicationLabel);
            }

            e.DrawingControl.DrawingObjectSelection.ClearSelection(true);
        }

        #endregion

        #region Link and directed node reversing
        /// <summary>
        /// StartNode and StopNode are read without a null check, so this only works on a link with
        /// both ends connected. The manager receives the link, start and stop identifiers.
        /// </summary>
        protected override void ReverseLink(ILinkDrawingObject linkDrawingObject)
        {
            m_domainManager.ReverseStartStopNodes(new ElementIdentifier(linkDrawingObject.ElementTypeID, linkDrawingObject.ID),
                            new ElementIdentifier(linkDrawingObject.StartNode.ElementTypeID, linkDrawingObject.StartNode.ID),
                            new ElementIdentifier(linkDrawingObject.StopNode.ElementTypeID, linkDrawingObject.StopNode.ID),
                            m_domainManager.CurrentProject);
        }

        /// <summary>
        /// A null object is ignored. Otherwise the reversal is delegated using the element's type
        /// id and id.
        /// </summary>
        protected override void ReverseDirectedNode(IDirectedNodeDrawingObject directedNodeDrawingObject)
        {
            if (directedNodeDrawingObject == null)
            {
                return;
            }

            m_domainManager.ReverseDirectedNode(new ElementIdentifier(directedNodeDrawingObject.ElementTypeID, directedNodeDrawingObject.ID), m_domainManager.CurrentProject);
        }
        #endregion

        #region IndexGroup/IndexActionType/IndexType
        /// <summary>
        /// Converts an IndexGroup into the matching IndexActionType flags.
        /// </summary>
        /// <returns>IndexActionType</returns>
        protected IndexActionType ConvertIndexGroupToIndexActionType(IndexGroup indexGroup)
        {
            // All is returned directly rather than built up bit by bit. Otherwise each set Label,
            // Input or Result bit adds its update flag. For example, Label|Result gives
            // UpdateLabelIndex|UpdateResultIndex, and no bits gives NoIndex.
            if (indexGroup == IndexGroup.All)
            {
                return IndexActionType.All;
            }

            IndexActionType types = IndexActionType.NoIndex;
            if ((indexGroup & IndexGroup.Label) != 0)
            {
                types |= IndexActionType.UpdateLabelIndex;
            }

            if ((indexGroup & IndexGroup.Input) != 0)
            {
                types |= IndexActionType.UpdateInputIndex;
            }

            if ((indexGroup & IndexGroup.Result) != 0)
            {
                types |= IndexActionType.UpdateResultIndex;
            }
            return types;
        }
        #endregion


        #region Custom Context Menu
        /// <summary>
        /// Adds Quick Graph and Properties only when exactly one object in the proper domain
        /// selection has properties. The loop stops once two are counted, because only the
        /// exactly-one case matters. For example, [text, pipe] counts 1 and adds the items, while
        /// [pipe, pipe, pipe] stops at 2 and adds nothing.
        /// </summary>
        protected override ContextMenu GetContextMenuWithProperties(IDrawingControl drawingControl, MouseEventArgs e)
        {
            ContextMenu cm = base.GetContextMenuWithProperties(drawingControl, e);

            if (cm == null)
            {
                return null;
            }
            //Get the object at the point that is not a composite or primitive object
            IList selection = drawingControl.DrawingObjectSelection.GetProperDomainSelection();

            int numObjectsWithProperties = 0;
            for (int i = 0; i < selection.Count; i++)
            {
                IDrawingObject domainObject = (IDrawingObject)selection[i];

                if (DoesObjectHaveProperties(domainObject))
                {
                    numObjectsWithProperties++;
                }

                if (numObjectsWithProperties > 1)
                {
                    break;
                }
            }

            if (numObjectsWithProperties == 1)
            {
                // A separator keeps the added items apart from the base menu.
                cm.MenuItems.Add("-");
                TaggedMenuItem menuItem = new TaggedMenuItem();

                // Quick Graph is offered only when the control reports that it supports it.
                // Properties is always added in this branch.
                if (drawingControl.SupportsOpenQuickGraph)
                {
                    menuItem.Text = TextManager.Current["mldQuickGraph"];
                    // The Tag carries the control, so the shared click handler knows which control
                    // to act on.
                    menuItem.Tag = drawingControl;
                    menuItem.Click += HandleMenuItemQuickGraph_Click;
                    menuItem.Enabled = true;
                    cm.MenuItems.Add(menuItem);
                }

                menuItem = new TaggedMenuItem();
                menuItem.Text = TextManager.Current["properties"];
                menuItem.Tag = drawingControl;
                menuItem.Click += HandleMenuItemProperties_Click;
                menuItem.Enabled = true;
                cm.MenuItems.Add(menuItem);
            }

            return cm;
        }

        protected IDomainManager DomainManager
        {
            get { return m_domainManager; }
        }

        protected bool ConsiderPolygonsAsEndNodes
        {
            // Fixed to false, so reconnect interactions are created with it off and the completion
            // handlers look only for nodes.
            get { return false; }
        }

        private bool DoesObjectHaveProperties(IDrawingObject drawingObject)
        {
            // Borders, line primitives, color-coding legends, text objects and text primitives
            // have no properties. Every other drawing object counts as having them.
            if (drawingObject is IBorderDrawingObject || drawingObject is ILinePrimitiveDrawingObject ||
                drawingObject is IColorCodingLegendDrawingObject || 
                drawingObject is ITextDrawingObject || drawingObject is TextPrimitiveDrawingObject)
            {
                return false;
            }

            return true;
        }

        private void HandleMenuItemProperties_Click(object sender, System.EventArgs e)
        {
            TaggedMenuItem mi = (TaggedMenuItem)sender;
            IDrawingControl drawingControl = (IDrawingControl)mi.Tag;

            // The menu's Tag gives the control whose selection is shown.
            OnShowProperties(drawingControl);
        }

        private void HandleMenuItemQuickGraph_Click(object sender, System.EventArgs e)
        {
            TaggedMenuItem mi = sender as TaggedMenuItem;

            IDrawingControl drawingControl = (IDrawingControl)mi.Tag;

            OnShowQuickGraph(drawingControl);
        }

        private void OnShowProperties(IDrawingControl drawingControl)
        {
            // Properties are opened by raising the control's double-click notification for the
            // first object in the proper domain selection. An empty selection does nothing.
            IList selection = drawingControl.DrawingObjectSelection.GetProperDomainSelection();

            if (selection.Count > 0)
            {
                IDrawingObject domainObject = (IDrawingObject)selection[0];

                drawingControl.NotifyDoubleClick(domainObject.ElementTypeID, domainObject.ID);
            }
        }

        private void OnShowQuickGraph(IDrawingControl drawingControl)
        {
            // The selection is read again when the item is clicked, not when the menu was built.
            IList selection = drawingControl.DrawingObjectSelection.GetProperDomainSelection();

            // Only open a quick graph when the selection is not empty.
            if (selection.Count > 0)
            {
                IDrawingObject domainObject = (IDrawingObject)selection[0];
                
                drawingControl.OpenQuickGraph();
            }
        }
        #endregion
    }
}
