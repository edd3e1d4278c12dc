using System;

namespace Syrofen.Mapping.Support
{
	//
	// Interface for UI level class to perform mouse move.
	//

	public interface IMouseMove
	{
		/// <summary>
		/// Raised once the mouse move interaction is over.
		/// </summary>
		event EventHandler MouseMoveEnded;
		void SetLocation(double x, double y);	
	}
}
