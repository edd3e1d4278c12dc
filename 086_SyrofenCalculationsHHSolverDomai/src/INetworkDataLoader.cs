using Syrofen.Calculations.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkDataLoader : IHHDataLoader, IDataInput, IFormValidation
	{
		/// <summary>
		/// Integer form of the runoff network type.
		/// </summary>
		int RunoffType { get; }
	}
}
