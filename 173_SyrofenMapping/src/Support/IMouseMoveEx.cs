namespace Syrofen.Mapping.Support
{
	//
	// Used to notify sender immediately of mouse move.
	//
	
	public interface IMouseMoveEx : IMouseMove
	{
		/// <summary>
		/// Raised on each movement, not only at the end.
		/// </summary>
		event MouseMoveEventHandler MouseMoved;
		/// <summary>
		/// Ends the move from the caller's side.
		/// </summary>
		void StopMouseMove();
	}
}
