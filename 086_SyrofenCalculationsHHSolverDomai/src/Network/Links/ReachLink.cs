using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Links
{
    /// <summary>
    /// Link that routes flow along a channel reach, with optional infiltration.
    /// </summary>
    public class ReachLink : NetworkLinkBase, INetworkReachRouteLink   
    {
        #region Constructors 

		public ReachLink(int ownerId, int id)
			:base(DataType.FRMLINKREACH, ownerId, id, LinkType.REACH)
		{
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Selects which of the infiltration values below apply.
		/// </summary>
		public InfiltrationMethodEnum InfiltrationType { get; set; }

		public double ConstantInfiltration { get; set; }

		public double AverageInfiltration { get; set; }

		public double InfiltrationRate { get; set; }

        /// <summary>
        /// Gets the Time Based Infiltration's ExponentialConstant
        /// </summary>
        public double KExponent { get; set; }

		/// <summary>
		/// Header for the reach routing data.
		/// </summary>
		public IDataHeader Reach { get; set; }

		/// <summary>
		/// Not used in routing calc, just a marker
		/// </summary>
		public double BaseFlow { get; set; }

		#endregion //Properties
	}
}
