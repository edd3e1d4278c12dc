/*
 * Places nodes of one element type. When a point interaction completes, CreateNode either creates
 * a node, morphs the node already at the click point, or attaches to or splits a link found there,
 * all through the domain manager's current project. Drawing is suspended while this runs, and the
 * tool hands control back to the drawing control unless the palette is sticky or Shift is held.
 * The id of the last created node is kept so RestoreDrawing can invalidate just that node.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing;
using Syrofen.Drawing.Tools;
using Syrofen.Support.Support;
using Syrofen.Network;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
    public class NodeTool : PointToolBase
    {
        protected int m_elementTypeID;

        private IDomainManager m_domainManager;
        /// <summary>
        /// Id of the last node created. It is 0 until a creation succeeds, and a failed creation
        /// leaves the previous value in place.
        /// </summary>
        private int m_newNodeId;
        /// <summary>
        /// Returned by the Cursor property as given, with no default.
        /// </summary>
        private Cursor m_cursor;

        public NodeTool(string name, int elementTypeID, IDomainManager domainManager, Cursor cursor) : this(name, elementTypeID, domainManager, cursor, string.Empty) { }

        public NodeTool(string name, int elementTypeID, IDomainManager domainManager, Cursor cursor, string applicationLabel) : base(name, applicationLabel)
        {
            m_elementTypeID = elementTypeID;
            m_domainManager = domainManager;
            m_newNodeId = 0;
            m_cursor = cursor;
        }

        protected IDomainManager DomainManager
        {
            get { return m_domainManager; }
        }

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
        }

        #region Node factory
        /// <summary>
        /// Decides how to place a node. A layer with non-connective nodes always gets a plain node.
        /// Otherwise an existing node at the point is morphed unless noMorph is set, then a link at
        /// the point is attached to or split, and only then is a free node created.
        /// </summary>
        public virtual int CreateNode(IDrawingControl drawingControl, GeometryPoint worldPoint, bool noMorph, int connectingLinkTypeID)
        {
            // A missing layer definition counts as connective and falls through to the checks
            // below.
            ILayerDefinition layerDefinition = drawingControl.Drawing.GetLayerDefinition(m_elementTypeID);
            if (layerDefinition != null && layerDefinition.HasNonConnectiveNodes)
            {
                return DomainManager.CreateNode(m_elementTypeID, worldPoint, DomainManager.CurrentProject);
            }

            if (!noMorph)
            {
                // check to see if we should Morph the node
                ElementIdentifier nodeElementId = drawingControl.FindNode(ref worldPoint, true);
                if (nodeElementId != null)
                {
                    return DomainManager.MorphNode(m_elementTypeID, nodeElementId, worldPoint, new WinFormMessageHandler(),
                        DomainManager.CurrentProject);
                }
            }

            ElementIdentifier nodeIdentifier, linkIdentifier;
            ElementIdentifier linkElementId = drawingControl.FindLink(ref worldPoint, out nodeIdentifier, out linkIdentifier);

            if (linkElementId != null)
            {
                switch (m_elementTypeID)
                {
                    // Covered-area nodes attach to the link found, with 0 passed as the fourth
                    // argument. Every other type splits the link using the node and link
                    // identifiers FindLink returned.
                    case (int)ModelingNodeType.CoveredArea:
                        {
                            return DomainManager.CreateNodeAttach(m_elementTypeID, worldPoint, linkElementId, 0,
                                new WinFormMessageHandler(), DomainManager.CurrentProject);
                        }

                    default:
                        {
                            return DomainManager.CreateNodeSplit(m_elementTypeID, worldPoint, linkElementId, nodeIdentifier, linkIdentifier,
                                new WinFormMessageHandler(), DomainManager.CurrentProject);
                        }
                }
            }

            // Uses the protected virtual overload, so subclasses can replace plain node creation.
            return CreateNode(m_elementTypeID, worldPoint, DomainManager.CurrentProject);
        }
        #endregion
        #region Custom Context Menu
        /// <summary>
        /// Returns  the context menu for the selection tool.
        /// </summary>
        /// <param name="drawingControl">The control performing the drawing.</param>
        /// <param name="e">The mouse event args for the click.</param>
        /// 
        public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
        {
            // The menu holds only a Done item, whose Tag carries the control so the handler can
            // end the tool on it.
            ContextMenu cm = new ContextMenu();
            TaggedMenuItem miDone = new TaggedMenuItem();
            miDone.Text = TextManager.Current["done"];
            miDone.Tag = drawingControl;
            miDone.Click += HandleMenuItemDone_Click;

            cm.MenuItems.Add(miDone);
            return cm;
        }

        #endregion

        #region IDrawingTool Members

        public override Cursor Cursor
        {
            get { return m_cursor; }
        }

        protected override void RemoveSelection(IDrawingControl drawingControl, IDrawing drawing)
        {
            DomainManagerHelperLibrary.RemoveSelection(drawingControl, drawing, m_domainManager);
        }

        #endregion

        #region PointToolBase Overrides
        protected override void Handle_InteractionCompleted(object sender, DrawingInteractionEventArgs e)
        {
            // Suspend the drawing to prevent unnecessary redrawing.
            e.DrawingControl.SuspendDrawing();

            try
            {
                bool elementCreated = false;

                try
                {
                    // The node is created without noMorph and with 0 as the connecting link type.
                    m_newNodeId = CreateNode(e.DrawingControl, (GeometryPoint)e.Geometry, false, 0);
                    elementCreated = true;
                }
                catch (Exception exc)
                {
                    // A failed creation is shown as a warning and not rethrown. The
                    // tool-completion check below still runs, but nothing is selected.
                    MessageBoxLibrary.ShowWarning(exc.Message, ApplicationLabel);
                }

                // Return to the selection tool.
                if (!e.DrawingControl.StickyToolPalette && (e.DrawingControl.ModifierKeys & Keys.Shift) == 0)
                {
                    e.DrawingControl.OnToolCompleted(this);
                }

                if (elementCreated)
                {
                    // The new node is selected using the id just stored, and true is passed as the
                    // final argument.
                    e.DrawingControl.SelectElement(m_elementTypeID, m_newNodeId, true);
                }
            }
            finally
            {
                // Resume handling the drawing events.
                e.DrawingControl.ResumeDrawing(true);
            }
        }

        protected override void RestoreDrawing(IDrawingControl drawingControl)
        {
            // After a successful creation only the new node is invalidated. Before any node has
            // been created, the whole drawing is restored.
            if (m_newNodeId != 0)
            {
                drawingControl.InvalidateElements(m_elementTypeID, new int[] { m_newNodeId });
            }
            else
            {
                drawingControl.Restore();
            }
        }
        #endregion

        /// <summary>
        /// Create a node.
        /// </summary>
        /// <param name="elementType">The node element type.</param>
        /// <param name="worldPoint">The position in world coordinates.</param>
        /// <param name="project">The project to hold the new node.</param>
        /// <returns>The new node's id.</returns>
        protected virtual int CreateNode(int elementType, GeometryPoint worldPoint, Syrofen.Framework.Application.ILabeledElementDomainProject project)
        {
            // Default implementation.
            return DomainManager.CreateNode(elementType, worldPoint, project);
        }

        #region Custom Context Menu
        protected virtual void HandleMenuItemDone_Click(object sender, EventArgs e)
        {
            TaggedMenuItem mi = (TaggedMenuItem)sender;
            IDrawingControl drawingControl = mi.Tag as IDrawingControl;

            // The control is read from the Tag with "as", so a Tag that is not a drawing control
            // arrives as null.
            OnToolCompleted(drawingControl);
        }
        #endregion

        protected override void OnToolCompleted(IDrawingControl drawingControl)
        {
            drawingControl.OnToolCompleted(this);
        }
    }
}
