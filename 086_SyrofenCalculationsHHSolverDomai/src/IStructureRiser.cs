using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// Risers take flow and channel it down through a barrel into a local sewer network or stream system.
	/// </summary>
	public interface IStructureRiser : IOutletStructure, ITaggable
	{
    /// <summary>
    /// Riser shape. It selects which derived contract applies.
    /// </summary>
    RiserType RiserType{get;}
		/// <summary>
		/// Whether orifice head is taken as depth to the crest.
		/// </summary>
		bool UseOrificeDepthToCrest{get;}
		/// <summary>
		/// Whether the submerged weir equation is applied.
		/// </summary>
		bool UseSubmergenceWeirEquation{get;}
		/// <summary>
		/// A base net loss coefficient. It is up to the generating application to decide 
		/// if this single coefficient should be stored in the database or each application
		/// store thier own. This library does not care about this implementation detail.
		/// </summary>
		double EntranceVelocityLossCoefficient{get;}
		/// <summary>
		/// Crest elevation of the riser.
		/// </summary>
		double InvertElevation{get;}
		/// <summary>
		/// Coefficient used while the riser acts as a weir.
		/// </summary>
		double WeirCoefficient{get;}
		/// <summary>
		/// Coefficient used while the riser acts as an orifice.
		/// </summary>
		double OrificeCoefficient{get;}
		/// <summary>
		/// Elevation where flow changes from weir to orifice.
		/// </summary>
		double TransitionElevation{get;}
		/// <summary>
		/// Height of the weir-to-orifice transition zone.
		/// </summary>
		double TransitionHeight{get;}
		/// <summary>
		/// Loss coefficient for reverse flow through the riser.
		/// </summary>
		double KReverse{get;}
	}
}
