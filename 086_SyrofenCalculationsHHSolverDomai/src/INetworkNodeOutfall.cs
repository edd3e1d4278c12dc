namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkNodeOutfall : INetworkNode
	{
		/// <summary>
		/// Outfall settings for ICPR, the time table form and the EQTW form.
		/// </summary>
		int ICPR { get; }
		IDataHeader FormTblTime { get; }
		IDataHeader FormEQTW { get; }
	}
}
