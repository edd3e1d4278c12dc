namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Node types that the node tool places on a link without splitting it; a covered area is an
	/// element type no data set here has.
	/// </summary>
	public enum ModelingNodeType
	{
		CoveredArea = -1443
	}
}
