/*
 * Event data for a reconnect interaction. The base DrawingInteractionEventArgs keeps the drawing
 * control and geometry, and this type adds the link drawing object passed to its constructor,
 * which is read-only afterwards.
 */
namespace Syrofen.Drawing.Domain {
    public class ReconnectDrawingInteractionEventArgs : DrawingInteractionEventArgs {
        private ILinkDrawingObject m_linkDrawingObject;
        public ReconnectDrawingInteractionEventArgs( IDrawingControl drawingControl, ILinkDrawingObject linkDrawingObject, 
                                                     object geometry ) : base( drawingControl, geometry ) {
            m_linkDrawingObject = linkDrawingObject;
        }
        public ILinkDrawingObject LinkDrawingObject {
            get {
                return m_linkDrawingObject;
            }
        }
    }
}
