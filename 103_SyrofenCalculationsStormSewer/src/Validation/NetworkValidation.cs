using System;
using System.Collections;
using System.Globalization;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Hydraulics.HeadLossMethods;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Validation
{
	/// <summary>
	/// The network checks of a gravity run: elements the network parser left out, loops, a
	/// network without outfall or conduit, and structure inverts that do not agree with the
	/// benching of the structure. Elements are named "id:label" in the messages, ten at most.
	/// </summary>
	public class NetworkValidation : ElementValidationBase, INetworkValidation
	{
		private const int NumOfElementsToShow = 10;
		/// <summary>Inverts closer than this (model units) agree.</summary>
		private const double InvertTolerance = 0.001;

		public NetworkValidation(int scenarioId, IList userNotifications, IModelingElementManager conduitManager)
			: base(scenarioId, userNotifications, conduitManager)
		{
		}

		public void CreateDisconnectedElementUserNotification(IEngineDataLoader engineReader, DWNetworkParser dwParser)
		{
			for (int i = 0; i < dwParser.NumberOfIsolatedNodes; i++)
			{
				CreateUserNotification(NotificationLevel.Error, dwParser.GetIsolatedNodeId(i), MessageKeys.STMThereAreDisconnectedElements.ToString(), true);
			}
			for (int i = 0; i < dwParser.NumberOfIsolatedEdges; i++)
			{
				CreateUserNotification(NotificationLevel.Error, dwParser.GetIsolatedEdgeId(i), MessageKeys.STMThereAreDisconnectedElements.ToString(), true);
			}
		}

		/// <summary>
		/// Names the first conduit of each loop the parser found.
		/// </summary>
		public void CreateLoopedNetworkUserNotification(IEngineDataLoader engineReader, DWNetworkParser dwParser, string product)
		{
			string message = string.Empty;
			for (int i = 0; i < dwParser.NumberOfLoops && i < NumOfElementsToShow; i++)
			{
				IHBranch loopBranch = dwParser.GetLoop(i);
				if (loopBranch.NumberOfEdges == 0)
				{
					continue;
				}
				if (message.Length > 0)
				{
					message += ", ";
				}
				message += ElementName(loopBranch.GetEdgeID(0));
			}
			if (message.Length > 0)
			{
				CreateLoopInNetworkUserNotification(message, product);
			}
		}

		public void CreateDisconnectedNetworkUserNotification(int numberOfDisconnectedNodes, string nodeLabelIds)
		{
			CreateUserNotification(NotificationLevel.Warning, 0, MessageKeys.CSDDisconnectedNetwork.ToString(), string.Empty,
				new object[] { numberOfDisconnectedNodes, nodeLabelIds }, true);
		}

		public void CreateLoopInNetworkUserNotification(string conduitInLoops, string product)
		{
			CreateUserNotification(NotificationLevel.Error, 0, MessageKeys.STMThereIsLoopInNetwork.ToString(), string.Empty,
				new object[] { conduitInLoops, product }, true);
		}

		public void CreateStructureAndPipeInvertNotAgreeBenchingTypeUserNotification(int elementId)
		{
			CreateUserNotification(NotificationLevel.Warning, elementId, MessageKeys.STMStructurePipeInvertNotAgreeBenchingType.ToString(), true);
		}

		public void CreateNoOutfallUserNotification()
		{
			CreateUserNotification(NotificationLevel.Error, 0, MessageKeys.CSDNoOutfallOrStorage.ToString(), true);
		}

		public void CreateNoConduitUserNotification()
		{
			CreateUserNotification(NotificationLevel.Error, 0, MessageKeys.PPKNoLinks.ToString(), true);
		}

		/// <summary>
		/// Checks each manhole of the network against the conduit that leaves it.
		/// </summary>
		public void ValidateNodePipeInvertWithBenchingTypeInValidation(IEngineDataLoader engineReader, GVFNetwork gvfNetwork)
		{
			foreach (object node in gvfNetwork.NodeList)
			{
				GVFManhole manhole = node as GVFManhole;
				if (manhole == null)
				{
					continue;
				}
				foreach (GVFConduit conduit in gvfNetwork.PipeList)
				{
					if (conduit.StartNodeID == manhole.HmiID)
					{
						double rise = conduit.ConduitSection != null ? conduit.ConduitSection.Rise : 0.0;
						ValidateOneNodeBenchingType(manhole, GetConduitUpstreamInvert(manhole.HmiID, conduit), rise, engineReader);
						break;
					}
				}
			}
		}

		public GVFManhole GetManholeNode(int nodeId, GVFNetwork gvfNetwork)
		{
			foreach (object node in gvfNetwork.NodeList)
			{
				GVFManhole manhole = node as GVFManhole;
				if (manhole != null && manhole.HmiID == nodeId)
				{
					return manhole;
				}
			}
			return null;
		}

		public GVFConduit GetConduit(int conduitId, GVFNetwork gvfNetwork)
		{
			foreach (GVFConduit conduit in gvfNetwork.PipeList)
			{
				if (conduit.HmiID == conduitId)
				{
					return conduit;
				}
			}
			return null;
		}

		public double GetConduitUpstreamInvert(int upstreamNodeId, GVFConduit conduit)
		{
			return conduit.StartNodeID == upstreamNodeId ? conduit.StartInvertElevation : conduit.StopInvertElevation;
		}

		/// <summary>
		/// A depressed floor lies below the invert of the conduit that leaves the structure; a flat,
		/// benched or improved floor lies at it. A structure without benching is not checked.
		/// </summary>
		public void ValidateOneNodeBenchingType(GVFManhole node, double downConduitUpInvert, double downConduitRise, IEngineDataLoader engineReader)
		{
			bool agrees;
			switch (node.Hec22BenchingType)
			{
				case Hec22BenchingType.None:
					return;
				case Hec22BenchingType.DepressedFloor:
					agrees = node.InvertElevation < downConduitUpInvert - InvertTolerance;
					break;
				default:
					agrees = Math.Abs(node.InvertElevation - downConduitUpInvert) <= InvertTolerance;
					break;
			}
			if (!agrees)
			{
				CreateStructureAndPipeInvertNotAgreeBenchingTypeUserNotification(node.HmiID);
			}
		}

		private string ElementName(int id)
		{
			IDomainDataSet dataSet = ModelingElementManager.DomainDataSet;
			string label = (string)dataSet.DomainElementManager(dataSet.DomainElementTypeID(id)).ModelingElementField("Label").GetValue(id);
			return id.ToString(CultureInfo.InvariantCulture) + ":" + label;
		}
	}
}
