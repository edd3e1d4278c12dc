using System;
using System.Collections.Generic;

namespace Syrofen.Domain
{
	/// <summary>
	/// A sequence that holds an open reader or command; dispose it when done, even if iteration
	/// stops early.
	/// </summary>
	public interface IDisposableEnumerable<T> : IEnumerable<T>, IDisposable
	{
	}
}
