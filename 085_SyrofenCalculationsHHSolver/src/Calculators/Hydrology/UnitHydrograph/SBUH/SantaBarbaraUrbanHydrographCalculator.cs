/*
 * Builds a runoff hydrograph by stepping through time in increments of tSCS seconds, turning each
 * step's weighted runoff depth into an inflow rate and routing it through a linear reservoir.
 * CalculateHydrograph fixes the limits and allocates the arrays, then ComputeSBUHhyd resets the
 * running values on h and calls GetSBUHconstants before its loop, because tSCS and Krc must be set
 * before ComputeSBUHord runs for each step. After the loop it shrinks Q, adds base flow, trims
 * trailing near-zero flow, computes volume and appends report sections. All state passes through
 * the shared CalcDataType h, so the order of these calls matters.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Hydrology.Runoff;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.SBUH
{
   /// <summary>
   /// Santa Barbara Urban Hydrograph method.
   /// </summary>
   public class SantaBarbaraUrbanHydrographCalculator : UnitHydrographCalculatorBase
   {
      public SantaBarbaraUrbanHydrographCalculator()
      {
      }

      /// <summary>
      /// The peak Qp already includes base flow by the time this runs, so a positive ReachBaseFlow
      /// is subtracted to get the runoff-only peak. With no base flow, both outputs are the same
      /// peak.
      /// </summary>
      protected override void GetQplusBase(CalcDataType h, out double Qrunoff, out double QplusBase)
      {
         if (h.ReachBaseFlow > 0)
         {
            Qrunoff = h.Qp - h.ReachBaseFlow;
            QplusBase = h.Qp;
         }
         else
         {
            Qrunoff = h.Qp;
            QplusBase = h.Qp;
         }
      }

      /// <summary>
      /// Pt scales P by the first rainfall-distribution factor. Q is passed by ref, so the array
      /// returned is the one ComputeSBUHhyd resized, not the 40000-element original.
      /// </summary>
      protected override double[] CalculateHydrograph(CalcDataType h, double[] f_rfd, Int32 HYGnum)
      {
         h.QpH = -99999.0;
         h.Pt = h.P * f_rfd[0];
         h.Ks = 484;
         h.MaxIncrO = 32000;
         h.MaxIncrI = 40000;

         // With 40000 elements, index 39999 is the highest t the loop can reach, so Q[t] and i[t]
         // always stay in range.
         double[] R = new double[40000];
         double[] i = new double[40000];
         double[] Q = new double[40000];

         ComputeSBUHhyd(f_rfd, R, i, ref Q, h);

         return Q;
      }

      /// <summary>
      /// Copies the header and clears its label and sublabel, so the SBUH notes section carries
      /// only the form type.
      /// </summary>
      protected override void StoreComputationalNotes(IDataHeader header)
      {
         // SBUH notes
         Engine.Current.PrintHead = header.Clone();

         Engine.Current.PrintHead.SetFormType(DataType.HYGSBUH);
         Engine.Current.PrintHead.Label = String.Empty;
         Engine.Current.PrintHead.Sublabel = String.Empty;

         Engine.Current.AddReportSection(Engine.Current.PrintHead);
      }

      private void ComputeSBUHhyd(double[] f_rfd, double[] R, double[] i, ref double[] Q, CalcDataType h)
      {
         ComputeMaxS(h);

         GetSBUHconstants(h); 

         i[0] = 0; //rows (i)
         Q[0] = 0; //rows (Q)
         h.Qp = 0;
         h.Vi = 0;
         h.Vp = 0;


         h.UHd1 = 1;
         
         double tRainStartSeconds = Unit.Hours.ConvertFrom(h.tRainStart, Unit.Seconds);
         double tRainStepSeconds = Unit.Hours.ConvertFrom(h.tRainStep, Unit.Seconds);

         int t = 0;

         h.Stormt = -9999.0;
         h.nHYGpts = 1;
         h.tHYGstart = h.tRainStart;
         h.tHYGend = 0;

         IUnitHydrographCatchmentOutput unitHydrographOutput = Engine.Current.GetOutput(OutputSectionType.Catchments, Engine.Current.CurrentHeader) as IUnitHydrographCatchmentOutput;

         // When the simulation runs past the rain start, the storm duration becomes the simulation
         // duration converted from hours to seconds. Otherwise h.DurStorm keeps its incoming
         // value.
         if (Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration > h.tRainStart)
         {
            h.DurStorm = Unit.Hours.ConvertFrom(Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration, Unit.Seconds);
         }

         // This row count, doubled and capped at MaxIncrI, only sizes RunoffDepthOutput. It does
         // not limit the main loop, which has its own 39999 ceiling.
         int rows = MathLibrary.GetRowCount(h.tRainStart, h.tSCS, h.DurStorm, 8);
         rows *= 2;

         if (rows > h.MaxIncrI)
         {
            rows = h.MaxIncrI;
         }

         RunoffDepthOutput = new RunoffDepthOutput(tRainStartSeconds, h.tSCS, h.DurStorm, rows);

         // Runs at least to the end of the rainfall record, then keeps going while routed flow
         // stays above 0.0044 so the recession tail is captured, up to 39999 rows.
         while (t < 39999 && (h.Stormt <= tRainStartSeconds + (h.nRainPts - 1) * tRainStepSeconds || Q[t] > 0.0044))
         {
            t = t + 1;
            // The first step sits at the rain start. For example, with a start of 0 and tSCS of
            // 600 s, t=1 gives 0 and t=2 gives 600.
            h.Stormt = tRainStartSeconds + (t - 1) * h.tSCS;
            GetRainDistrValue(f_rfd, h, h.Stormt, tRainStartSeconds, tRainStepSeconds);
            ComputeSBUHord(t, h, i, R, Q);

            //Output session tables
            unitHydrographOutput.AddUnitHydrographComputationRow(R[t], i[t], h, h.Stormt);
         }

         // Q keeps index 0 as the initial zero, so it needs t+1 entries to hold steps 1 through t.
         h.nHYGpts = t;

         System.Array.Resize(ref Q, h.nHYGpts + 1);

         //Add Base flow
         h.QpH = h.Qp;
         AddRunoffBaseFlow(h.ReachBaseFlow, h.BaseflowHydrograph, ref h.nHYGpts, ref h.tHYGstart, ref h.tHYGstep, ref Q, ref h.QpH);
         // Peak is recorded after base flow is added, so QpH and Qp both include base flow.
         h.Qp = h.QpH;

         // Trailing zeros are trimmed only when the peak is not essentially zero, so an all-zero
         // hydrograph keeps its full length.
         if (Math.Abs(h.Qp) >= 0.0001)
         {
            HydrographLibrary.TrimOffEndZeros(ref h.nHYGpts, ref Q, 0.001, ref h.tHYGstart, ref h.tHYGstep, ref h.tHYGend, h.ReachBaseFlow);
         }

         // Shortens the depth table to the final point count so it lines up with Q.
         RunoffDepthOutput.Trim(h.nHYGpts);

         //Compute the Volume over the entire storm
         HydrographLibrary.GetHYGvolume(Q, h);

         // print Unit Hydrograph Computations heading
         Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
         Engine.Current.PrintHead.SetFormType(DataType.HYGSBUHmassRun);
         Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
         Engine.Current.AddReportSection(Engine.Current.PrintHead);

         // computational notes heading
         Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
         Engine.Current.PrintHead.SetFormType(DataType.UHcomputationReport);
         Engine.Current.PrintHead.Sublabel = Engine.Current.ppk.StormTag;
         Engine.Current.AddReportSection(Engine.Current.PrintHead);

         // print summary
         Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
         Engine.Current.PrintHead.SetFormType(DataType.HYGSBUHsummary);
         Engine.Current.AddReportSection(Engine.Current.PrintHead);
      }

      /// <summary>
      /// Computes the step's runoff depth and weights it into R[t], then adds the step's volume
      /// pieces to Vi and Vp. It converts depth over area At into an inflow rate per tSCS and
      /// routes it against the previous step. The peak is checked before negative flow is clamped.
      /// A clamped value is zero, which cannot beat a non-negative Qp.
      /// </summary>
      private void ComputeSBUHord(int t, CalcDataType h, double[] i, double[] R, double[] Q)
      {
         ComputeRunoffDepth(h, t, h.tSCS);

         ComputeRunoffWtd(h, R, t, h.tSCS);

         h.Vi = h.Vi + h.Rii;
         h.Vp = h.Vp + h.Rip;
         i[t] = h.ic * R[t] * h.At / h.tSCS;

         // Routing averages the last two inflows against the previous outflow. For example, with
         // Krc 0.2, Q[t-1] 0, i[t-1] 0 and i[t] 10, Q[t] = 0 + 0.2 × (0 + 10 − 0) = 2.
         Q[t] = Q[(t - 1)] + h.Krc * (i[(t - 1)] + i[t] - 2 * Q[t - 1]);
         if (Q[t] > h.Qp)
         {
            h.Qp = Q[t];
            h.TP = h.Stormt;
         }
         if (Q[t] < 0)
         {
            Q[t] = 0;
         }
      }

      /// <summary>
      /// The step defaults to tHYGstep converted from hours to seconds. A user step larger than Eps
      /// replaces it and is written back to tHYGstep in hours, so later output uses the same step.
      /// </summary>
      private void GetSBUHconstants(CalcDataType h)
      {
         h.tSCS = Unit.Hours.ConvertFrom(h.tHYGstep, Unit.Seconds);
         if (h.tSCSud > h.Eps)
         {
            h.tSCS = h.tSCSud;
            //adjust nominal time increment
            h.tHYGstep = Unit.Seconds.ConvertFrom(h.tSCS, Unit.Hours);
         }
         h.ic = 1.0083333333333333;
         // The routing constant falls as Tc grows. For example, tSCS 600 s and Tc 1200 s give 600
         // / (2400 + 600) = 0.2.
         h.Krc = h.tSCS / (2 * h.Tc + h.tSCS);
      }
   }
}
