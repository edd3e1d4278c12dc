using System;

using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Shared inputs for every culvert shape: inverts, length, roughness and loss coefficients,
	/// plus the inlet-control constants and the solver tolerance.
	/// </summary>
	public abstract class CulvertStructureBase : OutletStructureBase, IStructureCulvert
	{
		/// <summary>
		/// The culvert type is fixed at construction and cannot be changed later. The outlet
		/// structure type is always Culvert.
		/// </summary>
		public CulvertStructureBase( DataType fType, int ownerId, int id, int counter, H.CulvertType culvertType )
			: base( fType, ownerId, id, counter, H.OutletStructureType.Culvert )
		{
			this.CulvertType = culvertType;
		}

		public H.CulvertType CulvertType
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the flag indicating if transitions should be used or not.
		/// </summary>
		/// <value>The flag indicating if transitions should be used or not.</value>
		public bool SpecifyTransition
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the flag indicating if the number of backwater sections is stored or 
		/// computed.
		/// </summary>
		/// <value>The flag indicating if the number of backwater sections is stored or computed.</value>
		public bool SpecifyNumberBackwaterSections
		{
			get;
			set;
		}

		/// <summary>
		/// Stores the number of BW sections on file for backwater calcs otherwise, computed.
		/// </summary>
		public int NumberOfCrossSections
		{
			// Used as the backwater section count when SpecifyNumberBackwaterSections is set.
			// Otherwise the count is computed elsewhere.
			get;
			set;
		}

		/// <summary>
		/// Boolean that indicates if the inlet control calculation should be used for determining 
		/// the depth of flow in the culvert.
		/// </summary>
		public bool InletControlOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Integer number of barrels for the culvert and should be entered as a positive value.
		/// </summary>
		public int NumberOfBarrels
		{
			// Expected to be positive. Nothing here checks the value, so zero or negative input
			// passes through unchanged.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the upstream invert.
		/// </summary>
		/// <value>The upstream invert.</value>
		public double UpstreamInvert
		{
			// UpstreamInvert, DownstreamInvert and Length together give the barrel slope. For
			// example, 100.0 and 99.0 over a length of 50 give a slope of 0.02.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the downstream invert.
		/// </summary>
		/// <value>The downstream invert.</value>
		public double DownstreamInvert
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>The length.</value>
		public double Length
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the mannings n.
		/// </summary>
		/// <value>The mannings n.</value>
		public double ManningsN
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Ke.
		/// </summary>
		/// <value>The Ke.</value>
		public double Ke
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Kr.
		/// </summary>
		/// <value>The Kr.</value>
		public double Kr
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the K.
		/// </summary>
		/// <value>The K.</value>
		public double K
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the M.
		/// </summary>
		/// <value>The M.</value>
		public double M
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the C.
		/// </summary>
		/// <value>The C.</value>
		public double C
		{
			get;
			set;
		}

		public double Y
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the slope correction factor.
		/// </summary>
		/// <value>The slope correction factor.</value>
		public double SlopeCorrection
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the equation form.
		/// </summary>
		/// <value>The equation form.</value>
		public int EquationForm
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the convergence tolerance.
		/// </summary>
		/// <value>The convergence tolerance.</value>
		public double ConvergenceTolerance
		{
			// Convergence tolerance for this culvert's iterative solution. It is stored as
			// entered.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the T1.
		/// </summary>
		/// <value>The T1.</value>
		public double T1
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the T2.
		/// </summary>
		/// <value>The T2.</value>
		public double T2
		{
			get;
			set;
		}
	}
}
