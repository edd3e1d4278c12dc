/*
 * Contract for one map tile's image bytes, released through IDisposable.
 */
using System;

namespace Syrofen.Maps.Domain
{
	public interface IVirtualTile : IDisposable
	{
		#region Properties (1)

		byte[] ImageBuffer { get; }

		#endregion Properties
	}
}
