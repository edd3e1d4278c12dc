/*
 * Supplies the BasicDepthResults_Depth value for sewer elements, either at one time step or as a
 * series over the scenario's uber time steps. Each request gets the scenario's gravity output
 * reader and picks a source by element kind. Pipes report their inflow-end bounding depth and
 * gravity nodes the outflow depth. Tanks report a depth derived from the hydraulic grade broker
 * and clipped by GetTankMaxDepth, and other boundaries use the reader's own boundary result. Free
 * outfalls take the outflow depth of their first incoming gravity pipe. Any other element, a
 * closed reader, another field name or an untranslatable time step yields NaN.
 */
using System;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Support.Support;

using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	/// <summary>
	/// SewerBasicDepthsResultsRecordDataBroker is used to overide the basic depths related to tanks and outfall types.
	/// </summary>
	public class SewerBasicDepthsResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
        /// <summary>
        /// Tank fields looked up once in the constructor from the tank element manager; the tank
        /// branches and GetTankMaxDepth read per-element values from them.
        /// </summary>
        private IUnitizedField m_BaseElevationField;
        private IUnitizedField m_MaxElevationField;
        private IUnitizedField m_MaxLevelField;
        private IField m_OperatingRangeTypeField;

		/// <summary>
		/// SewerBasicDepthsResultsRecordDataBroker custom constructor not requiring input of basic element id list.  All valid elements of this type will be built.
		/// </summary>
		/// <param name="resultDataConnection">Result data connection used to add the record to.</param>
		public SewerBasicDepthsResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection, "BasicDepthResults")
		{
            m_BaseElevationField = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.Tank ).DomainElementField( "Physical_TankBaseElevation", "Physical" );
            m_MaxElevationField = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.Tank ).DomainElementField( "Physical_TankMaximumElevation", "Physical" );
            m_MaxLevelField = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.Tank ).DomainElementField( "Physical_TankMaximumLevel", "Physical" );
            m_OperatingRangeTypeField = ResultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.Tank ).DomainElementField( "OperatingRangeType", "Physical" );
		}
        
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper scenarioOutputReader =  (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = scenarioOutputReader.GetOutputReaderFor(scenarioID);

            if(outputReader.IsOpen())
			{
                // The caller's step is mapped to an index into the hydraulic output. A result of
                // -1 means that step has no hydraulic result, so NaN is returned before any
                // element lookup.
                int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex( scenarioID, timeStep );
                if(hydraulicTimeStep == -1)
                { 
                    return double.NaN;
                }

                // Fetched once and used by the tank and outfall branches below.
                int domainElementID = StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
                if(fieldTypeName == "BasicDepthResults_Depth")
				{
					// Pipes are conduits in the output, so their depth is read as the bounding
					// depth at the pipe's inflow end.
					if(StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Pipe)
					{
                        return outputReader.GetDoubleResult(hydraulicTimeStep, ElementResultType.Conduit, elementID, "BoundingDepthResults_DepthIn");
					}
					// The checks run in order: pipe, then gravity node, then reader boundary, then
					// junction or outfall, so an element matching an earlier test never reaches a
					// later one.
					if(outputReader.IsGravityNodeValid(elementID))
					{
                        // A gravity node with no connected gravity pipe has no conduit depth to
                        // report, so it yields NaN.
                        if(!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                        {
                            return double.NaN;
                        }
    
                        return outputReader.GetDoubleResult(hydraulicTimeStep, ElementResultType.Conduit, elementID, "BoundingDepthResults_DepthOut");
					}
					else if(outputReader.IsBoundaryValid(elementID))
					{
                        // Tank depth is taken from the hydraulic grade and clipped to the
                        // maximum depth above the base. For example, a grade of 105.2 over a base
                        // of 100.0 gives 5.2, but with a maximum depth of 4.0 the result is 4.0.
                        if(domainElementID == (int)DomainElementType.Tank)
                        {
                            IResultRecordDataBroker dataBroker = ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
                            // The grade broker receives the caller's untranslated time step, not
                            // hydraulicTimeStep.
                            double rendatia = (double)dataBroker.GetValue(elementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade", timeStep);

                            double maxDepth = GetTankMaxDepth(elementID, scenarioID);
                            double baseElevation = m_BaseElevationField.GetDoubleValue(elementID);                    
                            double unclippedDepth = rendatia - baseElevation;

                            return Math.Min(maxDepth, unclippedDepth);
                        }
                        else
						    return outputReader.GetDoubleResult(hydraulicTimeStep, ElementResultType.Boundary, elementID, fieldTypeName);
					}
                    else if(domainElementID == (int)DomainElementType.Junction || domainElementID == (int)DomainElementType.OutfallElementManager)
					{		
						// Only junctions and outfalls whose boundary condition is a free outfall
						// get a depth. It is the downstream-end depth of the first incoming
						// gravity pipe, read through the BoundingDepthResults broker with the
						// caller's time step. With no incoming gravity pipe, or any other boundary
						// condition, the result is NaN.
						if(IsBoundaryElementOutfall(elementID, domainElementID))
						{
							HmIDCollection connectedPipes = ((ZendadexResultDataConnection)ResultDataConnection).GetIncomingGravityPipes(elementID, scenarioID);
							if(connectedPipes.Count > 0)
							{
								IResultRecordDataBroker pipeDataBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
                                return (double)pipeDataBroker.GetValue(connectedPipes[0], scenarioID, "BoundingDepthResults_DepthOut", timeStep);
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
			else
			{
				return double.NaN;
			}
        }

        /// <summary>
        /// A series is produced only for the depth field from an open EPS output reader; any other
        /// case returns the NaN array from NaNDoubleArray.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper scenarioOutputReader =  (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = scenarioOutputReader.GetOutputReaderFor(scenarioID);
            
            if(outputReader.IsOpen() && fieldTypeName == "BasicDepthResults_Depth" && outputReader is SewerGravityEPSOutputReader)
			{
                // fieldValues has one slot per uber time step, while data, once chosen below, is
                // indexed by hydraulic time step and remapped in the final loop.
                double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                int nSteps = uberTimeSteps.Length;
                double[] fieldValues = new double[nSteps];

                int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
				double[] data = null;

                int domainElementID = StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
                if(domainElementID == (int)DomainElementType.Pipe)
                {
                    // The branches choose data from the same sources GetValue uses for a single
                    // step.
                    data = outputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, "BoundingDepthResults_DepthIn");
                }
				else if(outputReader.IsGravityNodeValid(elementID))
				{
                    if(!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection( elementID ))
                    {
                        return NaNDoubleArray(scenarioID);
                    }
                        
                    data = outputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, "BoundingDepthResults_DepthOut");
				}
				else if(outputReader.IsBoundaryValid(elementID))
				{
                    if(domainElementID == (int)DomainElementType.Tank)
                    {
                        IResultRecordDataBroker dataBroker = ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
                        // The tank series is computed from the grade broker's series and returned
                        // directly, skipping the uber-to-hydraulic remapping below, so its length
                        // is whatever the grade broker returns. Each entry uses the same clipping
                        // as GetValue.
                        double[] hydraulicGrades = (double[])dataBroker.GetValuesOverTime(elementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade");

                        double maxDepth = GetTankMaxDepth(elementID, scenarioID);
                        double baseElevation = m_BaseElevationField.GetDoubleValue(elementID);                    
                        double[] unclippedDepth = hydraulicGrades;

                        for(int i = 0; i < hydraulicGrades.Length; i++)
                        {
                            unclippedDepth[i] = Math.Min( maxDepth, hydraulicGrades[i] - baseElevation );
                        }

                        return unclippedDepth;
                    }
                    else
					    data = outputReader.GetDoublesOverTime(ElementResultType.Boundary, elementID, fieldTypeName);
				}
                else if(domainElementID == (int)DomainElementType.OutfallElementManager || domainElementID == (int)DomainElementType.Junction)
				{		
					if(IsBoundaryElementOutfall(elementID, domainElementID))
					{
						HmIDCollection connectedPipes = ((ZendadexResultDataConnection)ResultDataConnection).GetIncomingGravityPipes(elementID, scenarioID);
						if(connectedPipes.Count > 0)
						{
							IResultRecordDataBroker pipeDataBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
							// The pipe broker's series is returned as it comes. Non-free outfalls,
							// or outfalls with no incoming gravity pipe, fall through to the NaN
							// array.
							return (double[])pipeDataBroker.GetValuesOverTime(connectedPipes[0], scenarioID, "BoundingDepthResults_DepthOut");
						}
					}
					return NaNDoubleArray(scenarioID);
				}
                if(data == null)
                {
                    return NaNDoubleArray(scenarioID);
				}	

                for(int i = 0; i < nSteps; i++)
                {
                    // Each uber step is mapped to a hydraulic index, and steps without one (-1)
                    // stay NaN. For example, if uber step 3 maps to hydraulic step 1,
                    // fieldValues[3] is data[1].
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
			else
			{
                return NaNDoubleArray(scenarioID);
			}
        }

        /// <summary>
        /// Returns the maximum depth above the tank base, the maximum elevation minus the base
        /// elevation. For relative ranges this is the maximum level: levels 1.0 to 5.0 give 5.0.
        /// </summary>
        private double GetTankMaxDepth(int elementID, int scenarioID) 
        {
            // The tank's operating range type decides whether the maximum comes from the absolute
            // maximum elevation field or from the maximum level measured above the base.
            bool absoluteElevation = (int)m_OperatingRangeTypeField.GetValue(elementID) == (int)Syrofen.Calculations.Pressure.OperatingRangeType.Elevations;
            double baseElevation = m_BaseElevationField.GetDoubleValue( elementID );
            double maxElevation;

            if (absoluteElevation)
            {
                maxElevation = m_MaxElevationField.GetDoubleValue( elementID );
            }
            else
            {
                maxElevation = m_MaxLevelField.GetDoubleValue( elementID ) + baseElevation;
            }

            return maxElevation - baseElevation;
        }   
		
		/// <summary>
		/// True only for junction or outfall types whose BoundaryConditionType is a free outfall.
		/// The type check guards the field lookup, which is made on the element manager of the
		/// given type each call.
		/// </summary>
		private bool IsBoundaryElementOutfall(int nodeID, int domainElementType)
		{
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
    }
}
