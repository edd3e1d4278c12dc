/*
 * Event data for drawing a link. Besides the drawing control and geometry kept by
 * DrawingInteractionEventArgs, it holds the identifiers of the start and stop elements, which are
 * fixed at construction and read-only afterwards.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
	public class LinkDrawingInteractionEventArgs : DrawingInteractionEventArgs
	{
		private ElementIdentifier m_startIdentifier;
		private ElementIdentifier m_stopIdentifier;

		public LinkDrawingInteractionEventArgs(IDrawingControl drawingControl, object geometry, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier)
			: base(drawingControl, geometry)
		{
			m_startIdentifier = startIdentifier;
			m_stopIdentifier = stopIdentifier;
		}

		public ElementIdentifier StartIdentifier
		{
			get
			{
				return m_startIdentifier;
			}
		}

		public ElementIdentifier StopIdentifier
		{
			get
			{
				return m_stopIdentifier;
			}
		}
	}
}
