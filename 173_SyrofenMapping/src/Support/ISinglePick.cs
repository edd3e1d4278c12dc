using System;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	//
	// Interface for UI level class to perform single pick
	//

	public interface ISinglePick
	{
		/// <summary>
		/// Raised when the single pick ends.
		/// </summary>
		event SelectionEndedEventHandler SelectionEnded;

		/// <summary>
		/// The return value tells whether the element was taken.
		/// </summary>
		bool SelectElement(Int32 id);

        void CancelSelection();

        /// <summary>
        /// Read after the selection ends to tell a cancel from a real pick.
        /// </summary>
        bool Cancelled { get; }
	}
}
