/*
 * Extends nearest-link processing with customer meters that are already connected, either through
 * a tap on a pipe or to a demand node. The caller fills ConnectedCustomerMeterDataList before
 * processing. ProcessNearestLinkResultsImpl then stamps the demand strategy and tap flag on the
 * result and records a meter-to-pipe or meter-to-demand-node pair for each entry. It builds one
 * processed result per entry before handing over to the base engine, which places the meters found
 * in the nearest-link map. Tap meters are projected onto their pipe with the base class's geometry
 * helpers; demand-node meters need no geometry.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	public class CustomerMeterNearestLinkEngine : NearestLinkWithNearestElementEngine
	{
		private DemandAssignmentStrategy m_demandAssignmentStrategy;
		private bool m_shouldCreateTapsAndLaterals;
		/// <summary>
		/// Created on the first read of ConnectedCustomerMeterDataList; while it stays null,
		/// processing skips connected meters entirely.
		/// </summary>
		private IList<IConnectedCustomerMetersData> m_listConnectedCustomerMeterData;

		public CustomerMeterNearestLinkEngine(IDomainDataSet domainDataSet, DemandAssignmentStrategy demandAssignmentStrategy, bool shouldCreateTapsAndLaterals)
			: base(domainDataSet)
		{
			m_demandAssignmentStrategy = demandAssignmentStrategy;
			m_shouldCreateTapsAndLaterals = shouldCreateTapsAndLaterals;
		}

		public IList<IConnectedCustomerMetersData> ConnectedCustomerMeterDataList
		{
			get
			{
				if (null == m_listConnectedCustomerMeterData)
				{
					m_listConnectedCustomerMeterData = new List<IConnectedCustomerMetersData>();
				}
				return m_listConnectedCustomerMeterData;
			}
		}

		public bool ShouldCreateTapsAndLaterals
		{
			get { return m_shouldCreateTapsAndLaterals; }
		}

		protected override bool ProcessNearestLinkResultsImpl(LoadBuildNearestLinkResults loadBuildResult)
		{
			CustomerMeterNearestLinkResults customerMeterNearestLinkResult = loadBuildResult as CustomerMeterNearestLinkResults;
			// The settings travel on the result, so whatever consumes it reads this run's strategy
			// and tap choice without holding the engine.
			customerMeterNearestLinkResult.DemandAssignmentStrategy = m_demandAssignmentStrategy;
			customerMeterNearestLinkResult.ShouldCreateTapsAndLaterals = m_shouldCreateTapsAndLaterals;
			if (null != m_listConnectedCustomerMeterData)
			{
				for (int customerMeterIndex = 0; customerMeterIndex < m_listConnectedCustomerMeterData.Count; ++customerMeterIndex)
				{
					IConnectedCustomerMetersData connectedCMData = m_listConnectedCustomerMeterData[customerMeterIndex];
					
					int customerID;
					int tapOrDemandNodeID;

					// A tap entry pairs the meter with the pipe that carries its tap, not with the
					// tap itself; any other entry is read as a demand-node entry.
					ConnectedCustomerMetersDataWithTap customerMeterWithTapData = connectedCMData as ConnectedCustomerMetersDataWithTap;
					if(customerMeterWithTapData != null)
					{
						customerID = customerMeterWithTapData.CustomerId;
						tapOrDemandNodeID = customerMeterWithTapData.PipeId;
					}
					else
					{
                        ConnectedCustomerMetersDataWithDemandNode customerMeterWithDemandData = connectedCMData as ConnectedCustomerMetersDataWithDemandNode;
						customerID = customerMeterWithDemandData.CustomerId;
						tapOrDemandNodeID = customerMeterWithDemandData.DemandNodeId;
					}
					
					customerMeterNearestLinkResult.ResultListManagerItems.Add(new NearestLinkWithNearestElementResultPair(customerID, tapOrDemandNodeID));
				}
				// Runs before the base call, so connected-meter results are in place before the
				// nearest-link pairs are processed.
				ProcessConnectedCustomerMeters(customerMeterNearestLinkResult);
			}

			// The base engine then places the nodes in NodeIDToNearestLinkIDMap and runs its own
			// post-processing.
			return base.ProcessNearestLinkResultsImpl(loadBuildResult);
		}

		/// <summary>
		/// Connected meters keep their connection: one with a tap is placed on its pipe at the
		/// tap, one with a demand node on that node.
		/// </summary>
		private void ProcessConnectedCustomerMeters(CustomerMeterNearestLinkResults result)
		{
			IList<IConnectedCustomerMetersDataWithTap> metersWithTap;
			IList<IConnectedCustomerMetersDataWithDemandNode> metersWithDemandNode;
			HmIDCollection customerMeterIds, tapIds, pipeIds;
			// Splits the entries by kind and gathers distinct meter, tap and pipe IDs, so each
			// geometry value is fetched once even when meters share a tap or pipe.
			GetElementIdsFromConnectedCMDataList(m_listConnectedCustomerMeterData, out metersWithTap, out metersWithDemandNode, out customerMeterIds, out tapIds, out pipeIds);

			IDictionary<int, System.Collections.IDictionary> points = new Dictionary<int, System.Collections.IDictionary>();
			// Meter points and tap points go into one lookup, keyed by element type and then ID,
			// which PointOf reads for both.
			HmIDCollection pointIds = new HmIDCollection(customerMeterIds);
			pointIds.AddRange(tapIds);
			GetNodesGeometry(ElementIDsByType(pointIds), ref points);
			IDictionary<int, System.Collections.IDictionary> pipeGeometry = new Dictionary<int, System.Collections.IDictionary>();
			IDictionary<int, System.Collections.IDictionary> startNodeIDs = new Dictionary<int, System.Collections.IDictionary>();
			IDictionary<int, System.Collections.IDictionary> stopNodeIDs = new Dictionary<int, System.Collections.IDictionary>();
			GetLinksGeometry(ElementIDsByType(pipeIds), ref pipeGeometry, ref startNodeIDs, ref stopNodeIDs);

			foreach (IConnectedCustomerMetersDataWithTap meter in metersWithTap)
			{
				int pipeTypeID = DomainDataSet.DomainElementTypeID(meter.PipeId);
				// The pipe's geometry is its polyline; its closest segment to the tap's point
				// gives where the tap sits along the pipe.
				GeometryPoint[] polyline = (GeometryPoint[])pipeGeometry[pipeTypeID][meter.PipeId];
				int segment;
				double distance, lengthPolyline, offsetDistanceFromStart, offsetDistanceFromStop;
				GeometryPoint offsetOnPolyline;
				MathLibrary.CalculatePolylineClosestSegment(polyline, PointOf(points, meter.TapId), out segment, out distance, out offsetOnPolyline);
				CaclulateOffsetDistanceFromStartStopLinkPoints(polyline, offsetOnPolyline, segment, out lengthPolyline, out offsetDistanceFromStart, out offsetDistanceFromStop);
				// A start or stop value that is not an int counts as 0, meaning no end node, and
				// then the lateral check is skipped.
				int startNodeID = NodeIDOrZero(startNodeIDs[pipeTypeID][meter.PipeId]);
				int stopNodeID = NodeIDOrZero(stopNodeIDs[pipeTypeID][meter.PipeId]);
				// Unlike ProcessNearestLink, there is no snapping to pipe ends: nearest node 0
				// with the link flag set makes NearestElementID the pipe. The stored point is the
				// meter's, the offset is the tap's projection. Example: on a 100-unit pipe with
				// the tap projected 30 from the start, 30 <= 70 marks the start closest and the
				// offset share is 0.3.
				result.ConnectedCustomerMeterProcessedResult.Add(new NearestLinkWithNearestElementResults.NearestLinkElementProcessedResult(meter.CustomerId, meter.PipeId, 0, true,
					offsetDistanceFromStart <= offsetDistanceFromStop, lengthPolyline > 0 ? offsetDistanceFromStart / lengthPolyline : 0.0,
					startNodeID != 0 && IsValidLateralNode(startNodeID), stopNodeID != 0 && IsValidLateralNode(stopNodeID), PointOf(points, meter.CustomerId), offsetOnPolyline));
			}
			foreach (IConnectedCustomerMetersDataWithDemandNode meter in metersWithDemandNode)
			{
				// Demand-node meters get link 0 and the link flag off, so NearestElementID returns
				// the demand node; both points are left default.
				result.ConnectedCustomerMeterProcessedResult.Add(new NearestLinkWithNearestElementResults.NearestLinkElementProcessedResult(meter.CustomerId, 0, meter.DemandNodeId, false,
					false, 0.0, false, false, new GeometryPoint(), new GeometryPoint()));
			}
		}

		/// <summary>
		/// Groups IDs by domain element type, keeping input order within each group, in the shape
		/// GetNodesGeometry and GetLinksGeometry take. Duplicates in ids are kept.
		/// </summary>
		private IDictionary<int, HmIDCollection> ElementIDsByType(HmIDCollection ids)
		{
			IDictionary<int, HmIDCollection> idsByType = new Dictionary<int, HmIDCollection>();
			for (int index = 0; index < ids.Count; index++)
			{
				int typeID = DomainDataSet.DomainElementTypeID(ids[index]);
				if (!idsByType.ContainsKey(typeID))
				{
					idsByType[typeID] = new HmIDCollection();
				}
				idsByType[typeID].Add(ids[index]);
			}
			return idsByType;
		}

		private GeometryPoint PointOf(IDictionary<int, System.Collections.IDictionary> pointsByType, int id)
		{
			// Reads the point from the per-type lookup filled by GetNodesGeometry, indexing first
			// by the ID's element type and then by the ID.
			return (GeometryPoint)pointsByType[DomainDataSet.DomainElementTypeID(id)][id];
		}

		private void GetElementIdsFromConnectedCMDataList(IList<IConnectedCustomerMetersData> connectedCustomerMeterDataList, out IList<IConnectedCustomerMetersDataWithTap> connectedCustomerMetersWithTapList, out IList<IConnectedCustomerMetersDataWithDemandNode> connectedCustomerMetersWithDemandNodeList, out HmIDCollection customerMeterIds, out HmIDCollection tapIds, out HmIDCollection pipeIds)
		{
			// Each list is sized for the case where every entry is of one kind.
			int customerMeterCount = connectedCustomerMeterDataList.Count;
			connectedCustomerMetersWithTapList = new List<IConnectedCustomerMetersDataWithTap>(customerMeterCount);
			connectedCustomerMetersWithDemandNodeList = new List<IConnectedCustomerMetersDataWithDemandNode>(customerMeterCount);
			customerMeterIds = new HmIDCollection(customerMeterCount);
			tapIds = new HmIDCollection(customerMeterCount);
			pipeIds = new HmIDCollection(customerMeterCount);
            // These dictionaries act as seen-sets: an ID is appended to its collection only the
            // first time it appears, which keeps first-seen order.
            IDictionary<int, bool> customerMeters = new Dictionary<int, bool>(customerMeterCount);
            IDictionary<int, bool> taps = new Dictionary<int, bool>(customerMeterCount);
			IDictionary<int, bool> pipes = new Dictionary<int, bool>(customerMeterCount);
            for (int customerMeterIndex = 0; customerMeterIndex < customerMeterCount; customerMeterIndex++)
			{
				IConnectedCustomerMetersData connectedCustomerMeterData = connectedCustomerMeterDataList[customerMeterIndex];
				IConnectedCustomerMetersDataWithTap customerMeterWithTapData = connectedCustomerMeterData as IConnectedCustomerMetersDataWithTap;
				if (null != customerMeterWithTapData)
				{
					connectedCustomerMetersWithTapList.Add(customerMeterWithTapData);
					if(!customerMeters.ContainsKey(connectedCustomerMeterData.CustomerId))
					{
						customerMeterIds.Add(connectedCustomerMeterData.CustomerId);
						customerMeters.Add(connectedCustomerMeterData.CustomerId, true);
					}
					if(!taps.ContainsKey(customerMeterWithTapData.TapId))
					{
						tapIds.Add(customerMeterWithTapData.TapId);
						taps.Add(customerMeterWithTapData.TapId, true);
					}
					if(!pipes.ContainsKey(customerMeterWithTapData.PipeId))
					{
						pipeIds.Add(customerMeterWithTapData.PipeId);
						pipes.Add(customerMeterWithTapData.PipeId, true);
					}
				}
				else
				{
					// Demand-node entries are only listed; their IDs are not gathered because
					// their results need no geometry.
					connectedCustomerMetersWithDemandNodeList.Add(connectedCustomerMeterData as IConnectedCustomerMetersDataWithDemandNode);
				}

			}
		}
	}
}
