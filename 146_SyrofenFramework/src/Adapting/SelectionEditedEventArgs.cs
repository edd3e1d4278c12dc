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

			/// <summary>An edit of the selection as a whole, at no one position.</summary>
			public SelectionEditedEventArgs( SelectionEditedType type ) : this( -1 )
			{
				Type = type;
			}

			public SelectionEditedType Type { get; private set; }

			public int Position 
			{ 
				get { return m_position; } 
			}
	}

	/// <summary>What kind of edit the selection had.</summary>
	public enum SelectionEditedType
	{
		SelectionEdit
	}
}
