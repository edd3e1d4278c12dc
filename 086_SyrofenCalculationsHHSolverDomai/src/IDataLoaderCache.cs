/*
 * Disposable cache that returns an element's label by integer id.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDataLoaderCache : IDisposable
	{
		string GetLabel(int id);
	}
}
