/*
 * Turns composite outlet structure solver results into report data. Read_Output loads
 * per-structure, per-elevation arrays from a binary working file. PrintQvalue and its helpers
 * rewrite the remark text for each structure and elevation, and Compute_Max_Err follows each
 * branch's tailwater links to find the largest accumulated head and flow errors. The remaining
 * methods pass the summary header, tolerances, connectivity and input data to the output object,
 * and issue a single warning if reverse flow appears. The arrays are indexed [structure,
 * elevation], elevations run from 1 to Outfall.Etotal, and Engine.Current.Outfall supplies the
 * counts and holds the error maxima.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2
{
    public partial class CompositeOutletStructureCalculator2 : HHCalculatorBase
    {
        /// <summary>
        /// Chooses a remark for structure S at elevation E based on Qpflg. A value of 0 relabels
        /// flow precedence or writes a riser remark, -1 adds an E1/E2 range remark, and -2 marks an
        /// empty result as out of range. Any other value changes nothing.
        /// </summary>
        private void PrintQvalue(double q_q, int PrnStrucTable, int Qpflg, double[] elv, string[,] D, double[,] ErrHW, double[,] ErrQ, double[,] HGLds, double[,] strHW, int S, int E, string[,] Mesg, CalcOutletType[] OutletX, double DownChannelElev, double maxTWError, IStructureOutput output, bool backwaterConditions)
        {
            // Stays null unless the charged-riser branch below sets it.
            string structureHeadLoss = null;
            string sType = null;
            string sType2 = null;
            double num = 0.0;
            double num2 = 0.0;
            switch (Qpflg)
            {
                case 0:
                    // Only structures linked to a water-surface node or a tailwater node get a
                    // remark here.
                    if (OutletX[S].IDwsn > 0 || OutletX[S].IDTWn > 0)
                    {
                        sType2 = Mesg[S, E];
                        // Remarks without "below" go through precedence labelling and leave the
                        // switch. Remarks containing "below" go on to the HW=TW check and the
                        // REMARKS prefix.
                        if (Mesg[S, E].IndexOf("below") == -1)
                        {
                            sType = OutletX[S].sType.TrimX().ToUpperInvariant();
                            // num is the head gap to this structure's tailwater node at the same
                            // elevation, and num2 is the gap to the downstream channel. Both are
                            // compared against 0.005 below.
                            num = Math.Abs(strHW[S, E] - strHW[OutletX[S].IDTWn, E]);
                            num2 = Math.Abs(DownChannelElev - strHW[S, E]);
                            // When NotFlowPrecedence is set, no precedence or riser relabelling
                            // happens and the remark is kept as read.
                            if (!Engine.Current.Outfall.NotFlowPrecedence)
                            {
                                if (Mesg[S, E].IndexOf("PRECEDENCE") >= 0 || (num < 0.005 && OutletX[S].IDTWn != 0 && ErrHW[S, E] == -1.0))
                                {
                                    if ((sType == "FRMOTINLBX" || sType == "FRMOTSTAND") && Mesg[S, E].IndexOf("ADJUSTED TO WEIR") == -1)
                                    {
                                        structureHeadLoss = "0.000";
                                        if (OutletX[S].RiserEntraceVelocityLossCoefficient > 0.0 && OutletX[S].ConnectedRiserArea > 0.0)
                                        {
                                            OutletX[S].RiserEntranceVelocity = OutletX[S].Q / OutletX[S].ConnectedRiserArea;
                                            // Velocity head loss Kev·V²/64.348. For example, Q=10
                                            // through an area of 2 gives V=5, and with Kev=0.5 the
                                            // loss is 0.5·25/64.348 ≈ 0.194.
                                            OutletX[S].RiserEntranceHeadLoss = Convert.ToDouble(OutletX[S].RiserEntraceVelocityLossCoefficient * Math.Pow(OutletX[S].RiserEntranceVelocity, 2.0) / 64.348);
                                            // Uses the default double formatting, so the remark
                                            // can show many digits; without a riser coefficient or
                                            // area it stays "0.000".
                                            structureHeadLoss = OutletX[S].RiserEntranceHeadLoss.ToString();
                                        }
                                        Mesg[S, E] = "FULLY CHARGED RISER, DOWNSTREAM CONTROL: Kev=" + OutletX[S].RiserEntraceVelocityLossCoefficient.ToString("0.###") + " Hev=" + structureHeadLoss;
                                        // Returns early, so this remark does not receive the
                                        // "REMARKS: " prefix.
                                        return;
                                    }
                                }
                                // Entered only when the remark does not already name a precedence.
                                if (Mesg[S, E].IndexOf("PRECEDENCE") <= -1 && ((!(num < 0.005) || OutletX[S].IDTWn == 0 || ErrHW[S, E] != -1.0) || ((!(sType == "FRMOTINLBX") && !(sType == "FRMOTSTAND")) || Mesg[S, E].IndexOf("ADJUSTED TO WEIR") == -1)))
                                {
                                    // Remarks that already state a precedence or a charged riser
                                    // are left alone, so relabelling does not overwrite an earlier
                                    // classification.
                                    if (Mesg[S, E].IndexOf("PRECEDENCE") <= -1 && Mesg[S, E].IndexOf("FULLY CHARGED RISER, DOWNSTREAM CONTROL:") <= -1 && Mesg[S, E].IndexOf("FULLY CHARGED RISER: Kev=") <= -1)
                                    {
                                        // Upstream control is claimed in three cases. The first is
                                        // head equal to the tailwater node's head (within 0.005)
                                        // with no tailwater link and zero error. The second is
                                        // head equal to the downstream channel elevation. The
                                        // third is head sitting at the invert while both the
                                        // tailwater head and the downstream RENDATIA hold the below
                                        // -88887 sentinel.
                                        if ((num < 0.005 && OutletX[S].IDTWn == 0 && ErrHW[S, E] == 0.0 && (ErrQ[S, E] == 0.0 || Math.Abs(q_q - ErrQ[S, E]) < 0.01)) || (num2 < 0.005 && OutletX[S].IDTWn == 0) || (strHW[S, E] == OutletX[S].InvertElevation && strHW[OutletX[S].IDTWn, E] < -88887.0 && HGLds[S, E] < -88887.0))
                                        {
                                            Mesg[S, E] = "FLOW PRECEDENCE SET TO UPSTREAM CONTROLLING STRUCTURE";
                                        }
                                        else if (num < 0.005 && OutletX[S].IDTWn != 0 && ErrHW[S, E] == 0.0 && sType != "FRMOTINLBX" && sType != "FRMOTSTAND")
                                        {
                                            // Reached when head matches a linked tailwater node
                                            // with zero error and the structure is not one of the
                                            // two riser types.
                                            Mesg[S, E] = "FLOW PRECEDENCE SET TO DOWNSTREAM CONTROLLING STRUCTURE";
                                        }
                                    }
                                }
                            }
                            // Leaves the switch, skipping the HW=TW check and the REMARKS prefix.
                            break;
                        }
                        // For a "below" remark, equality within 1E-05 between the channel
                        // elevation and this table elevation replaces the text with a no-flow
                        // remark.
                        if (Math.Abs(DownChannelElev - elv[E]) < 1E-05)
                        {
                            Mesg[S, E] = "HW=TW; no flow.";
                        }
                        PrintOnlyStrHW(Mesg, S, E);
                    }
                    break;
                // Range remarks are added for linked structures and, when the structure table is
                // printed, for unlinked ones. Only linked structures get the REMARKS prefix.
                case -1:
                    if (OutletX[S].IDwsn > 0 || OutletX[S].IDTWn > 0)
                    {
                        CheckE1E2message(elv[E], OutletX[S].E1, OutletX[S].E2, ref Mesg[S, E]);
                        PrintOnlyStrHW(Mesg, S, E);
                    }
                    else if (PrnStrucTable == 1)
                    {
                        CheckE1E2message(elv[E], OutletX[S].E1, OutletX[S].E2, ref Mesg[S, E]);
                    }
                    else
                    {
                        // Unlinked structures outside the structure table are marked with the
                        // localized not-contributing text instead of a remark.
                        D[S, E] = Engine.Current.FastGetResourceStringForKey("NoneContributing");
                    }
                    break;
                // An empty result cell becomes "OUT OF RANGE" only when the structure table is not
                // being printed.
                case -2:
                    if (PrnStrucTable == 1)
                    {
                        break;
                    }
                    if (string.IsNullOrEmpty(D[S, E].Trim()))
                    {
                        D[S, E] = "OUT OF RANGE";
                        break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes a range remark only into an empty remark or a bare "REMARKS:". The E2 test runs
        /// second, so it wins if both hold. For example, E=100 with E1=101 and E2=105 gives "E &lt;
        /// E1= 101".
        /// </summary>
        private void CheckE1E2message(double ElvCheck, double E1check, double E2check, ref string MesgE1E2)
        {
            if (string.IsNullOrEmpty(MesgE1E2.TrimX()) || MesgE1E2.TrimX() == "REMARKS:")
            {
                if (ElvCheck < E1check)
                {
                    MesgE1E2 = "E < E1= " + E1check.ToString();
                }

                if (ElvCheck >= E2check)
                {
                    MesgE1E2 = "E >= E2= " + E2check.ToString();
                }
            }
        }

        /// <summary>
        /// Prepends the label to whatever remark is currently stored.
        /// </summary>
        private void PrintOnlyStrHW(string[,] Mesg, int S, int E)
        {
            Mesg[S, E] = "REMARKS: " + Mesg[S, E];
        }

        /// <summary>
        /// Sets WasFound to 1 when structure C's outlet ID matches, after trimming and ignoring
        /// case, the ID of any structure from 1 to nOutlets-1, or equals "TW". When nOutlets is 1
        /// or less the loop body never runs, so WasFound stays 0 even for "TW".
        /// </summary>
        private void Check_It2(int C, CalcOutletType[] OutletX, ref int WasFound)
        {
            WasFound = 0;
            for (int i = 1; i <= Engine.Current.Outfall.nOutlets - Convert.ToInt32(1); i++)
            {
                if (OutletX[C].IDOut.TrimX().ToUpperInvariant() == OutletX[i].ID.TrimX().ToUpperInvariant() || OutletX[C].IDOut.TrimX().ToUpperInvariant() == "TW")
                {
                    WasFound = 1;
                }
            }
        }

        private void PrintCompositeHeadings(int S, int Composite, string MaxErrRENDATIAMsg, string MaxErrQmsg, double[] QEtw, CalcOutletType[] OutletX, int Backwater, IStructureOutput output)
        {
            // PrintHead is replaced by a clone of the current header. ReverseFlowWarningMessage
            // later clones this PrintHead for its warning.
            Engine.Current.PrintHead = ((ICloneable<IDataHeader>)Engine.Current.CurrentHeader).Clone();
            ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.COMP_OUTLET_SUMMARY);
            Engine.Current.AddReportSection(Engine.Current.PrintHead);
            if (Composite == 1)
            {
                // The "as" cast gives null for other output types, and PrintTolerances then stores
                // nothing.
                PrintTolerances(MaxErrRENDATIAMsg, MaxErrQmsg, QEtw, Backwater, output as ICompositeOutletStructureOutput);
            }
        }

        private void PrintTolerances(string MaxErrRENDATIAMsg, string MaxErrQmsg, double[] QEtw, int Backwater, ICompositeOutletStructureOutput output)
        {
            if (null != output)
            {
                // Only the maximum head error set by Compute_Max_Err is stored; the other two
                // values are NaN and an empty string.
                output.StoreCompositeOutflowSummary(Engine.Current.Outfall.HWepsMax, double.NaN, string.Empty);
            }
        }

        /// <summary>
        /// Reads the working file strictly in sequence, so the field order must match the writer
        /// exactly. The order is: the Backwater flag; then, for each row 0..nOutlets+1, four
        /// doubles per elevation, three culvert doubles (rows up to nOutlets only) and six flow and
        /// result fields per elevation; then the end messages; then two tailwater values per
        /// elevation.
        /// </summary>
        private void Read_Output(IWorkingFileStream gOutletFile, ref int Backwater, CalcOutletType[] OutletX, double[,] strHW, double[,] ErrHW, double[,] ErrQ, double[,] HGLds, double[,] QE, double[,] QC, string[,] D, string[,] Mesg, int[,] Qerr, int[,] QCerr, string[,] End_Msg, double[] QEtw, double[] QEtwt, int[] tn, double[,,] Txy)
        {
            int iCounter = 0;
            int iCounter2 = 0;
            Backwater = gOutletFile.Reader.ReadInt32();
            iCounter2 = 0;
            while (iCounter2 <= Engine.Current.Outfall.nOutlets + 1)
            {
                iCounter = 1;
                while (iCounter <= Engine.Current.Outfall.Etotal)
                {
                    // Per elevation, reads the structure head, head error, flow error and
                    // downstream hydraulic grade line.
                    strHW[iCounter2, iCounter] = gOutletFile.Reader.ReadDouble();
                    ErrHW[iCounter2, iCounter] = gOutletFile.Reader.ReadDouble();
                    ErrQ[iCounter2, iCounter] = gOutletFile.Reader.ReadDouble();
                    HGLds[iCounter2, iCounter] = gOutletFile.Reader.ReadDouble();
                    iCounter++;
                }
                // The last row, nOutlets+1, has no culvert length, slope or capacity in the file.
                if (iCounter2 <= Engine.Current.Outfall.nOutlets)
                {
                    OutletX[iCounter2].CulvertLength = gOutletFile.Reader.ReadDouble();
                    OutletX[iCounter2].CSlp = gOutletFile.Reader.ReadDouble();
                    OutletX[iCounter2].Capacity = gOutletFile.Reader.ReadDouble();
                }
                int i = 0;
                while (i < Engine.Current.Outfall.Etotal)
                {
                    // Incrementing before use makes the indexes 1..Etotal, matching the first
                    // loop.
                    i++;
                    if (i <= Engine.Current.Outfall.Etotal)
                    {
                        QE[iCounter2, i] = gOutletFile.Reader.ReadDouble();
                        QC[iCounter2, i] = gOutletFile.Reader.ReadDouble();
                        D[iCounter2, i] = gOutletFile.Reader.ReadString();
                        Mesg[iCounter2, i] = gOutletFile.Reader.ReadString();
                        Qerr[iCounter2, i] = gOutletFile.Reader.ReadInt32();
                        QCerr[iCounter2, i] = gOutletFile.Reader.ReadInt32();
                    }
                }
                iCounter2++;
            }
            iCounter2 = 0;
            while (iCounter2 <= Engine.Current.Outfall.nOutlets + 1)
            {
                iCounter = 0;
                // End messages use index 0 through nEndMsg inclusive, unlike the elevation arrays.
                while (iCounter <= Engine.Current.Outfall.nEndMsg)
                {
                    End_Msg[iCounter2, iCounter] = gOutletFile.Reader.ReadString();
                    iCounter++;
                }
                iCounter2++;
            }
            iCounter = 1;
            while (iCounter <= Engine.Current.Outfall.Etotal)
            {
                QEtw[iCounter] = gOutletFile.Reader.ReadDouble();
                QEtwt[iCounter] = gOutletFile.Reader.ReadDouble();
                iCounter++;
            }
        }

        private void PrintConnectivity(CalcOutletType[] OutletX, ICompositeOutletStructureOutput output)
        {
            double num = 0.0;
            int num2 = 0;
            int num3 = 0;
            // Only the first nOutlets - TwHw + 1 structures are reported.
            num3 = Engine.Current.Outfall.nOutlets - Engine.Current.Outfall.TwHw + 1;
            int i = 1;
            while (i <= num3)
            {
                // Tailwater types are reported under the localized tailwater ID with direction
                // code 3 and no elevations.
                if (OutletX[i].sType.TrimX().ToUpperInvariant().IndexOf("OTTW") > -1)
                {
                    output.AddConnectivity(GetDataTypeFor(OutletX[i].sType), Engine.Current.FastGetResourceStringForKey("TWOutletID"), 3, string.Empty, double.NaN, double.NaN);
                }
                else
                {
                    // The reported start elevation is E1 raised to the invert. For example, E1=98
                    // with invert 100 reports 100.
                    num = OutletX[i].E1;
                    if (num < OutletX[i].InvertElevation)
                    {
                        num = OutletX[i].InvertElevation;
                    }
                    output.AddConnectivity(GetDataTypeFor(OutletX[i].sType), OutletX[i].ID, (int)OutletX[i].FlowDir, OutletX[i].IDOut, num, OutletX[i].E2);
                }
                i++;
            }
        }

        private DataType GetDataTypeFor(string sType)
        {
            // Case-insensitive enum parse; Enum.Parse throws if sType names no DataType member.
            return (DataType)Enum.Parse(typeof(DataType), sType, true);
        }

        private void PrintStructureInputData(CalcOutletType[] OutletX, double[,,] Txy, int[] tn, CalcDataType TWqp, ICompositeOutletStructureOutput output)
        {
            // Input data is finalized only when a network is being computed.
            if (Engine.Current.ComputeNetwork)
            {
                output.FinalizeInput();
            }
        }

        private void PrintInput_Culvert(int S, CalcOutletType[] OutletX, ICompositeOutletStructureOutput output)
        {
            if (Engine.Current.ComputeNetwork)
            {
                PrintInputHeader(S, OutletX, 0);
                output.StoreCulvertInput(S, OutletX);
            }
        }

        private void PrintInputHeader(int S, CalcOutletType[] OutletX, int VarLines)
        {
        }

        /// <summary>
        /// For each elevation, sums the absolute errors along every branch and keeps the largest
        /// head and flow error overall in Outfall, together with the path text. It also stores each
        /// elevation's largest head error in MaxErr.
        /// </summary>
        private void Compute_Max_Err(ref int Backwater, ref string MaxErrRENDATIAMsg, ref string MaxErrQmsg, ref double[] elv, ref int[,] USID, ref double[,] ErrQ, ref double[,] ErrHW, ref CalcOutletType[] OutletX, ref double[] MaxErr, ref double[] QEtwt, ref double[] QEtw)
        {
            string strMsg = null;
            double eps_error_HW = 0.0;
            double eps_error_Q = 0.0;
            int i = 0;
            int j = 0;
            int k = 0;
            double num4 = 0.0;
            double num5 = 0.0;
            int l = 0;
            // The maxima are reset first, so they reflect this call only. Because the comparisons
            // use >=, a later branch with an equal error replaces the message.
            Engine.Current.Outfall.qEpsMax = 0.0;
            MaxErrQmsg = "";
            Engine.Current.Outfall.HWepsMax = 0.0;
            MaxErrRENDATIAMsg = "";
            for (l = 1; l <= Engine.Current.Outfall.Etotal; l++)
            {
                // Branch sums are used when Backwater is -1 or the first tailwater value is above
                // the -88888 sentinel; otherwise MaxErr takes QEtwt.
                if (Backwater == -1 || QEtw[1] > -88888.0)
                {
                    num5 = 0.0;
                    num4 = 0.0;
                    for (k = 1; k <= Engine.Current.Outfall.nOutlets - Convert.ToInt32(1); k++)
                    {
                        // Only structures with IDwsn 0 start a branch walk.
                        if (OutletX[k].IDwsn != 0)
                        {
                            continue;
                        }
                        j = k;
                        i = 1;
                        eps_error_Q = Math.Abs(ErrQ[k, l]);
                        eps_error_HW = Math.Abs(ErrHW[k, l]);

                        strMsg = "Elev= " + elv[l].ToString().TrimX() + ";  Branch: " + OutletX[k].ID.TrimX();
                        // Follows IDTWn links until node 0 and adds node 0's errors as well. For
                        // example, 1→2→0 sums rows 1, 2 and 0 and builds "Branch: A-B-TW". The
                        // links must reach 0, since that is the only exit.
                        while (i > 0)
                        {
                            i = OutletX[j].IDTWn;
                            eps_error_Q += Math.Abs(ErrQ[i, l]);
                            eps_error_HW += Math.Abs(ErrHW[i, l]);
                            j = i;
                            if (i == 0)
                            {
                                strMsg += "-TW";
                            }
                            else
                            {
                                strMsg = strMsg + "-" + OutletX[i].ID.TrimX();
                            }
                        }
                        if (eps_error_Q >= Engine.Current.Outfall.qEpsMax)
                        {
                            Engine.Current.Outfall.qEpsMax = eps_error_Q;
                            MaxErrQmsg = strMsg;
                        }
                        if (eps_error_HW >= Engine.Current.Outfall.HWepsMax)
                        {
                            Engine.Current.Outfall.HWepsMax = eps_error_HW;
                            MaxErrRENDATIAMsg = strMsg;
                        }
                        if (eps_error_HW >= num4)
                        {
                            num4 = eps_error_HW;
                        }
                        if (eps_error_Q >= num5)
                        {
                            num5 = eps_error_Q;
                        }
                    }
                    // Only the head error maximum is kept per elevation.
                    MaxErr[l] = num4;
                    continue;
                }
                // Fallback when branch sums are not used for this elevation.
                MaxErr[l] = QEtwt[l];
            }
        }

        private void ReverseFlowWarningMessage(double[,] QC, ref int ReverseQmessage)
        {
            // Runs only while no reverse-flow warning has been raised, so at most one is added per
            // ReverseQmessage value.
            if (ReverseQmessage == 0)
            {
                // Despite its name, capacity is the row index nOutlets+1, the extra row filled by
                // Read_Output.
                int capacity = Engine.Current.Outfall.nOutlets + 1;
                int i = 1;
                while (i <= Engine.Current.Outfall.Etotal)
                {
                    // A value below -0.003 counts as reverse flow; smaller negative values are
                    // treated as zero.
                    if (QC[capacity, i] < -0.003)
                    {
                        ReverseQmessage = -1;
                        Engine.Current.AddWarningMessage(WarningMessageKeys.CompositeOutlet_BackwardsFlow, new object[]
					{
						((ICloneable<IDataHeader>)Engine.Current.PrintHead).Clone()
					});
                        // Stops after the first reverse-flow elevation, so a single warning is
                        // issued.
                        break;
                    }
                    i++;
                }
            }
        }
    }
}
