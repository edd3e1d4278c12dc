using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Domain;
using System.Xml.Serialization;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INodeAdditionSummaryOutput : IHHOutputElement
	{
		/// <summary>
		/// Adds a row to the NodeAdditionSummary collection.
		/// </summary>
		/// <param name="inflowType"></param>
		/// <param name="elementId"></param>
		/// <param name="Vh"></param>
		/// <param name="Tp"></param>
		/// <param name="Qp"></param>
		void AddInflow( InflowType inflowType, int elementId, double Vh, double Tp, double Qp );

		/// <summary>
		/// Adds a row to the NodeLinkSummary collection.
		/// </summary>
		/// <param name="upstreamLinkId"></param>
		/// <param name="upstreamNodeId"></param>
		void AddLink( int upstreamLinkId, int upstreamNodeId );

		/// <summary>
		/// AddInflow adds rows to NodeFlowSummary, not to this list; AddLink is the method that
		/// fills it.
		/// </summary>
		IList<INodeAdditionSummary> NodeAdditionSummary { get; }
		/// <summary>
		/// Each row records one inflow with its volume, peak time and peak flow, passed to
		/// AddInflow as Vh, Tp and Qp.
		/// </summary>
		IList<INodeFlowSummary> NodeFlowSummary { get; }
	}

}
