using System;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// The position of the edited selection, fixed when the event is raised.
	/// </summary>
	public class SelectionEditedEventArgs : EventArgs
	{
			private int m_position;
			
			public SelectionEditedEventArgs( int position )
			{
				m_position = position;
			}

			public int Position 
			{ 
				get { return m_position; } 
			}
	}
}
