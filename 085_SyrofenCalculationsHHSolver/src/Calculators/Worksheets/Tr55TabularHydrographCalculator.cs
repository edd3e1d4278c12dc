using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Common;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Worksheets;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using FileHelpers;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets
{
    public class Tr55TabularHydrographCalculator : Tr55CalculatorBase
    {
        #region Class Members
        /// <summary>
        /// Each table line is read as a single 128-character field. Shorter lines are allowed.
        /// </summary>
        [FixedLengthRecord(FileHelpers.FixedMode.AllowVariableLength)]
        public class DummyType
        {
            [FieldFixedLength(128)]
            public string AString;
        }
        #endregion

        #region Construction
        
        public Tr55TabularHydrographCalculator()
        { }
        #endregion

        #region Public Methods

        public override void Calculate(IDataHeader header, CalcDataType InputData)
        {
            Engine.Current.PrintHead = header.Clone();

            IHHDataLoader Loader = Engine.Current.DataReader.GetDataLoader(header);
            IWorksheetTr55TabularHydrograph tr55Form = Loader.ReadData() as IWorksheetTr55TabularHydrograph;

            TR55datType[] TR55hyd = new TR55datType[0];
            int nSubareas = GetTR55WatershedData(tr55Form, out TR55hyd);


            int TR55nStorms = 0;
            SCSRainfallType TR55distribution = tr55Form.SCSRainfallType;
            string[] TR55freq; double[] TR55depth; string TR55distrFile; string TR55distrName;
            GetTR55storms(TR55distribution, tr55Form.TR55Storms, out TR55nStorms, out TR55freq, out TR55depth, out TR55distrFile, out TR55distrName);

            bool IapInterp; bool HYGoutput;
            GetTR55outputOptions(tr55Form, out IapInterp, out HYGoutput);

            Tr55TabularHydrographOutput output = Engine.Current.GetOutput(OutputSectionType.Tr55TabularHydrograph, header) as Tr55TabularHydrographOutput;
            CalcAndPrintTR55tabularHyd(header, output, TR55hyd, nSubareas, TR55nStorms, TR55freq, TR55depth, TR55distrFile, TR55distrName, IapInterp, HYGoutput); 
        }

        /// <summary>
        /// Gets the TR55 watershed data. 
        /// </summary>
        /// <param name="tr55Form">The TR55 output form.</param>
        /// <param name="TR55hyd">The TR55hyd.</param>
        /// <returns>The number of subareas.</returns>
        private int GetTR55WatershedData(IWorksheetTr55TabularHydrograph tr55Form, out TR55datType[] TR55hyd)
        {
            int i = 0; 
            int nSubareas = 0;

            nSubareas = 0; // input value
            int Nwsheds = tr55Form.TR55SubareaCollection.Count;
            // All per-subarea arrays are 1-based; index 0 is unused, so the array is resized to
            // count+1.
            TR55hyd = new TR55datType[nSubareas]; // worksheet record
            for (i = 1; i <= Nwsheds; i++)
            {
                nSubareas = nSubareas + 1;
                Array.Resize(ref TR55hyd, nSubareas + 1);
                TR55hyd[nSubareas].Descr = tr55Form.TR55SubareaCollection[i - 1].Description;
                TR55hyd[nSubareas].Area = tr55Form.TR55SubareaCollection[i - 1].Area;
                TR55hyd[nSubareas].CN = tr55Form.TR55SubareaCollection[i - 1].CN;
                TR55hyd[nSubareas].Tc = tr55Form.TR55SubareaCollection[i - 1].Tc;
                TR55hyd[nSubareas].Tt = tr55Form.TR55SubareaCollection[i - 1].Tt;
            }

            return nSubareas;           
        }


        private void GetTR55outputOptions(IWorksheetTr55TabularHydrograph tr55Form, out bool IapInterp, out bool HYGoutput)
        {
            HYGoutput = tr55Form.StoreHydrograph;
            IapInterp = tr55Form.InterpolateIaP;
        }

        /// <summary>
        /// Read files and find TR55 input values.
        /// </summary>
        /// <param name="header">The header.</param>
        private void CalcAndPrintTR55tabularHyd(IDataHeader header, Tr55TabularHydrographOutput output, TR55datType[] TR55hyd, int nSubareas, int TR55nStorms, string[] TR55freq, double[] TR55depth, string TR55distrFile, string TR55distrName, bool IapInterp, bool HYGoutput)
        {
            // Dummy variables
            bool AreaPts = false; bool LinePts = false; bool PointPts = false; string sID = null; int i = 0; int No_Cols = 0; int No_Rows = 0;
            No_Cols = 35; No_Rows = 160;

            // Arrays are sized count+2 and are indexed from 1.
            double[,] SubArea_Hyd = new double[nSubareas + 2, No_Cols + 1];  // Sorted CSM's for each Subarea	
            string[] Label = new string[nSubareas + 2]; // TR-55 Subarea Description	
            double[] CN = new double[nSubareas + 2]; // TR-55 Subarea Curve Number	
            double[] Area = new double[nSubareas + 2]; // TR-55 Subarea Drainage Area [sq.m.]	
            double[] Tc = new double[nSubareas + 2]; // TR-55 Subarea Time of Concentration [hrs]	
            double[] Tt = new double[nSubareas + 2]; // TR-55 Subarea Travel Time [hrs]	
            double[] Precip = new double[nSubareas + 2]; // TR-55 Subarea 24-hr Precip. Depth [inches]	
            double[] Runoff = new double[nSubareas + 2]; // TR-55 Subarea Runoff Depth [inches]	
            string[] IAP = new string[nSubareas + 2]; // TR-55 IaP ratios for each Subarea	
            double[] IaVal = new double[nSubareas + 2]; // TR-55 Ia values for each Subarea	
            double[] IapVal = new double[nSubareas + 2]; // Ia/P values for each Subarea				
            double[] Tc_tb = new double[No_Cols + 1]; // TR-55 Hyd Table COULUMN Times [hrs]	
            double[] Tt_tb = new double[No_Cols + 1]; // TR-55 Hyd Table ROW Times [hrs]	
            double[] iap_tb = new double[No_Cols + 1]; // tr-55 IaP values along hyd tables	
            double[] TM = new double[No_Cols + 1]; // FIRST row of TR-55 Hydrograph Tables [hrs]	
            double[] RTc = new double[nSubareas + 2]; // Rounded TC value	
            double[] RTt = new double[nSubareas + 2]; // Rounded TT value				
            int TcCNT = 0; // TC counter	
            int TtCNT = 0; // TT counter	
            double[] Iap_Used = new double[nSubareas + 2]; // IaP value used in linear interp.	
            int IaP1 = 0; double EXiap = 0; // Lowest of bounded IaP values/interpolant	
            int IaP2 = 0; // Highest of bounded IaP values	
            double[] H1 = new double[No_Cols + 1]; // Lowest of bounded Hyd Table values at IaP ratio for UH computations: [cfs]/[in]	
            double[] H2 = new double[No_Cols + 1]; // Highest of bounded Hyd Table values at IaP ratio for UH computations: [cfs]/[in]	
            double[] CSM = new double[No_Cols + 1]; // Interpolated TR-55 Hyd Table value: [cfs]/[in]	
            double[] TM2 = new double[No_Rows + 1]; // Final hydrograph TM values: [Hrs]	
            double[] HYDRO = new double[No_Rows + 1]; // Final hydrograph flow values: [cfs]	
            double[] Hydro_Sum = new double[No_Cols + 1]; // Sum of CSM's for all Subareas	
            double[] SBPEAK = new double[nSubareas + 2]; // Peak flow for Subarea	
            double[] SBTP = new double[nSubareas + 2]; // Time to Peak for Subarea	
            double Hydro_Sum_Peak = 0; // Peak flow for storm hydrograph	
            double Tm_Peak = 0; // Subarea time to peak	
            int nOrds = 0; // Number of ordinates in the final hydrograph	
            int no_tm = 0; // Number of lines in the TR-55 hydrograph tables	
            int HT = 0; // Number of TIME ordinates in the final hydrograph	
            int N_TC = 0; // Number of TC's in tables
            int N_TT = 0; // Number of TT's in tables
            int n_ht = 0; // Number of lines in UH table
            int n_iap = 0; // Number of IaP's in tables
            double dummy = 0; // Total subarea area
            // Set the file size parameters
            int FileNum = 0; int TblDim = No_Cols; int HydDim = No_Rows;
            int PrcntStatus = 0;

            FileNum = 0;
            // The tables are read once and reused for every storm.
            DummyType[] records = ReadTR55tablecounters(TR55distrFile, out N_TT, out N_TC, out no_tm, out n_ht, out n_iap, Tt_tb, Tc_tb, TM, ref iap_tb);
            CalcDataType IN1DAT = CalcDataType.New();


            for (int nStorm = 1; nStorm <= TR55nStorms; nStorm++)
            {
                // Get input data from files. Note this routime tests for CN=0, etc.
                GetSubareaCNrunoff(nStorm, TR55depth, sID, nSubareas, TR55hyd, IapInterp, out i, out dummy, Label, CN, Area, Tc, Tt, Precip, Runoff, IAP, IaVal, IapVal);
                // Check input data
                CheckInputAgainstTableBoundaries(N_TC, Tc_tb, N_TT, Tt_tb, i, CN, IaVal, IapVal, Precip, Tc, Tt, Label);
                // Compute the TR-55 Graphical Peak Discharge Hydropgraph
                if (Engine.Current.DataOK == 0)
                {
                    Compute_One_Storm(records, nStorm, i, ref TM2, ref HYDRO, TM, Hydro_Sum, Tc, Tt, IAP, N_TC, Tc_tb, N_TT, Tt_tb, n_iap, iap_tb, TcCNT, TtCNT, IaP1, IaP2, EXiap, n_ht, H1, H2, CSM, Area, Runoff, SubArea_Hyd, SBPEAK, SBTP, Hydro_Sum_Peak, Tm_Peak, no_tm, HT, Precip, RTc, RTt, FileNum, TblDim, HydDim, Iap_Used, Label, CN, IaVal, IapVal, dummy, TR55freq, TR55distrName, out nOrds, TR55nStorms, PrcntStatus);

                    if (HYGoutput) { LinePts = true; } else { LinePts = false; }
                    PointPts = false; AreaPts = false;

                    sID = TR55freq[nStorm].TrimX();
                    IN1DAT.nHYGpts = nOrds;
                    IN1DAT.tHYGstart = Unit.Seconds.ConvertFrom(TM2[1], Unit.Hours);
                    // Ordinates are spaced 0.1 hour apart, matching the step used in
                    // InterpolateFinalHyg.
                    IN1DAT.tHYGstep = Unit.Seconds.ConvertFrom(0.1d, Unit.Hours);
                    IN1DAT.tHYGend = Unit.Seconds.ConvertFrom(TM2[nOrds], Unit.Hours);

                    // Volume in cubic meters
                    HydrographLibrary.GetHYGvolume(HYDRO, IN1DAT);

                    // Output to HYG table
                    if (HYGoutput)
                    {
                        IN1DAT.FormHYGout = Engine.Current.CurrentHeader.Clone();
                        ((DataHeader)IN1DAT.FormHYGout).SetFormType(Domain.DataType.AHGHyg);
                        Engine.Current.HygTableData.AddtoHYGtable(LinePts, PointPts, AreaPts, IN1DAT, HYDRO);
                    }

                    Engine.Current.PrintHead.Tag = sID;
                    // output
                    output.StoreHydrograph(nStorm, IN1DAT, HYDRO);

                    // Output for computation header
                    if (nStorm == 1)
                    {
                        TimeVariantHeaderOutput headerOutput = Engine.Current.GetOutput(OutputSectionType.TimeVariantHeader, header) as TimeVariantHeaderOutput;

                        double[] timeSeriesInSeconds = new double[IN1DAT.nHYGpts];
                        double currentTime = IN1DAT.tHYGstart;
                        for(int j=0; j < timeSeriesInSeconds.Length; j++)
                        {
                            timeSeriesInSeconds[j] = currentTime;
                            currentTime += IN1DAT.tHYGstep;
                        }

                        ((TimeVariantHeader)headerOutput.TimeVariantHeader).NumberOfTimeSteps = IN1DAT.nHYGpts;
                        ((TimeVariantHeader)headerOutput.TimeVariantHeader).TimeStepsInSeconds = timeSeriesInSeconds;


                        // These values are in seconds.
                        ((TimeVariantHeader)headerOutput.TimeVariantHeader).StartTime = (long)IN1DAT.tHYGstart;
                        ((TimeVariantHeader)headerOutput.TimeVariantHeader).Increment = (long)IN1DAT.tHYGstep;
                        ((TimeVariantHeader)headerOutput.TimeVariantHeader).EndTime = (long)IN1DAT.tHYGend;
                    }
                }

            }
        }
        #endregion    
        #region Private Methods
        /// <summary>
        /// Reads the TR55 table counters.
        /// </summary>
        /// <param name="TR55distrFile">The TR55 distribution file.</param>
        /// <param name="N_TT">N_TT.</param>
        /// <param name="N_TC">N_TC.</param>
        /// <param name="no_tm">The no_tm.</param>
        private DummyType[] ReadTR55tablecounters(string TR55distrFile, out int N_TT, out int N_TC, out int no_tm, out int n_ht, out int n_iap, double[] Tt_tb, double[] Tc_tb, double[] TM, ref double[] iap_tb)
        {
            N_TT = 0; N_TC = 0; no_tm = 0; n_ht = 0; n_iap = 0;
            
            string dataFolder = "Syrofen.Calculations.HHSolver.Resources";
            Assembly pluginAssembly = Assembly.GetExecutingAssembly();
            // Tables are embedded resources named after the rainfall distribution with a .TBL
            // extension.
            Stream Worksheets = pluginAssembly.GetManifestResourceStream(dataFolder + "." + TR55distrFile + ".TBL");

           

            var engine = new FixedFileEngine<DummyType>();
            StreamReader Featureline = new StreamReader(Worksheets);
            DummyType[] records = engine.ReadStream(Featureline);


            int Line = 0;
            string mystringline = null;
            string CounterLine = null;

            int iLength = 0;
            iLength = 10;
            // The counter values are stored starting at index 2, so a field's position in the
            // comma list maps to ItemCounters[position + 1]. The first field is skipped.
            int[] ItemCounters = new int[iLength + 1];
            // Read the counters line

            string[] stringcontents = records[0].AString.Split(',');
            for (Line = 1; Line <= (stringcontents.Length - 1); Line++)
            {
                ItemCounters[Line + 1] = Convert.ToInt16(stringcontents[Line].TrimX());
            }
            N_TT = ItemCounters[2];
            N_TC = ItemCounters[3];
            n_ht = ItemCounters[4];
            n_iap = ItemCounters[5];



            mystringline = records[1].AString;
            stringcontents = records[1].AString.Split(',');
            // A row is only loaded when its item count matches the header counter. Otherwise the
            // array keeps its zero entries.
            if (N_TT == stringcontents.Length)
            {
                for (Line = 1; Line <= N_TT; Line++)
                {
                    Tt_tb[Line] = Convert.ToDouble(stringcontents[Line - 1]);
                }
            }
            mystringline = records[2].AString;

            stringcontents = mystringline.Split(',');
            if (N_TC == stringcontents.Length)
            {
                for (Line = 1; Line <= N_TC; Line++)
                {
                    Tc_tb[Line] = Convert.ToDouble(stringcontents[Line - 1]);
                }
            }



            mystringline = records[3].AString;

            // The table time row is read as fixed four-character fields rather than by comma
            // splitting.
            var asd = mystringline.SplitIntoLengths(4);

            int x = 1;

            foreach ( string value in asd )
            {
                TM[x] = Convert.ToDouble(value);
                x++;
            }

            // The number of table times used for the final hydrograph equals the number of
            // hydrograph values per row.
            no_tm = n_ht;
            mystringline = records[4].AString;
            stringcontents = mystringline.Split(',');
            if (n_iap == stringcontents.Length)
            {
                // The IaP array is replaced here, which is why it is passed by ref; the Tt, Tc and
                // TM arrays are filled in place.
                iap_tb = new double[n_iap + 1];
                for (Line = 1; Line <= n_iap; Line++)
                {
                    iap_tb[Line] = Convert.ToDouble(stringcontents[Line - 1]);
                }
            }
            return records;
        }

        private void GetSubareaCNrunoff(int Strm, double[] TR55depth, string sID, int nSubareas, TR55datType[] TR55hyd,
            bool IapInterp, out int No_SubAreas, out double Total_Area, string[] Label, double[] CN, double[] Area, double[] Tc,
            double[] Tt, double[] Precip, double[] Runoff, string[] IAP, double[] IaVal, double[] IapVal)
        {
            string FormatString = null; string FileName = null;
            int i = 0; int NREC = 0;
            double Q_Runoff = 0;
            Total_Area = 0;

            NREC = nSubareas;


            //  Loop for each subarea
            for (i = 1; i <= NREC; i++)
            {
                Label[i] = TR55hyd[i].Descr;
                CN[i] = TR55hyd[i].CN;
                Area[i] = TR55hyd[i].Area;
                Tc[i] = TR55hyd[i].Tc;
                Tt[i] = TR55hyd[i].Tt;
                Precip[i] = TR55depth[Strm];

                //  Test for Q=0 condition and set Q to zero if true
                ComputeCNrunoffDepth(TR55hyd[i].CN, Precip[i], out IaVal[i], out IapVal[i], out Q_Runoff);
                // Runoff and Ia/P are rounded to two decimals before use. The IaP string passed to
                // the rounding step carries this rounded value.
                Q_Runoff = Math.Round(Q_Runoff, 2, MidpointRounding.AwayFromZero);
                IapVal[i] = Math.Round(IapVal[i], 2, MidpointRounding.AwayFromZero);
                Runoff[i] = Q_Runoff;

                if (IapInterp)
                {
                    IAP[i] = "I" + IapVal[i];
                }
                else
                {
                    IAP[i] = " " + IapVal[i];
                }
                Total_Area = Total_Area + Area[i];
            }
            No_SubAreas = NREC;

        }

        private void ComputeCNrunoffDepth(
            double TR55CN,
                double pDepth,
                out double IaVal,
                out double IapVal,
                out double Qrunoff)
        {
            double S = 0;

            // A nonpositive CN or depth leaves S and Ia at zero, which avoids dividing by zero.
            // The boundary check rejects these subareas afterwards.
            if ((TR55CN <= 0) | (pDepth <= 0))
            {
                S = 0;
                IaVal = 0;
                IapVal = 0;
            }
            else
            {
                // SCS curve-number relations: S = 1000/CN - 10, Ia = 0.2S. Example: CN 80 gives S
                // = 2.5, Ia = 0.5. With P = 3 in, Ia/P = 0.167 and Q = 2.5^2/(3+2) = 1.25 in.
                S = 1000.0d / TR55CN - 10;
                IaVal = 0.2 * S;
                IapVal = IaVal / pDepth;
            }

            // No runoff while the rainfall does not exceed the initial abstraction.
            if (pDepth <= IaVal)
            {
                Qrunoff = 0;
                return;
            }
            else
            {
                Qrunoff = Math.Pow(pDepth - 0.2 * S, 2) / (pDepth + 0.8 * S);
            }

        }

        private void CheckInputAgainstTableBoundaries(
            int N_TC,
                double[] Tc_tb,
                int N_TT,
                double[] Tt_tb,
                int No_SubAreas,
                double[] CN,
                double[] IaVal,
                double[] IapVal,
                double[] Precip,
                double[] Tc,
                double[] Tt,
                string[] Label)
        {

            string FormatString = null;
            string C2STR = null;
            string C3STR = null;
            string C4STR = null;
            int i = 0;

            for (i = 1; i <= No_SubAreas; i++)
            {

                //**********************
                //  CHECK Subarea #i
                //**********************
                if (CN[i] < 2.0d | Precip[i] <= 0.01d)
                {
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.SubareaError, Engine.Current.CurrentHeader.Clone(), Label[i], CN[i], Precip[i]);
                    return;
                }

                //**********************
                //  CHECK Subarea #i
                //**********************
                if (IapVal[i] > 1.0d)
                {
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.InitialAbstractionError, Engine.Current.CurrentHeader.Clone(), Label[i], IaVal[i], Precip[i], CN[i]);
                    return;
                }

                //**********************
                //  CHECK time of concentration of subarea #i
                //**********************
                if ((Tc[i] < Tc_tb[1]))
                {
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.TCBoundaryErrorMin, Engine.Current.CurrentHeader.Clone(), Label[i], Tc_tb[1], Tc[i]);
                    return;
                }
                else if ((Tc[i] > Tc_tb[N_TC]))
                {
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.TCBoundaryErrorMax, Engine.Current.CurrentHeader.Clone(), Label[i], Tc_tb[N_TC], Tc[i]);
                    return;
                }

                //**********************
                //  CHECK travel time of subarea #i
                //**********************
                if ((Tt[i] < Tt_tb[1]))
                {
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.TTBoundaryErrorMin, Engine.Current.CurrentHeader.Clone(), Label[i], Tt_tb[1], Tt[i]);
                    return;
                }
                else if ((Tt[i] > Tt_tb[N_TT]))
                {
                    Engine.Current.DataOK = -1;
                    Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.TTBoundaryErrorMax, Engine.Current.CurrentHeader.Clone(), Label[i], Tt_tb[N_TT], Tt[i]);
                    return;
                }
            }
        }

        private void Compute_One_Storm(DummyType[] records, // hydrograph table lines
                int Strm, // storm number in processing List
                int No_SubAreas, // number of subareas
                ref double[] TM2, // final hydrograph times [hrs]
                ref double[] HYDRO, // final hydrograph flows [cfs]
                double[] TM, // first row of hydrograph tables [hrs]
                double[] Hydro_Sum, // [cfs]
                double[] Tc, // Subarea time of conc.
                double[] Tt, // Subarea time of travel
                string[] IAP, // Subarea IaP variable array
                int N_TC, // Number of TC's in tables
                double[] Tc_tb, // TC table array
                int N_TT, // Number of TT's in tables
                double[] Tt_tb, // TT table array
                int n_iap, // Number of IaP's in tables
                double[] iap_tb, // IaP table array
                int TcCNT, // curr. TC index
                int TtCNT, // curr. TT index
                int IaP1, // lower Iap bracket
                int IaP2, // upper IaP bracket
                double EXiap, // exact IaP to interp.
                int n_ht, // number of lines in UH table
                double[] H1, // UH low hyd
                double[] H2, // UH hi hyd
                double[] CSM, // interp. UH hyd results
                double[] Area, // subarea areas
                double[] Runoff, // [in]
                double[,] SubArea_Hyd, // subarea hydrographs
                double[] SBPEAK, // peak for sub. hyd
                double[] SBTP, // time to peak for sub. hyd
                double Hydro_Sum_Peak, // peak flow for combined storm hyd.
                double Tm_Peak, // [hrs] Subarea time to peak
                int no_tm, // num lines in UH tbl
                int HT, // num time ords in final hyd
                double[] Precip, // precip depth
                double[] RTc, // Subarea rounded time of conc.
                double[] RTt, // Subarea rounded time of travel
                int FileNum, // pass through
                int TblDim, // pass through
                int HydDim, // pass through
                double[] Iap_Used, // IaP used for each sub.
                string[] Label, // subarea labels
                double[] CN,  // curve numbers
                double[] IaVal, // avg Ia for each sub.
                double[] IapVal, // Ia/P for each sub.
                double Total_Area, // total subarea area
                string[] TR55freq, // storm frequencies
                string TR55distrName, // rainfall distribution name
                out int nOrds, int TR55nStorms, int PrcntStatus)
        {

            int i = 0; int n_ords = 0;
            // Output arrays are reallocated for each storm, so results from earlier storms never
            // carry over.
            InitializeTR55arrays(out TM2, out HYDRO, out Hydro_Sum, TblDim, HydDim);

            for (i = 1; i <= No_SubAreas; i++)
            {
                // Each subarea's Tc, Tt and IaP are rounded to table entries to choose a table
                // row. The per-subarea hydrographs are then added into Hydro_Sum.
                RoundTcTtIap(i, RTc, RTt, Tc, Tt, IAP, N_TC, Tc_tb, N_TT, Tt_tb, n_iap, iap_tb, ref TcCNT, ref TtCNT, ref IaP1, ref IaP2, ref EXiap, Iap_Used, IaVal, IapVal);
                ReadTwoTabularHydLines(records, TcCNT, TtCNT, N_TC, N_TT, n_iap, IaP1, IaP2, n_ht, H1, H2);
                InterpolateForIaP(n_ht, CSM, IaP1, IaP2, iap_tb, H1, H2, EXiap);
                MultiplyCSMAreaRunoff(i, n_ht, CSM, Area, Runoff, SubArea_Hyd, SBPEAK, SBTP, TM, Hydro_Sum, Hydro_Sum_Peak, Tm_Peak);
            }
            InterpolateFinalHyg(no_tm, TM, Hydro_Sum, HT, HYDRO, TM2, out nOrds);
        }

        private void InitializeTR55arrays(out double[] TM2, out double[] HYDRO, out double[] Hydro_Sum, int TblDim, int HydDim)
        {
            int i = 0; int j = 0;

            HYDRO = new double[HydDim + 3];
            TM2 = new double[HydDim + 3];
            Hydro_Sum = new double[TblDim + 3];

            for (j = 1; j <= HydDim; j++)
            {
                HYDRO[j] = 0;
                TM2[j] = 0;
            }

            for (i = 1; i <= TblDim; i++)
            {
                Hydro_Sum[i] = 0;
            }
        }

        private void RoundTcTtIap(
            int XSUB,
                double[] RTc,
                double[] RTt,
                double[] ATC,
                double[] ATt,
                string[] AIap,
                int N_TC,
                double[] Tc_tb,
                int N_TT,
                double[] Tt_tb,
                int n_iap,
                double[] iap_tb,
                ref int TcCNT,
                ref int TtCNT,
                ref int IaP1,
                ref int IaP2,
                ref double EXiap,
                double[] Iap_Used,
                double[] IaVal,
                double[] IapVal
        )
        {
            int Type = 0;
            double newRT = 0;
            double newRTT = 0;
            int i = 0; int ii = 0; int j = 0; int k = 0; double diffx = 0; double dif2x = 0; double QTC1 = 0; double QTT1 = 0;
            double QTC2 = 0; double QTT2 = 0; double QTCT = 0; double QTTT = 0; double WCD = 0; double DXT = 0;
            int n_Tab_DurDT = 5;

            double[] tcv = new double[n_Tab_DurDT + 1]; // Sum differences of the trial values
            double[] vals = new double[n_Tab_DurDT + 1]; // Trial TC values [ hrs ]	

            double[] tcs = new double[n_Tab_DurDT + 1]; // Trial TT values [hrs]	
            double[] dc = new double[n_Tab_DurDT + 1]; // TC differences of the trial values	
            double CTC = 0; // Original subarea TC before rounding [hrs]	
            double CTT = 0; // Original subarea TT before rounding [hrs]	
            string STU = null; // Original IaP ratio before rounding	
            double TOLE = 0.0001d;  /* Tolerance for computations */

            CTC = ATC[XSUB];
            CTT = ATt[XSUB];
            STU = AIap[XSUB];
            TOLE = 0.0001d;
            WCD = 0;

            if (CTC < Tc_tb[1])
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.RoundedTCTooLow, Tc_tb[1], Engine.Current.CurrentHeader.Clone());
            }
            else if ((CTC > Tc_tb[N_TC]))
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.RoundedTCTooHigh, Tc_tb[N_TC], Engine.Current.CurrentHeader.Clone());
            }
            if ((CTT > Tt_tb[N_TT]))
            {
                Engine.Current.AddWarningMessage(WarningMessageKeys.RoundedTTTooHigh, Tt_tb[N_TT], Engine.Current.CurrentHeader.Clone());
            }

            //     ROUND TO APPROPRIATE STORM REFERENCE TIMES
            //  First test the extremum values to ensure bracketting of trial values
            k = 0;
            // k becomes the last table Tc that does not exceed CTC. It is 0 when CTC is below the
            // first entry; the boundary check rejects that case before this method runs.
            for (ii = 1; ii <= N_TC; ii++)
            {
                if (CTC >= Tc_tb[ii])
                {
                    k = ii;
                }
            }

            if (k == N_TC)
            {
                newRT = Tc_tb[N_TC];
            }
            else
            {
                DXT = CTC - Tc_tb[k];
                WCD = Tc_tb[k + 1] - CTC;
                // Rounds to the nearer table value. An exact tie within TOLE goes to the upper
                // value. Example: with Tc 0.75 between 0.5 and 1.0, the tie picks 1.0.
                if ((DXT < WCD) & (Math.Abs(DXT - WCD) > TOLE))
                {
                    newRT = Tc_tb[k];
                }
                else
                {
                    newRT = (Tc_tb[k + 1]);
                }
            }

            //////////////////////////////////////////////////////////////////
            k = 0;
            for (ii = 1; ii <= N_TT; ii++)
            {
                if (CTT >= Tt_tb[ii])
                {
                    k = ii;
                }
            }
            if (k == N_TT)
            {
                newRTT = Tt_tb[N_TT];
            }
            else
            {
                WCD = CTT - Tt_tb[k];
                DXT = Tt_tb[k + 1] - CTT;
                // Same nearest-value rounding for Tt: a tie within TOLE goes to the upper table
                // value.
                if ((WCD < DXT) & (Math.Abs(WCD - DXT) > TOLE))
                {
                    newRTT = Tt_tb[k];
                }
                else
                {
                    newRTT = Tt_tb[(k + 1)];
                }
            }
            //////////////////////////////////////////////////////////////////

            if (Math.Abs(CTC - Tc_tb[N_TC]) <= TOLE)
            {
                QTC1 = Tc_tb[N_TC];
            }
            else if ((Math.Abs(CTC - Tc_tb[1]) <= TOLE))
            {
                QTC1 = Tc_tb[1];
            }
            else
            {
                for (ii = 1; ii <= N_TC; ii++)
                {
                    if ((CTC < Tc_tb[ii] & (Math.Abs(CTC - Tc_tb[ii]) > TOLE)))
                    {
                        QTC1 = Tc_tb[ii - 1];
                        ii = N_TC + 2;
                    }
                }
            }

            if (Math.Abs(CTT - Tt_tb[1]) <= TOLE)
            {
                QTT2 = Tt_tb[1];
            }
            else if ((Math.Abs(CTT - Tt_tb[N_TT]) <= TOLE))
            {
                QTT2 = Tt_tb[N_TT];
            }
            else
            {
                for (ii = 1; ii <= N_TT; ii++)
                {
                    if ((Math.Abs(CTT - Tt_tb[ii]) <= TOLE))
                    {
                        QTT2 = Tt_tb[ii];
                        ii = N_TT + 2;
                    }
                    else if ((CTT < Tt_tb[ii] & (Math.Abs(CTT - Tt_tb[ii]) > TOLE)))
                    {
                        QTT2 = Tt_tb[ii];
                        ii = N_TT + 2;
                    }
                }
            }

            if (Math.Abs(CTT - Tt_tb[N_TT]) <= TOLE)
            {
                QTT1 = Tt_tb[N_TT];
            }
            else if ((Math.Abs(CTT - Tt_tb[1]) <= TOLE))
            {
                QTT1 = Tt_tb[1];
            }
            else
            {
                for (ii = 1; ii <= N_TT; ii++)
                {
                    if ((CTT < Tt_tb[ii] & (Math.Abs(CTT - Tt_tb[ii]) > TOLE)))
                    {
                        QTT1 = Tt_tb[ii - 1];
                        ii = N_TT + 2;
                    }
                }
            }

            if (Math.Abs(CTC - Tc_tb[1]) <= TOLE)
            {
                QTC2 = Tc_tb[1];
            }
            else if ((Math.Abs(CTC - Tc_tb[N_TT]) <= TOLE))
            {
                QTC2 = Tc_tb[N_TT];
            }
            else
            {
                for (ii = 1; ii <= N_TC; ii++)
                {
                    if ((Math.Abs(CTC - Tc_tb[ii]) <= TOLE))
                    {
                        QTC2 = Tc_tb[ii];
                        ii = N_TC + 2;
                        break;
                    }
                    else if ((CTC < Tc_tb[ii] & (Math.Abs(CTC - Tc_tb[ii]) > TOLE)))
                    {
                        QTC2 = Tc_tb[ii];
                        ii = N_TC + 2;
                    }
                }
            }

            // Compute sums for the alternatives
            dif2x = CTC + CTT;
            j = 3;
            diffx = Math.Abs(dif2x - (newRT + newRTT));
            tcv[1] = diffx;
            vals[1] = newRT;
            tcs[1] = newRTT;

            diffx = Math.Abs(dif2x - (QTC1 + QTT2));
            tcv[2] = diffx;
            vals[2] = QTC1;
            tcs[2] = QTT2;

            diffx = Math.Abs(dif2x - (QTC2 + QTT1));
            tcv[3] = diffx;
            vals[3] = QTC2;
            tcs[3] = QTT1;

            // Sort the alternatives by their sum differences
            for (k = 2; k <= 3; k++)
            {
                i = k - 1;
                tcv[0] = tcv[k];
                while ((Math.Abs(tcv[i] - tcv[i + 1]) > TOLE) & (tcv[i] > tcv[i + 1]))
                {
                    SWAP(ref tcv[i], ref tcv[i + 1]);
                    SWAP(ref vals[i], ref vals[i + 1]);
                    SWAP(ref tcs[i], ref tcs[i + 1]);
                    i--;
                }
            }

            // If all three candidates tie on the sum, they are re-sorted by closeness of Tc. Among
            // those equally close, the largest Tc is taken.
            if (Math.Abs(tcv[1] - tcv[3]) <= TOLE)
            {
                for (i = 1; i <= 3; i++)
                {
                    dc[i] = Math.Abs(CTC - vals[i]);
                }

                for (k = 2; k <= 3; k++)
                {
                    i = k - 1;
                    vals[0] = vals[k];
                    while ((Math.Abs(dc[i] - dc[i + 1]) > TOLE) & (dc[i] > dc[i + 1]))
                    {
                        SWAP(ref dc[i], ref dc[i + 1]);
                        SWAP(ref vals[i], ref vals[i + 1]);
                        SWAP(ref tcs[i], ref tcs[i + 1]);
                        i--;
                    }
                }

                dif2x = -999;
                DXT = 0;
                for (i = 1; i <= 3; i++)
                {
                    if ((vals[i] > dif2x) & (Math.Abs(vals[i] - dif2x) > TOLE) & (Math.Abs(dc[i] - dc[1]) <= TOLE))
                    {
                        dif2x = vals[i];
                        DXT = tcs[i];
                    }
                }
                QTCT = dif2x;
                QTTT = DXT;
            }
            else if ((Math.Abs(tcv[1] - tcv[2]) <= TOLE))
            {
                if ((vals[1] > vals[2]))
                {
                    SWAP(ref vals[1], ref vals[2]);
                    SWAP(ref tcs[1], ref tcs[2]);
                }
                if ((Math.Abs(Math.Abs(CTC - vals[1]) - Math.Abs(CTC - vals[2])) <= TOLE))
                {
                    QTCT = vals[1];
                    QTTT = tcs[1];
                }
                else if ((Math.Abs(CTC - vals[2]) < Math.Abs(CTC - vals[1])) & (Math.Abs(Math.Abs(CTC - vals[1]) - Math.Abs(CTC - vals[2])) > TOLE))
                {
                    QTCT = vals[2];
                    QTTT = tcs[2];
                }
                else
                {
                    QTCT = vals[1];
                    QTTT = tcs[1];
                }
            }
            else
            {
                QTCT = vals[1];
                QTTT = tcs[1];
            }
            RTc[XSUB] = QTCT;
            RTt[XSUB] = QTTT;

            // The chosen rounded values are mapped back to their 1-based table indices. These
            // indices select the hydrograph row.
            for (ii = 1; ii <= N_TT; ii++)
            {
                if ((Math.Abs(QTTT - Tt_tb[ii]) <= TOLE))
                {
                    TtCNT = ii;
                }
            }

            for (ii = 1; ii <= N_TC; ii++)
            {
                if ((Math.Abs(QTCT - Tc_tb[ii]) <= TOLE))
                {
                    TcCNT = ii;
                }
            }

            //  WE ARE DONE WITH ROUNDING QTC AND QTT PROPERLY

            //  Now test the rounding of IaP to values supplied in hydro tables
            if (((STU.IndexOf("i")) > -1) | ((STU.IndexOf("I")) > -1))
            {
                if (STU.IndexOf("i") > -1)
                {
                    STU = Convert.ToString(Convert.ToDouble(STU.Substring(STU.Length - STU.IndexOf("i"))));
                }
                if (STU.IndexOf("I") > -1)
                {
                    STU = STU.Remove(0, 1);
                    STU = Convert.ToDouble(STU).ToString();
                }
                Type = 1;
            }
            else
            {
                Type = 0;
                STU = Convert.ToString(Convert.ToDouble(STU));
            }

            var IaPconv = Convert.ToDouble(STU);
            EXiap = IaPconv;
            k = 0;
            if ((Convert.ToDouble(STU) < iap_tb[1]))
            {
                k = 1;
            }
            else
            {
                for (ii = 1; ii <= n_iap; ii++)
                {
                    if ((Convert.ToDouble(STU) >= iap_tb[ii]))
                    {
                        k = ii;
                    }
                }
            }
            // k is kept at or below n_iap-1, so IaP1 and IaP2 always form a valid adjacent pair,
            // even at the top of the table.
            if (k >= n_iap)
            {
                k = n_iap - 1;
            }
            // An exact midpoint between the two table values rounds to the upper IaP.
            if ((Math.Abs(iap_tb[k] - Convert.ToDouble((STU)))
                < (Math.Abs(iap_tb[(k + 1)] - Convert.ToDouble((STU))))))
                STU = Convert.ToString(iap_tb[k]);
            else
            {
                STU = Convert.ToString(iap_tb[(k + 1)]);
            }
            IaP1 = k;
            IaP2 = k + 1;
            if (EXiap > iap_tb[n_iap])
            {
                EXiap = iap_tb[n_iap];
            }
            if (EXiap < iap_tb[1])
            {
                EXiap = iap_tb[1];
            }
            // Without interpolation, EXiap is the rounded table value itself. InterpolateForIaP
            // then returns exactly one of the two bracketing rows.
            if (Type == 0)
            {
                EXiap = Convert.ToDouble(STU);
            }

            Iap_Used[XSUB] = EXiap;
        }

        private void ReadTwoTabularHydLines(
            DummyType[] records,
                int TcCNT,
                int TtCNT,
                int N_TC,
                int N_TT,
                int n_iap,
                int IaP1,
                int IaP2,
                int n_ht,
                double[] H1,
                double[] H2)
        {
            int i = 0;

            int Lines = 0;
            Lines = 3;
            string[] StringOutput = new string[Lines + 1];
            int LineRead1 = 0; int LineRead2 = 0;

            // Row index into the table records. The first data row follows the five header records
            // (counters, Tt, Tc, times, IaP). The rows are grouped by Tc, then by IaP, then by Tt,
            // so each Tc block holds n_iap*N_TT rows. Example: with N_TT 10, n_iap 3, TcCNT 2,
            // IaP1 1 and TtCNT 4, this gives 4 + (60 - 30) + 4 = 38.
            LineRead1 = 4 + ((TcCNT * n_iap * N_TT) - (((n_iap - IaP1) + 1) * N_TT)) + TtCNT;
            LineRead2 = 4 + ((TcCNT * n_iap * N_TT) - (((n_iap - IaP2) + 1) * N_TT)) + TtCNT;

            DummyType record = records[LineRead1];
            StringOutput[1] = record.AString;
            record = records[LineRead2];
            StringOutput[2] = record.AString;

            // Values on a row are separated by runs of spaces, so empty tokens are dropped before
            // the first n_ht values are taken. A row with fewer values throws.
            string[] hyd1Blocks = StringOutput[1].Split(' ');
            string[] hyd2Blocks = StringOutput[2].Split(' ');

            IList<string> hyd1BlockStrings = new List<string>(hyd1Blocks.Length);
            IList<string> hyd2BlockStrings = new List<string>(hyd2Blocks.Length);

            for (int j = 0; j < hyd1Blocks.Length; j++)
            {
                if (!(string.IsNullOrEmpty(hyd1Blocks[j])))
                {
                    hyd1BlockStrings.Add(hyd1Blocks[j]);
                }
            }
            for (int j = 0; j < hyd2Blocks.Length; j++)
            {
                if (!(string.IsNullOrEmpty(hyd2Blocks[j])))
                {
                    hyd2BlockStrings.Add(hyd2Blocks[j]);
                }
            }

            for (i = 1; i <= n_ht; i++)
            {
                H1[i] = Convert.ToDouble(hyd1BlockStrings[i-1]);
                H2[i] = Convert.ToDouble(hyd2BlockStrings[i-1]);                
            }
        }

        private void InterpolateForIaP(
            int n_ht,
                double[] CSM,
                int IaP1,
                int IaP2,
                double[] iap_tb,
                double[] H1,
                double[] H2,
                double EXiap)
        {
            double DHDT = 0; double IapDif = 0; int i = 0;

            for (i = 1; i <= n_ht; i++)
            {
                // Linear interpolation between the two bracketing IaP rows. EXiap is clamped to
                // the table range before this point, so there is no extrapolation. The bracket
                // spacing DHDT must be nonzero, so the IaP table may not contain equal
                // neighbouring values.
                IapDif = (EXiap - iap_tb[IaP1]) * (H2[i] - H1[i]);
                DHDT = iap_tb[IaP2] - iap_tb[IaP1];
                CSM[i] = (IapDif / DHDT) + H1[i];
            }
        }

        private void MultiplyCSMAreaRunoff(
            int XSUB,
                int n_ht,
                double[] CSM,
                double[] Area,
                double[] Runoff,
                double[,] SubArea_Hyd,
                double[] SBPEAK,
                double[] SBTP,
                double[] TM,
                double[] Hydro_Sum,
                double Hydro_Sum_Peak,
                double Tm_Peak)
        {
            int i = 0; int j = 0; double HF = 0;

            double IntNum = 0;
            double NPlace = 0;
            string mystring = null;


            // Runoff depth (in) times area in sq mi (acres/640) gives the factor that scales the
            // unit discharges (csm/in) to cfs. Example: 2.5 in over 320 acres gives 1.25.
            HF = Runoff[XSUB] * (Area[XSUB] / 640.0d);
            SBPEAK[XSUB] = 0;
            SBTP[XSUB] = 0;
            // These are by-value parameters, so the peak and peak time computed here stay local
            // and do not reach the caller.
            Hydro_Sum_Peak = 0;
            Tm_Peak = 0;

            for (i = 1; i <= n_ht; i++)
            {
                mystring = (HF * CSM[i]).ToString();
                j = mystring.IndexOf(".");
                NPlace = Convert.ToDouble(mystring);

                // Each subarea ordinate is rounded to whole cfs before it is added to the storm
                // sum, so the sum is always whole numbers.
                IntNum = Math.Round(Convert.ToDouble(NPlace), 0);
                SubArea_Hyd[XSUB, i] = IntNum;
                // A strict greater-than keeps the first time at which the peak is reached.
                if (SubArea_Hyd[XSUB, i] > SBPEAK[XSUB])
                {
                    SBPEAK[XSUB] = SubArea_Hyd[XSUB, i];
                    SBTP[XSUB] = TM[i];
                }
                // Hydro_Sum accumulates across subareas. It must be zeroed once per storm, which
                // InitializeTR55arrays does before the subarea loop.
                Hydro_Sum[i] = Hydro_Sum[i] + SubArea_Hyd[XSUB, i];
                if (Hydro_Sum[i] > Hydro_Sum_Peak)
                {
                    Hydro_Sum_Peak = Hydro_Sum[i];
                    Tm_Peak = TM[i];
                }
            }
        }

        private void InterpolateFinalHyg(
            int no_tm,
                double[] TM,
                double[] Hydro_Sum,
                int HT,
                double[] HYDRO,
                double[] TM2,
                out int nOrds)
        {
            string mystring = null;
            int k = 0; int j = 0; int l = 0; double DQDT = 0; double DTIME = 0; int m = 0; double loop = 0;


            HT = 0;

            loop = 0;
            for (m = 1; m <= (no_tm - 1); m++)
            {
                // Steps through each table interval in 0.1-hour increments, comparing times as
                // integer tenths so floating drift cannot add or drop a step. The end time of an
                // interval is not emitted; the next interval starts there, and the last table time
                // never produces an ordinate. Example: TM 11.0 and 11.3 give ordinates at 11.0,
                // 11.1 and 11.2.
                while ((Convert.ToInt32((TM[m] + (loop * 0.1)) * 10)) < (Convert.ToInt32((TM[m + 1]) * 10)))
                {
                    // Linear interpolation between table rows: with flows 100 and 160 at 11.0 and
                    // 11.3 hours, loop 1 gives 100 + 0.1*60/0.3 = 120.
                    DQDT = loop * 0.1 * (Hydro_Sum[m + 1] - Hydro_Sum[m]);
                    DTIME = TM[m + 1] - TM[m];
                    HT = HT + 1;
                    HYDRO[HT] = Hydro_Sum[m] + (DQDT / DTIME);
                    TM2[HT] = TM[m] + (0.1 * loop);
                    loop = loop + 1;

                    l = 0;
                    k = 0;
                    j = 0;

                    // Round the flow to a whole number
                    mystring = HYDRO[HT].ToString();
                    l = mystring.IndexOf(".");
                    if (l != -1)
                    {
                        HYDRO[HT] = Math.Round(Convert.ToDouble(mystring), 0);
                    }
                }
                loop = 0;
            }
            nOrds = HT;
        }

        /// <summary>
        /// Exchanges two values in place.
        /// </summary>
        private void SWAP(ref double X, ref double Y)
        {
            double QZ = 0;
            QZ = X;
            X = Y;
            Y = QZ;
        }

        #endregion            
    }
}
