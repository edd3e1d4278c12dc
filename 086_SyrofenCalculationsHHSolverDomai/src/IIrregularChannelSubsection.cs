using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IIrregularChannelSubsection
	{
		///<summary>
		///The starting X coordinate of the subsection
		///</summary>
		/// <name>FromX</name>
		/// <nunits label="Linear" electric="Linear" heat="Linear" ></nunits>
		double FromX{get;}
			
		///<summary>
		///The ending X coordinate of the subsection
		///</summary>
		/// <name>ThruX</name>
		/// <nunits label="Linear" electric="Linear" heat="Linear" ></nunits>
		double ThruX{get;}

		///<summary>
		///The friction value associated with the subsection
		///</summary>
		/// <name>N</name>
		/// <nunits label="Distribution_Ratio" electric="Distribution_Ratio" heat="Distribution_Ratio" ></nunits>
		double N{get;}

	}
}
