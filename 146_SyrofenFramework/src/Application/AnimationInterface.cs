using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Specifies possible playing states of an animation.
	/// </summary>
	public enum PlayState
	{
		/// <summary>
		/// No explicit values, so Play is 0, Pause 1 and Reverse 2; reordering the members changes
		/// these numbers.
		/// </summary>
		Play,
		Pause,
		Reverse,
	}

	/// <summary>
	/// Specifies possible playing types of an animation.
	/// </summary>
	public enum PlayType
	{
        /// <summary>
        /// Implicit values, so Normal is 0, Loop 1 and Rocker 2.
        /// </summary>
        Normal,
        Loop,
        Rocker,
	}
}
