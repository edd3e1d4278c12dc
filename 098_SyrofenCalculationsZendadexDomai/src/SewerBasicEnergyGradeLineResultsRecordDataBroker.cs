/*
 * Supplies BasicEnergyGradeLineResults_EnergyGradeLine for sewer nodes by delegating to other
 * result brokers rather than reading values from the output itself. Boundary elements known to the
 * output reader report their hydraulic grade as the energy grade line. Junctions or outfalls with
 * a free outfall condition report the outflow-end energy grade line of one incoming pipe, chosen
 * by GetUpstreamPipeIDForOutfallBoundaryElement. Other elements, a closed reader or an
 * untranslatable time step give NaN, and the series method follows the same choice.
 */
using System;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Support.Support;

using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	/// <summary>
	/// SewerBasicEnergyGradeLineResultsRecordDataBroker is used to record energy grade line data for sewer nodes.
	/// </summary>
	public class SewerBasicEnergyGradeLineResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
        private WaterNodeRecordDataBroker m_IdahoNodeResultDataBroker;

		/// <summary>
		/// SewerBasicEnergyGradeLineResultsRecordDataBroker constructor.
		/// </summary>
        public SewerBasicEnergyGradeLineResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection, "BasicEnergyGradeLineResults")
		{
            m_IdahoNodeResultDataBroker = new WaterNodeRecordDataBroker(resultDataConnection);
		}

		// Overridden methods
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
            IGravityOutputReaderWrapper scenarioOutputReader =  (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = scenarioOutputReader.GetOutputReaderFor(scenarioID);

            if(outputReader.IsOpen())
			{
                // The other brokers receive the caller's step, not the translated hydraulic index,
                // and translate it themselves.
                int requestedTimeStep = timeStep;
                timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex( scenarioID, timeStep );
                // A step with no hydraulic result returns NaN before any element lookup.
                if(timeStep == -1)
                { 
                    return double.NaN;
                }
                else if(outputReader.IsBoundaryValid(elementID))
                {
                    // Reader boundaries are checked first, so the free-outfall rule applies only
                    // to elements the reader does not report as boundaries.
                    IResultRecordDataBroker bcDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
                    return bcDataBroker.GetValue(elementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade", requestedTimeStep);
                }
                else if(IsBoundaryElementOutfall(elementID) == true)
                {
                    // Free outfalls use the upstream pipe's energy grade line, again passing the
                    // caller's original step.
                    return GetUpstreamEGLForOutfallBoundaryElement(elementID, scenarioID, outputReader, requestedTimeStep);
                }
                else
				{
                    return double.NaN;
				}
			}
			else
			{
                return double.NaN;
            }
        }

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper scenarioOutputReader =  (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = scenarioOutputReader.GetOutputReaderFor(scenarioID);
			
			if(outputReader.IsOpen())
			{
                if(!(outputReader is SewerGravityEPSOutputReader))
                {
                    // For any reader other than the EPS reader, the series is a one-element array
                    // taken from GetValue at step 0.
                    return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                }

                // Only the energy grade line field gets a series; other field names fall to the
                // NaN array at the end.
                if(fieldTypeName == "BasicEnergyGradeLineResults_EnergyGradeLine" && outputReader is SewerGravityEPSOutputReader)
                {
                    double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int nSteps = uberTimeSteps.Length;
                    double[] fieldValues = NewValuesOverTimeArray(nSteps);
                    int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
                    double[] data = null;

                    if(outputReader.IsBoundaryValid(elementID))
                    {
                        IResultRecordDataBroker bcDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
                        return bcDataBroker.GetValuesOverTime(elementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade");
                    }
                    else if(IsBoundaryElementOutfall(elementID) == true)
                    {
                        return GetUpstreamEGLForOutfallBoundaryElementOverTime(elementID, scenarioID, outputReader);
                    }
                    
                    // Elements that are neither reader boundaries nor free outfalls reach this
                    // point with data still null, so they get the NaN array.
                    if(data == null)
                    {
                        return NaNDoubleArray(scenarioID);
                    }			

                    for(int i = 0; i < nSteps; i++)
                    {
                        int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex( scenarioID, i );
                        if(hydraulicTimeStep == -1)
                        { 
                            fieldValues[i] = double.NaN;
                        }
                        else
                        {
                            fieldValues[i] = data[hydraulicTimeStep];
                        }
                    }						

                    return fieldValues; 
                }
            }
         
			return NaNDoubleArray(scenarioID);
        }

		/// <summary>
		/// Same free-outfall test as in the depth broker, but the domain type is looked up here
		/// from the node ID.
		/// </summary>
		private bool IsBoundaryElementOutfall(int nodeID)
		{
			int domainElementType = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);

			bool isBoundaryType = (domainElementType == (int)DomainElementType.OutfallElementManager || domainElementType == (int)DomainElementType.Junction);
			if(isBoundaryType)
			{
				IField boundaryCondTypeField = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementType).DomainElementField("BoundaryConditionType","BoundaryCondition");
				if((int)boundaryCondTypeField.GetValue(nodeID) == (int)BoundaryConditionTypeEnum.FreeOutfallType)
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Picks the upstream pipe of an outfall. It takes the node's incoming links and drops the
        /// conduit the output header lists as the node's downstream conduit, then drops culverts.
        /// The first remaining link ID is returned, or -1 when none remain. For example, incoming
        /// links 12 (a culvert), 15 (the downstream conduit) and 18 give 18.
        /// </summary>
        private int GetUpstreamPipeIDForOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader)
        {
            HmIDCollection tempCollection = new HmIDCollection();

            HmIDCollection connectingLinks = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
            int downstreamConduitID = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
            int iCurID = 0;
            DomainElementType iDomainElementType;
            int nAdded = 0;

            if (connectingLinks.Count > 0)
            {
                for(int i = 0; i < connectingLinks.Count; i ++)
                {
                    iCurID = connectingLinks[i];
                    iDomainElementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(iCurID);

                    if (iCurID != downstreamConduitID && iDomainElementType != DomainElementType.Culvert)
                    {
                        tempCollection.Add(iCurID);  
                        nAdded += 1;
                    }
                }
            }

            if(tempCollection.Count > 0)
            {
                int index = tempCollection[0];
                return index;
            }

            return -1;
        }
        
        private double GetUpstreamEGLForOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, int timeStep)
        {
            int pipeId = GetUpstreamPipeIDForOutfallBoundaryElement( elementID, scenarioID, outputReader );
            // Callers treat any ID not above zero as no pipe, which covers the -1 returned when no
            // link qualifies. The pipe's outflow-end energy grade line is read with the caller's
            // untranslated step.
            if(pipeId > 0)
            {
                IResultRecordDataBroker pipeResultRecord = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");
                return (double)pipeResultRecord.GetValue(pipeId, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut", timeStep);
            }

            return double.NaN;
        }

        private double[] GetUpstreamEGLForOutfallBoundaryElementOverTime(int elementID, int scenarioID, IGravityOutputReader outputReader)
        {
            int pipeId = GetUpstreamPipeIDForOutfallBoundaryElement( elementID, scenarioID, outputReader );
            if(pipeId > 0)
            {
                IResultRecordDataBroker pipeResultRecord = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");
                // The pipe broker's series is returned as it comes; with no qualifying pipe the
                // result is the NaN array.
                return (double[])pipeResultRecord.GetValuesOverTime(pipeId, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut");
            }

            return NaNDoubleArray(scenarioID);
        }
	}
}
