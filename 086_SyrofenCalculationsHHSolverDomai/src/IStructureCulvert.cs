using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain 
{
	/// <summary>
	/// Culvert interface.
	/// </summary>
	public interface IStructureCulvert : IOutletStructure, ITaggable
	{
		/// <summary>
		/// The culvert type.
		/// </summary>
		CulvertType CulvertType{get;}
		/// <summary>
		/// Whether transition sections are given. NumberOfCrossSections is read together with this
		/// flag.
		/// </summary>
		bool SpecifyTransition{get;}
		/// <summary>
		/// Whether a backwater section count is given explicitly.
		/// </summary>
		bool SpecifyNumberBackwaterSections{get;}
		/// <summary>
		/// EN - The number of cross sections in a transition.
		/// </summary>
		int NumberOfCrossSections{get;}
		/// <summary>
		/// When true, only inlet control is evaluated for the barrel.
		/// </summary>
		bool InletControlOnly{get;}
		/// <summary>
		/// Count of identical barrels. Per-barrel results are scaled by this count.
		/// </summary>
		int NumberOfBarrels{get;}
		/// <summary>
		/// EINVU - Upstream invert elevation(ft or meters)
		/// </summary>
		double UpstreamInvert{get;}
		/// <summary>
		/// EINVD - Downstream invert elevation(ft or meters)
		/// </summary>
		double DownstreamInvert{get;}
		/// <summary>
		/// Barrel length, in the same unit system as the invert elevations.
		/// </summary>
		double Length{get;}
		/// <summary>
		/// ZN - Calculation friction loss when in outlet control
		/// </summary>
		double ManningsN{get;}
		/// <summary>
		/// Entrance loss coefficient.
		/// </summary>
		double Ke{get;}
		/// <summary>
		/// Reverse-flow loss coefficient.
		/// </summary>
		double Kr{get;}
		/// <summary>
		/// Inlet-control equation coefficient.
		/// </summary>
		double K{get;}
		/// <summary>
		/// Inlet-control equation exponent.
		/// </summary>
		double M{get;}
		/// <summary>
		/// Submerged inlet-control equation coefficient.
		/// </summary>
		double C{get;}
		/// <summary>
		/// Submerged inlet-control equation term.
		/// </summary>
		double Y{get;}
		/// <summary>
		/// This is an M value if sub/supercritical flows. (see FHWA HDS #5)
		/// </summary>
		double T1{get;}
		/// <summary>
		/// Upper transition bound that pairs with T1.
		/// </summary>
		double T2{get;}
		/// <summary>
		/// Slope term in the inlet-control equations.
		/// </summary>
		double SlopeCorrection{get;}
		/// <summary>
		/// Selects which inlet-control equation form applies.
		/// </summary>
		int EquationForm{get;}
		/// <summary>
		/// Tolerance at which the iterative culvert solution stops.
		/// </summary>
		double ConvergenceTolerance{get;}
	}
}
