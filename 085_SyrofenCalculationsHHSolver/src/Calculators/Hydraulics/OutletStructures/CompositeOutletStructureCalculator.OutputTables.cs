/*
 * Reads one solved outlet-structure run from a binary working file and turns it into report
 * sections and structured output for each structure and for the composite outflow. Read_Output
 * fills the 1-based arrays, indexed by structure (S) and elevation step (E), and the Backwater
 * flag. Compute_Max_Err totals the errors along each branch; PrintTolerances later stores the
 * HWepsMax value it leaves on Engine.Current.Outfall. PrintStructureTables and PrintCompositeTable
 * walk every structure and step, with PrintQvalue rewriting the Mesg and D text in place before it
 * is stored. Counts, report headers and warnings all come from the shared Engine.Current.
 */
using System;
using System.Collections.Specialized;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures
{
  public partial class CompositeOutletStructureCalculator : HHCalculatorBase
  {
    private void PrintStructureTables(int PrnStrucTable, CalcOutletType[] OutletX, int[,] USID, double[,] QE,
      int[,] Qerr, double[] QEtw, string[,] D, string[,] Mesg, string[,] End_Msg, double[] elv, double[,] ErrHW,
      double[,] ErrQ, double[,] HGLds, double[,] strHW, double[] MaxErr, ICompositeOutletStructureOutput compositeOutput)
    {
      int index = 0;
      string str1 = null;
      string str2 = null;
      double num1 = 0.0;
      double num2 = 0.0;
      int num3 = 0;
      double num4 = 0.0;
      // The value 1 tells PrintQvalue that a per-structure table is being built, so a -1 flag only
      // sets the E1/E2 message and leaves D alone.
      PrnStrucTable = 1;
      int num5 = 0;
      // Structures are counted from 1; subtracting TwHw as an integer takes the trailing tailwater
      // entry out of the loop when that flag is set.
      int num6 = Engine.Current.Outfall.nOutlets - System.Convert.ToInt32(Engine.Current.Outfall.TwHw);
      IOutletStructureOutput loutput = null;
      for (int index1 = 1; index1 <= num6; ++index1)
      {
        // Types holding FRMOTTW get no table, unless they also hold FRMOTNULL.
        if ((StringExtensions.TrimX(OutletX[index1].sType).ToUpperInvariant().IndexOf("FRMOTTW") == -1)
            || (StringExtensions.TrimX(OutletX[index1].sType).ToUpperInvariant().IndexOf("FRMOTNULL") > -1))
        {
          // A structure fed by upstream structures (IDwsn) or draining into another structure
          // (IDTWn) is reported as Loss; one with neither is Normal.
          bool flag = ((OutletX[index1].IDwsn > 0) || (OutletX[index1].IDTWn > 0));
          OutletOutputType structType = OutletOutputType.Loss;
          if (flag)
            structType = OutletOutputType.Loss;
          else
            structType = OutletOutputType.Normal;
          loutput = compositeOutput.AddStructure(OutletX[index1], structType);
          // PrintStructureTableHeadings sets the form type on PrintHead, so it is cloned fresh
          // from CurrentHeader for each structure.
          Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
          PrintStructureTableHeadings(index1, OutletX, USID, loutput);
          int index2 = 1;
          for (; index2 <= Engine.Current.Outfall.Etotal; ++index2)
          {
            // The tailwater entry is added once per structure, before the first elevation row, and
            // always uses step 1's QEtw.
            if (index2 == 1)
              (loutput).AddTailwater(QEtw[1], structType);
            double num7 = QE[index1, index2];
            num3 = Qerr[index1, index2];
            // Steps marked FLOW IS CLOSED OFF skip the message rewrite but still get an elevation
            // row and their message below.
            if (StringExtensions.TrimX(Mesg[index1, index2]).ToUpperInvariant().IndexOf("FLOW IS CLOSED OFF")
                <= -1)
            {
              // PrintQvalue may replace Mesg[index1, index2], so the tests that follow read the
              // rewritten text.
              PrintQvalue(num7, PrnStrucTable, num3, elv, D, ErrHW, ErrQ, HGLds, strHW, index1, index2, Mesg, OutletX,
                QEtw[index2], MaxErr[index2], loutput, false);
              num2 = QEtw[index2];
              num1 = MaxErr[index2];
              PrintTW(num2, num1, D, index2);
              if ((StringExtensions.TrimX(Mesg[index1, index2]).ToUpperInvariant().IndexOf("REVERSE") >= 0)
                  || (Mesg[index1, index2].ToUpperInvariant().IndexOf("REMARKS") >= 0)
                  || (Mesg[index1, index2].ToUpperInvariant().IndexOf("ORIFICE") >= 0)
                  || (OutletX[index1].sType.ToUpperInvariant().IndexOf("OTWRXY") >= 0)
                  || (OutletX[index1].sType.ToUpperInvariant().IndexOf("OTCLV") >= 0))
              {
                if ((Mesg[index1, index2].ToUpperInvariant().IndexOf("REVERSE") >= 0)
                    || (Mesg[index1, index2].ToUpperInvariant().IndexOf("REMARKS") >= 0)
                    || (OutletX[index1].sType.ToUpperInvariant().IndexOf("OTCLV") >= 0))
                {
                  if ((Mesg[index1, index2].IndexOf("CONTROL") >= 0)
                      && (OutletX[index1].sType.ToUpperInvariant().IndexOf("FRMOTCLV") == -1)
                      && (OutletX[index1].sType.ToUpperInvariant().IndexOf("FRMOTORFVC") == -1)
                      && (Mesg[index1, index2].IndexOf("Kev") == -1))
                  {
                    // Both Substring calls need a message of at least 17 characters.
                    str2 = Mesg[index1, index2].Substring(0, 17);
                    str1 = Mesg[index1, index2].Substring(Mesg[index1, index2].Length - 17, 17).TrimX();
                  }
                  else
                  {
                    str2 = StringExtensions.TrimX(Mesg[index1, index2]);
                    str1 = "";
                  }
                  index = Mesg[index1, index2].ToUpperInvariant().IndexOf("REMARKS");
                  Mesg[index1, index2] = Mesg[index1, index2].TrimRemarks();
                  if (str2.Trim().Length > 76)
                    str2 = str2.TrimStart().Substring(0, 76);
                }
                else
                {
                  // Long messages are cut to 76 characters and then trimmed.
                  if (Mesg[index1, index2].Length > 76)
                    Mesg[index1, index2] = Mesg[index1, index2].Substring(0, 76).Trim();
                }
              }
              else
              {
                if ((Mesg[index1, index2].IndexOf("PRECEDENCE") > -1)
                    || (Mesg[index1, index2].IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") > -1)
                    || (Mesg[index1, index2].IndexOf("FULLY CHARGED RISER: Kev=") > -1))
                {
                  if (Mesg[index1, index2].Length > 76)
                    Mesg[index1, index2] = Mesg[index1, index2].Substring(0, 76).Trim();
                }
                else
                {
                  if (Mesg[index1, index2].Length > 76)
                    Mesg[index1, index2] = Mesg[index1, index2].Substring(0, 76).Trim();
                }
              }
            }
            // The downstream headwater is read from strHW row IDTWn; with no downstream structure
            // this is row 0, which Read_Output also fills.
            if (loutput != null)
              (loutput).AddElevation(elv[index2], num7, strHW[index1, index2], HGLds[index1, index2],
                strHW[OutletX[index1].IDTWn, index2], ErrHW[index1, index2], ErrQ[index1, index2], QEtw[index2],
                MaxErr[index2]);
            if (loutput != null)
            {
              // The message is passed through TrimRemarks before it is added to the output.
              index = Mesg[index1, index2].IndexOf("REMARKS");
              Mesg[index1, index2] = Mesg[index1, index2].TrimRemarks();
              (loutput).AddMessage(Mesg[index1, index2]);
            }
          }
        }
      }
      PrnStrucTable = 0;
    }

    /// <summary>
    /// Adds a FRMOTRATEONE report section, then stores a summary: the structure's ID and type, a
    /// capacity for OTCLV types only (NaN otherwise), the upstream IDs and the downstream ID, each
    /// with an equation tag where one applies.
    /// </summary>
    private void PrintStructureTableHeadings(int S, CalcOutletType[] OutletX, int[,] USID, IOutletStructureOutput output)
    {
      string TheStr = null;
      string TheStr2 = null;
      int num1 = 0;
      StringCollection stringCollection1 = new StringCollection();
      StringCollection stringCollection2 = new StringCollection();
      string eqStr = string.Empty;
      string eqStr2 = string.Empty;
      Engine.Current.PrintHead.SetFormType(DataType.FRMOTRATEONE);
      Engine.Current.AddReportSection(Engine.Current.PrintHead);
      double num2 = double.NaN;
      if (StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant().IndexOf("OTCLV") > -1)
        num2 = OutletX[S].Capacity;
      if (OutletX[S].IDwsn > 0)
      {
        // The upstream equation tag is filled only for a single upstream structure; with several,
        // just their IDs (taken through USID) are listed and eqStr stays empty.
        if (OutletX[S].IDwsn == 1)
        {
          stringCollection1.Add(OutletX[USID[S, 1]].ID);
          eqStr = StringExtensions.TrimX(Engine.Current.GetTag(OutletX[USID[S, 1]].sType));
        }
        else
        {
          for (int index = 1; index <= OutletX[S].IDwsn; ++index)
            stringCollection1.Add(OutletX[USID[S, index]].ID);
        }
      }
      else
      {
        // With no upstream structure the pond water surface label stands in for the upstream ID.
        stringCollection1.Add(Engine.Current.FastGetResourceStringForKey("PondWaterSurfaceStructureID"));
        eqStr = string.Empty;
      }
      if (OutletX[S].IDTWn > 0)
      {
        TheStr = OutletX[OutletX[S].IDTWn].sType;
        TheStr2 = Engine.Current.GetTag(TheStr);
        stringCollection2.Add(OutletX[OutletX[S].IDTWn].ID);
        eqStr2 = StringExtensions.TrimX(Engine.Current.GetTag(TheStr));
      }
      else
      {
        // With no downstream structure the pond tailwater label is used and no tag is given.
        stringCollection2.Add(Engine.Current.FastGetResourceStringForKey("PondTailwaterStructureID"));
        eqStr2 = string.Empty;
      }
      // The report section is already added, so a null output still leaves the heading in the
      // report.
      if (output == null)
        return;
      (output).StoreSingleStructureSummary(OutletX[S].ID, GetDataTypeFor(StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant()), num2, stringCollection1, eqStr, stringCollection2, eqStr2);
    }

    /// <summary>
    /// Writes the composite rating table, using QC flows and D messages instead of the
    /// per-structure QE and Mesg.
    /// </summary>
    private void PrintCompositeTable(int Composite, string MaxErrRENDATIAMsg, string MaxErrQmsg, double[] elv, double[,] QC,
      int[,] QCerr, double[] QEtw, CalcOutletType[] OutletX, string[,] Mesg, string[,] D, double[,] ErrHW, double[,] ErrQ,
      double[,] HGLds, double[,] strHW, double[] MaxErr, int Backwater, IStructureOutput output)
    {
      double num1 = 0.0;
      double num2 = 0.0;
      int PrnStrucTable = 0;
      int num3 = 0;
      double num4 = 0.0;
      int index1 = 0;
      int num5 = 0;
      string str = null;
      int index2 = 0;
      int num6 = 0;
      int num7 = 0;
      int num8 = Engine.Current.Outfall.nOutlets - System.Convert.ToInt32(Engine.Current.Outfall.TwHw);
      for (index2 = 1; index2 <= num8; ++index2)
      {
        str = StringExtensions.TrimX(OutletX[index2].sType).ToUpperInvariant();
        if (str.IndexOf("OTTW") == -1)
        {
          if (Composite == 1)
          {
            // With Composite == 1 the first non-tailwater structure jumps the index to row
            // nOutlets+1, so only that composite row is printed; e.g. nOutlets=4 and TwHw set give
            // num8=3, the jump makes index2=5, and after the pass ++ gives 6, ending the loop.
            index2 = Engine.Current.Outfall.nOutlets + 1;
          }
          else
          {
            // Otherwise the method returns at the first structure whose IDOut names another
            // structure or TW, so only the structures before it are printed.
            Check_It2(index2, OutletX, ref num6);
            if (num6 == 1)
              return;
          }
          index1 = System.Convert.ToInt32(index2);
          PrintCompositeHeadings(index1, Composite, MaxErrRENDATIAMsg, MaxErrQmsg, QEtw, OutletX, Backwater, output);
          for (num7 = 1; num7 <= Engine.Current.Outfall.Etotal; ++num7)
          {
            num4 = QC[index2, num7];
            num5 = QCerr[index2, num7];
            // backwaterConditions is true only when Backwater is 0.
            PrintQvalue(num4, PrnStrucTable, num5, elv, D, ErrHW, ErrQ, HGLds, strHW, index2, num7, Mesg, OutletX, QEtw[num7], MaxErr[num7], output, (Backwater == 0));
            num2 = MaxErr[num7];
            num1 = QEtw[num7];
            PrintTW( num1, num2, D, num7);
            (output).AddElevation(elv[num7], num4, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, num1,
              num2);
            (output).AddMessage(D[index2, num7]);
          }
        }
      }
      Composite = 0;
    }

    private void PrintTW(double TWe, double MaxE, string[,] D, int E)
    {

    }

    /// <summary>
    /// Uses the flow flag Qpflg for step E of structure S to rewrite Mesg[S, E] or D[S, E]: 0 marks
    /// a computed flow, -1 a step outside the structure's E1–E2 range, and -2 an out-of-range step.
    /// Any other flag changes nothing.
    /// </summary>
    private void PrintQvalue(double q_q, int PrnStrucTable, int Qpflg, double[] elv, string[,] D, double[,] ErrHW,
      double[,] ErrQ, double[,] HGLds, double[,] strHW, int S, int E, string[,] Mesg, CalcOutletType[] OutletX,
      double DownChannelElev, double maxTWError, IStructureOutput output, bool backwaterConditions)
    {
      string str1 = null;
      string str2 = null;
      string str3 = null;
      string MesgE1E2 = null;
      double num1 = 0.0;
      double num2 = 0.0;
      switch (Qpflg)
      {
        case 0:
          // Only structures linked upstream or downstream get control messages.
          if ((OutletX[S].IDwsn > 0) || (OutletX[S].IDTWn > 0))
          {
            MesgE1E2 = Mesg[S, E];
            if (Mesg[S, E].IndexOf("below") == -1)
            {
              str3 = StringExtensions.TrimX(OutletX[S].sType).ToUpperInvariant();
              // num1 is the headwater gap to the downstream structure and num2 the gap to the
              // downstream channel elevation; gaps under 0.005 count as equal below.
              num1 = Math.Abs(strHW[S, E] - strHW[OutletX[S].IDTWn, E]);
              num2 = Math.Abs(DownChannelElev - strHW[S, E]);
              if (!Engine.Current.Outfall.NotFlowPrecedence)
              {
                // Inlet-box and standpipe types become a fully charged riser under downstream
                // control when the message already names precedence, or when headwaters match a
                // downstream structure and ErrHW is -1; weir-adjusted messages are left alone.
                if ((((Mesg[S, E].IndexOf("PRECEDENCE") >= 0) || ((num1 < 0.005) && (OutletX[S].IDTWn != 0) &&
                    (ErrHW[S, E] == -1.0))) && ((str3 == "FRMOTINLBX") || (str3 == "FRMOTSTAND")))
                  && (Mesg[S, E].IndexOf("ADJUSTED TO WEIR") == -1))
                {
                  str2 = "0.000";
                  if ((OutletX[S].RiserEntraceVelocityLossCoefficient > 0.0)
                      && (OutletX[S].ConnectedRiserArea > 0.0))
                  {
                    // Hev is Kev·V²/64.348 with V = Q / ConnectedRiserArea; e.g. Q=10 and area 2
                    // give V=5, and Kev=0.5 gives 12.5/64.348 ≈ 0.194. Both results are written
                    // back onto OutletX[S].
                    OutletX[S].RiserEntranceVelocity = OutletX[S].Q / OutletX[S].ConnectedRiserArea;
                    OutletX[S].RiserEntranceHeadLoss = System.Convert.ToDouble((OutletX[S].RiserEntraceVelocityLossCoefficient * Math.Pow(OutletX[S].RiserEntranceVelocity, 2.0)) / 64.348);
                    str2 = OutletX[S].RiserEntranceHeadLoss.ToString();
                  }
                  Mesg[S, E] = "FULLY CHARGED RISER, DOWNSTREAM CONTROL: Kev=" +
                               OutletX[S].RiserEntraceVelocityLossCoefficient.ToString("0.###") + " Hev=" + str2;
                }
                else
                {
                  if (((Mesg[S, E].IndexOf("PRECEDENCE") <= -1)
                       && (!(num1 < 0.005) || (OutletX[S].IDTWn == 0) || (ErrHW[S, E] != -1.0)))
                      || (((str3 != "FRMOTINLBX") && (str3 != "FRMOTSTAND")) || (Mesg[S, E].IndexOf("ADJUSTED TO WEIR") == -1)))
                  {
                    // Messages that already carry precedence or riser text are not relabelled.
                    if ((Mesg[S, E].IndexOf("PRECEDENCE") <= -1)
                        && (Mesg[S, E].IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") <= -1)
                        && (Mesg[S, E].IndexOf("FULLY CHARGED RISER: Kev=") <= -1))
                    {
                      // Upstream control is chosen when there is no downstream structure and
                      // either the headwaters match with zero HW error and ErrQ zero or within
                      // 0.01 of the flow, or the channel elevation matches the headwater. It is
                      // also chosen when the headwater sits at the invert and both the downstream
                      // headwater and HGLds are below -88887.
                      if ((((num1 < 0.005) && (OutletX[S].IDTWn == 0) && ((ErrHW[S, E] == 0.0) &&
                            ((ErrQ[S, E] == 0.0) || (Math.Abs(q_q - ErrQ[S, E]) < 0.01))))
                           || (((num2 < 0.005) && (OutletX[S].IDTWn == 0)) ||
                               ((strHW[S, E] == OutletX[S].InvertElevation) &&
                                (strHW[OutletX[S].IDTWn, E] < -88887.0) && (HGLds[S, E] < -88887.0)))))
                      {
                        Mesg[S, E] = "FLOW PRECEDENCE SET TO UPSTREAM CONTROLLING STRUCTURE";
                      }
                      else
                      {
                        // Downstream control needs matching headwaters, a downstream structure,
                        // zero HW error, and a type that is not inlet box or standpipe.
                        if ((num1 < 0.005) && (OutletX[S].IDTWn != 0) && ((ErrHW[S, E] == 0.0) &&
                            ((str3 != "FRMOTINLBX") && (str3 != "FRMOTSTAND"))))
                          Mesg[S, E] = "FLOW PRECEDENCE SET TO DOWNSTREAM CONTROLLING STRUCTURE";
                      }
                    }
                  }
                }
              }
            }
            else
            {
              // For "below" messages, a channel elevation within 0.00001 of the step elevation
              // replaces the text with a no-flow note; either way the text gets the REMARKS
              // prefix.
              if (Math.Abs(DownChannelElev - elv[E]) < 0.00001)
              {
                Mesg[S, E] = "HW=TW; no flow.";
                PrintOnlyStrHW(Mesg, S, E);
              }
              else
              {
                PrintOnlyStrHW(Mesg, S, E);
              }
            }
          }
          break;
        case -1:
          if ((OutletX[S].IDwsn > 0) || (OutletX[S].IDTWn > 0))
          {
            CheckE1E2message(elv[E], OutletX[S].E1, OutletX[S].E2, ref Mesg[S, E]);
            PrintOnlyStrHW(Mesg, S, E);
            return;
          }
          else
          {
            // In the per-structure table an unlinked structure only gets the E1/E2 note; in the
            // composite table D gets the none-contributing label instead.
            if (PrnStrucTable == 1)
            {
              CheckE1E2message(elv[E], OutletX[S].E1, OutletX[S].E2, ref Mesg[S, E]);
              return;
            }
            D[S, E] = Engine.Current.FastGetResourceStringForKey("NoneContributing");
            return;
          }
        case -2:
          // OUT OF RANGE is written only in the composite table and only over a blank D entry.
          if ((PrnStrucTable != 1) && string.IsNullOrEmpty(D[S, E].Trim()))
            D[S, E] = "OUT OF RANGE";
          break;
      }
    }

    /// <summary>
    /// Fills only an empty or bare "REMARKS:" message. The E2 test runs second, so it wins if both
    /// hold; e.g. E1=100, E2=105 and elevation 106 give "E &gt;= E2= 105".
    /// </summary>
    private void CheckE1E2message(double ElvCheck, double E1check, double E2check, ref string MesgE1E2)
    {
      if (string.IsNullOrEmpty(StringExtensions.TrimX(MesgE1E2)) || (StringExtensions.TrimX(MesgE1E2) == "REMARKS:"))
      {
        if (ElvCheck < E1check)
          MesgE1E2 = "E < E1= " + E1check.ToString();
        if (ElvCheck >= E2check)
          MesgE1E2 = "E >= E2= " + E2check.ToString();
      }
    }

    private void PrintOnlyStrHW(string[,] Mesg, int S, int E)
    {
      Mesg[S, E] = "REMARKS: " + Mesg[S, E];
    }

    /// <summary>
    /// Scans structures 1 to nOutlets-1 and compares IDs trimmed and case-insensitively. The flag
    /// is 1 if C drains into any of them or into TW, and 0 otherwise.
    /// </summary>
    private void Check_It2(int C, CalcOutletType[] OutletX, ref int WasFound)
    {
      int index = 0;
      WasFound = 0;
      for (index = 1; index <= Engine.Current.Outfall.nOutlets - System.Convert.ToInt32(1); ++index)
      {
        if ((StringExtensions.TrimX(OutletX[C].IDOut).ToUpperInvariant() ==
             StringExtensions.TrimX(OutletX[index].ID).ToUpperInvariant())
            || (StringExtensions.TrimX(OutletX[C].IDOut).ToUpperInvariant() == "TW"))
          WasFound = 1;
      }
    }

    private void PrintCompositeHeadings(int S, int Composite, string MaxErrRENDATIAMsg, string MaxErrQmsg, double[] QEtw,
      CalcOutletType[] OutletX, int Backwater, IStructureOutput output)
    {
      // Every call adds a FRMOTRATEALL section; tolerances are stored only for the composite pass.
      Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
      Engine.Current.PrintHead.SetFormType(DataType.FRMOTRATEALL);
      Engine.Current.AddReportSection(Engine.Current.PrintHead);
      if (Composite != 1)
        return;
      // If output is not an ICompositeOutletStructureOutput the cast gives null, and
      // PrintTolerances then stores nothing.
      PrintTolerances(MaxErrRENDATIAMsg, MaxErrQmsg, QEtw, Backwater, output as ICompositeOutletStructureOutput);
    }

    private void PrintTolerances(string MaxErrRENDATIAMsg, string MaxErrQmsg, double[] QEtw, int Backwater,
      ICompositeOutletStructureOutput output)
    {
      if (output == null)
        return;
      (output).StoreCompositeOutflowSummary(Engine.Current.Outfall.HWepsMax, double.NaN, string.Empty);
    }

    /// <summary>
    /// The read order must match the file layout exactly. It starts with Backwater. Then, for each
    /// row 0..nOutlets+1, come Etotal groups of strHW, ErrHW, ErrQ and HGLds, then culvert length,
    /// slope and capacity (rows up to nOutlets only), then Etotal groups of QE, QC, D, Mesg, Qerr
    /// and QCerr. After that come End_Msg rows 0..nOutlets+1 by columns 0..nEndMsg, and last the
    /// Etotal pairs of QEtw and QEtwt.
    /// </summary>
    private void Read_Output(IWorkingFileStream  gOutletFile, ref int Backwater, CalcOutletType[] OutletX,
      double[,] strHW, double[,] ErrHW, double[,] ErrQ, double[,] HGLds, double[,] QE, double[,] QC, string[,] D,
      string[,] Mesg, int[,] Qerr, int[,] QCerr, string[,] End_Msg, double[] QEtw, double[] QEtwt, int[] tn, double[,,] Txy)
    {
      int index3 = 0;
      int index4 = 0;
      int num1 = 0;
      Backwater = gOutletFile.Reader.ReadInt32();
      for (num1 = 0; num1 <= Engine.Current.Outfall.nOutlets + 1; ++num1)
      {
        for (index4 = 1; index4 <= Engine.Current.Outfall.Etotal; ++index4)
        {
          strHW[num1, index4] = gOutletFile.Reader.ReadDouble();
          ErrHW[num1, index4] = gOutletFile.Reader.ReadDouble();
          ErrQ[num1, index4] = gOutletFile.Reader.ReadDouble();
          HGLds[num1, index4] = gOutletFile.Reader.ReadDouble();
        }
        // Row nOutlets+1 has no OutletX entry to fill, so its three culvert values are not in the
        // file.
        if (num1 <= Engine.Current.Outfall.nOutlets)
        {
          OutletX[num1].CulvertLength = gOutletFile.Reader.ReadDouble();
          OutletX[num1].CSlp = gOutletFile.Reader.ReadDouble();
          OutletX[num1].Capacity = gOutletFile.Reader.ReadDouble();
        }
        index3 = 0;
        // Visits steps 1..Etotal, the same as a counted loop.
        while (index3 < Engine.Current.Outfall.Etotal)
        {
          ++index3;
          if (index3 <= Engine.Current.Outfall.Etotal)
          {
            QE[num1, index3] = gOutletFile.Reader.ReadDouble();
            QC[num1, index3] = gOutletFile.Reader.ReadDouble();
            D[num1, index3] = gOutletFile.Reader.ReadString();
            Mesg[num1, index3] = gOutletFile.Reader.ReadString();
            Qerr[num1, index3] = gOutletFile.Reader.ReadInt32();
            QCerr[num1, index3] = gOutletFile.Reader.ReadInt32();
          }
        }
      }
      for (num1 = 0; num1 <= Engine.Current.Outfall.nOutlets + 1; ++num1)
      {
        for (index3 = 0; index3 <= Engine.Current.Outfall.nEndMsg; ++index3)
          End_Msg[num1, index3] = gOutletFile.Reader.ReadString();
      }
      for (index3 = 1; index3 <= Engine.Current.Outfall.Etotal; ++index3)
      {
        QEtw[index3] = gOutletFile.Reader.ReadDouble();
        QEtwt[index3] = gOutletFile.Reader.ReadDouble();
      }
    }

    private void PrintConnectivity(CalcOutletType[] OutletX, ICompositeOutletStructureOutput output)
    {
      double Estart = 0.0;
      int index = 0;
      // The +1 brings the tailwater entry back into this loop.
      int num1 = Engine.Current.Outfall.nOutlets - System.Convert.ToInt32(Engine.Current.Outfall.TwHw) + 1;
      for (index = 1; index <= num1; ++index)
      {
        // Tailwater entries get the TW label, flow direction 3 and no elevation range.
        if (StringExtensions.TrimX(OutletX[index].sType).ToUpperInvariant().IndexOf("OTTW") > -1)
        {
          (output).AddConnectivity(GetDataTypeFor(OutletX[index].sType), Engine.Current.FastGetResourceStringForKey("TWOutletID"), 
            3, string.Empty, double.NaN, double.NaN);
        }
        else
        {
          // The starting elevation is the higher of E1 and the invert; e.g. E1=98 and invert 99.5
          // give 99.5.
          Estart = OutletX[index].E1;
          if (Estart < OutletX[index].InvertElevation)
            Estart = OutletX[index].InvertElevation;
          (output).AddConnectivity(GetDataTypeFor(OutletX[index].sType), OutletX[index].ID, (int) OutletX[index].FlowDir,
            OutletX[index].IDOut, Estart, OutletX[index].E2);
        }
      }
    }

    private DataType GetDataTypeFor(string sType)
    {
      // The parse ignores case, so any type string that is not a DataType name throws
      // ArgumentException.
      return (DataType)Enum.Parse(typeof(DataType), sType, true);
    }

    private void PrintStructureInputData(CalcOutletType[] OutletX, double[,,] Txy, int[] tn, CalcDataType TWqp, ICompositeOutletStructureOutput output)
    {
      int index1 = 0;
      int num = 0;
      num = Engine.Current.Outfall.nOutlets - System.Convert.ToInt32(Engine.Current.Outfall.TwHw) + 1;
      // Input is finalized only when the network is computed.
      if (!Engine.Current.ComputeNetwork)
        return;
      (output).FinalizeInput();
    }

    /// <summary>
    /// Culvert input is stored only when the network is computed.
    /// </summary>
    private void PrintInput_Culvert(int S, CalcOutletType[] OutletX, ICompositeOutletStructureOutput output)
    {
      int VarLines = 0;
      if (!Engine.Current.ComputeNetwork)
        return;
      PrintInputHeader(S, OutletX, VarLines);
      (output).StoreCulvertInput(S, OutletX);
    }

    private void PrintInputHeader(int S, CalcOutletType[] OutletX, int VarLines)
    {
    }

    /// <summary>
    /// Resets the global Q and HW error maxima and rebuilds them over all steps, also filling
    /// MaxErr per step.
    /// </summary>
    private void Compute_Max_Err(ref int Backwater, ref string MaxErrRENDATIAMsg, ref string MaxErrQmsg, ref double[] elv,
      ref int[,] USID, ref double[,] ErrQ, ref double[,] ErrHW, ref CalcOutletType[] OutletX, ref double[] MaxErr,
      ref double[] QEtwt, ref double[] QEtw)
    {
      string str = null;
      double num1 = 0.0;
      double num2 = 0.0;
      int num3 = 0;
      int index1 = 0;
      int index2 = 0;
      double num4 = 0.0;
      double num5 = 0.0;
      int index3 = 0;
      Engine.Current.Outfall.qEpsMax = 0.0;
      MaxErrQmsg = "";
      Engine.Current.Outfall.HWepsMax = 0.0;
      MaxErrRENDATIAMsg = "";
      for (index3 = 1; index3 <= Engine.Current.Outfall.Etotal; ++index3)
      {
        // When backwater is not -1 and QEtw[1] is at or below -88888, the branch walk is skipped
        // and the step takes QEtwt instead.
        if ((Backwater == -1) || (QEtw[1] > -88888.0))
        {
          num5 = 0.0;
          num4 = 0.0;
          for (index2 = 1; index2 <= Engine.Current.Outfall.nOutlets - System.Convert.ToInt32(1); ++index2)
          {
            // Each structure with no upstream structure starts a branch.
            if (OutletX[index2].IDwsn == 0)
            {
              index1 = index2;
              num3 = 1;
              num2 = Math.Abs(ErrQ[index2, index3]);
              num1 = Math.Abs(ErrHW[index2, index3]);
              str = "Elev= " + elv[index3].ToString().TrimX() + ";  Branch: " + OutletX[index2].ID.TrimX();
              // Follows IDTWn downstream until it reaches 0, adding absolute errors, row 0
              // included, and building a path label. The chain must end at 0 or this loop does not
              // finish. For example, branch A→B→TW with HW errors 0.01, 0.02 and 0 totals 0.03,
              // labelled "Branch: A-B-TW".
              while (num3 > 0)
              {
                num3 = OutletX[index1].IDTWn;
                num2 = num2 + Math.Abs(ErrQ[num3, index3]);
                num1 = num1 + Math.Abs(ErrHW[num3, index3]);
                index1 = num3;
                if (num3 == 0)
                {
                  str = str + "-TW";
                }
                else
                {
                  str = str + "-" + OutletX[num3].ID.TrimX();
                }
              }
              // The >= comparison lets a later branch with an equal total take the message.
              if (num2 >= Engine.Current.Outfall.qEpsMax)
              {
                Engine.Current.Outfall.qEpsMax = num2;
                MaxErrQmsg = str;
              }
              if (num1 >= Engine.Current.Outfall.HWepsMax)
              {
                Engine.Current.Outfall.HWepsMax = num1;
                MaxErrRENDATIAMsg = str;
              }
              if (num1 >= num4)
                num4 = num1;
              if (num2 >= num5)
                num5 = num2;
            }
          }
          // MaxErr for the step is the largest branch HW-error total.
          MaxErr[index3] = num4;
        }
        else
        {
          MaxErr[index3] = QEtwt[index3];
        }
      }
    }

    /// <summary>
    /// Raises the reverse-flow warning at most once: it does nothing once ReverseQmessage is
    /// nonzero, and sets it to -1 when it fires.
    /// </summary>
    private void ReverseFlowWarningMessage(double[,] QC, ref int ReverseQmessage)
    {
      int index;
      int num;
      if (ReverseQmessage != 0)
        return;
      num = Engine.Current.Outfall.nOutlets + 1;
      for (index = 1; index <= Engine.Current.Outfall.Etotal; ++index)
      {
        // Only the composite row nOutlets+1 is checked; any step with QC below -0.003 triggers the
        // warning.
        if (QC[num, index] < -0.003)
        {
          ReverseQmessage = -1;
          Engine.Current.AddWarningMessage(WarningMessageKeys.ReverseFlow, Engine.Current.PrintHead.Clone());
          return;
        }
      }
    }
  }
}
