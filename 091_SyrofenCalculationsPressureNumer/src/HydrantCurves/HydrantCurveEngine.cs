/*
 * Builds a hydrant flow curve for one node at each requested time. For the current time step it
 * brings the hydraulic model to that time, then repeatedly raises the node's demand and records
 * pressure and actual demand until pressure goes negative. GetNextHydrantCurveTimeStep advances
 * through the time-step array and returns 0 once it is exhausted. RunSingleHydrantCurve returns
 * the index after the current one, and Close only closes the pressure engine if a curve run opened
 * the hydraulics.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine.HydrantCurves
{
	public partial class HydrantCurveEngine
	{
		#region Constructors
		public HydrantCurveEngine()
		{
		}
		#endregion

		#region Public Methods
		public void PreValidateInput(int nodeId, double nominalFlow, int numberOfIntervals, int[] timeSteps)
		{
			ValidateInput(nodeId,nominalFlow,numberOfIntervals,timeSteps);
		}

		public unsafe int RunSingleHydrantCurve()
		{
			GlobalVariables* GV_ptr = Module1.tls_pGlobalVars;
			double squareRootTest = 0.1;
			int extraTrialMultiplier = 3;
	
			m_pressures=new ArrayList();
			m_flows=new ArrayList();

			// Trials are tripled for the curve runs and put back after the loop.
			int trialCache=m_pressureEngineHydraulicOptions.NumberOfTrials;
			m_pressureEngineHydraulicOptions.NumberOfTrials = trialCache*extraTrialMultiplier;
			int maxTime = m_timeSteps[m_currentTimeStepIndex];

			//first just run a regular hydraulic and save results.
			int i=0;
			double basePressure=0.0;
			double protoDemand=0.0;
			double pressure=0.0;
			// Large start values make the first pressure drop huge, so the PDD convergence test
			// cannot end the loop on the first pass.
			double pressureDifference=1000000000000.0;
			double pressureSquareRootTest=1000000000000.0;
			int tStep=0;
			int PDDCounter=0;
			int maxPDDIterations=1001;

			m_pressureEngineHydraulics.OpenHydraulicEngine();
			m_engineOpened = true;
	
			// Stops when pressure goes below zero, after 1001 passes, or, with PDD, once a pass
			// lowers pressure by no more than 0.1; the negative-pressure point is still recorded.
			while(pressure>=0.0 && PDDCounter < maxPDDIterations && (pressureSquareRootTest > squareRootTest || !m_isUsingPdd)){
				tStep=0;
				PDDCounter ++;
				// Only the first pass runs the extended simulation, stepping until elapsed time i
				// reaches the curve's time and saving that state. With a time of 0 nothing is run
				// or saved.
				if(PDDCounter==1){
					i=0;
					m_pressureEngineHydraulics.InitializeHydraulicEngine(false);

					do 
					{
						if(i>=maxTime)
						{
							if(i > 0)
							{
								Module1.ENsaveCurrenthyd_GV( GV_ptr );
							}
							break;
						}

						m_pressureEngineHydraulics.RunSingleHydraulicTimeStep();
						tStep = m_pressureEngineHydraulics.GetNextHydraulicTimeStep();
						i=i+tStep;
					
					} while (tStep > 0);
				}
				// Rewinds each pass to the saved state, so every demand is tested from the same
				// hydraulics.
				if(i>0)
				{
					Module1.ENrestoreOldTohyd();
				}

				//Now we'll start the hydrant flow calcs.
				CacheDemand();
				// Demand rises by nominalFlow/numberOfIntervals per pass; 1000 over 10 intervals
				// gives 0, 100, 200 and so on.
				m_pressureEngineNodes.BaseDemand(m_nodeIndex,protoDemand);
				
				m_pressureEngineHydraulics.RunSingleHydraulicTimeStep();
				
				// put the demands back.
				RestoreDemand();

				pressure=m_pressureEngineNodes.Pressure(m_nodeIndex);
				// The drop from the previous pass's pressure; pressureDifference then keeps this
				// pass's pressure for the next comparison.
				pressureSquareRootTest = pressureDifference - pressure;
				pressureDifference = pressure;
				// Holds the node's actual demand, which becomes the flow value of this curve
				// point.
				basePressure=m_pressureEngineNodes.ActualDemand(m_nodeIndex);
				m_flows.Add(basePressure);
				m_pressures.Add(pressure);

				if(m_isUsingPdd && pressureSquareRootTest< squareRootTest){
					protoDemand = protoDemand+5.0*(m_nominalFlow/m_numberOfIntervals);
				} else {
					protoDemand = protoDemand+(m_nominalFlow/m_numberOfIntervals);
				}
			}
			m_pressureEngineHydraulics.CloseHydraulicEngine();
			m_pressureEngineHydraulicOptions.NumberOfTrials=trialCache;
			
			AdjustResults();

			int returnCode = m_currentTimeStepIndex+1;

			return returnCode;
		}
		public int GetNextHydrantCurveTimeStep()
		{
			m_currentTimeStepIndex = m_currentTimeStepIndex+1;
			int returnValue = CurrentCurveTimeStep;
			return returnValue;
		}
		#endregion

		#region Public Methods
		public void Close()
		{
			if (m_engineOpened)
				m_pressureEngine.Close();
		}
		#endregion

		#region Public Properties
		public int CurrentCurveTimeStep
		{
			get
			{
				int returnVal;
				// Past the last entry the property returns 0, which marks the end of the curve
				// times.
				if(m_currentTimeStepIndex>m_timeSteps.GetUpperBound(0)){
					returnVal = 0;
				} else {
					returnVal=m_timeSteps[m_currentTimeStepIndex];
				}

				return returnVal;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Throws with localized messages. Requiring at least one interval also keeps the demand
		/// step from dividing by zero.
		/// </summary>
		private void ValidateInput(int nodeId, double nominalFlow, int numberOfIntervals, int[] timeSteps)
		{
			if (nodeId<=0)

				throw new System.Exception(TextManager.Current["hcp.error.HydrantCurveInvalidNodeID"]);

			if (nominalFlow<0)

				throw new System.Exception(TextManager.Current["hcp.error.HydrantCurveInvalidNominalFlow"]);

			if (numberOfIntervals<1)

				throw new System.Exception(TextManager.Current["hcp.error.HydrantCurveInvalidNumberOfIntervals"]);

			if (timeSteps.Length==0)

				throw new System.Exception(TextManager.Current["hcp.error.HydrantCurveTimeStepsInvalid"]);
		}

		/// <summary>
		/// Linear interpolation between two curve points to the flow at zero pressure. Pressure 10
		/// at flow 100 and -5 at flow 130 give slope -0.5, so the result is -(-5)/-0.5 + 130 = 120.
		/// </summary>
		private double ZeroPressureFlow(double pressureAboveZero, double flowForPressureAboveZero, double pressureBelowZero,double flowForPressureBelowZero)
		{
			double flowForZeroPressure;
			double slope =(pressureBelowZero-pressureAboveZero)/(flowForPressureBelowZero-flowForPressureAboveZero);
			flowForZeroPressure = (-pressureBelowZero/slope)+flowForPressureBelowZero;
			return flowForZeroPressure;
		}
		#endregion

		#region Member Variables
		private IPressureEngine						m_pressureEngine;
		private IPressureEngineHydraulics			m_pressureEngineHydraulics;
		private IPressureEngineHydraulicOptions		m_pressureEngineHydraulicOptions;
		private IPressureEngineNodes				m_pressureEngineNodes;
		private double								m_nominalFlow;
		private int									m_numberOfIntervals;
		private int[]								m_timeSteps;
		private int									m_currentTimeStepIndex;
		private int									m_nodeIndex;
		private ArrayList							m_pressures;
		private ArrayList							m_flows;
		private unsafe Sdemand*						m_cachedDemand;
		private bool								m_isUsingPdd;
		private bool								m_engineOpened;
	
		#endregion
	}
}
