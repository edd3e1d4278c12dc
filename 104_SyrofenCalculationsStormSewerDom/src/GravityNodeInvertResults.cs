/*
 * Reports, for a scenario, the invert elevations of up to five links that meet a gravity node,
 * each taken at the end touching that node. GetValue checks the output reader, admits nodes the
 * reader knows plus free outfalls, and maps the five field names to link positions 0 to 4.
 * GetInvertElevation orders the node's links with incoming first and reads each link's inverts
 * through DataBrokerHelperLibrary.
 */
using System;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
	public class GravityNodeInvertResults : StormSewerResultRecordDataBrokerBase
	{
		public GravityNodeInvertResults(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection, "GVFGravityNodeInvertResults")
		{

		}

		#region Overrides of StormSewerResultRecordDataBrokerBase

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper) StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
			
			if (!outputReader.IsOpen())
			{
				return double.NaN;
			}

			// Free outfalls are admitted even when the reader does not list them as gravity nodes
			// or boundaries.
			bool isOutfall = IsBoundaryElementOutfall(elementID);
			if (outputReader.IsGravityNodeValid(elementID) || outputReader.IsBoundaryValid(elementID) || isOutfall)
			{
				switch (fieldTypeName)
				{
					// Field suffixes 1 to 5 map to list positions 0 to 4.
					case "GVFGravityNodeInvertResults_InvertInElevation1":
						return GetInvertElevation(0, elementID, scenarioID, outputReader);
					case "GVFGravityNodeInvertResults_InvertInElevation2":
						return GetInvertElevation(1, elementID, scenarioID, outputReader);
					case "GVFGravityNodeInvertResults_InvertInElevation3":
						return GetInvertElevation(2, elementID, scenarioID, outputReader);
					case "GVFGravityNodeInvertResults_InvertInElevation4":
						return GetInvertElevation(3, elementID, scenarioID, outputReader);
					case "GVFGravityNodeInvertResults_InvertInElevation5":
						return GetInvertElevation(4, elementID, scenarioID, outputReader);
					default:
						return new IndexOutOfRangeException(fieldTypeName);
				}
			}

			return Double.NaN;
		}

		#endregion

		/// <summary>
		/// Lists the node's incoming links, then its outgoing links, leaving out the node's
		/// downstream conduit from the output header and any diverted receiving links. Example:
		/// incoming 3 and 4 plus outgoing 9, the downstream conduit, and 10 give [3, 4, 10] with
		/// two incoming. Index 2 returns link 10's upstream invert, and index 3 returns NaN.
		/// </summary>
		private double GetInvertElevation(int index, int elementID, int scenarioID, IGravityOutputReader outputReader)
		{
			HmIDCollection coll = new HmIDCollection();
			HmIDCollection incomingLinksAll = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
			HmIDCollection outgoingLinksAll = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);

			int coduitLinkIndex = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);

			int linkID = 0;
			DomainElementType domainElementType;

			int incomingLinksQty = 0;
			if (incomingLinksAll.Count > 0)
			{
				for (int i = 0; i < incomingLinksAll.Count; i++)
				{
					linkID = incomingLinksAll[i];
					domainElementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);					

					if (linkID != coduitLinkIndex && domainElementType != DomainElementType.DivertedLinkReceiving)
					{
						coll.Add(linkID);
						// Counts only the incoming links kept, which marks where the outgoing
						// positions begin in the list.
						incomingLinksQty++;
					}
				}
			}

			if (outgoingLinksAll.Count > 0)
			{
				for (int i = 0; i < outgoingLinksAll.Count; i++)
				{
					linkID = outgoingLinksAll[i];
					domainElementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);					

					if (linkID != coduitLinkIndex && domainElementType != DomainElementType.DivertedLinkReceiving)
					{
						coll.Add(linkID);
					}
				}
			}

			int startID;
			int stopID;
			double invertUp = 0f;
			double invertDown = 0f;
			if (coll.Count > index)
			{
				linkID = coll[index];
				DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet, linkID, scenarioID, out invertUp, out invertDown, out startID, out stopID);

				// An incoming link meets the node at its downstream end and an outgoing link at
				// its upstream end, so the matching invert is returned.
				if (index < incomingLinksQty)
					return invertDown;
				else
					return invertUp;
			}

			return double.NaN;
		}

		/// <summary>
		/// True only for outfall or headwall elements whose boundary condition type is free
		/// outfall.
		/// </summary>
		private bool IsBoundaryElementOutfall(int nodeID)
		{
			int nodeElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);

			bool isOutfall = (nodeElementTypeID == (int)DomainElementType.OutfallElementManager || nodeElementTypeID == (int)DomainElementType.Headwall);

			if (isOutfall)
			{
				IField nodeTypeField = ResultDataConnection.DomainDataSet.DomainElementManager(nodeElementTypeID).DomainElementField(
					"BoundaryConditionType",
					StandardAlternativeName.BoundaryCondition);
				
				int nodeType = (int)nodeTypeField.GetValue(nodeID);
				if (nodeType == (int)BoundaryConditionTypeEnum.FreeOutfallType)
				{
					return true;
				}
			}

			return false;
		}
	}
}
