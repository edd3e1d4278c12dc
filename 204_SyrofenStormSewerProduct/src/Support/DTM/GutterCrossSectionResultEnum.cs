namespace Syrofen.StormSewerProduct.Support.DTM
{
	/// <summary>
	/// A enum represents the result of GetGutterCrossSection function
	/// </summary>
	public enum GutterCrossSectionResultEnum
	{
		/// <summary>
		/// no error
		/// </summary>
		NoError,
		/// <summary>
		/// wrong gutter direction
		/// </summary>
		WrongGutterDirection,
		/// <summary>
		/// no downstream inlet in the downstream path
		/// </summary>
		DownstreamInletNotInDownstreamPath,
		/// <summary>
		/// inlet not in terrain model.
		/// </summary>
		InletNotInTerrainModel,
		/// <summary>
		/// no active terrain model.
		/// </summary>
		NoActiveTerrainModel,
		/// <summary>
		/// There are no gutters connected between selected two inlets by a single line.
		/// </summary>
		NoGutterBetweenTwoInlets,
	}
}
