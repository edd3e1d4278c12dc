/*
 * Interaction that reconnects one end of an existing link. On a left click it converts the mouse
 * position to world coordinates and looks for a node there, then for a polygon if polygons are
 * allowed. When something is hit, the base class completes the interaction and raises event args
 * built by NewDrawingInteractionEventArgs, which carry the link being reconnected. Other mouse
 * buttons keep the base handling, and a left click that hits nothing is consumed with no effect.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Domain
{
    public class ReconnectDrawingInteraction : LineDrawingInteraction
    {
        #region Fields (3)

        private ILinkDrawingObject m_linkDrawingObject;
        /// <summary>
        /// Chooses which end of the link is being moved.
        /// </summary>
        private StartOrStop m_startOrStop;
        /// <summary>
        /// When true, a click on a polygon is accepted as well as a click on a node.
        /// </summary>
        private bool m_considerPolygons;

        #endregion Fields

        #region Constructors (1)

        public ReconnectDrawingInteraction(IDrawingControl drawingControl, ILinkDrawingObject linkDrawingObject, Point startPoint, StartOrStop startOrStop, bool considerPolygons)
            : base(drawingControl, startPoint)
        {
            m_linkDrawingObject = linkDrawingObject;
            m_startOrStop = startOrStop;
            m_considerPolygons = considerPolygons;
        }

        #endregion Constructors

        #region Properties (2)

        public override string Name
        {
            get
            {
                return "Reconnect Interaction";
            }
        }

        public override Cursor Cursor
        {
            get
            {
                // The base cursor is returned unchanged.
                return base.Cursor;
            }
        }

        #endregion Properties

        #region Methods (2)

        // Public Methods (1) 

        public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
        {
            if (e.Button == MouseButtons.Left)
            {
                GeometryPoint hitPoint = new GeometryPoint(e.X, e.Y);
                // Hit tests work in world coordinates, so the device position is converted first.
                hitPoint = drawingControl.DeviceToWorld(hitPoint);

                ILinkEndDrawingObject nodeToRelink = (m_startOrStop == StartOrStop.Start) ? m_linkDrawingObject.StartNode : m_linkDrawingObject.StopNode;
            
                // make sure the user clicks a node (or polygon if considerPolygons == true)
                ElementIdentifier elementIdentifier = drawingControl.FindNode(ref hitPoint, true);
                // A polygon is tried only when no node was found and polygons are allowed.
                if (elementIdentifier == null && m_considerPolygons)
                {
                    elementIdentifier = drawingControl.FindPolygon(ref hitPoint);
                }

                // When nothing was hit, the method returns without calling the base class, so the
                // click has no effect.
                if (elementIdentifier != null)
                {
                    base.HandleInteractionCompleted( drawingControl, e );
                    return;
                }
            }
            else
            {
                // Right and middle clicks keep the base behaviour.
                base.HandleMouseDown(drawingControl, e, modifierKeys);
            }
        }

        // Protected Methods (1) 

        protected override DrawingInteractionEventArgs NewDrawingInteractionEventArgs(IDrawingControl drawingControl, object geometry)
        {
            // The args carry the link object, so handlers know which link is being reconnected.
            return new ReconnectDrawingInteractionEventArgs(drawingControl, m_linkDrawingObject, geometry);
        }

        #endregion Methods
    }
}
