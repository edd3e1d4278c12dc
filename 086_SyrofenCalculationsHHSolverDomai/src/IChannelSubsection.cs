/*
 * Read-only subsection: ID, description, from and through X positions, and N.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelSubsection
	{
		int ID {get;}
		string Descr {get;}
		double FromX {get;}
		double ThruX {get;}
		double N{get;}
	}
}
