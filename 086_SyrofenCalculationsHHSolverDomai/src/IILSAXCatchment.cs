using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IILSAXCatchment : ICatchmentRunoff
	{
		/// <summary>
		/// Moisture condition and soil type are stored as doubles, not as enum values.
		/// </summary>
		double MoistureCondition { get; }
		double SoilType { get; }
		ISubarea ImperviousSubarea { get; }
		/// <summary>
		/// Selects whether PerviousAndSupplementalSubarea or UserDefinedPerviousCover describes the
		/// pervious cover.
		/// </summary>
		ILSAXPerviousCoverDefinitionTypeEnum PerviousCoverDefinitionType { get; }
		IILSAXPerviousAndSupplementalSubarea PerviousAndSupplementalSubarea { get; }
		IILSAXUserDefinedSoilType UserDefinedPerviousCover { get; }
	}
}
