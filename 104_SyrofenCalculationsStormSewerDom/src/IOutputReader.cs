/*
 * Minimal output reader contract: open, close, and report whether the reader is valid.
 */
using System;

namespace Syrofen.Calculations.StormSewer.Domain
{
#region IOutputReader

	public interface IOutputReader
	{
		void Open();
		void Close();

		Boolean IsValid { get; }
	}
#endregion
}
