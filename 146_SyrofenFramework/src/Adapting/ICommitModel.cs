/*
 * Labelled, disposable model that commits pending changes, returns an int, and reports whether it
 * IsDirty.
 */
using Syrofen.Support.Support;
using System;

namespace Syrofen.Framework.Adapting
{
	public interface ICommitModel : ILabeled, IDisposable
	{
		int Commit();
		bool IsDirty { get;}
	}
}
