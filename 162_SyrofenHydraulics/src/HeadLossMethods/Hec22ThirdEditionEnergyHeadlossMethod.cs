using System;

namespace Syrofen.Hydraulics.HeadLossMethods
{
	/// <summary>
	/// This study proposes in Chapter 6 of Urban Drainage Design Manual, FHWA-NHI-01-021, HEC22. Third Edition August 2001. 
	/// </summary>
	public class Hec22ThirdEditionEnergyHeadlossMethod
	{
		/// <summary>
		/// Angle tolerance in degrees. Deflections within it of 0 or 180 count as straight-through
		/// and give no angled-inflow coefficient.
		/// </summary>
		public static double ANGLE_TOLERANCE_DEG = 0.001;

		/// <summary>
		/// Calcaulte HEC22 Energy Head Loss.
		/// </summary>
		/// <returns>HEC22 Headloss for each incoming pipe. If an incoming pipe is plunging, its exit loss is left out.</returns>
		public static double[] ComputeHEC22ThirdEditionHeadloss( 
			double outflowPipeUpstreamEGL, //EnergyGradelineElevationUpstream
			double outflowPipeUpstreamInvertElevation,
			double outflowPipeUpstreamVelocity,
			double outflowPipeFullFlowArea,
			double outflowPipeEquivalenetDiameter,
			double outflowPipeRise,
			double outflowPipeFlow,
			Hec22BenchingType hec22BenchingType,
			Hec22BenchingCalcOptions hec22BenchingCalcOptions,
			double sumpElevationOfStructure,
			double hec22ElevationTolerance,
			double[] incomingPipeDownstreamInverts,
			double[] incomingPipeFlows,
			double[] incomingPipeUniformFlowVelocities,
			double[] inflowPipeAngles,
			double inletRimElevation,
			double inletCapturedFlow)
		{
			// Every incoming-pipe array must have the same length as
			// incomingPipeDownstreamInverts, since each is indexed in step with it.
			double[] energyLosses = new double[incomingPipeDownstreamInverts.Length];
			double[] brutto_EL = new double[incomingPipeDownstreamInverts.Length];
			bool[] isPlungingExitLossCondition = new bool[incomingPipeDownstreamInverts.Length];

			// Order matters. The entrance energy feeds the structure loss, and the structure level
			// then feeds the per-pipe exit losses.
			CalculateEntranceLoss(outflowPipeUpstreamEGL - outflowPipeUpstreamInvertElevation, outflowPipeUpstreamVelocity, outflowPipeUpstreamInvertElevation, outflowPipeFullFlowArea, outflowPipeEquivalenetDiameter, outflowPipeFlow, out double gross_EL);
			gross_EL += outflowPipeUpstreamInvertElevation;

			gross_EL = CalculateStructureLoss(gross_EL, outflowPipeUpstreamEGL, outflowPipeFlow, outflowPipeUpstreamVelocity, outflowPipeUpstreamInvertElevation, outflowPipeEquivalenetDiameter, outflowPipeRise, hec22BenchingType, hec22BenchingCalcOptions, sumpElevationOfStructure, hec22ElevationTolerance, incomingPipeDownstreamInverts, incomingPipeFlows, inflowPipeAngles, inletRimElevation, inletCapturedFlow);

			brutto_EL = CalculateExitLosses(gross_EL - sumpElevationOfStructure, sumpElevationOfStructure,hec22ElevationTolerance, incomingPipeDownstreamInverts, incomingPipeFlows, incomingPipeUniformFlowVelocities, out isPlungingExitLossCondition);

			for ( int inletcounter = 0; inletcounter < brutto_EL.Length; inletcounter++ )
			{
				double brutto_el = brutto_EL[inletcounter];
				// NaN is the exit-loss marker for a plunging pipe, which
				// CalculateExitLossForOnePipe sets.
				if ( double.IsNaN(brutto_el) )
				{
					//In this case, the exit loss is infinity. We have a terminal ingress structure. we will loose the structure but preserve an upper limiting value.
					energyLosses[inletcounter] = gross_EL;
				}
				else
				{
					energyLosses[inletcounter] = gross_EL + brutto_EL[inletcounter];
				}
			}
			
			return energyLosses;
		}

		/// <summary>
		/// Page6-84. b) Entrance Loss.
		/// </summary>
		/// <param name="outflowPipeEnergyLevel">Energy Gradient Line</param>
		/// <param name="outflowPipeUpstreamVelocity"></param>
		/// <param name="outflowPipeFullFlowArea"></param>
		/// <param name="outflowPipeEquivalenetDiameter"></param>
		/// <param name="outflowPipeFlow"></param>
		/// <returns></returns>
		public static EntranceLossControlType CalculateEntranceLoss(	
			double outflowPipeEnergyLevel,
			double outflowPipeUpstreamVelocity,
			double outflowPipeUpstreamInvertElevation,
			double outflowPipeFullFlowArea,
			double outflowPipeEquivalenetDiameter,
			double outflowPipeFlow,
			out double Eai)
		{
			EntranceLossControlType ret;
			double	outletControlEntranceLoss=0;
			double	inletControlSubmergedLoss=0,
					inletControlNonsubmergedLoss=0;

            double E1 = outflowPipeEnergyLevel;
            double H_ent = 0.0;
            double Cent = 0.2;
            double V = outflowPipeUpstreamVelocity;
            // Velocity head uses 2g = 64.348 ft/s^2. The outlet-control value is the EGL plus 0.2
            // times that head.
            double HV = V * V / 64.348;
            H_ent = Cent * HV;
            outletControlEntranceLoss = E1 + H_ent;

            double Ao = outflowPipeFullFlowArea;
            double Q = outflowPipeFlow;
            double D = outflowPipeEquivalenetDiameter;
            double ERatio = 0.0;
            // This is the discharge intensity Q/(A*sqrt(gD)) with g = 32.174 ft/s^2. For Q = 10, A
            // = 3.14 and D = 2 the ratio is about 0.397. The submerged estimate is then about 0.32
            // and the unsubmerged estimate about 1.72.
            ERatio = Q / (Ao * Math.Sqrt(32.174 * D));
            inletControlSubmergedLoss = D * ERatio * ERatio;
            inletControlNonsubmergedLoss = 1.6 * D * Math.Pow(ERatio, 0.67);

			// The larger inlet-control estimate is kept first. A tie keeps the unsubmerged value.
			if (inletControlSubmergedLoss > inletControlNonsubmergedLoss)
			{
				Eai = inletControlSubmergedLoss;
				ret = EntranceLossControlType.InletControlSubmerged;
			}
			else
			{
				Eai = inletControlNonsubmergedLoss;
				ret = EntranceLossControlType.InletControlUnsubmerged;
			}

			// Outlet control replaces inlet control only when it is strictly larger. The returned
			// type records which of the three governed.
			if (outletControlEntranceLoss > Eai)
			{
				Eai = outletControlEntranceLoss;
				ret = EntranceLossControlType.OutletControl;
			}
			return ret;
		}

		/// <summary>
		/// Page6-84. c) Structure Loss.
		/// </summary>
		/// <returns></returns>
		public static double CalculateStructureLoss(double Eai, //Entrance Loss
			double outflowPipeUpstreamEGL, //Same As: Structure Enery Level, EnergyGradelineElevationUpstream,
			double outflowPipeFlow,
			double outflowPipeUpstreamVelocity,
			double outflowPipeUpstreamInvertElevation,
			double equivalentOutletDiameter,
			double outflowPipeRise,
			Hec22BenchingType benchingType,
			Hec22BenchingCalcOptions hec22BenchingCalcOptions,
			double sumpElevationOfStructure,
			double hec22ElevationTolerance,
			double[] incomingPipeDownstreamInverts,
			double[] incomingPipeFlows,
			double[] inflowPipeAngles,
			double inletRimElevation,
			double inletCapturedFlow)
		{
			double ret = 0.0;
			double E1 = outflowPipeUpstreamEGL;
			double CBEND = 0.0;
			double TOTCY = 0.0;
			double CExp = 0.0;
			
            double V1 = outflowPipeUpstreamVelocity;
            double VV1 = V1 * V1 / 64.348;
            // EGL minus outlet invert minus velocity head gives the water depth above the outlet
            // invert. It is passed in the Eai slot of the benching interpolation.
            double DepthBelowOutflowPipeInvert = E1 - outflowPipeUpstreamInvertElevation - VV1;

            double CB = CalculateInterpolatedBenchingCoefficient(DepthBelowOutflowPipeInvert,
                equivalentOutletDiameter, 
				benchingType, 
				hec22BenchingCalcOptions);
            CBEND = CB * (Eai - E1);

            double CPDF = CalculatePlungingFlowCoefficientForIncomingPipes(Eai - sumpElevationOfStructure, 
				outflowPipeRise,
				hec22ElevationTolerance,
				incomingPipeDownstreamInverts,
				incomingPipeFlows, 
				outflowPipeFlow,
				sumpElevationOfStructure,
				inletRimElevation,
				inletCapturedFlow);
			TOTCY = CPDF * (Eai - E1);

			double CAHO = CalculateAngledInflowCoefficientForIncomingPipes(inflowPipeAngles,
				incomingPipeFlows,
				outflowPipeFlow,
				Eai - sumpElevationOfStructure,
				sumpElevationOfStructure,
				hec22ElevationTolerance,
				incomingPipeDownstreamInverts);

			//Calculate Structure Control Energy Loss
			ret = Eai + CBEND+ CExp + TOTCY + CAHO * (Eai - E1);
			// The structure level is never below the outlet EGL.
			ret = Math.Max(ret,E1);
			return ret;
		}

		/// <summary>
		/// Page6-84. d) Exit Loss.
		/// </summary>
		/// <param name="structureRelativeEnergyLevel"></param>
		/// <param name="structureInvertElevation"></param>
		/// <param name="hec22ElevationTolerance">Tolerance</param>
		/// <param name="incomingPipeDownstreamInverts"></param>
		/// <param name="incomingPipeFlows">array of flows through each incoming pipe</param>
		/// <param name="incomingPipeUniformFlowVelocities">array of uniform flow velocities in each incoming pipe</param>
		/// <param name="isPlungingExitLossConditions">true for each incoming pipe that is plunging</param>
		public static double[] CalculateExitLosses(
			double structureRelativeEnergyLevel, 
			double structureInvertElevation, 
			double hec22ElevationTolerance, 
			double[] incomingPipeDownstreamInverts,
			double[] incomingPipeFlows,
			double[] incomingPipeUniformFlowVelocities,
            out bool[] isPlungingExitLossConditions)
		{
			int numIncomingPipes = incomingPipeDownstreamInverts.Length;
			double[] exitLoss = new double[numIncomingPipes];
			isPlungingExitLossConditions = new bool[numIncomingPipes];

			for (int iPipe=0; iPipe<numIncomingPipes; iPipe++)
			{
				bool pipeIsPlunging = false;
				exitLoss[iPipe] = 
					CalculateExitLossForOnePipe(structureRelativeEnergyLevel, structureInvertElevation,
					hec22ElevationTolerance,
					incomingPipeDownstreamInverts[iPipe], incomingPipeFlows[iPipe], incomingPipeUniformFlowVelocities[iPipe],
					out pipeIsPlunging);
				isPlungingExitLossConditions[iPipe] = pipeIsPlunging;
			}
			return exitLoss;
		}

		public static double CalculateExitLossForOnePipe(
			double structureRelativeEnergyLevel, 
			double structureInvertElevation, 
			double hec22ElevationTolerance,
			double incomingPipeDownstreamInvert, 
			double incomingPipeFlow,
			double incomingPipeUniformFlowVelocity,
			out bool isPlungingExitLossCondition)
		{
			//Step 1: If no flow, return.
			if (incomingPipeFlow <= 0)
			{
				isPlungingExitLossCondition = false;
				return 0.0;
			}
			
			//Step 2: If the pipe is not plunging, compute the exit loss coefficient
			double retExitLoss = 0.0;
			bool pipeIsPlunging = IsIncomingPipePlunging(structureRelativeEnergyLevel,
				structureInvertElevation,
				incomingPipeDownstreamInvert, hec22ElevationTolerance);
			if (!pipeIsPlunging)
			{
				// The exit coefficient is 0.4 of the incoming pipe's uniform-flow velocity head.
				double Cout = 0.4;
				double V2 = incomingPipeUniformFlowVelocity;
				double velocityHead = V2 * V2 / 64.348;
				double HO = Cout * velocityHead;
				isPlungingExitLossCondition = false;
				retExitLoss = HO;
			}
			else
			{
				isPlungingExitLossCondition = true;
				// NaN stands for a plunging pipe, which has no exit loss. The caller falls back to
				// the structure level alone.
				retExitLoss = double.NaN;
			}
			return retExitLoss;
		}

		public static double CalculatePlungingFlowCoefficientForOnePipe(
			double structureRelEnergyLevel, 
			double downstreamPipeRise, 
			double hec22ElevationTolerance,
			double incomingPipeDownstreamInvertElevation,
			double structureInvertElevation)
		{
			//This is a restatement of section 8.9.3 of GeoRAM/WASH.
			double E1 = structureRelEnergyLevel;
			bool isPlunging = IsIncomingPipePlunging(E1, structureInvertElevation,
				incomingPipeDownstreamInvertElevation, hec22ElevationTolerance);
			if(isPlunging)
			{
				double L1 = incomingPipeDownstreamInvertElevation - structureInvertElevation;
				double retCPDF = 0.0;
				double DHO = downstreamPipeRise;
				// The drop is capped at ten outlet rises. With a 2 ft rise, a 30 ft drop is
				// treated as 20 ft.
				if(L1 >10.0*DHO)
				{
					L1 = 10.0*DHO;
				}
				// With L1 = 20, E1 = 4 and DHO = 2 the result is 8.
				retCPDF = (L1 - E1)/DHO;
				return retCPDF;
			}
			// NaN means not plunging. Callers skip NaN rather than add it.
			return double.NaN;
		}

		public static double CalculatePlungingFlowCoefficientForIncomingPipes(
			double structureRelEnergyLevel, 
			double downstreamPipeRise, 
			double hec22ElevationTolerance,
			double[] incomingPipeDownstreamInvertElevations,
			double[] incomingPipeFlows,
			double outflowPipeFlow,
			double structureInvertElevation,
			double inletRimElevation,
			double inletCapturedFlow)
		{
			int numIncomingPipes = incomingPipeDownstreamInvertElevations.Length;
			double sumQ_CPDF = 0;
			for (int iInpipe = 0; iInpipe<numIncomingPipes; iInpipe++)
			{
				double pipeDownstreamInvert = incomingPipeDownstreamInvertElevations[iInpipe];
				double CPDF = CalculatePlungingFlowCoefficientForOnePipe(structureRelEnergyLevel,
					downstreamPipeRise,
					hec22ElevationTolerance,
					pipeDownstreamInvert,
					structureInvertElevation);
				double Q = incomingPipeFlows[iInpipe];
				if (!double.IsNaN(CPDF))
				{
					// Each plunging pipe contributes its coefficient weighted by its flow.
					// Non-plunging pipes add nothing.
					sumQ_CPDF += Q * CPDF;
				}
			}			
			// Captured surface flow is treated as one more inflow entering at the rim elevation.
			// It counts only when positive and when the rim is above the structure level.
			if(inletCapturedFlow > 0 && IsIncomingPipePlunging(structureRelEnergyLevel, structureInvertElevation, inletRimElevation, hec22ElevationTolerance))
			{
				double CPDF = CalculatePlungingFlowCoefficientForOnePipe(structureRelEnergyLevel, downstreamPipeRise, hec22ElevationTolerance, 
					inletRimElevation, structureInvertElevation);
				if (!double.IsNaN(CPDF))
				{
					sumQ_CPDF += inletCapturedFlow * CPDF;
				}
			}
			double retCPDF = 0.0;
            //if outgo flow is 0, and the pipes contribute no quantity of flow to an outgoing pipe, CPDF must become an infinity.
            double denominator = outflowPipeFlow;
			// A zero outflow gives infinity or NaN here, not a guarded value.
			retCPDF = sumQ_CPDF/denominator;
			return retCPDF;
		}

		/// <summary>
		/// This function is ported from cpp source to C#.
		/// </summary>
		/// <param name="Eai">Entrace Loss</param>
		/// <param name="equivalentOutletDiameter"></param>
		/// <param name="benchingType"></param>
		/// <param name="hec22BenchingCalcOptions"></param>
		/// <returns></returns>
		public static double CalculateInterpolatedBenchingCoefficient(                  
			double Eai, //Entrance Loss
			double equivalentOutletDiameter, 
			Hec22BenchingType benchingType,
			Hec22BenchingCalcOptions hec22BenchingCalcOptions)
		{
			double ret = 0.0;
			double ratio = FreeSurfaceFlowRatio(Eai, equivalentOutletDiameter);	//ref. 1
			double submergedFactor = 0.0;
			double unsubmergedFactor = 0.0;

			switch (benchingType)
			{
				case Hec22BenchingType.FlatFloor:
					submergedFactor = hec22BenchingCalcOptions.FlatSubmergedCoefficient;
					unsubmergedFactor =  hec22BenchingCalcOptions.FlatUnsubmergedCoefficient;
					break;

				case Hec22BenchingType.DepressedFloor:
					submergedFactor = hec22BenchingCalcOptions.DepressedSubmergedCoefficient;
					unsubmergedFactor = hec22BenchingCalcOptions.DepressedUnsubmergedCoefficient;
					break;

				case Hec22BenchingType.HalfBench:
					submergedFactor = hec22BenchingCalcOptions.HalfBenchedSubmergedCoefficient;
					unsubmergedFactor = hec22BenchingCalcOptions.HalfBenchedUnsubmergedCoefficient;
					break;

				case Hec22BenchingType.FullBench:
					submergedFactor = hec22BenchingCalcOptions.FullBenchedSubmergedCoefficient;
					unsubmergedFactor = hec22BenchingCalcOptions.FullBenchedUnsubmergedCoefficient;
					break;

				case Hec22BenchingType.Improved:
					submergedFactor = hec22BenchingCalcOptions.ImprovedSubmergedCoefficient;
					unsubmergedFactor = hec22BenchingCalcOptions.ImprovedUnsubmergedCoefficient;
					break;

				case Hec22BenchingType.None:
					submergedFactor = 0.0;
					unsubmergedFactor = 0.0;
					break;
				default:
					throw new Exception("Hec22BenchingType not defined");
			}//Switch benchingType

			//If the ratio of Free Surface Flow is greater than 2.5, then the return value is equal to the submerged Factor value.
			if (ratio >= 2.5)
			{
				// A ratio of 2.5 or more uses the submerged coefficient. A ratio of 1.0 or less
				// uses the unsubmerged one, and ratios in between are interpolated linearly.
				return submergedFactor;
			}
			//If the ratio of Free Surface Flow is less than 1.0, then the return value is equal to the unsubmerged Factor value.
			if (ratio <= 1.0)
			{
				return unsubmergedFactor;
			}

			// With a ratio of 1.75, a submerged coefficient of 0.1 and an unsubmerged coefficient
			// of 0.3, the result is 0.75*(-0.2)/1.5 + 0.3 = 0.2.
			ret = (ratio - 1) * (submergedFactor - unsubmergedFactor) / 1.5 + unsubmergedFactor;
			return ret;
		}//End of CalculateInterpolatedBenchingCoefficient

		public static double CalculateAngledInflowCoefficientForOnePipe(
			double deflectionAngleInDegrees,
			double inflowPipeFlow,
			double outflowPipeFlow,
			double structureRelativeEnergyLevel,
			double structureInvertElevation,
			double hec22ElevationTolerance,
			double incomingPipeDownstreamInvertElevation)
		{
			//Step 1: If deflect angle 0 degrees, 180 degrees, or no inflow,  CAHO is zero
			if(deflectionAngleInDegrees > 180.0 - ANGLE_TOLERANCE_DEG
				|| deflectionAngleInDegrees < 0.0 + ANGLE_TOLERANCE_DEG
				|| inflowPipeFlow <= 0.0)
			{
				//If there is no inflow at a structure, the structure will have no CAHO even in a dropshaft scenario for example.
				return 0.0;
			}
			//Step 2: If pipe is plunging, CAHO is zero.
			bool pipeIsPlunging = IsIncomingPipePlunging(structureRelativeEnergyLevel, structureInvertElevation,
				incomingPipeDownstreamInvertElevation, hec22ElevationTolerance);
			// A plunging pipe drops in from above, so it adds no angled-inflow term.
			if(pipeIsPlunging)
			{
				return 0.0;
			}
			//Step 3: calculate CAHO normally.
			double inflowQ = inflowPipeFlow;
			// Angles arrive in degrees and are converted to radians only for the cosine.
			double deflectionAngleRadians = deflectionAngleInDegrees * Math.PI/180.0;
			double outflowQ = outflowPipeFlow;
			// With a 90 degree deflection and inflow at half of outflow this gives 4.5*0.5*cos(45
			// degrees), about 1.59. A zero outflow divides by zero.
			double CAHO = 4.5 * (inflowQ / outflowQ) * Math.Cos(deflectionAngleRadians/2.0);
			return CAHO;
		}

		/// <summary>
		/// Calculate Angle Inflow Coefficient For Incoming Pipes  (CAHO).
		/// </summary>
		/// <param name="structureRelativeEnergyLevel"></param>
		/// <param name="structureInvertElevation"></param>
		/// <param name="hec22ElevationTolerance"></param>
		/// <param name="outflowPipeFlow"></param>
		/// <param name="incomingPipeDownstreamInvertElevations"></param>
		/// <param name="inflowPipeFlows">array of flows through each incoming pipe or inleg</param>
		/// <param name="deflectionAnglesInDegrees">degree</param>
		/// <returns></returns>
		public static double CalculateAngledInflowCoefficientForIncomingPipes(
			double[] deflectionAnglesInDegrees,
			double[] inflowPipeFlows,
			double outflowPipeFlow,
			double structureRelativeEnergyLevel,
			double structureInvertElevation,
			double hec22ElevationTolerance,
			double[] incomingPipeDownstreamInvertElevations)
		{
			int numPipes = deflectionAnglesInDegrees.Length;
			double sumQ = 0.0;
			double sumQ_Pi_ThetaI = 0.0;
			//Step 1:  Assemble summations
			for (int iPipe = 0; iPipe<numPipes; iPipe++)
			{
				double inflowQ = inflowPipeFlows[iPipe];
				bool pipeIsPlunging = IsIncomingPipePlunging(structureRelativeEnergyLevel, structureInvertElevation,
					incomingPipeDownstreamInvertElevations[iPipe], hec22ElevationTolerance);

				// if pipe is plunging we skip it when calculating the momentum equation.
				if (!pipeIsPlunging)
				{
					double deflectAngleI = deflectionAnglesInDegrees[iPipe];
					// The flow-weighted angle sum is kept in degrees until Step 3. Plunging pipes
					// are excluded from both sums.
					sumQ_Pi_ThetaI += inflowQ * deflectAngleI;
					sumQ += inflowQ;
				}
			}

			//Step 2: if sums are zero, CAHO is zero
			if(sumQ == 0.0 || sumQ_Pi_ThetaI == 0.0)
			{
				// No non-plunging inflow, or a zero weighted angle, gives no angled-inflow effect
				// and avoids dividing by zero.
				return 0.0;
			}
			//Step 3: Convert Pi*Theta from degrees to radians.
			sumQ_Pi_ThetaI = sumQ_Pi_ThetaI * Math.PI/180.0;
			//Step 4: calculate CAHO normally.
			double avgDeflectionAngle = sumQ_Pi_ThetaI/sumQ;
			double outflowQ = outflowPipeFlow;
			// The average angle is the flow-weighted mean. Only non-plunging flow counts toward
			// the sumQ/outflow ratio.
			double CAHO = 4.5 * (sumQ / outflowQ) * Math.Cos(avgDeflectionAngle/2.0);
			return CAHO;
		}
		
		/// <summary>
		/// Calculate Free Surface Flow (Eai/D) in Entrace Loss Calcuation.
		/// </summary>
		/// <param name="Eai">Entrance Loss</param>
		/// <param name="equivalentOutletDiameter">New equivalentDiameter</param>
		/// <returns></returns>
		private static double FreeSurfaceFlowRatio(double Eai, double equivalentOutletDiameter)
		{
			return Eai/equivalentOutletDiameter;
		}

		/// <summary>
		/// Should return true if incoming pipe is plunging.
		/// </summary>
		/// <param name="structureRelEnergyLevel"></param>
		/// <param name="structureInvertElevation"></param>
		/// <param name="upstreamPipeInvertElevationDownstream">Lowest Incoming Elevation for upstream pipe, 
		/// usually obtained by accessing <see cref="PipeBase.InvertElevationDownstream"/>.</param>
		/// <param name="hec22ElevationTolerance"></param>
		/// <returns></returns>
		public static bool IsIncomingPipePlunging(double structureRelEnergyLevel,
			double structureInvertElevation,
			double upstreamPipeInvertElevationDownstream,
			double hec22ElevationTolerance)
		{
			// Plunging means the pipe invert is strictly above the structure energy level measured
			// from the structure invert. Equality does not count as plunging.
			if(upstreamPipeInvertElevationDownstream > structureRelEnergyLevel + structureInvertElevation)
			{
				return true;
			}
			return false;
		}
	}
}
