using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.DTM
{
	/// <summary>
	/// A enum for user selection of run scope type
	/// </summary>
	public enum GutterCrossSectionRunScopeTypeEnum
	{
		/// <summary>
		/// Determine gutter cross sections for all gutters
		/// </summary>
		All = 1,
		/// <summary>
		/// Determine gutter cross sections for currently-selected gutters or selection set
		/// </summary>
		CurrentSelection = 2,
		/// <summary>
		/// Determine gutter cross sections for gutters between two selected inlets
		/// </summary>
		SelectionSet = 3,
	}
}
