namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Summary description for GarvivikAlternativeTypeName.
	/// </summary>
	public struct GarvivikAlternativeTypeName
	{
		/// <summary>
		/// const string "HmiDataSetGeometry".
		/// </summary>
		public const string HmiDataSetGeometry = "HmiDataSetGeometry";
		/// <summary>
		/// const string "HMIDataSetTopology".
		/// </summary>
		public const string HMIDataSetTopology = "HMIDataSetTopology";
		/// <summary>
		/// const string "HMIActiveTopology".
		/// </summary>
		public const string HMIActiveTopology = "HMIActiveTopology";
		/// <summary>
		/// const string "Physical".
		/// </summary>
		public const string Physical = "Physical";
		/// <summary>
		/// const string "BoundaryCondition".
		/// </summary>
		public const string BoundaryCondition = "BoundaryCondition";
		/// <summary>
		/// const string "InitialCondition".
		/// </summary>
		public const string InitialCondition = "InitialCondition";
		/// <summary>
		/// const string "Hydrologic".
		/// </summary>
		public const string Hydrologic = "Hydrologic";
		/// <summary>
		/// const string "Output".
		/// </summary>
		public const string Output = "Output";
		/// <summary>
		/// const string "DryLoad".
		/// </summary>
		public const string DryLoad = "DryLoad";
		/// <summary>
		/// const string "RainfallRunoff".
		/// </summary>
		public const string RainfallRunoff = "RainfallRunoff";
		/// <summary>
		/// const string "WaterQuality".
		/// </summary>
		public const string WaterQuality = "WaterQuality";
	}
}
