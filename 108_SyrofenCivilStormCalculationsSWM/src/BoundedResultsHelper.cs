/*
 * Resolves the start and stop nodes of a link for a scenario and maps them to result indices in
 * the SWMM output. The node-ID fields are created lazily and shared across calls. Each lookup
 * first points the field at the scenario's alternative, so the call order inside a method matters.
 * Node indices fall back through the element code and end at INVALID_INDEX.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class BoundedResultsHelper
	{
		/// <summary>
		/// Returned by GetNodeIndex when neither the node nor its element code maps to a result
		/// node.
		/// </summary>
		public const int INVALID_INDEX = -1;

		#region Construction

		public BoundedResultsHelper(SWMMResultDataConnection dataConnection)
		{
			_ResultDataConnection = dataConnection;
		}

		#endregion

		#region Public

		public int GetStartNodeID(int linkID, int scenarioID)
		{
			// The field object is shared between scenarios, so its active alternative must be set
			// before each read. Without this, the value would come from whichever scenario was
			// read last.
			StartNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
			return (int)StartNodeField.GetValue(linkID);
		}

		public int GetStopNodeID(int linkID, int scenarioID)
		{
			StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
			return (int)StopNodeField.GetValue(linkID);
		}

		public int GetStartNodeIndex(int linkID, int scenarioID)
		{
			int nodeID = GetStartNodeID(linkID, scenarioID);
			return GetNodeIndex(nodeID, scenarioID);
		}

		public int GetStopNodeIndex(int linkID, int scenarioID)
		{
			int nodeID = GetStopNodeID(linkID, scenarioID);
			return GetNodeIndex(nodeID, scenarioID);
		}

		public int GetNodeIndex(int nodeID, int scenarioID)
		{
			if (ResultDataConnection.IsMappedNode(nodeID, scenarioID))
				return ResultDataConnection.NodeIndex(nodeID, scenarioID);

			// A node that is not mapped directly is retried under its element code. The recursion
			// stops at the first mapped code, or when a code has no further code of its own.
			if (ResultDataConnection.HasElementCode(nodeID, scenarioID))
				return GetNodeIndex(ResultDataConnection.ElementCode(nodeID, scenarioID),scenarioID);

			return INVALID_INDEX;
		}

		public bool IsConduitSegmented(int scenarioID,int linkID)
		{
			// Only checks whether the negated link ID is a mapped link.
			return ResultDataConnection.IsMappedLink(-linkID,scenarioID);
		}

		#endregion

		#region Private

		protected int GetTopAltID(int scenarioID)
		{
			var scenario = ((IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID));
			return scenario.AlternativeID(2);
		}

		#endregion

		#region Properties

		protected IAlternativeField StartNodeField
		{
			get
			{
				// The field is fetched from the field manager on first use and reused after that.
				if(_StartNodeField == null)
				{
					_StartNodeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID",
						2, 21, 0);
				}
				return _StartNodeField;
			}
		}

		protected IAlternativeField StopNodeField
		{
			get
			{
				if(_StopNodeField == null)
				{
					_StopNodeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID",
						2, 21, 0);
				}
				return _StopNodeField;
			}
		}

		private SWMMResultDataConnection ResultDataConnection
		{
			get { return _ResultDataConnection; }
		}

		#endregion

		#region Private members

		private SWMMResultDataConnection _ResultDataConnection;
		private IAlternativeField _StartNodeField;
		private IAlternativeField _StopNodeField;

		#endregion
	}
}
