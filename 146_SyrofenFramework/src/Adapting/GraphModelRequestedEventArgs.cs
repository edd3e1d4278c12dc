/*
 * Request-style arguments: the raiser supplies a graph index and a handler answers by setting
 * GraphModel, which stays null if no handler sets it.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public class GraphModelRequestedEventArgs : EventArgs
	{
			private int m_intGraphIndex;
		private IGraphModel m_graphModel = null;
			
		public GraphModelRequestedEventArgs( int graphIndex ) 
		{
			m_intGraphIndex = graphIndex;
		}

		public int GraphIndex { get { return m_intGraphIndex; } }

		public IGraphModel GraphModel
		{
			get { return m_graphModel; }
			set { m_graphModel = value; }
		}
	}
}
