using System;
using System.Linq;
using System.Text;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Support.Support;
using Ass = System.Reflection.Assembly; //alias
using Stm = System.IO.Stream;//alias
using StmR = System.IO.StreamReader;//alias
using Enc = System.Text.Encoding;//alias

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets
{
    /// <summary>
    /// The collection of functions which calculate TR-55 Graphical Peak and Storage values.
    /// </summary>
    public class Tr55GraphicalPeakAndStorageCalculator : Tr55CalculatorBase
    {
        /// <summary>
        /// Calculates the TR-55 Graphical Peak and Storage results.
        /// </summary>
        /// <param name="header">The specified TR-55 Graphical Peak and Storage header to calculate.</param>
        /// <param name="InputData">The generic calculation data object.</param>
        public override void Calculate(IDataHeader header, CalcDataType InputData)
        {
            #region Read Input Data

            IHHDataLoader dataLoader = Engine.Current.DataReader.GetDataLoader(header);
            ITr55GraphicalPeakAndStorage worksheetShape = dataLoader.ReadData() as ITr55GraphicalPeakAndStorage;

            // Storm arrays are 1-based. Slot 0 is unused and slots 1 to 7 hold up to seven storms.
            double[] TR55qp_DownStrm = new double[8];
            double[] TR55Qup_DownStrm = new double[8];
            double[] TR55Qup_UpStrm = new double[8];
            double[] TR55Qout_UpStrm = new double[8];
            string[] OutFreq = new string[8];

            int nOutStorms = 0;
            if (worksheetShape.Tr55OutflowCriteriaType == Tr55OutflowCriteriaType.UserDefinedOutflows)
            {
                nOutStorms = 0;

                for (int i = 0; i < worksheetShape.UserDefinedOutflows.Count; i++)
                {
                    // Outflow entry i belongs to storm i + 1, which keeps the 1-based storm
                    // numbering.
                    OutFreq[i + 1] = worksheetShape.UserDefinedOutflows[i].Frequency.ToString();
                    TR55Qout_UpStrm[i + 1] = worksheetShape.UserDefinedOutflows[i].Flow;

                    nOutStorms++;
                }
            }

            int TR55nStorms = 0;
            SCSRainfallType TR55stormType = worksheetShape.Tr55StormType;

            string[] TR55freq;
            double[] TR55depth;
            string TR55distrFile;
            string TR55distrName;

            GetTR55storms(TR55stormType, worksheetShape.Tr55RainfallDepths, out TR55nStorms, out TR55freq, out TR55depth, out TR55distrFile, out TR55distrName);

            #endregion // Read Input Data Region

            #region Inflow Calculations

            CalcDataType InflowData = CalcDataType.New();
            ReadFormVariables(worksheetShape, InflowData, "IN");

            IDataHeader header_In = (header.Clone());
            header_In.Sublabel = "IN";
            header_In.Tag = "IN";

            double TR55Ap = InflowData.Ap;

            string ssTitle1 = header.Label + " IN";
            string DistrFile = "COEFF.DAT";
            int SubReach = 0;
            double[] Q = new double[0];
            double[] Qp = new double[0];
            double[] vC0 = new double[0];
            double[] vC1 = new double[0];
            double[] vC2 = new double[0];
            double[] vC3 = new double[0];


            CalcTR55graphicalPeak(header_In, ref SubReach, TR55nStorms, TR55freq, TR55depth,
                        (int)TR55stormType, TR55distrName, header.FormType.ToString(), ssTitle1, DistrFile,
                        InflowData.Ap, InflowData.CN, InflowData.Tc,
                        InflowData.TR55pondswamp,
                         ref Q, ref Qp, ref vC0, ref vC1, ref vC2, ref vC3);

            //flow rates
            for (int i = 1; i <= TR55nStorms; i++)
            {
                // Each call to CalcTR55graphicalPeak reallocates Q and Qp, so the inflow values
                // must be copied out before the outflow call reuses them. Qp holds the peak
                // discharge and Q holds the runoff depth.
                TR55Qup_DownStrm[i] = Qp[i];
                TR55qp_DownStrm[i] = Q[i];
            }

            #endregion //Inflow Calculations Region

            #region Outflow Calculations

            if (worksheetShape.Tr55OutflowCriteriaType == Tr55OutflowCriteriaType.GraphicalPeakDischarge)
            {

                //input
                ReadFormVariables(worksheetShape, InflowData, "OUT");

                // In the hydrograph case the drainage area passed to the detention estimate
                // becomes the outflow watershed area.
                TR55Ap = InflowData.Ap;

                string ssTitle2 = header.Label + " OUT";
                SubReach = 0;
                IDataHeader header_Out = (header.Clone());
                header_Out.Sublabel = "OUT";
                header_Out.Tag = "OUT";

                // This call rebuilds Q, Qp and the vC arrays from the outflow watershed. The vC
                // tables read from the same file stay the same, but Q and Qp now describe the
                // outflow.
                CalcTR55graphicalPeak(header_Out, ref SubReach, TR55nStorms, TR55freq, TR55depth,
                            (int)TR55stormType, TR55distrName, header.FormType.ToString(), ssTitle2, DistrFile,
                            InflowData.Ap, InflowData.CN, InflowData.Tc,
                            InflowData.TR55pondswamp,
                            ref Q, ref Qp, ref vC0, ref vC1, ref vC2, ref vC3);

                for (int i = 1; i <= TR55nStorms; i++)
                {
                    TR55Qup_UpStrm[i] = Qp[i];
                }

            }
            else
            {
                // In this branch the upstream peak for each storm comes directly from the user's
                // flows, again starting at slot 1.
                for (int i = 0; i < worksheetShape.UserDefinedOutflows.Count; i++)
                {
                    TR55Qup_UpStrm[i + 1] = worksheetShape.UserDefinedOutflows[i].Flow;
                }
            }

            #endregion //Outflow Calcuations Region

            #region Compute Detention Estimates

            // DataOK is -1 when the Tc range check rejected either watershed. In that case no
            // detention estimate is produced.
            if (Engine.Current.DataOK == 0)
            {
                CalcTR55detentionEstimate(header, worksheetShape, ref SubReach, TR55nStorms, TR55freq, TR55depth, (int)TR55stormType,
                    TR55distrName, TR55Ap, TR55qp_DownStrm, TR55Qup_DownStrm, TR55Qup_UpStrm,
                    vC0, vC1, vC2, vC3);
            }

            #endregion

        }

        #region Algorithm

        /// <summary>
        /// Compute the detention estimate.
        /// </summary>
        /// <param name="header">The data header object.</param>
        /// <param name="tr55">Form type specific object with necessary properties.</param>
        /// <param name="TP">The table curve index.</param>
        /// <param name="TR55nStorms">The number of TR55 subreaches to compute results on.</param>
        /// <param name="TR55freq">The storm type.</param>
        /// <param name="TR55depth">TR55 rainfall depth for different rain return frequencies.</param>
        /// <param name="TR55distrType">TR55 distribution type.</param>
        /// <param name="TR55distrName">The distribution name.</param>
        /// <param name="TR55Ap">TR55 drainage area.</param>
        /// <param name="QrIn">Inflow runoff depth array.</param>
        /// <param name="Qin">Inflow peak discharge array.</param>
        /// <param name="QOut">Outflow peak discharge array.</param>
        /// <param name="vC0">Storage constant 0 array.</param>
        /// <param name="vC1">Storage constant 1 array.</param>
        /// <param name="vC2">Storage constant 2 array.</param>
        /// <param name="vC3">Storage constant 3 array.</param>
        private void CalcTR55detentionEstimate(IDataHeader header, ITr55GraphicalPeakAndStorage tr55,
                                               ref int TP, int TR55nStorms, string[] TR55freq,
                                               double[] TR55depth, int TR55distrType, string TR55distrName,
                                               double TR55Ap, double[] QrIn,
                                               double[] Qin, double[] QOut, double[] vC0, double[] vC1,
                                               double[] vC2, double[] vC3
            )
        {
            int n = 0;

            // The rainfall type enum is zero-based, but the coefficient tables are filled from row
            // 1. Adding 1 selects the matching table row, so enum 0 uses row 1.
            TP = TR55distrType + 1;
            // The flag is reset here so that only ComputeTR55Vol can raise it during this pass.
            // The output loop below still runs either way.
            Engine.Current.DataOK = 0;

            n = 7;
            //output
            double[] vs = new double[n + 1 + 1];
            double[] vr = new double[n + 1 + 1];
            double[] vs_vr = new double[n + 1 + 1];
            double[] Q0_qi = new double[n + 1 + 1];


            #region Initial Conditions

            n = 1;
            //input

            for (; n <= TR55nStorms; n++)
            {
                // Each storm is computed on its own. A storm whose outflow exceeds its inflow
                // leaves its slots at zero and raises DataOK, and later storms are still computed.
                ComputeTR55Vol(n, Qin, vs_vr, vr, vs, QOut, Q0_qi, vC0, vC1, vC2, vC3, TR55Ap, QrIn, TP);
            }

            #endregion //Initial Conditions Region

            // The result is cast with "as", so an output section of another type would give null
            // here.
            Tr55GraphicalPeakAndStorageOutput output = Engine.Current.GetOutput(OutputSectionType.Worksheets, header) as Tr55GraphicalPeakAndStorageOutput;

            #region Output Loop

            for (int i = 1; i <= TR55nStorms; i++)
            {
                // Storms without a frequency string are skipped. A present string must parse as a
                // number under the current culture.
                if (TR55freq[i] != null)
                {
                    int index = i;
                    double final_TR55freq = Double.Parse(TR55freq[i]);
                    double final_TR55depth = TR55depth[i];
                    double final_Q1p_WQ = QrIn[i];
                    double final_Q1p = Qin[i];
                    double final_qu = QOut[i];
                    double final_q0_ql = Q0_qi[i];
                    double final_vs_vr = vs_vr[i];
                    double final_vr = vr[i];
                    double final_vs = vs[i];
                    output.AddStormResult(index, final_TR55freq, final_TR55depth, final_Q1p_WQ, final_Q1p, final_qu, final_q0_ql, final_vs_vr, final_vr, final_vs);

                    // The Vs/Vr curve coefficients depend only on the rainfall type. Every storm's
                    // summary therefore repeats row TP.
                    double v0 = vC0[TP];
                    double v1 = vC1[TP];
                    double v2 = vC2[TP];
                    double v3 = vC3[TP];
                    double v_sInows = vs_vr[i];
                    output.AddStormSummary(index, v0, v1, v2, v3, v_sInows);
                }
            }

            #endregion // Output Loop
        }


        /// <summary>
        /// ComputeTR55Vol
        /// </summary>
        /// <param name="Y">Overall iteration</param>
        /// <param name="Qin">Inflow peak discharge array</param>
        /// <param name="vs_vr">Volumes array</param>
        /// <param name="Vr">Runoff volume array</param>
        /// <param name="Vs">Storage volume array</param>
        /// <param name="QOut">Outflow peak discharge array</param>
        /// <param name="Q0_qi">Outflow to inflow ratio array</param>
        /// <param name="vC0">V constant 0 array</param>
        /// <param name="vC1">V constant 1 array</param>
        /// <param name="vC2">V constant 2 array</param>
        /// <param name="vC3">V constant 3 array</param>
        /// <param name="TR55Ap">The drainage area.</param>
        /// <param name="QrIn">Runoff depth array</param>
        /// <param name="TP">The table curve index.</param>
        private void ComputeTR55Vol(int Y, double[] Qin, double[] vs_vr, double[] Vr, double[] Vs,
            double[] QOut, double[] Q0_qi, double[] vC0, double[] vC1, double[] vC2, double[] vC3, double TR55Ap,
            double[] QrIn, int TP)
        {
            // A zero peak inflow would divide by zero in the qo/qi ratio. All four results for the
            // storm are set to zero instead.
            if (Qin[Y] == 0.0)
            {
                Q0_qi[Y] = 0.0;
                vs_vr[Y] = 0.0;
                Vr[Y] = 0.0;
                Vs[Y] = 0.0;
            }
            else
            {
                // The Vs/Vr curve only covers outflow no greater than inflow. A larger outflow
                // flags the data as invalid, and this storm's results keep their zero defaults.
                if (QOut[Y] <= Qin[Y])
                {
                    //Step 1: Determine qo/qi ratio and compute (Vs/Vr) ratio
                    Q0_qi[Y] = QOut[Y] / Qin[Y];
                    // The cubic in qo/qi uses the coefficients for rainfall type TP. With qo/qi =
                    // 0.5, Vs/Vr = C0 + 0.5·C1 + 0.25·C2 + 0.125·C3.
                    vs_vr[Y] = vC0[TP] + (vC1[TP] * Q0_qi[Y]) + (vC2[TP] * Math.Pow(Q0_qi[Y], 2)) +
                              (vC3[TP] * Math.Pow(Q0_qi[Y], 3));

                    //Step 2: Calculate runoff volume
                    Vr[Y] = TR55Ap * (QrIn[Y] / 12) * 43560;

                    //Step 3: Calculate storage volume
                    Vs[Y] = Vr[Y] * vs_vr[Y];
                }
                else
                {
                    Engine.Current.DataOK = -1;
                    return;
                }
            }



        }

        /// <summary>
        /// Calculates the TR55 peak.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="TP">The table curve index.</param>
        /// <param name="TR55nStorms">The number of TR55 subreaches to compute results on.</param>
        /// <param name="TR55freq">The storm type.</param>
        /// <param name="TR55depth">TR55 rainfall depth for different rain return frequencies.</param>
        /// <param name="TR55distrType">TR55 distribution type.</param>
        /// <param name="TR55distrName">The distribution name.</param>
        /// <param name="sType">The s type.</param>
        /// <param name="sID">The s ID.</param>
        /// <param name="CoeffFile">The coefficient file.</param>
        /// <param name="TR55Ap">TR55 drainage area.</param>
        /// <param name="TR55CN">TR55 TR55 runoff curve number.</param>
        /// <param name="TR55tc">TR55 time of concentration.</param>
        /// <param name="TR55pondswamp">TR55 percent of pond and swamp areas that are covered by the approved routing.</param>
        /// <param name="Q">The runoff depth array.</param>
        /// <param name="Qp">The peak discharge array.</param>
        /// <param name="vC0">Storage constant 0 array</param>
        /// <param name="vC1">Storage constant 1 array</param>
        /// <param name="vC2">Storage constant 2 array</param>
        /// <param name="vC3">Storage constant 3 array</param>
        private void CalcTR55graphicalPeak(IDataHeader header, ref int TP, int TR55nStorms, string[] TR55freq,
                                           double[] TR55depth, int TR55distrType, string TR55distrName,
                                           string sType, string sID, string CoeffFile, double TR55Ap,
                                           double TR55CN, double TR55tc, double TR55pondswamp,
                                           ref double[] Q, ref double[] Qp, ref double[] vC0, ref double[] vC1,
                                           ref double[] vC2, ref double[] vC3
            )
        {
            int n_table = 0;
            int n_point = 0;
            int n_psa = 0;
            int PS = 0;
            int n_dist = 0;
            int pas_err = 0;
            double PSP = 0;
            double PSA = 0;
            int i = 0;
            int n_dist_v = 0;
            int n = 0;
            double lg_tc = 0;
            double ex1 = 0;
            double ex2 = 0;
            double pcn = 0;
            int n_coeffStorm = 0;

            // TP is written back through ref so the caller can index vC0 to vC3 by the same table
            // row.
            TP = TR55distrType + 1;
            n_coeffStorm = 10;
            // The fixed sizes cap what the coefficient file may hold. The pond and swamp table
            // holds at most 11 entries, the rainfall tables at most 7 types with at most 12 Ia/P
            // points each, and storms at most 7.
            double[] PercnT = new double[n_coeffStorm + 1 + 1];
            double[] fp = new double[n_coeffStorm + 1 + 1];

            n_dist = 6;
            string[] VType = new string[n_dist + 1 + 1];
            vC0 = new double[n_dist + 1 + 1];
            vC1 = new double[n_dist + 1 + 1];
            vC2 = new double[n_dist + 1 + 1];
            vC3 = new double[n_dist + 1 + 1];

            n_table = 6;
            n_point = 11;
            int[] n_coeff = new int[n_table + 1 + 1];
            string[] uType = new string[n_table + 1 + 1];
            double[] TCL = new double[n_table + 1 + 1];
            double[] TCU = new double[n_table + 1 + 1];
            double[,] Ip = new double[n_table + 1 + 1, n_point + 1 + 1];
            double[,] C0 = new double[n_table + 1 + 1, n_point + 1 + 1];
            double[,] C1 = new double[n_table + 1 + 1, n_point + 1 + 1];
            double[,] C2 = new double[n_table + 1 + 1, n_point + 1 + 1];

            n = 7;
            double[] IaVal = new double[n + 1 + 1];
            double[] IapVal = new double[n + 1 + 1];
            int[] IP1 = new int[n + 1 + 1];
            int[] IP2 = new int[n + 1 + 1];
            Q = new double[n + 1 + 1];
            Qp = new double[n + 1 + 1];
            double[] QrIn = new double[n + 1 + 1];
            double[] Q1 = new double[n + 1 + 1];
            double[] Q2 = new double[n + 1 + 1];



            // The tables are read again from the embedded resource on every call. n_dist is
            // overwritten with the count from the file.
            ReadCoeff(CoeffFile, ref n_psa, ref PercnT, ref fp, ref n_dist,
                            ref n_coeff, ref uType, ref TCL, ref TCU, ref Ip,
                            ref C0, ref C1, ref C2, ref n_dist_v, ref VType,
                            ref vC0, ref vC1, ref vC2, ref vC3);


            // A Tc outside the limits for this rainfall type stops the calculation before any
            // storm is computed.
            CheckTcEntry(TR55tc, TCL, TCU, TP);
            if (Engine.Current.DataOK == -1)
            {
                return;
            }
            CheckPondSwampFactor(ref pas_err, TR55pondswamp, PercnT, n_psa, ref PS, ref PSP, ref PSA, fp);

            i = 1;

            for (; i <= TR55nStorms; i++)
            {
                // The order is fixed: Ia/P is needed to pick the table rows, and those rows are
                // needed for the unit peak.
                ComputeCNrunoffDepth(TR55CN, TR55depth[i], out IaVal[i], out IapVal[i], out Q[i]);
                GetTableIapRatios(i, n_coeff, IapVal, Ip, IP1, IP2, TP);
                GetQu(i, TR55tc, Q1, Q2, QrIn, lg_tc, ex1, ex2, C0, TP, IP1, IP2, C1, C2, pcn, IapVal, Ip);
                // Dividing acres by 640 gives square miles. The unit peak (csm/in) times runoff
                // (in) times the pond factor then gives cfs. For example, 640 ac, qu = 500, Q = 2
                // in, Fp = 1 → 1 × 500 × 2 × 1 = 1,000 cfs.
                Qp[i] = ((TR55Ap / 640) * QrIn[i]) * Q[i] * PSA;

            }

            if (Engine.Current.DataOK == 0)
            {
                Tr55GraphicalPeakAndStorageOutput output = Engine.Current.GetOutput(OutputSectionType.Worksheets, header) as Tr55GraphicalPeakAndStorageOutput;

                string strPondSwamp = string.Empty;
                // A nonzero pas_err means the entered pond and swamp percentage was not an exact
                // table value. The report then notes the value that was rounded.
                if (pas_err != 0)
                {
                    strPondSwamp = Engine.Current.FastGetResourceStringForKey("PondSwampRounded", true);
                    strPondSwamp = TextManager.MessageFromParms(strPondSwamp, TR55pondswamp.ToString("##0.00"));
                }

                string label = header.Sublabel;
                if (string.IsNullOrEmpty(label))
                    label = string.Empty;

                // The pond area is the drainage area times the table percentage actually used. For
                // example, 50 ac at 2 % → 1 ac.
                output.SetGraphicalPeakDischargeSummary(label, TR55Ap, TR55CN, TR55tc, PSP, TR55Ap * (PSP / 100d), strPondSwamp, TR55distrName);

                for (int index = 1; index <= TR55nStorms; index++)
                {
                    if (TR55freq[index] != null)
                    {
                        double final_TR55freq = Double.Parse(TR55freq[index]);
                        double final_TR55depth = TR55depth[index];
                        double final_IaVal = IaVal[index];
                        double final_IapVal = IapVal[index];
                        double final_QrIn = QrIn[index];
                        double final_Qin = Q[index];
                        double final_PSA = PSA;
                        double final_Qp = Qp[index];
                        output.AddStormResult(index, final_TR55freq, final_TR55depth, final_IaVal, final_IapVal, final_QrIn, final_Qin, final_PSA, final_Qp);

                        // The bracketing table rows and their unit peaks are reported so the
                        // interpolation can be checked. When Ia/P is clamped at a table end, the
                        // min and max rows are the same.
                        double iMin = Ip[TP, IP1[index]];
                        double c0Min = C0[TP, IP1[index]];
                        double c1Min = C1[TP, IP1[index]];
                        double c2Min = C2[TP, IP1[index]];
                        double qMin = Q1[index];
                        double iMax = Ip[TP, IP2[index]];
                        double c0Max = C0[TP, IP2[index]];
                        double c1Max = C1[TP, IP2[index]];
                        double c2Max = C2[TP, IP2[index]];
                        double qMax = Q2[index];
                        double qu = QrIn[index];

                        output.AddStormSummary(label, index, iMin, c0Min, c1Min, c2Min, qMin, iMax, c0Max, c1Max, c2Max, qMax, qu);
                    }
                }

            }
        }

        /// <summary>
        /// Copies the inflow or outflow watershed values into the calculation data.
        /// </summary>
        /// <param name="tr55">Form type specific object with necessary properties.</param>
        /// <param name="TR55Data">The calculation data to fill.</param>
        /// <param name="tag">"IN" for the inflow values, "OUT" for the outflow values.</param>
        private void ReadFormVariables(ITr55GraphicalPeakAndStorage tr55, CalcDataType TR55Data, string tag)
        {
            if (tag == "IN")
            {
                TR55Data.CN = tr55.InflowCN;
                TR55Data.Ap = tr55.InflowArea;
                TR55Data.Tc = tr55.InflowTc;
                TR55Data.TR55pondswamp = tr55.InflowSwampFactor;
            }
            else if (tag == "OUT")
            {
                TR55Data.CN = tr55.OutflowCN;
                TR55Data.Ap = tr55.OutflowArea;
                TR55Data.Tc = tr55.OutflowTc;
                TR55Data.TR55pondswamp = tr55.OutflowSwampFactor;
            }
        }

        /// <summary>
        /// Reads coefficient file from embedded resource, to save distribution.
        /// </summary>
        /// <param name="CoeffFile">The coefficient file name.</param>
        /// <param name="n_psa">The number of percent pond.</param>
        /// <param name="Prcnt">The percentages array.</param>
        /// <param name="fp">The approved routing.</param>
        /// <param name="n_dist">The distribution number.</param>
        /// <param name="n_coeff">The coefficient number.</param>
        /// <param name="uType">The distribution type.</param>
        /// <param name="TCL">The minimum Tc value.</param>
        /// <param name="TCU">The maximum Tc value.</param>
        /// <param name="Ip">The Ip array.</param>
        /// <param name="C0">The C0 array.</param>
        /// <param name="C1">The C1 array</param>
        /// <param name="C2">The C2 array</param>
        /// <param name="n_dist_v">The distribution number V type.</param>
        /// <param name="VTYPE">The V distribution type.</param>
        /// <param name="vC0">The vC0 array.</param>
        /// <param name="vC1">The vC1 array</param>
        /// <param name="vC2">The vC2 array</param>
        /// <param name="vC3">The vC3 array</param>
        private void ReadCoeff(string CoeffFile, ref int n_psa, ref double[] Prcnt, ref double[] fp,
            ref int n_dist, ref int[] n_coeff, ref string[] uType,
            ref double[] TCL, ref double[] TCU, ref double[,] Ip, ref double[,] C0, ref double[,] C1, ref double[,] C2,
            ref int n_dist_v, ref string[] VTYPE, ref double[] vC0, ref double[] vC1, ref double[] vC2, ref double[] vC3)
        {
            // The resource name is this namespace prefix followed by the file name, for example
            // "Syrofen.Calculations.HHSolver.Resources.COEFF.DAT".
            string strAssemblyLocation = "Syrofen.Calculations.HHSolver.Resources";
            Ass thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            using (Stm file = thisExe.GetManifestResourceStream(strAssemblyLocation + "." + CoeffFile))
            {
                using (StmR reader = new StmR(file, Enc.ASCII))
                {

                    string[] strArr = null;

                    //read total number of points --n_psa
                    String inLine = reader.ReadLine();
                    // The file layout is read in this order. First comes the pond and swamp count,
                    // then that many "percent,factor" lines. Next come the rainfall type count, a
                    // line of comma-separated point counts, and for each type a "type,TcMin,TcMax"
                    // line followed by that many "Ia/P,C0,C1,C2" lines. Last come the V-type count
                    // and "type,C0,C1,C2,C3" lines.
                    n_psa = Int32.Parse(inLine.Trim());

                    for (int i = 1; i <= n_psa; i++)
                    {
                        inLine = reader.ReadLine();
                        strArr = inLine.Trim().Split(',');

                        // A line with the wrong number of fields is skipped but still consumed, so
                        // its slot stays zero and the reading position stays aligned.
                        if (strArr.Length == 2)
                        {
                            Prcnt[i] = Double.Parse(strArr[0]);
                            fp[i] = Double.Parse(strArr[1]);
                        }
                    }

                    //read total number of distribution file
                    inLine = reader.ReadLine();
                    n_dist = Int32.Parse(inLine.Trim());

                    inLine = reader.ReadLine();
                    strArr = inLine.Trim().Split(',');

                    // If the count line does not match n_dist, every point count stays 0, and the
                    // point lines for each type are then not read.
                    if (strArr.Length == (n_dist))
                    {
                        for (int i = 1; i <= n_dist; i++)
                        {
                            n_coeff[i] = Int32.Parse(strArr[i - 1]);
                        }
                    }

                    for (int i = 1; i <= n_dist; i++)
                    {
                        inLine = reader.ReadLine();
                        strArr = inLine.Trim().Split(',');

                        if (strArr.Length == 3)
                        {
                            uType[i] = strArr[0];
                            TCL[i] = Double.Parse(strArr[1]);
                            TCU[i] = Double.Parse(strArr[2]);
                        }

                        for (int k = 1; k <= n_coeff[i]; k++)
                        {
                            inLine = reader.ReadLine();
                            strArr = inLine.Trim().Split(',');

                            if (strArr.Length == 4)
                            {
                                Ip[i, k] = Double.Parse(strArr[0]);
                                C0[i, k] = Double.Parse(strArr[1]);
                                C1[i, k] = Double.Parse(strArr[2]);
                                C2[i, k] = Double.Parse(strArr[3]);
                            }
                        }

                    }

                    //read total number of V type distribution file
                    inLine = reader.ReadLine();
                    n_dist_v = Int32.Parse(inLine);


                    for (int i = 1; i <= n_dist_v; i++)
                    {
                        //read V coefficient for distributions --VTYPE$,C0, C1, C2, C3
                        inLine = reader.ReadLine();
                        strArr = inLine.Trim().Split(',');

                        if (strArr.Length == 5)
                        {
                            VTYPE[i] = strArr[0];
                            vC0[i] = Double.Parse(strArr[1]);
                            vC1[i] = Double.Parse(strArr[2]);
                            vC2[i] = Double.Parse(strArr[3]);
                            vC3[i] = Double.Parse(strArr[4]);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Checks the tc entry.
        /// </summary>
        /// <param name="TR55tc">The TR55 TC.</param>
        /// <param name="TCL">The TCL.</param>
        /// <param name="TCU">The TCU.</param>
        /// <param name="TP">The TP.</param>
        private void CheckTcEntry(double TR55tc, double[] TCL, double[] TCU, int TP)
        {
            int errFlag = 0;

            // The 1e-5 tolerance lets a Tc that equals a limit after rounding still be accepted at
            // either end.
            if ((TR55tc + 1e-5) < TCL[TP])
            {
                errFlag = -1;
            }

            if ((TR55tc - 1e-5) > TCU[TP])
            {
                errFlag = -1;
            }

            if (errFlag == -1)
            { //Tc is out of range
                Engine.Current.DataOK = -1;
            }
        }

        /// <summary>
        /// Checks the pond swamp factor.
        /// </summary>
        /// <param name="pas_err">The pas_err.</param>
        /// <param name="TR55pondswamp">The TR55 pondswamp.</param>
        /// <param name="Prcnt">The percent array.</param>
        /// <param name="n_psa">The number of percent pond.</param>
        /// <param name="PS">The PS.</param>
        /// <param name="PSP">The PSP.</param>
        /// <param name="PSA">The PSA.</param>
        /// <param name="fp">The approved routing.</param>
        private void CheckPondSwampFactor(ref int pas_err, double TR55pondswamp, double[] Prcnt, int n_psa, ref int PS,
                                    ref double PSP, ref double PSA, double[] fp)
        {
            // pas_err is 0 for an exact table match, 1 when the value is rounded to a neighbouring
            // entry, and 2 when it lies above the table and is clamped to the last entry.
            pas_err = 1;
            PS = 0;

            //check for exact fit of pond and swamp factor
            if (TR55pondswamp > Prcnt[n_psa])
            {
                pas_err = 2;
                PS = n_psa;
            }

            for (int i = 1; i <= n_psa; i++)
            {
                // An exact match within 0.001 overrides the clamp flag set above.
                if (Math.Abs(TR55pondswamp - Prcnt[i]) < 0.001)
                {
                    pas_err = 0;
                    PS = i;
                }
            }
            //interpolation ok
            if (pas_err == 1)
            {
                for (int i = 1; i <= (n_psa - 1); i++)
                {
                    if (TR55pondswamp >= Prcnt[i] & TR55pondswamp <= Prcnt[i + 1])
                    {
                        // The value snaps to the nearer of the two bracketing entries. The 0.001
                        // bias sends a near tie to the lower entry.
                        if (Math.Abs(TR55pondswamp - Prcnt[i]) < Math.Abs(TR55pondswamp - Prcnt[i + 1]) + 0.001)
                        {
                            PS = i;
                        }
                        else
                        {
                            PS = i + 1;
                        }

                        i = n_psa + 1; //exit for loop
                    }
                }

                //set to minimum value
                if (PS == 0)
                {
                    PS = 1;
                }
            }
            PSP = Prcnt[PS];
            PSA = fp[PS];
        }

        /// <summary>
        /// compute CN runoff depth
        /// </summary>
        /// <param name="TR55CN">The TR55 curve number</param>
        /// <param name="pDepth">The TR55 depth</param>
        /// <param name="IaVal">Initial abstraction value</param>
        /// <param name="IapVal">Initial abstraction value</param>
        /// <param name="Qrunoff">Runoff flow</param>
        private void ComputeCNrunoffDepth(double TR55CN, double pDepth, out double IaVal, out double IapVal, out double Qrunoff)
        {
            double TR55_S = 0;

            // With a non-positive CN or depth, S and Ia are zero. A zero depth then gives zero
            // runoff, while CN ≤ 0 with positive depth gives Q = P.
            if ((TR55CN <= 0.0) || (pDepth <= 0.0))
            {
                TR55_S = 0.0;
                IaVal = 0.0;
                IapVal = 0.0;
            }
            else
            {
                // These are the SCS curve-number relations S = 1000/CN − 10, Ia = 0.2S and Q = (P
                // − Ia)²/(P + 0.8S). For CN 80 and P = 3 in: S = 2.5, Ia = 0.5, Ia/P ≈ 0.167, and
                // Q = 6.25/5 = 1.25 in.
                TR55_S = 1000 / TR55CN - 10;
                IaVal = 0.2 * TR55_S;
                IapVal = IaVal / pDepth;
            }

            // When rainfall does not exceed the initial abstraction, runoff is zero and the
            // formula is not used.
            if (pDepth <= IaVal)
            {
                Qrunoff = 0.0;
            }
            else
            {
                Qrunoff = Math.Pow((pDepth - 0.2 * TR55_S), 2) / (pDepth + 0.8 * TR55_S);
            }

        }

        /// <summary>
        /// get table Iap ratios
        /// </summary>
        /// <param name="Y">The iteration.</param>
        /// <param name="n_coeff">The number of coefficients.</param>
        /// <param name="IAP">The iap array.</param>
        /// <param name="Ip">The curve number array.</param>
        /// <param name="IP1">The index i.</param>
        /// <param name="IP2">The index j.</param>
        /// <param name="TP">The table curve index.</param>
        private void GetTableIapRatios(int Y, int[] n_coeff,
            double[] IAP, double[,] Ip, int[] IP1, int[] IP2, int TP)
        {
            // This finds the table rows on either side of Ia/P for type TP, which assumes the Ip
            // values ascend. Values outside the table clamp to the first or last row with IP1 ==
            // IP2. Setting i past the bound ends the loop.
            for (int i = 1; i <= n_coeff[TP]; i++)
            {
                if (IAP[Y] <= Ip[TP, 1])
                {
                    IP1[Y] = 1;
                    IP2[Y] = IP1[Y];
                    i = n_coeff[TP] + 2; //exit for loop
                }
                else if (IAP[Y] >= Ip[TP, n_coeff[TP]])
                {
                    IP1[Y] = Convert.ToInt32(n_coeff[TP]);
                    IP2[Y] = IP1[Y];
                    i = n_coeff[TP] + 2; //exit for loop
                }
                else if (Ip[TP, i] > IAP[Y])
                {
                    IP1[Y] = Convert.ToInt32(i - 1);
                    IP2[Y] = Convert.ToInt32(i);
                    i = n_coeff[TP] + 2; //exit for loop
                }
            }

        }

        /// <summary>
        /// Get QU value.
        /// </summary>
        /// <param name="Y">The iteration.</param>
        /// <param name="TR55tc">TR55 time of concentration.</param>
        /// <param name="Q1">The Q1 array.</param>
        /// <param name="Q2">The Q2 array.</param>
        /// <param name="qu">The q array.</param>
        /// <param name="lg_tc">The LG_TC.</param>
        /// <param name="ex1">The index 1.</param>
        /// <param name="ex2">The index 2.</param>
        /// <param name="C0">The constant C0 value.</param>
        /// <param name="TP">The table curve index.</param>
        /// <param name="IP1">The index i.</param>
        /// <param name="IP2">The index j.</param>
        /// <param name="C1">The constant C1 value.</param>
        /// <param name="C2">The constant C2 value</param>
        /// <param name="pcn">The PCN.</param>
        /// <param name="IAP">The iap array.</param>
        /// <param name="Ip">The curve number array.</param>
        private void GetQu(int Y, double TR55tc, double[] Q1, double[] Q2, double[] qu,
                double lg_tc, double ex1, double ex2, double[,] C0, int TP, int[] IP1, int[] IP2,
                double[,] C1, double[,] C2, double pcn, double[] IAP, double[,] Ip)
        {
            // A Tc of zero or less has no logarithm, so the unit peak for that storm is zero.
            if (TR55tc <= 1e-8)
            {
                Q1[Y] = 0.0;
                Q2[Y] = 0.0;
                qu[Y] = 0.0;
                return;
            }

            // The factor is 1/ln 10, which turns the natural log into log10. For example, Tc = 1 h
            // gives lg_tc = 0.
            lg_tc = 0.4342944819 * Math.Log(TR55tc);
            // log10(qu) is a quadratic in log10(Tc) on each bracketing Ia/P row, so each row's
            // value is 10 raised to its result.
            ex1 = C0[TP, IP1[Y]] + C1[TP, IP1[Y]] * lg_tc + C2[TP, IP1[Y]] * Math.Pow(lg_tc,2);
            ex2 = C0[TP, IP2[Y]] + C1[TP, IP2[Y]] * lg_tc + C2[TP, IP2[Y]] * Math.Pow(lg_tc,2);
            Q1[Y] = Math.Pow(10, ex1);
            Q2[Y] = Math.Pow(10, ex2);
            if (IP1[Y] == IP2[Y])
            {
                pcn = 0.0;
            }
            else
            {
                // pcn is the fractional position of Ia/P between the two rows, from 0 to 1. For
                // example, Ia/P = 0.15 between 0.10 and 0.30 gives pcn = 0.25.
                pcn = (IAP[Y] - Ip[TP, IP1[Y]]) / (Ip[TP, IP2[Y]] - Ip[TP, IP1[Y]]);
            }
            // The interpolation is linear in qu itself, not in its logarithm. lg_tc, ex1, ex2 and
            // pcn are passed by value, so only the arrays reach the caller.
            qu[Y] = Q1[Y] + (Q2[Y] - Q1[Y]) * pcn;
        }

        #endregion
    }
}
