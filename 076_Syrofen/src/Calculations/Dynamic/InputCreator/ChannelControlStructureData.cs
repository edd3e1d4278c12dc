/*
 * Answers per-channel questions about control structures at channel ends. It reads structure flags
 * and ids from the network input and gets structure details from InputData's link control
 * structure data. GetChannelInvertAtNodeForParsing gives the invert a parser should use at a
 * channel end; when a structure sits at that end, the value is raised slightly above the
 * structure's lowest invert. Other methods test whether an end has a structure or is the start
 * end, and total the weirs and orifices over active channels. The total stops with a fatal error
 * when a flagged structure is missing. All of them rely on InputData already being built.
 */
using System;
using ModelingObjects = Syrofen.Domain.ModelingObjects;
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	/// <summary>
	/// Invert must be lower than the elevation of control structure
    /// </summary>
    public class ChannelControlStructureData : ElementInputDataBase
	{        
        /// <summary>
        /// Added to a structure's lowest invert before it is returned for parsing, so the parsed
        /// channel invert sits just above the structure; for example a lowest invert of 100.0
        /// becomes 100.1.
        /// </summary>
        const double InvertIncreaseOfControlForParsing = 0.1;

        #region constructor
        /// <summary>
        /// Passes everything to the base class; NetworkInput, InputData, ScenarioId and
        /// ValidateDetailedData, which the methods below read, come from there.
        /// </summary>
        public ChannelControlStructureData(int scenarioId,
            ModelingObjects.Dynamic.DomainNetworkElementInput networkinput, ModelingObjects.Dynamic.SupportElementElementInput supportinput, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool validateDetailedData)
            :
            base(scenarioId, networkinput, supportinput, inputData, userNotificationList, numericFormatterMap, validateDetailedData)
        {
            //nothing
        }
        #endregion


        #region public method

        /// <summary>
        /// Returns the natural channel invert at the node unless the node is an end that carries a
        /// control structure; then it returns the structure's lowest invert plus the parsing
        /// offset. The node is checked against the channel's topology ends only when the channel
        /// has a structure at one end at least; otherwise any node id gets the natural invert.
        /// </summary>
        public double GetChannelInvertAtNodeForParsing(int channelId, int nodeId)
        {
            // If the data set has no start-structure field, no channel is treated as having
            // structures and the natural invert is used.
            if (IsDomainElementFieldAvailable(this.NetworkInput.DomainDataSet, "Physical_HasStartControlStructure", "Physical", "Conduit"))
            {
                if ((this.NetworkInput.ChannelElementInput().Physical_HasStartControlStructure(channelId)) ||
                    (this.NetworkInput.ChannelElementInput().Physical_HasStopControlStructure(channelId)))
                {                    
                    int startNodeId = this.NetworkInput.ChannelElementInput().HMITopologyStartNodeID(channelId);
                    int stopNodeId = this.NetworkInput.ChannelElementInput().HMITopologyStopNodeID(channelId);

                    // Start is tested before stop, so a channel whose start and stop node ids are
                    // equal is handled as its start end.
                    if (startNodeId == nodeId)
                    {
                        Garvivik.Validation.StructurePositions position = Garvivik.Validation.StructurePositions.Start;
                        if (!this.NetworkInput.ChannelElementInput().Physical_HasStartControlStructure(channelId))
                        {
                            // The channel has a structure only at its stop end, so this start end
                            // keeps its natural invert.
                            return this.InputData.GetNaturalChannelInvertAtNode(channelId, nodeId);
                        }
                        else
                        {
                            int controlStrucId = this.NetworkInput.ChannelElementInput().Physical_StartControlStructureID(channelId);
                            // Looks up the lowest invert of the start structure through
                            // InputData's link control structure data.
                            double newInvert = GetLowestInvertInControlStructure(channelId, nodeId, position, controlStrucId);
                            if (ValidateDetailedData)
                            {
                                if (this.InputData.GetNaturalChannelInvertAtNode(channelId, nodeId) > newInvert)
                                {
                                    
                                }
                            }

                            return newInvert + InvertIncreaseOfControlForParsing;
                        }
                    }
                    else if (stopNodeId == nodeId)
                    {
                        Garvivik.Validation.StructurePositions position = Garvivik.Validation.StructurePositions.Stop;
                        if (!this.NetworkInput.ChannelElementInput().Physical_HasStopControlStructure(channelId))
                        {
                            // The channel has a structure only at its start end, so this stop end
                            // keeps its natural invert.
                            return this.InputData.GetNaturalChannelInvertAtNode(channelId, nodeId);
                        }
                        else
                        {
                            int controlstructureId = this.NetworkInput.ChannelElementInput().Physical_StopControlStructure(channelId);
                            double newInvert = GetLowestInvertInControlStructure(channelId, nodeId, position, controlstructureId);

                            if (ValidateDetailedData)
                            {
                                if (this.InputData.GetNaturalChannelInvertAtNode(channelId, nodeId) > newInvert)
                                {
                                }
                            }

                            return newInvert + InvertIncreaseOfControlForParsing;
                        }
                    }
                    else
                    {
                        // Reached only when the channel has a structure at some end and the node
                        // is neither of its topology ends.
                        throw new Exception("ChannelControlStructureData::GetChannelInvertAtNodeForParsing() : nodeId not start node Id or stop node Id of the channle.");
                    }

                }
                else
                {
                    return this.InputData.GetNaturalChannelInvertAtNode(channelId, nodeId);
                }
            }
            else
            {
                return this.InputData.GetNaturalChannelInvertAtNode(channelId, nodeId);
            }
        }


        /// <summary>
        /// Reports whether the given end of the channel has a control structure, testing start
        /// before stop like the invert method; a node that is neither end throws, even when the
        /// channel has no structures.
        /// </summary>
        public bool CheckChannelIfThereIsControlStructureAtNode(int channelId, int nodeId)
        {
            int startNodeId = this.NetworkInput.ChannelElementInput().HMITopologyStartNodeID(channelId);
            int stopNodeId = this.NetworkInput.ChannelElementInput().HMITopologyStopNodeID(channelId);

            if (startNodeId == nodeId)
            {
                return this.NetworkInput.ChannelElementInput().Physical_HasStartControlStructure(channelId);
            }
            else if (stopNodeId == nodeId)
            {
                return this.NetworkInput.ChannelElementInput().Physical_HasStopControlStructure(channelId);
            }
            else
            {
                throw new Exception("CheckChannelIfThereIsControlStructureAtNode() method, node is not connected to the channel.");
            }
            
        }        

        #endregion

        #region private method

        /// <summary>
        /// Returns the lowest invert recorded for the control structure with the given id, as held
        /// by InputData's link control structure data.
        /// </summary>
        private double GetLowestInvertInControlStructure(int channelId, int nodeId, Syrofen.Garvivik.Validation.StructurePositions position, int controlStrucId)
        {
            return
            this.InputData.LinkControlStructureData.GetLowestInvertInControlStructure(controlStrucId);            
        }      


        /// <summary>
        /// Sums weir and orifice counts over the start and stop structures of every active channel.
        /// For example, one channel whose start structure has 2 weirs and 1 orifice plus another
        /// whose stop structure has 3 orifices give 2 weirs and 4 orifices. Both outputs are zeroed
        /// first. A channel flagged with a structure whose id is not positive or names no element
        /// in the data set ends the count with a fatal error.
        /// </summary>
        public void GetNumberOfWeirsAndOrifices(out int numOfWeirs, out int numOfOrifices)
        {
            numOfWeirs = 0;
            numOfOrifices = 0;

            Syrofen.Support.Support.HmIDCollection allChannels = NetworkInput.DomainDataSet.ChannelElementManager.ElementIDs();
            int count = allChannels.Count;
            for (int i = 0; i < count; i++)
            {
                int channelId = allChannels[i];
                // Inactive channels add nothing and are not checked for missing structures.
                if (!NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(channelId)) continue;                
                
                if (NetworkInput.ChannelElementInput().Physical_HasStartControlStructure(channelId))
                {
                    int startCsId = NetworkInput.ChannelElementInput().Physical_StartControlStructureID(channelId);
                    // A non-positive id means no structure is set; Exists rejects an id that names
                    // no element in the data set.
                    if (startCsId > 0 && NetworkInput.DomainDataSet.Exists(startCsId))
                    {
                        int numOfWeirInOneStructure;
                        int numOfOriceInOneStructure;

                        //InputData is already created by now.
                        this.InputData.LinkControlStructureData.GetNumberOfWeirsAndOrificesInOneStructure(startCsId,
                            out numOfWeirInOneStructure,
                            out numOfOriceInOneStructure);

                        numOfWeirs += numOfWeirInOneStructure;
                        numOfOrifices += numOfOriceInOneStructure;

                    }
                    else
                    {
                        IUserNotification notification =
                        new CalculationUserNotification(
                            4,
                            NotificationLevel.Error,
                            "NoChannelStartStructureSpecifiedOrDoesNotExist",
                            "HydraulicsValidationSource",
                            channelId, string.Empty,
                            this.ScenarioId);

                        // The notification travels inside the exception instead of going into the
                        // user notification list, so the caller receives it with the exception and
                        // gets no counts.
                        throw new EngineFatalErrorException(new IUserNotification[] { notification });
                    }
                }
                // Tested independently of the start structure, so a channel with structures at
                // both ends contributes both.
                if (NetworkInput.ChannelElementInput().Physical_HasStopControlStructure(channelId))
                {
                    int stopCsId = NetworkInput.ChannelElementInput().Physical_StopControlStructure(channelId);
                    if (stopCsId > 0 && NetworkInput.DomainDataSet.Exists(stopCsId))
                    {
                        int numOfWeirInOneStructure;
                        int numOfOriceInOneStructure;

                        //InputData is already created by now.
                        this.InputData.LinkControlStructureData.GetNumberOfWeirsAndOrificesInOneStructure(stopCsId,
                            out numOfWeirInOneStructure,
                            out numOfOriceInOneStructure);

                        numOfWeirs += numOfWeirInOneStructure;
                        numOfOrifices += numOfOriceInOneStructure;
                    }
                    else
                    {
                        IUserNotification notification =
                        new CalculationUserNotification(
                            4,
                            NotificationLevel.Error,
                            "NoChannelStopStructureSpecifiedOrDoesNotExist",
                            "HydraulicsValidationSource",
                            channelId, string.Empty,
                            this.ScenarioId);

                        throw new EngineFatalErrorException(new IUserNotification[] { notification });
                    }
                }


            }
        }

        /// <summary>
        /// Returns true for the channel's topology start node and false for its stop node; any
        /// other node is decided by InputData.CheckIfNodeIsLinkStartNode from the same two end ids.
        /// </summary>
        public bool CheckIfNodeIsChannelStartNode(int channelId, int nodeId)
        {
            bool isLinkStartNode;
            int topStartNodeId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(channelId);
            int topStopNodeId = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(channelId);

            if (topStartNodeId == nodeId)
            {
                isLinkStartNode = true;
            }
            else if (topStopNodeId == nodeId)
            {
                isLinkStartNode = false;
            }
            else
            {
                int castartNodeID = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(channelId);
                int caendNodeID = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(channelId);
                isLinkStartNode = InputData.CheckIfNodeIsLinkStartNode(nodeId, castartNodeID, caendNodeID);
            }
            return isLinkStartNode;

        }
        #endregion
    }
}
