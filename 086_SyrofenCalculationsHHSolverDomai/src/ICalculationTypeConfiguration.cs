/*
 * Exposes integer counts for a calculation run, ten read-only and six also settable, plus
 * IncrementCountFor, which takes a CalculationType and is the only member here that can change the
 * read-only counts.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICalculationTypeConfiguration
	{
		int nVolume
		{
			get; 
		}

		int nOutlet
		{
			get; 
		}

		int nTc
		{
			get; 
		}

		int nChannel
		{
			get;
		}

		int nCN
		{
			get; 
		}

		int nC
		{
			get;
		}

		int nHydrograph
		{
			get; 
		}

		int nRoute
		{
			get; 
		}

		int nNetwork
		{
			get; 
		}

		int nOther
		{
			get; 
		}

		/// <summary>
		/// From this count down, each property has a setter as well as a getter.
		/// </summary>
		int nPond
		{
			get; 
			set;
		}

		int nReach
		{
			get; 
			set;
		}

		int nSCSuh
		{
			get;
			set;
		}

		int nSBUH
		{
			get; 
			set;
		}

		int nLID
		{
			get; 
			set;
		}

		int nAddLink
		{
			get;
			set;
		}

		void IncrementCountFor(CalculationType calculationType);
	}
}
