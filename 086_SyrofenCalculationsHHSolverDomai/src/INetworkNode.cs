namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkNode: INetworkElement
	{
		/// <summary>
		/// Selects which derived node interface applies.
		/// </summary>
		NodeType NodeType { get; }
	}
}
