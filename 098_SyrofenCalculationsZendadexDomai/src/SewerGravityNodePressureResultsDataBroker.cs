/*
 * Serves the total pumped flow result of the GVF pressure node record for gravity sewer elements.
 * A single value is read from a SewerGravityOutputReader at a translated time step, and an outfall
 * boundary's value is summed from its filtered incoming links. Over time, an EPS reader gives a
 * zero-filled array sized from the element's time step count. Other fields and closed readers fall
 * back to NaN or to the base class.
 */
using System;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerGravityNodePressureResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        #region Constructors
        public SewerGravityNodePressureResultsDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "GVFPressureNodeResults")
        {
        }

        #endregion
        #region Public Functions

        /// <summary>
        /// Only a SewerGravityOutputReader and the total pumped flow field produce a value. Every
        /// other case returns NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(
                scenarioID);

            GravityOutputReaderBase outputReader = readerWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                if (outputReader is SewerGravityOutputReader)
                {
                    var gravityResultDataConnection =
                        (ZendadexResultDataConnection)StormSewerResultDataConnection;
                    // The time step is translated for this element, and -1 means there is no
                    // matching result step.
                    timeStep = gravityResultDataConnection.GetTranslatedTimeStepIndex(scenarioID, elementID, timeStep, false);
                    if (timeStep == -1)
                        return double.NaN;

                    if (fieldTypeName == "GVFPressureNodeResults_TotalPumpedFlow")
                    {
                        if (outputReader.IsGravityNodeValid(elementID))
                        {
                            return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
                        }
                        else if (outputReader.IsBoundaryValid(elementID))
                        {
                            return outputReader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, fieldTypeName);
                        }
                        else if (outputReader.IsConduitValid(elementID))
                        {
                            return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
                        }
                        else if (IsBoundaryElementOutfall(elementID))
                        {
                            // An outfall has no pumped flow of its own, so the values of its
                            // incoming links are summed.
                            return GetTotalPumpedFromOutfallBoundaryElement(elementID, scenarioID, outputReader, fieldTypeName);
                        }
                    }
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// A non-EPS reader gives a one-element array from GetValue at step 0. Under EPS, total
        /// pumped flow is reported as zeros rather than read from the results.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(
                scenarioID);

            GravityOutputReaderBase outputReader = readerWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                if (!(outputReader is SewerGravityEPSOutputReader))
                {
                    return new[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                }
                if ((fieldTypeName == "GVFPressureNodeResults_TotalPumpedFlow")&& (outputReader is SewerGravityEPSOutputReader))
                {
                   return this.ZeroDoubleArray(scenarioID,elementID);
                }
            }

            // This is reached for a closed reader and for every field other than total pumped flow
            // under EPS.
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }

        /// <summary>
        /// True only for a node of outfall or boundary condition element type whose boundary
        /// condition type is Outfall.
        /// </summary>
        bool IsBoundaryElementOutfall(int nodeID)
        {
            int domainID = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
            if (domainID == (int)DomainElementType.OutfallElementManager || domainID == (int)DomainElementType.BoundaryCondition)
            {
                var domainTypeField =
                    ResultDataConnection.DomainDataSet.DomainElementManager(domainID).DomainElementField(
                       "BoundaryConditionType", "BoundaryCondition");

                var boundaryType = (BoundaryConditionTypeEnum)domainTypeField.GetValue(nodeID);

                if (boundaryType == BoundaryConditionTypeEnum.Outfall)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Uses the same link filter as the flow summary broker: the header's downstream conduit
        /// and any Pipe links are dropped. No remaining links gives 0.
        /// </summary>
        double GetTotalPumpedFromOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, string fieldName)
        {
            var incomingLinkIDs = new HmIDCollection();
            HmIDCollection incomingLinkIDsAll = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
            int outBoundaryDownstreamConduitID = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
            int incomingLinkID = 0;
            DomainElementType incomingLinkDomainType;
            int incomingLinkIndex = 0;
            if (incomingLinkIDsAll.Count > 0)
            {
                for (int index = 0; index < incomingLinkIDsAll.Count; index++)
                {
                    incomingLinkID = incomingLinkIDsAll[index];
                    incomingLinkDomainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(incomingLinkID);
                    if (incomingLinkID != outBoundaryDownstreamConduitID && incomingLinkDomainType != DomainElementType.Pipe)
                    {
                        incomingLinkIDs.Add(incomingLinkID);
                        incomingLinkIndex++;
                    }
                }

            }
            double sumInflow = 0;
            foreach (var incomingLinkID2 in incomingLinkIDs)
            {
                // Each link is read at step 0, which GetValue translates again for that link.
                sumInflow += (double)GetValue(incomingLinkID2, scenarioID, fieldName, 0);
            }
            return sumInflow;
        }

        /// <summary>
        /// Builds an array of zeros, which is the C# default for a new double array. Its length
        /// follows the element: a fixed head node uses the pressure results reader's time step
        /// count, and anything else uses the EPS header's hydraulic time step count.
        /// </summary>
        double[] ZeroDoubleArray(int scenarioID, int elementID)
        {
            double[] returnValues = null;

            int taskCount = 0;

            int domainElementTypeID = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (domainElementTypeID == (int)Syrofen.Domain.DomainElementType.FixedHeadNode)
            {
                PressureResultsReader outputReader =  
                    ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
                taskCount = outputReader.TimeSteps.Length;
            }
            else
            {
                var readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(
                    scenarioID);

                GravityOutputReaderBase outputReader = readerWrapper.GetOutputReaderFor(scenarioID);

                // The EPS header cast holds because this is reached only when the reader is a
                // SewerGravityEPSOutputReader.
                taskCount = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
            }

            returnValues = new double[taskCount];

            return returnValues;
        }
        #endregion
    }
}
