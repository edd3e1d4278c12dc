using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Reads one solver element (and the headers of the elements it needs) from the model, with the
	/// fatal errors and warnings found while reading or validating it.
	/// </summary>
	public interface IHHDataLoader
	{
		bool HasData { get; }
		IHHElement Element { get; }
		IList<IUserNotification> FatalErrorMessages { get; }
		IList<IUserNotification> WarningMessages { get; }

		IHHElement ReadData(params object[] args);
		IList<IDataHeader> ReadHeaders(params object[] args);
		void Validate(bool isComputing);
	}
}
