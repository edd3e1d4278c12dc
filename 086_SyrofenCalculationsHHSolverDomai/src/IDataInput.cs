using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Source of headers and element data.
	/// </summary>
	public interface IDataInput
	{
		/// <summary>
		/// Read the headers from the file reader source.
		/// </summary>
		IList<IDataHeader> ReadHeaders(params object[] args);

		/// <summary>
		/// Has data that needs to be written.
		/// </summary>
		bool HasData
		{
			get;
		}

		/// <summary>
		/// Reads every piece of data
		/// </summary>
		IHHElement ReadData(params object[] args);

		/// <summary>
		/// Element produced by the last ReadData.
		/// </summary>
		IHHElement Element { get; }

	}
}
