using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IOutletStructure : IHHElement, ITaggable
	{
		OutletStructureType OutletStructureType { get; }
		string OutletID { get; }
		string DownstreamOutletID { get; }
		OutletDirectionType Direction { get; }
		/// <summary>
		/// E1 and E2 are elevations, and Counter is the row counter of the structure.
		/// </summary>
		double E1 { get; }
		double E2 { get; }
		int Counter { get;}

		IDataHeader GetHeader();
	}
}
