namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Summary description for GarvivikDomainElementTypeNames.
	/// </summary>
	public struct GarvivikDomainElementTypeNames
	{
		/// <summary>
		/// const string "Manhole".
		/// </summary>
		public const string Manhole = "Manhole";
		/// <summary>
		/// const string "CatchBasin".
		/// </summary>
		public const string CatchBasin = "CatchBasin";
		/// <summary>
		/// const string "Conduit".
		/// </summary>
		public const string Conduit = "Conduit";
		/// <summary>
		/// const string "Channel".
		/// </summary>
		public const string Channel = "Channel";
		/// <summary>
		/// const string "Outfall".
		/// </summary>
		public const string Outfall = "Outfall";
		/// <summary>
		/// const string "Catchment".
		/// </summary>
		public const string Catchment = "Catchment";
		/// <summary>
		/// const string "Pond".
		/// </summary>
		public const string Pond = "Pond";
		/// <summary>
		/// const string "PondOutletStructure".
		/// </summary>
		public const string PondOutletStructure = "PondOutletStructure";
		/// <summary>
		/// const string "CrossSectionNode".
		/// </summary>
		public const string CrossSectionNode = "CrossSectionNode";
		/// <summary>
		/// const string "GutterLink".
		/// </summary>
		public const string GutterLink = "GutterLink";
		/// <summary>
		/// const string "Pump".
		/// </summary>
		public const string Pump = "Pump";
		/// <summary>
		/// const string "WetWell".
		/// </summary>
		public const string WetWell = "WetWell";
	}
}
