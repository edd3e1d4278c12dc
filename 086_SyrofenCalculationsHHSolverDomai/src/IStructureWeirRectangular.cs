namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// A rectangular weir interface.
	/// </summary>
	public interface IStructureWeirRectangular : IStructureWeir
	{
		/// <summary>
		/// WCrest - Length of the rectangular weir. A WElev value will 
		/// also be needed. (ft or meters)
		/// </summary>
		double WeirLength{get;}
		/// <summary>
		/// Integer subtype of the rectangular weir. Its values are not defined in this contract.
		/// </summary>
		int  RectangularWeirType { get; }
	}
}
